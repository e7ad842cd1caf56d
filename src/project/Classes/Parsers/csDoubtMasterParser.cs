/*
 * Reads t_doubt_master and builds a new DoubtData, initialised from the row, on each GetDoubtInfo
 * call; a null, empty or unknown id gives null.
 */
using System.Collections.Generic;

public class csDoubtMasterParser : csXmlParserBase
{
	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_doubt_master";
	}

	public DoubtData GetDoubtInfo(string doubtLocalId)
	{
		if(string.IsNullOrEmpty(doubtLocalId) || !_dualDic.ContainsKey(doubtLocalId)) return null;

		DoubtData value = new DoubtData();
		value.Init(_dualDic[doubtLocalId]);

		return value;
	}
}
