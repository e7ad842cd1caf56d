/*
 * Reads t_string as key-to-text pairs and returns display text with each "@n" turned into a line
 * break. A null or empty key returns the literal "key is empty", and an unknown key returns the
 * key itself, so a missing entry shows up as its key rather than null.
 */
using System.Collections.Generic;

public class csTStringParser : csXmlParserBase
{
	public Dictionary<string, string> Dic { get { return _dic; } set { _dic = value; } }

	protected override string getXmlFileName()
	{
		return "XML/t_string";
	}

	public string getString(string key)
	{
		if(string.IsNullOrEmpty(key)) return "key is empty";
		if(_dic.ContainsKey(key)) return _dic[key].Replace("@n", "\n");

		return key;
	}
}
