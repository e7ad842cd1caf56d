/*
 * Picks a random t_doubt_fail_master row for a character: getRandomCharDic collects every row
 * whose char_no equals the argument and returns one of them, or null when none match.
 */
using UnityEngine;
using System.Collections.Generic;

public class csDoubtFailParser : csXmlParserBase
{
	public const string kCHAR_NO			= "char_no";

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_doubt_fail_master";
	}

	//	one of the rows of the character, at random
	public Dictionary<string, string> getRandomCharDic(string charNo)
	{
		List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
		foreach(Dictionary<string, string> dic in _dualDic.Values)
		{
			// string.Equals compares ordinally, so "01" and "1" count as different characters, and
			// a null charNo matches nothing.
			if(dic[kCHAR_NO].Equals(charNo)) list.Add(dic);
		}

		if(list.Count == 0) return null;

		// Random.Range with int arguments excludes the upper bound, so three matches give index 0,
		// 1 or 2, each equally likely.
		return list[Random.Range(0, list.Count)];
	}
}
