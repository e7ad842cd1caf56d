/*
 * Loads one XML table on Awake through XMLManager components on the same object, in a shape picked
 * by the overrides. Each callback keeps what it delivers in _dic, _dualDic or _listDic, and
 * subclasses read these once checkLoad is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class csXmlParserBase : MonoBehaviour
{
	protected Dictionary<string, string> _dic;
	protected Dictionary<string, Dictionary<string, string>> _dualDic;
	protected Dictionary<string, List<Dictionary<string, string>>> _listDic;

	//	true: { key column value : { column : value } }, false: { key column value : value }
	protected virtual bool isDual()
	{
		return false;
	}

	//	not null: also load { column value : [ { column : value } ] }
	protected virtual string getListKey()
	{
		return null;
	}

	protected virtual string getXmlFileName()
	{
		return null;
	}

	protected virtual void Awake()
	{
		// Dual wins over plain, and plain loads only when there is no list key; a list key adds
		// its own XMLManager, even next to a dual load.
		if(isDual())
		{
			gameObject.AddComponent<XMLManager>().XMLDeserializeDual(getXmlFileName(), evFinishedLoadDual);
		}
		else if(getListKey() == null)
		{
			gameObject.AddComponent<XMLManager>().XMLDeserializeAsync(getXmlFileName(), evFinishedLoad);
		}

		if(getListKey() != null)
		{
			gameObject.AddComponent<XMLManager>().XMLDeserializeList(getXmlFileName(), getListKey(), evFinishedLoadList);
		}
	}

	protected virtual void evFinishedLoad(Dictionary<string, string> dic)
	{
		_dic = dic;
	}

	protected virtual void evFinishedLoadDual(Dictionary<string, Dictionary<string, string>> dic)
	{
		_dualDic = dic;
	}

	protected virtual void evFinishedLoadList(Dictionary<string, List<Dictionary<string, string>>> dic)
	{
		_listDic = dic;
	}

	public bool checkLoad()
	{
		// True once any one shape has arrived, so a parser loading both dual and list can report
		// loaded before the second finishes.
		return (_dic != null || _dualDic != null || _listDic != null);
	}

	//	the downloaded file (documents folder) is there
	public bool checkFile()
	{
		return C.IsLoadResource || System.IO.File.Exists(ResourcesLoadFromLocal.pathForDocumentsFile(getXmlFileName() + ".zxt"));
	}
}
