/*
 * Builds a csSetPopupInfo from one t_set_popup row plus its buttons, which come from the
 * csSetPopupCoinsParser component on the same GameObject. getSetPopupInfo returns null for a null,
 * empty or unknown popup id, and a popup without button rows gets an empty BtnList.
 */
using System.Collections.Generic;

public class csSetPopupParser : csXmlParserBase
{
	public const string kPOPUP_ID			= "popup_id";
	public const string kSCE_MASTER_ID		= "sce_master_id";
	public const string kTITLE				= "title";
	public const string kIMG_PATH			= "img_path";

	/// <summary>
	/// Immutable popup description; BtnList holds the very list passed to the constructor, so
	/// changes to that list show through.
	/// </summary>
	public class csSetPopupInfo
	{
		public csSetPopupInfo(string popupId, string sceMasterId, string title, string imgPath, List<csSetPopupCoinsParser.SetPopupCoinInfo> btnList)
		{
			PopupId		= popupId;
			SceMasterId	= sceMasterId;
			Title		= title;
			ImgPath		= imgPath;
			BtnList		= btnList;
		}

		public string	PopupId		{ get; private set; }
		public string	SceMasterId	{ get; private set; }
		public string	Title		{ get; private set; }
		public string	ImgPath		{ get; private set; }
		public List<csSetPopupCoinsParser.SetPopupCoinInfo>	BtnList	{ get; private set; }
	}

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_set_popup";
	}

	//	the popup with its buttons (t_set_popup_coins rows of the same popup_id)
	public csSetPopupInfo getSetPopupInfo(string popupId)
	{
		if(string.IsNullOrEmpty(popupId) || !_dualDic.ContainsKey(popupId)) return null;

		Dictionary<string, string> dic = _dualDic[popupId];
		// GetComponent finds only a parser on this same GameObject; without one it returns null
		// and the getList call throws, so both parsers must sit together and the coins table must
		// be read before this call.
		List<csSetPopupCoinsParser.SetPopupCoinInfo> btnList = GetComponent<csSetPopupCoinsParser>().getList(popupId);

		return new csSetPopupInfo(popupId, dic[kSCE_MASTER_ID], dic[kTITLE], dic[kIMG_PATH], btnList);
	}
}
