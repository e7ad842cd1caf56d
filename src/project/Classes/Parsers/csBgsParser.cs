/*
 * Exposes t_bgs as a two-level dictionary: isDual returns true, and Dic reads and replaces the
 * base class's _dualDic directly, so setting Dic changes the table for every reader.
 */
using System.Collections.Generic;

public class csBgsParser : csXmlParserBase
{
	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_bgs";
	}
}
