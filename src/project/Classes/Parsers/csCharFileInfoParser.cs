/*
 * Reads t_char_file_info rows and turns them into csCharFileInfo records whose lock flag depends
 * on the stage ids the caller passes in. Numbers are parsed with csAssistFunc.ToInt; rows come
 * back in the dictionary's enumeration order, with Sort carried along for the caller rather than
 * applied here.
 */
using System.Collections.Generic;

public class csCharFileInfoParser : csXmlParserBase
{
	public const string kCHAR_NO			= "char_no";
	public const string kUNLOCK_STAGE_ID	= "unlock_stage_id";
	public const string kINFO_ICON			= "info_icon";
	public const string kINFO_FILE			= "info_file";
	public const string kINFO_TEXT			= "info_text";
	public const string kSORT				= "sort";

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_char_file_info";
	}

	//	every file; locked while its unlock stage is not in goodStageIds
	public List<csCharFileInfo> CharFileInfoList(List<string> goodStageIds)
	{
		List<csCharFileInfo> list = new List<csCharFileInfo>();

		foreach(Dictionary<string, string> dic in _dualDic.Values)
		{
			string unlockStageId = dic[kUNLOCK_STAGE_ID];
			// An empty unlock_stage_id never locks; otherwise the file stays locked until
			// goodStageIds holds that id, e.g. unlock_stage_id "12" with goodStageIds ["10", "12"]
			// is unlocked.
			bool isLock = !string.IsNullOrEmpty(unlockStageId) && !goodStageIds.Contains(unlockStageId);

			list.Add(new csCharFileInfo(csAssistFunc.ToInt(dic[kCHAR_NO]), csAssistFunc.ToInt(dic[kSORT]), isLock,
			                            dic[kINFO_ICON], dic[kINFO_FILE], dic[kINFO_TEXT]));
		}

		return list;
	}
}
