/*
 * Parses table-shaped XML into string dictionaries. The input is a rows element whose key
 * attribute names the key column, with row children that hold one element per column. Results come
 * in three shapes: key to one value, key to a column dictionary, or key to a list of column
 * dictionaries. Each public load method picks the text source from a flag (Resources XML or a ZXT
 * file through ResourcesLoadFromLocal), parses it, and either returns the result through an out
 * parameter or hands it to the matching event. The callback-style methods then destroy this
 * component, so each instance serves one load. The parsed tree stays in mNode until ClearData or
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XMLManager : MonoBehaviour {

	public delegate void FinishedLoad(Dictionary<string, string> dic);

	public delegate void FinishedLoadDual(Dictionary<string ,Dictionary<string, string>> dic);

	public delegate void FinishedLoadList(Dictionary<string, List<Dictionary<string, string>>> dic);

	/// <summary>
	/// Root of the last parsed document. Each parsing method overwrites it, and ClearData clears
	/// and drops it.
	/// </summary>
	private XMLNode mNode;
	public int nMaxCountInXML;
	private string _customKey;

	public event FinishedLoad evFinishedLoad;

	public event FinishedLoadDual evFinishedLoadDual;

	public event FinishedLoadList evFinishedLoadList;

	// Use this for initialization
	void Start () {
	
	}

	void OnDestroy()
	{
		ClearData ();
	}

	public void ClearData()
	{
		if(mNode != null)
		{
			mNode.Clear();
		}
		mNode = null;
	}
	
	private void evLoadComp(string fileContents)
	{
		Dictionary<string, string> data = null;
		data = parsingSingle (fileContents);
		if(evFinishedLoad != null)
		{
			evFinishedLoad(data);
		}
		// Removes only this component, not its GameObject, once listeners have the data. Callers
		// must not reuse the instance afterwards.
		Destroy (this);
	}
	
	private void evLoadCompDual(string fileContents)
	{
		Dictionary<string, Dictionary<string, string>> data = null;
		data = parsingDual (fileContents);
		if(evFinishedLoadDual != null)
		{
			evFinishedLoadDual(data);
		}
		Destroy (this);
	}

	private void evLoadCompList(string fileContents)
	{
		Dictionary<string, List<Dictionary<string, string>>> data = null;
		data = parsingList (fileContents);
		if(evFinishedLoadList != null)
		{
			evFinishedLoadList(data);
		}
		Destroy (this);
	}
	
	private Dictionary<string, string> parsingSingle(string fileContents)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		
		XMLParser parser = new XMLParser();
		mNode = parser.Parse(fileContents);
		
		// Reads the table node and its key attribute. If the attribute is missing, GetXMLAttr
		// yields an empty string, so no column name matches the key and every row lands under the
		// key "".
		XMLNode rowsNode = mNode.GetNode("rows>0");
		string key = GetXMLAttr(rowsNode, "key");

		int nCount = 0;
		foreach(XMLNode node in rowsNode.GetNodeList ("row"))
		{
			string value = null;
			string keyValue = string.Empty;
			foreach(string str in node.Keys)
			{	
				// _text and _name are the node's own text and tag entries, not child columns, so
				// they are skipped.
				if(str.Equals("_text") || str.Equals("_name"))
				{
					continue;
				}
				XMLNode valueNode = node.GetNode(str + ">0");
				if(str.Equals(key))
				{
					keyValue = GetXMLValue(valueNode);
				}
				else
				{
					// Each non-key column overwrites value, so with several non-key columns the
					// one enumerated last wins. For example, with key="id",
					// <row><id>3</id><name>A</name></row> gives dic["3"] = "A".
					value = GetXMLValue(valueNode);
				}
				
			}
			
			// A repeated key value keeps the first row's value and only logs a warning. A row with
			// no key column lands under the empty string.
			if(dic.ContainsKey(keyValue))
			{
				Debug.LogWarning ("SAME KEY = " + keyValue);
			}
			else
			{
				dic.Add(keyValue, value);
			}
			
			nCount++;
		}
		
		return dic;
	}

	private Dictionary<string, List<Dictionary<string, string>>> parsingList(string fileContents)
	{
		Dictionary<string, List<Dictionary<string, string>>> dic = new Dictionary<string, List<Dictionary<string, string>>>();
		
		XMLParser parser = new XMLParser();
		mNode = parser.Parse(fileContents);
		
		XMLNode rowsNode = mNode.GetNode("rows>0");
		string key = GetXMLAttr(rowsNode, "key");

		// A non-empty listKey from XMLDeserializeList overrides the key attribute, so a table can
		// be grouped by any column.
		if(!string.IsNullOrEmpty(_customKey))
		{
			key = _customKey;
		}

		int nCount = 0;
		foreach(XMLNode node in rowsNode.GetNodeList ("row"))
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			string keyValue = string.Empty;
			foreach(string str in node.Keys)
			{	
				if(str.Equals("_text") || str.Equals("_name"))
				{
					continue;
				}
				XMLNode valueNode = node.GetNode(str + ">0");
				if(str.Equals(key))
				{
					keyValue = GetXMLValue(valueNode);
				}
				if (data.ContainsKey(GetXMLKey(valueNode)))
				{
					Debug.LogWarning ("SAME KEY = " + GetXMLKey(valueNode));
				}
				else
				{
					// The key column itself is also stored in each row's dictionary, under its tag
					// name.
					data.Add(GetXMLKey(valueNode), GetXMLValue(valueNode));
				}
			}
			// Rows that share a key value are grouped. For example, two rows with group=1 yield
			// dic["1"] holding both row dictionaries, in the order GetNodeList returns them.
			if(dic.ContainsKey(keyValue))
			{
				dic[keyValue].Add(data);
				
			}
			else
			{
				List<Dictionary<string, string>> list = new List<Dictionary<string,string>>();
				list.Add (data);
				dic.Add(keyValue, list);
			}
			
			nCount++;
		}
		
		return dic;
	}

	private Dictionary<string, Dictionary<string, string>> parsingDual(string fileContents)
	{
		Dictionary<string, Dictionary<string, string>> dic = new Dictionary<string, Dictionary<string, string>>();
		
		XMLParser parser = new XMLParser();
		mNode = parser.Parse(fileContents);
		
		XMLNode rowsNode = mNode.GetNode("rows>0");
		string key = GetXMLAttr(rowsNode, "key");
		
		int nCount = 0;
		foreach(XMLNode node in rowsNode.GetNodeList ("row"))
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			string keyValue = string.Empty;
			foreach(string str in node.Keys)
			{	
				if(str.Equals("_text") || str.Equals("_name"))
				{
					continue;
				}
				XMLNode valueNode = node.GetNode(str + ">0");
				if(str.Equals(key))
				{
					keyValue = GetXMLValue(valueNode);
				}
				if (data.ContainsKey(GetXMLKey(valueNode)))
				{
					Debug.LogWarning ("SAME KEY = " + GetXMLKey(valueNode));
				}
				else
				{
					data.Add(GetXMLKey(valueNode), GetXMLValue(valueNode));
				}
			}
			if(dic.ContainsKey(keyValue))
			{
				// Unlike parsingList, a repeated key value drops the later row and keeps the
				// first.
				Debug.LogWarning ("SAME KEY = " + keyValue);
			}
			else
			{
				dic.Add(keyValue, data);
			}
			
			nCount++;
		}
		
		return dic;
	}

	public void XMLDeserializeAsync(string filename, FinishedLoad func)
	{
		// Uses += so earlier subscribers also receive this result, whereas XMLDeserializeList and
		// XMLDeserializeDual assign to their events and replace earlier subscribers.
		evFinishedLoad += func;
		if(!string.IsNullOrEmpty (filename))
		{
			string fileContents = null;

            // Both branches run synchronously despite the method's name: the result is delivered
            // and the component destroyed before this method returns.
            if (C.IsLoadResource)
            {
                fileContents = ResourcesLoadFromLocal.LoadFromResourceXML(filename);
                Dictionary<string, string> data = parsingSingle(fileContents);
                evFinishedLoad(data);
                Destroy(this);
            }
            else
            {
                fileContents = null;
                evLoadComp(ResourcesLoadFromLocal.LoadFromResourceZXT(filename));
            }
		}
		else
		{
			Destroy (this);
		}
	}

	public void XMLDeserialize(string filename, out Dictionary<string, string> dic, bool isLoadResource)
	{
		if(string.IsNullOrEmpty (filename))
		{
			dic = null;
			return;
		}

        // When the flag is false, nothing is loaded and dic comes back null.
        if (isLoadResource)
        {
            string fileContents = ResourcesLoadFromLocal.LoadFromResourceXML(filename);
            dic = parsingSingle(fileContents);
        }
        else
        {
            dic = null;
        }
	}
	
	public void XMLDeserialize(string filename, out Dictionary<string, string> dic)
	{
		if(string.IsNullOrEmpty (filename))
		{
			dic = null;
			return;
		}

        if (C.IsLoadResource)
        {
            string fileContents = ResourcesLoadFromLocal.LoadFromResourceXML(filename);
            dic = parsingSingle(fileContents);
        }
        else
        {
            dic = null;
        }
	}

	public void XMLDeserializeList(string filename, string listKey, FinishedLoadList func)
	{
		evFinishedLoadList = func;
		_customKey = listKey;
		if(!string.IsNullOrEmpty (filename))
		{
			string fileContents = null;

            if (C.IsLoadResource)
            {
                fileContents = ResourcesLoadFromLocal.LoadFromResourceXML(filename);
                Dictionary<string, List<Dictionary<string, string>>> data = parsingList(fileContents);
                evFinishedLoadList(data);
                Destroy(this);
            }
            else
            {
                fileContents = null;
                evLoadCompList(ResourcesLoadFromLocal.LoadFromResourceZXT(filename));
            }
		}
		else
		{
			Destroy (this);
		}
	}
	
	public void XMLDeserializeDual(string filename, FinishedLoadDual func)
	{
		evFinishedLoadDual = func;
		if(!string.IsNullOrEmpty (filename))
		{
			string fileContents = null;

            if (C.IsLoadResource)
            {
                fileContents = ResourcesLoadFromLocal.LoadFromResourceXML(filename);
                Dictionary<string, Dictionary<string, string>> data = parsingDual(fileContents);
                evFinishedLoadDual(data);
                Destroy(this);
            }
            else
            {
                fileContents = null;
                evLoadCompDual(ResourcesLoadFromLocal.LoadFromResourceZXT(filename));
            }
		}
		else
		{
			Destroy (this);
		}
	}
	
	public void XMLDeserialize(string filename, out Dictionary<string ,Dictionary<string, string>> dic, bool isResourceLoad)
	{
		if(string.IsNullOrEmpty (filename))
		{
			dic = null;
			return;
		}
        string fileContents;
        if (isResourceLoad)
        {
            fileContents = ResourcesLoadFromLocal.LoadFromResourceXML(filename);
        }
        else
        {
            fileContents = null;
            ResourcesLoadFromLocal load = gameObject.AddComponent<ResourcesLoadFromLocal>();
            // Splits the path at its last '/'. For example, "data/quest.xml" gives the folder
            // "data" (resolved through pathForDocumentsFile) and the file "quest.xml". The parsed
            // result arrives later through evLoadCompDual, not through dic.
            load.LoadFromAssetbundleXML(ResourcesLoadFromLocal.pathForDocumentsFile(filename.Substring(0, filename.LastIndexOf('/'))), filename.Substring(filename.LastIndexOf('/') + 1), fileContents, evLoadCompDual);
        }

		// dic is filled only on the Resources path; the asset-bundle path returns null here.
		dic = isResourceLoad ? parsingDual (fileContents) : null;
	}
	
	public void XMLDeserialize(string filename, out Dictionary<string ,Dictionary<string, string>> dic)
	{
		XMLDeserialize (filename, out dic, C.IsLoadResource);
	}

	/// <summary>
	/// Each of these helpers returns an empty string when reading fails, including when a missing
	/// column leaves a null node, so absent data becomes "".
	/// </summary>
	private string GetXMLKey(XMLNode node)
	{
		try{
			return node.GetValue("_name");
		}catch(Exception)
		{
			return string.Empty;
		}
	}
	
	private string GetXMLValue(XMLNode node)
	{
		try{
			return node.GetValue("_text");
		}catch(Exception)
		{
			return string.Empty;
		}
	}
	
	
	private string GetXMLAttr(XMLNode node, string attr)
	{
		try{
			// Attributes are read with an "@" prefix, and failures here are also logged.
			return node.GetValue("@" + attr);
		}catch(Exception)
		{
			Debug.Log ("GetXMLAttr exception");
			return string.Empty;
		}
	}
}
