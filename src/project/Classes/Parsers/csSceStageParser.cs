/*
 * Reads stage rows and exposes them in two shapes. One is MoneyStageData lists filtered by season.
 * The other is DetectStageData built from the detect columns, either as one record by key or as a
 * full list sorted by the sort column. getDetectStageList and getDetectStageData map the same
 * seventeen columns in the same order, so a column change must be made in both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;

public class csSceStageParser : csXmlParserBase
{
	public const string kSCE_STAGE_ID			= "sce_stage_id";
	public const string kSTAGE_TITLE			= "stage_title";
	public const string kSTAGE_SUB_TITLE		= "stage_sub_title";
	public const string kTHUMBNAIL				= "thumbnail";
	
	public const string kDETECT_FILE_NO			= "file_no";
	public const string kDETECT_CONTENTS		= "contents";
	public const string kDETECT_CONTENTSLOCK	= "contents_lock";
	public const string kDETECT_CONDITION01		= "condition_01";
	public const string kDETECT_CONDITION02		= "condition_02";
	public const string kDETECT_DIFFICUL_LEVEL	= "difficul_level";
	public const string kDETECT_OWNER_U_CHAR_NO	= "owner_u_char_no";
	public const string kDETECT_BODY_U_CHAR_NO	= "body_u_char_no";
	public const string kDETECT_CONSUMED_HP		= "consumed_hp";
	public const string kDETECT_SORT			= "sort";
	public const string kDETECT_PAGEGROUP		= "page_group";
	public const string kDETECT_PROGRESSGROUP	= "progress_group";
	public const string KDETECT_COINID			= "coin_id";
	
	//	sort by sort number function
	public static int SortBySortNumber(DetectStageData a, DetectStageData b)
	{
		// Sorts ascending by Sort: a negative result puts a first, e.g. Sort 2 against 5 returns
		// -3.
		return (a.Sort - b.Sort);
	}
	
	//	properties
	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }
	
	protected override bool isDual()
	{
		return true;
	}
	
	protected override string getXmlFileName()
	{
		return "XML/t_sce_stage";
	}
	
	public Dictionary<string, string> getDic(string key)
	{
		// A null key throws from ContainsKey; an unknown key gives null.
		if(_dualDic.ContainsKey(key)) return _dualDic[key];
		
		return null;
	}

	public List< MoneyStageData > getList(string sceSeasonId)
	{
		List< MoneyStageData > list = new List<MoneyStageData>();
		
		foreach(string key in _dualDic.Keys)
		{
			// Keys must be at least two characters long, or Substring throws; only the first two
			// characters are compared with sceSeasonId.
			if(key.Substring(0,2).Equals(sceSeasonId))
			{
				Dictionary<string,string> dic = getDic(key);
				if(dic != null)
				{

					//	설정값 변환
					string sceStageId	= dic[kSCE_STAGE_ID];
					string stageTitle	= dic[kSTAGE_TITLE];
					string stageSubTitle= dic[kSTAGE_SUB_TITLE];
					string thumbnail	= dic[kTHUMBNAIL];
					// can is always "N" for these entries; no table column supplies it.
					string can			= "N";
					
					MoneyStageData data = new MoneyStageData(sceStageId, stageTitle, stageSubTitle, thumbnail, can);
					list.Add(data);
				}
			}
		}
		
		return list;
	}
		
	//	Detect 리스트를 반환
	//  SortBySortNumber 로 소팅동작
	public List< DetectStageData > getDetectStageList()
	{
		List< DetectStageData > list = new List<DetectStageData>();

		// Every row is included regardless of season, unlike getList.
		foreach(string key in _dualDic.Keys)
		{
			// Keys come from the table itself, so this lookup finds its row and the null check
			// skips nothing.
			Dictionary<string,string> dic = getDic(key);
			if(dic != null)
			{
				string sceStageId		= dic[kSCE_STAGE_ID];
				string stageTitle		= dic[kSTAGE_TITLE];
				string stageSubTitle	= dic[kSTAGE_SUB_TITLE];
				string fileNo			= dic[kDETECT_FILE_NO];
				string thumbnail		= dic[kTHUMBNAIL];
				
				string contents			= dic[kDETECT_CONTENTS];
				string contentsLock		= dic[kDETECT_CONTENTSLOCK];
				string condition01		= dic[kDETECT_CONDITION01];
				string condition02		= dic[kDETECT_CONDITION02];
				// difficul_level, the two u_char_no columns, consumed_hp and sort are converted
				// with csAssistFunc.ToInt, while all other fields stay strings.
				int difficul			= csAssistFunc.ToInt(dic[kDETECT_DIFFICUL_LEVEL]);
				int owner				= csAssistFunc.ToInt(dic[kDETECT_OWNER_U_CHAR_NO]);
				int body				= csAssistFunc.ToInt(dic[kDETECT_BODY_U_CHAR_NO]);
				int consumedHp			= csAssistFunc.ToInt(dic[kDETECT_CONSUMED_HP]);		
				int sort				= csAssistFunc.ToInt(dic[kDETECT_SORT]);
				string pageGroup		= dic[kDETECT_PAGEGROUP];
				string progressGroup	= dic[kDETECT_PROGRESSGROUP];
				string coinID			= dic[KDETECT_COINID];

				DetectStageData data = new DetectStageData(sceStageId, stageTitle, stageSubTitle, fileNo, thumbnail, contents,
				                                           contentsLock, condition01, condition02, difficul, owner, body,
				                                           consumedHp, sort, pageGroup, progressGroup, coinID);
				list.Add(data);
			}
		}
		
		//	정렬
		list.Sort(SortBySortNumber);
		
		return list;
	}

	public DetectStageData getDetectStageData(string stageId)
	{
		// Unlike the list method, this returns null for an unknown stageId, and a null stageId
		// throws from ContainsKey.
		Dictionary<string,string> dic = getDic(stageId);
		DetectStageData data = null;
		if(dic != null)
		{
			string sceStageId		= dic[kSCE_STAGE_ID];
			string stageTitle		= dic[kSTAGE_TITLE];
			string stageSubTitle	= dic[kSTAGE_SUB_TITLE];
			string fileNo			= dic[kDETECT_FILE_NO];
			string thumbnail		= dic[kTHUMBNAIL];
			
			string contents			= dic[kDETECT_CONTENTS];
			string contentsLock		= dic[kDETECT_CONTENTSLOCK];
			string condition01		= dic[kDETECT_CONDITION01];
			string condition02		= dic[kDETECT_CONDITION02];
			int difficul			= csAssistFunc.ToInt(dic[kDETECT_DIFFICUL_LEVEL]);
			int owner				= csAssistFunc.ToInt(dic[kDETECT_OWNER_U_CHAR_NO]);
			int body				= csAssistFunc.ToInt(dic[kDETECT_BODY_U_CHAR_NO]);
			int consumedHp			= csAssistFunc.ToInt(dic[kDETECT_CONSUMED_HP]);		
			int sort				= csAssistFunc.ToInt(dic[kDETECT_SORT]);
			string pageGroup		= dic[kDETECT_PAGEGROUP];
			string progressGroup	= dic[kDETECT_PROGRESSGROUP];
			string coinID			= dic[KDETECT_COINID];
			
			data = new DetectStageData(sceStageId, stageTitle, stageSubTitle, fileNo, thumbnail, contents,
			                           contentsLock, condition01, condition02, difficul, owner, body,
			                           consumedHp, sort, pageGroup, progressGroup, coinID);
		}

		return data;
	}

}
