/*
 * Reads scene master rows and builds MoneySceneData lists for one stage. getList selects rows by
 * the first eight characters of their key and fills every field of MoneySceneData that has no
 * column here with a fixed default.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;

public class csSceMasterParser : csXmlParserBase
{
	public const string kIDX				= "idx";
	public const string kSCE_MASTER_ID		= "sce_master_id";
	public const string kSCENE_TITLE		= "scene_title";
	public const string kSCENE_SUB_TITLE	= "scene_sub_title";
	public const string kSCENE_ED_FLAG		= "scene_ed_flag";
	public const string kSTAGE_ED_FLAG		= "stage_ed_flag";
	public const string kROUTE_ED_FLAG		= "route_ed_flag";
	public const string kED_TYPE			= "ed_type";
	public const string kCONSUMED_HP		= "consumed_hp";
	public const string kSCE_TYPE			= "sce_type";
	public const string kDOUBTS_FLAG		= "doubts_flag";
	public const string kTHUMBNAIL			= "thumbnail";
	
	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }
	
	protected override bool isDual()
	{
		return true;
	}
	
	protected override string getXmlFileName()
	{
		return "XML/t_sce_master";
	}
	
	public Dictionary<string, string> getDic(string key)
	{
		if(_dualDic.ContainsKey(key)) return _dualDic[key];
		
		return null;
	}

	public List< MoneySceneData > getList(string stageId)
	{
		List< MoneySceneData > list = new List<MoneySceneData>();		

		foreach(string key in _dualDic.Keys)
		{
			// Every key must be at least eight characters long, or Substring throws
			// ArgumentOutOfRangeException; matching rows are returned in dictionary enumeration
			// order, unsorted.
			if(key.Substring(0,8).Equals(stageId))
			{
				Dictionary<string,string> dic = getDic(key);
				if(dic != null)
				{
					//	설정값 변환
					string sceMasterId	= dic[kSCE_MASTER_ID];
					string sceneTitle	= dic[kSCENE_TITLE];
					string subTitle		= dic[kSCENE_SUB_TITLE];
					string sceneEdFlag	= dic[kSCENE_ED_FLAG];
					string stageEdFlag	= dic[kSTAGE_ED_FLAG];
					string routeEdFlag	= dic[kROUTE_ED_FLAG];
					// The value passed as scene type is read from the ed_type column.
					string sceType		= dic[kED_TYPE];
					string akashicEd	= string.Empty;
					string thumbnail	= dic[kTHUMBNAIL];
					int consumedHp		= csAssistFunc.ToInt(dic[kCONSUMED_HP]);
					// Fixed defaults: quest "Z", can "N", an empty reward and a period of 0; the
					// two empty strings in the constructor call are likewise not taken from the
					// table.
					string quest		= "Z";
					string can			= "N";
					string reward		= string.Empty;
					int period			= 0;
					
					MoneySceneData data = new MoneySceneData(sceMasterId, string.Empty, string.Empty, sceneTitle, subTitle, sceneEdFlag,stageEdFlag, routeEdFlag, sceType, can,akashicEd, thumbnail, consumedHp, quest, reward, period);
					list.Add(data);
				}
			}
		}
		
		return list;
	}
}
