/*
 * Reads t_eye_offset rows of x and y and returns them as a Vector2. A null, empty or unknown key
 * gives Vector2.zero, the same as a row holding 0 and 0, so callers cannot tell a missing row from
 * a zero offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class csEyeOffsetParser : csXmlParserBase
{
	public const string kX					= "x";
	public const string kY					= "y";

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_eye_offset";
	}

	public Vector2 getOffset(string key)
	{
		Vector2 value = Vector2.zero;

		if(!string.IsNullOrEmpty(key) && _dualDic.ContainsKey(key))
		{
			value.x = csAssistFunc.ToFloat(_dualDic[key][kX]);
			value.y = csAssistFunc.ToFloat(_dualDic[key][kY]);
		}

		return value;
	}
}
