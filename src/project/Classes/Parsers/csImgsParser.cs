/*
 * Looks up image rows from a two-level table, where each key maps to column values such as
 * offsets, shader name and mouth frame. The typed getters share one pattern: an empty or unknown
 * key gives a default, and a known row is read by column name.
 */
using UnityEngine;
using System.Collections.Generic;

public class csImgsParser : csXmlParserBase
{
	public const string kKEY_NAME			= "name";
	public const string kKEY_UCHARNO		= "u_char_no";
	public const string kKEY_REAR			= "rear_img";
	public const string kKEY_FRONT			= "front_img";
	public const string kKEY_ANIFILE		= "ani_file";
	public const string kKEY_EYE			= "eye";
	public const string kKEY_MOUTH			= "mouth";
	public const string kKEY_MOUTH_FRAME	= "mouth_frame";
	public const string kKEY_ANIMATION		= "animation";
	public const string kKEY_IMG			= "img";
	public const string kKEY_DOUBTFAILFACEID= "doubt_fail_face_id";
	public const string kKEY_OFFSETX		= "offsetx";
	public const string kKEY_OFFSETY		= "offsety";
	public const string kKEY_CNT			= "cnt";
	public const string kKEY_SHADER			= "shader";
	
	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}
	
	protected override string getXmlFileName()
	{
		return "XML/t_imgs";
	}

	public Dictionary<string, string> getDic(string key)
	{
		if(string.IsNullOrEmpty(key)) return null;
		if(_dualDic.ContainsKey(key)) return _dualDic[key];

		return null;
	}
	
	/// <summary>
	/// return the point that want to move
	/// </summary>
	public Vector2 getOffset(string key)
	{
		// Returns (0,0) for an empty or unknown key; a known row must contain both offset columns
		// or the dictionary indexer throws KeyNotFoundException.
		Vector2 value = Vector2.zero;

		if(!string.IsNullOrEmpty(key) && _dualDic.ContainsKey(key))
		{
			Dictionary<string, string> dic = _dualDic[key];
			value.x = csAssistFunc.ToFloat(dic[kKEY_OFFSETX]);
			value.y = csAssistFunc.ToFloat(dic[kKEY_OFFSETY]);
		}

		return value;
	}

	public string getShader(string key)
	{
		// Null when the key is empty or unknown, otherwise the row's shader column as stored.
		string value = null;

		if(!string.IsNullOrEmpty(key) && _dualDic.ContainsKey(key))
		{
			Dictionary<string, string> dic = _dualDic[key];
			value = dic[kKEY_SHADER];
		}

		return value;
	}

	public float getMouthFrame(string key)
	{
		// Gives 0 for an empty or unknown key, otherwise the mouth_frame column converted with
		// csAssistFunc.ToFloat.
		float value = 0;

		if(!string.IsNullOrEmpty(key) && _dualDic.ContainsKey(key))
		{
			value = csAssistFunc.ToFloat(_dualDic[key][kKEY_MOUTH_FRAME]);
		}

		return value;
	}

}
