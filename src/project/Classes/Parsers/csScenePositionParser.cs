/*
 * Looks up positions in t_scene_position by a key that may carry text in parentheses, returning
 * the row's x and y as a Vector2 and whether its type is relative.
 */
using UnityEngine;
using System.Collections.Generic;

public class csScenePositionParser : csXmlParserBase
{
	public const string kTYPE				= "type";
	public const string kX					= "x";
	public const string kY					= "y";

	public const string kTYPE_RELATIVE		= "relative";

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_scene_position";
	}

	//	"pos(x=..,y=..)" -> row of "pos"
	public Dictionary<string, string> getDic(string key)
	{
		if(string.IsNullOrEmpty(key)) return null;

		// Everything from the first '(' on is dropped, so "pos(x=1,y=2)" looks up "pos" and a key
		// with no '(' is used whole.
		key = key.Split('(')[0];
		if(_dualDic.ContainsKey(key)) return _dualDic[key];

		return null;
	}

	public Vector2 getPosition(string key)
	{
		Vector2 value = Vector2.zero;

		// An unknown key gives Vector2.zero; the values written inside the parentheses play no
		// part in the position here.
		Dictionary<string, string> dic = getDic(key);
		if(dic != null)
		{
			value.x = csAssistFunc.ToFloat(dic[kX]);
			value.y = csAssistFunc.ToFloat(dic[kY]);
		}

		return value;
	}

	public bool IsRelativePosition(string key)
	{
		Dictionary<string, string> dic = getDic(key);

		// True only for type exactly "relative"; an unknown key gives false.
		return (dic != null && dic[kTYPE].Equals(kTYPE_RELATIVE));
	}
}
