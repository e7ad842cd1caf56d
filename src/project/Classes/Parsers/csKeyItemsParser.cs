/*
 * Reads t_keyitems as a flat key-to-string table; getString returns null, not an empty string, for
 * a null, empty or unknown key.
 */
using System.Collections.Generic;

public class csKeyItemsParser : csXmlParserBase
{
	public Dictionary<string, string> Dic { get { return _dic; } set { _dic = value; } }

	protected override string getXmlFileName()
	{
		return "XML/t_keyitems";
	}

	public string getString(string key)
	{
		if(!string.IsNullOrEmpty(key) && _dic.ContainsKey(key)) return _dic[key];

		return null;
	}
}
