using UnityEngine;

// The share popup of the option page: OK shares the game on the share sheet (KAKAOLINK) or opens the store's review page (REVIEW).
public class csSharePopup : csPopupComponentBase
{
	[SerializeField] private UILabel _labelMessage;
	private csPlatformSharePlugin.CLIENT_SHARE_TYPE _type;

	public static csSharePopup showPopup(string key, csPlatformSharePlugin.CLIENT_SHARE_TYPE type, bool isShow)
	{
		csSharePopup popup = getComponentFromPrefab("Project/Detect/Prefabs/Common/SharePopup", C.MAINROOT(), 610).GetComponent<csSharePopup>();
		popup._type = type;
		popup._labelMessage.text = csGameManager.GetString(key != string.Empty ? key : type == csPlatformSharePlugin.CLIENT_SHARE_TYPE.REVIEW ? "CM000101" : "CM000100");
		if (!isShow)
		{
			popup.OnOk();
		}
		return popup;
	}

	public void OnOk()
	{
		if (_type == csPlatformSharePlugin.CLIENT_SHARE_TYPE.REVIEW)
		{
			Application.OpenURL(C.GM().StrMgr.KeyItems.getString(Application.platform == RuntimePlatform.Android ? "storeurl_review_and" : "storeurl_review_ios"));
		}
		else
		{
			csPlatformSharePlugin.share(csGameManager.GetString("HP000010"), delegate(SocialTypes socialType) { Debug.Log("shared on " + socialType); }, delegate {});
		}
		OnBack();
	}
}
