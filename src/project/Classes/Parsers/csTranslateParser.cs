/*
 * Reads t_translate and builds a new csStoryTranslateInfo from a row through SetDictionary on each
 * GetTranslate call; a null, empty or unknown key returns null.
 */
using System.Collections.Generic;

public class csTranslateParser : csXmlParserBase
{
	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_translate";
	}

	public csStoryTranslateInfo GetTranslate(string key)
	{
		if(string.IsNullOrEmpty(key) || !_dualDic.ContainsKey(key)) return null;

		csStoryTranslateInfo value = new csStoryTranslateInfo();
		value.SetDictionary(_dualDic[key]);

		return value;
	}
}
