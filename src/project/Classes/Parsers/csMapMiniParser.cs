/*
 * Loads mini-character rows and groups them into lists by their type column, so getRandomRowList
 * can hand back one whole group at random, optionally limited to a season. The grouping in
 * _dataList is rebuilt both when loading finishes through evFinishedLoadDual and when Dic is
 * assigned. RowData wraps one row and supplies display defaults.
 */
using UnityEngine;
using System.Collections.Generic;

public class csMapMiniParser : csXmlParserBase
{
	public const string kKEY_IDX			= "idx";
	public const string kKEY_TYPE			= "type";
	public const string kKEY_SEASON			= "season_id";
	public const string kKEY_CHAR_IMG_01	= "char_img_01";
	public const string kKEY_CHAR_IMG_02	= "char_img_02";
	public const string kKEY_MESSAGE		= "message";
	public const string kKEY_FONTSIZE		= "font_size";
	public const string kKEY_POPUPID		= "popup_id";

	/// <summary>
	/// Read-only view of one row; IsSolo means only the first image is set, and IsTwin means both
	/// are.
	/// </summary>
	public class RowData
	{
		private string		_seasonId	= null;
		private string		_charImg01	= null;
		private string		_charImg02	= null;
		private string		_message	= null;
		private string		_popupId	= null;
		private int			_fontSize	= 30;

		public RowData(string seasonId, string img01, string img02, string message, int fontSize, string popupId)
		{
			_seasonId	= seasonId;
			_charImg01	= img01;
			_charImg02	= img02;
			_message	= message;
			_fontSize	= fontSize;
			_popupId	= popupId;
		}

		public string	SeasonId	{ get { return _seasonId; } }
		public string	CharImg01	{ get { return _charImg01; } }
		public string	CharImg02	{ get { return _charImg02; } }
		public string	Message		{ get { return _message.Replace("@n","\n"); } }
		/// <summary>
		/// A stored size of 0 or less falls back to 30, e.g. -5 gives 30.
		/// </summary>
		public int		FontSize	{ get { return (_fontSize <= 0) ? 30 : _fontSize; } }
		public string	PopupId		{ get { return _popupId; } }
		public bool		IsSolo		{ get { return (!string.IsNullOrEmpty(_charImg01) && string.IsNullOrEmpty(_charImg02)); } }
		public bool		IsTwin		{ get { return (!string.IsNullOrEmpty(_charImg01) && !string.IsNullOrEmpty(_charImg02)); } }
	}

	/// <summary>
	/// Each inner list holds consecutive rows that share one type value, in the order the
	/// dictionary enumerates them.
	/// </summary>
	private List< List< RowData > >	_dataList = new List<List<RowData>>();
	
	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; refreshRowList(); } }

	protected override bool isDual()
	{
		return true;
	}
	
	protected override string getXmlFileName()
	{
		return "XML/t_map_minichara";
	}

	public Dictionary<string, string> getDic(string key)
	{
		if(string.IsNullOrEmpty(key)) return null;
		if(_dualDic.ContainsKey(key)) return _dualDic[key];

		return null;
	}

	public List< RowData > getRandomRowList(string seasonId)
	{
		// Returns null until at least one group has been built.
		if(_dataList.Count == 0) return null;
		
		List< List< RowData > > wantList = new List<List<RowData>>();
		if(!string.IsNullOrEmpty(seasonId))
		{
			foreach(List< RowData > list in _dataList)
			{
				// A group's season is taken from its first row only.
				if(list.Count > 0 && list[0].SeasonId.Equals(seasonId))
					wantList.Add(list);
			}
		}

		int index = 0;
		if(wantList.Count > 0)
		{
			index = Random.Range(0, wantList.Count);
			return wantList[index];
		}

		// With no season given, or no group matching it, any group may be chosen; Random.Range
		// with int bounds excludes the upper bound, so the index stays inside the list.
		index = Random.Range(0, _dataList.Count);
		return _dataList[index];
	}

	private void refreshRowList()
	{
		_dataList.Clear();

		string LastType = string.Empty;
		List< RowData > list = null;
		RowData rowData = null;
		foreach(string key in Dic.Keys)
		{
			Dictionary<string, string> dic = Dic[key];
			// Only adjacent rows merge: types A, A, B, A give three groups [A, A], [B], [A].
			if(LastType.Equals(dic[kKEY_TYPE]))
			{
				rowData = new RowData(dic[kKEY_SEASON], dic[kKEY_CHAR_IMG_01], dic[kKEY_CHAR_IMG_02], dic[kKEY_MESSAGE], csAssistFunc.ToInt(dic[kKEY_FONTSIZE]), dic[kKEY_POPUPID]);
				list.Add(rowData);
			}
			else
			{
				if(list == null)
				{
					list = new List<RowData>();
					rowData = new RowData(dic[kKEY_SEASON], dic[kKEY_CHAR_IMG_01], dic[kKEY_CHAR_IMG_02], dic[kKEY_MESSAGE], csAssistFunc.ToInt(dic[kKEY_FONTSIZE]), dic[kKEY_POPUPID]);
					list.Add(rowData);
				}
				else
				{
					// A change of type closes the current group before a new one starts.
					_dataList.Add(list);
					list = new List<RowData>();
					rowData = new RowData(dic[kKEY_SEASON], dic[kKEY_CHAR_IMG_01], dic[kKEY_CHAR_IMG_02], dic[kKEY_MESSAGE], csAssistFunc.ToInt(dic[kKEY_FONTSIZE]), dic[kKEY_POPUPID]);
					list.Add(rowData);
				}

				LastType = dic[kKEY_TYPE];
			}
		}

		// Adds the final group, which the loop itself never adds.
		if(list != null) _dataList.Add(list);
	}

	protected override void evFinishedLoadDual(Dictionary<string, Dictionary<string, string>> dic)
	{
		base.evFinishedLoadDual(dic);
		// Grouping runs after the base handler and reads the table through Dic.
		refreshRowList();
	}

}
