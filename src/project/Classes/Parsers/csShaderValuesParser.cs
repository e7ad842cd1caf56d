/*
 * Reads t_shader_values grouped by name and writes each row of a group into a Material as a float,
 * colour or vector property. The file also fills the keyed Dic, but setMaterialValues reads only
 * ListDic.
 */
using UnityEngine;
using System.Collections.Generic;

public class csShaderValuesParser : csXmlParserBase
{
	public const string kNAME				= "name";
	public const string kTYPE				= "type";
	public const string kPROPERTY			= "property";
	public const string kVALUE				= "value";

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }
	public Dictionary<string, List<Dictionary<string, string>>> ListDic { get { return _listDic; } set { _listDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getListKey()
	{
		return kNAME;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_shader_values";
	}

	//	type "float": value; "color" / "vector": "x:y:z:w"
	public void setMaterialValues(string key, Material material)
	{
		// A null, empty or unknown key leaves the material untouched.
		if(string.IsNullOrEmpty(key) || !_listDic.ContainsKey(key)) return;

		foreach(Dictionary<string, string> dic in _listDic[key])
		{
			// Values fill at most four slots and the rest stay 0: "1:0.5:0:1" as a color gives (1,
			// 0.5, 0, 1), while "0.3" as a color gives (0.3, 0, 0, 0) with alpha 0; a fifth part
			// is ignored.
			string[] v = dic[kVALUE].Split(':');
			float[] f = new float[4];
			for(int i = 0; i < v.Length && i < 4; i++) f[i] = csAssistFunc.ToFloat(v[i]);

			// Any type other than "float" or "color", not only "vector", is written with
			// SetVector.
			if(dic[kTYPE].Equals("float")) material.SetFloat(dic[kPROPERTY], f[0]);
			else if(dic[kTYPE].Equals("color")) material.SetColor(dic[kPROPERTY], new Color(f[0], f[1], f[2], f[3]));
			else material.SetVector(dic[kPROPERTY], new Vector4(f[0], f[1], f[2], f[3]));
		}
	}
}
