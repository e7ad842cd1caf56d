/*
 * Turns each route row into a MoneySeasonData and marks the one whose season number matches the
 * caller's focus value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;

public class csSceRouteParser : csXmlParserBase
{
	public const string kSCE_ROUTE_ID		= "sce_route_id";
	public const string kROUTE_TITLE		= "route_title";
	public const string kROUTE_SUB_TITLE	= "route_sub_title";
	public const string kTHUMBNAIL			= "thumbnail";
	public const string kVIEW				= "view";
	
	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }
	
	protected override bool isDual()
	{
		return true;
	}
	
	protected override string getXmlFileName()
	{
		return "XML/t_sce_route";
	}

	public Dictionary<string, string> getDic(string key)
	{
		if(_dualDic.ContainsKey(key)) return _dualDic[key];
		
		return null;
	}
	
	public List< MoneySeasonData > getList(int focusSeasonIdNum)
	{
		List< MoneySeasonData > list = new List<MoneySeasonData>();
		
		// A null table gives an empty list rather than null.
		if(_dualDic != null)
		{
			foreach(string key in _dualDic.Keys)
			{
				// The key comes from the table's own key set, so dic is found here, but each row
				// must hold all four columns.
				Dictionary<string,string> dic = getDic(key);

				//	설정값 변환
				string sceSeasonId	= dic[kSCE_ROUTE_ID];
				string routeTitle	= dic[kROUTE_TITLE];
				string subTitle		= dic[kROUTE_SUB_TITLE];
				string thumbnail	= dic[kTHUMBNAIL];

				MoneySeasonData data = new MoneySeasonData(sceSeasonId , routeTitle , subTitle , thumbnail);
				// IsFocus is true only when SceSeasonNum equals focusSeasonIdNum; with no match,
				// no entry is focused.
				data.IsFocus = (data.SceSeasonNum == focusSeasonIdNum);

				list.Add(data);
			}
		}
		
		return list;
	}

}
