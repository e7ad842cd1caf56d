using UnityEngine;

// The share popup of the option page.
public class csSharePopup : MonoBehaviour
{
	public static csSharePopup showPopup(string key, csPlatformSharePlugin.CLIENT_SHARE_TYPE type, bool isShow)
	{
		throw new System.NotImplementedException("shows the popup that shares the game (KAKAOLINK) or opens the store's review page (REVIEW) (option page job)");
	}
}
