using UnityEngine;

// The share popup: the share plug-ins are not on a PC, so it is only logged.
public class csSharePopup : MonoBehaviour
{
	public static csSharePopup showPopup(string key, csPlatformSharePlugin.CLIENT_SHARE_TYPE type, bool isShow)
	{
		Debug.Log("csSharePopup.showPopup " + type);
		return null;
	}
}
