/*
 * Reads t_cameraworks as a two-level dictionary and turns one row into a
 * csStoryCameraWork.CameraWorkInfo on request. GetCamerawork returns null for a null, empty or
 * unknown key, and otherwise builds a new info from that row through SetDictionary on each call.
 */
using System.Collections.Generic;

public class csCameraworksParser : csXmlParserBase
{
	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_cameraworks";
	}

	public csStoryCameraWork.CameraWorkInfo GetCamerawork(string key)
	{
		if(string.IsNullOrEmpty(key) || !_dualDic.ContainsKey(key)) return null;

		csStoryCameraWork.CameraWorkInfo value = new csStoryCameraWork.CameraWorkInfo();
		value.SetDictionary(_dualDic[key]);

		return value;
	}
}
