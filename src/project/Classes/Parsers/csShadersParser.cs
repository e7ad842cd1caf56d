/*
 * Maps a t_shaders key to a Shader by passing the row's file_name to Shader.Find, which returns
 * null when no shader of that name is available; a null, empty or unknown key also gives null.
 */
using UnityEngine;
using System.Collections.Generic;

public class csShadersParser : csXmlParserBase
{
	public const string kFILE_NAME			= "file_name";

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_shaders";
	}

	public Shader getShader(string key)
	{
		if(string.IsNullOrEmpty(key) || !_dualDic.ContainsKey(key)) return null;

		return Shader.Find(_dualDic[key][kFILE_NAME]);
	}
}
