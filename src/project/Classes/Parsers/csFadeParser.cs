/*
 * Serves fade settings from a two-level table in which each row key maps to a dictionary of column
 * values. GetFadeInfo turns a key such as "name(...)" into a
 * csStoryFadePhaseController.csFadeInfo. The text before the parenthesis picks the row, and the
 * values csAssistFunc.GetSubValues reads from the full key are applied on top of that row.
 */
using UnityEngine;
using System.Collections.Generic;

public class csFadeParser : csXmlParserBase
{
	public const string kIDX				= "idx";
	public const string kKEY				= "key";
	public const string kDURATION			= "duration";
	public const string kDELAY				= "delay";
	public const string kFADETYPE			= "fade_type";
	public const string kEASE_TYPE			= "ease_type";
	public const string kOFFSET_X			= "offset_x";
	public const string kOFFSET_Y			= "offset_y";
	public const string kROTATE_Z			= "rotate_z";
	public const string kR					= "r";
	public const string kG					= "g";
	public const string kB					= "b";
	public const string kREVERSE_H			= "reverse_h";
	public const string kREVERSE_V			= "reverse_v";
	public const string kUSE_ALPHA			= "use_alpha";
	public const string kSPLIT_H			= "split_h";
	public const string kSPLIT_V			= "split_v";
	public const string kDISPERSION			= "dispersion";
	public const string kWAVES				= "waves";
	public const string kFILL_DIRECTION		= "fill_direction";
	public const string kINVERT_FILL		= "invert_fill";

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }
	
	protected override bool isDual()
	{
		return true;
	}
	
	protected override string getXmlFileName()
	{
		return "XML/t_fade";
	}
	
	/// <summary>
	/// The key must not be null, since Dictionary.ContainsKey throws on a null key; an unknown key
	/// yields null.
	/// </summary>
	public Dictionary<string, string> getDic(string key)
	{
		if(_dualDic.ContainsKey(key)) return _dualDic[key];

		return null;
	}

	public csStoryFadePhaseController.csFadeInfo GetFadeInfo(string key)
	{
		csStoryFadePhaseController.csFadeInfo value = null;
		if(string.IsNullOrEmpty(key)) return value;

		// Sub-values are read from the untrimmed key before the next line cuts it down, e.g.
		// "fadeA(x)" is looked up as "fadeA", and a key without '(' is used whole.
		Dictionary<string,string> arg = csAssistFunc.GetSubValues(key);
		key = key.Split('(')[0];

		if(_dualDic.ContainsKey(key))
		{
			value = new csStoryFadePhaseController.csFadeInfo();
			value.InitWithDictionary(_dualDic[key]);
		}

		// Overrides are applied only when the base row was found, so an unknown row name returns
		// null even if arguments were given.
		if(value != null && arg != null)
		{
			value.SetDictionary(arg);
		}

		return value;
	}
}
