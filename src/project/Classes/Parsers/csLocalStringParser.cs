/*
 * Loads a flat key-to-text table through an XMLManager component added in Awake, and getString
 * returns entries with each "@n" turned into a newline.
 */
using UnityEngine;
using System.Collections.Generic;

public class csLocalStringParser: MonoBehaviour
{
	private Dictionary<string, string> _dic;

	private void Awake()
	{
		XMLManager xml = gameObject.AddComponent< XMLManager >();
		xml.XMLDeserialize("Project/Detect/XML/t_local_string", out _dic, true);
	}

	private void OnDestroy()
	{
		if(_dic != null) _dic.Clear();
	}

	public bool checkDic()
	{
		return (_dic == null) ? false : true;
	}
	
	public string getString(string key)
	{
		if(string.IsNullOrEmpty(key)) return "key is empty";
		if(_dic == null)
		{
			Debug.Log("csLocalStringParser getString Error (_dic is null)");
			return null;
		}
		
		// Unknown keys echo the key itself, an empty key returns a fixed message, and an unloaded
		// table returns null.
		if(_dic.ContainsKey(key)) return _dic[key].Replace("@n", "\n");
		
		return key;
	}
}
