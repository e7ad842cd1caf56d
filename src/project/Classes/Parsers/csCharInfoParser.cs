/*
 * Looks up character rows of t_char_info by key and reads single columns from them. getDic returns
 * null for a null, empty or unknown key, and getValue turns both that case and a missing column
 * into an empty string, so getName, getFileName and getColor never return null.
 */
using System.Collections.Generic;

public class csCharInfoParser : csXmlParserBase
{
	public const string kNAME				= "name";
	public const string kFILE_NAME			= "file_name";
	public const string kCOLOR				= "color";	// optional column: name colour in the history

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_char_info";
	}

	public Dictionary<string, string> getDic(string key)
	{
		if(!string.IsNullOrEmpty(key) && _dualDic.ContainsKey(key)) return _dualDic[key];

		return null;
	}

	private string getValue(string key, string column)
	{
		Dictionary<string, string> dic = getDic(key);
		// Example: a row without a color column makes getColor return an empty string, the same
		// result as an unknown key, so callers cannot tell the two apart.
		if(dic != null && dic.ContainsKey(column)) return dic[column];

		return string.Empty;
	}

	public string getName(string key)
	{
		return getValue(key, kNAME);
	}

	public string getFileName(string key)
	{
		return getValue(key, kFILE_NAME);
	}

	public string getColor(string key)
	{
		return getValue(key, kCOLOR);
	}
}
