/*
 * Builds csTutorialMasterInfo objects from the rows of the tutorial master table, which the base
 * Awake loads into _dualDic because isDual returns true. GetList reads that dictionary, so it
 * needs checkLoad to be true first.
 */
using System;
using System.Collections.Generic;

public class csTutorialMasterParser : csXmlParserBase
{
	public const string kSCENE				= "scene";
	public const string kSTART_TYPE			= "start_type";
	public const string kTYPE_DETAIL		= "type_detail";
	public const string kFLOW				= "flow";

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	//	unfinished tutorials of the user (MyGetUserState)
	public string[] TutorialMasterIds { get; set; }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_tutorial_master";
	}

	//	start_type / flow: enum name or number; scene "none" = any scene
	public List<csTutorialMasterInfo> GetList(string[] ids)
	{
		List<csTutorialMasterInfo> list = new List<csTutorialMasterInfo>();

		foreach(string id in ids)
		{
			// Ids missing from the table are skipped, so the list can be shorter than ids.
			if(!_dualDic.ContainsKey(id)) continue;

			Dictionary<string, string> dic = _dualDic[id];
			csTutorialMasterInfo info = new csTutorialMasterInfo();
			info.TutorialMasterId	= id;
			info.Scene				= dic[kSCENE].Equals(csTutorialMasterInfo.NONE_SCENE) ? string.Empty : dic[kSCENE];
			// An unknown name throws ArgumentException and ends the whole call; a number parses
			// even if no member has it.
			info.StartTutorialType	= (csTutorialMasterInfo.StartType)Enum.Parse(typeof(csTutorialMasterInfo.StartType), dic[kSTART_TYPE]);
			info.TypeDetail			= dic[kTYPE_DETAIL];
			info.Flow				= (csTutorialMasterInfo.FlowType)Enum.Parse(typeof(csTutorialMasterInfo.FlowType), dic[kFLOW]);
			list.Add(info);
		}

		return list;
	}
}
