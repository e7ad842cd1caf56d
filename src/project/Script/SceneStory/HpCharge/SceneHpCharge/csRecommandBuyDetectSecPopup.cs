/*
 * Popup that shows one of two buttons depending on whether the detectsec app is installed. One
 * button opens the store page; the other launches the app through a scheme URL. Both handlers
 * first log a tap event when the csAdjustManager instance exists, then read the target URL from
 * KeyItems by platform.
 */
using UnityEngine;

public class csRecommandBuyDetectSecPopup : csPopupComponentBase
{

    public GameObject btnHaveApp;     //DS2を持っているならこっち

    public GameObject btnNoHaveApp;   //DS2を持っていないならこっち

    public static csRecommandBuyDetectSecPopup createInstanceFromPrefab()
    {

        csRecommandBuyDetectSecPopup comp = csAssistFunc.LoadTargetProjectPrefab<csRecommandBuyDetectSecPopup>(C.MAINROOT(), "Common", "RecommandBuyDetectSec");

        return comp;
    }

    protected override void Start()
    {
        base.Start();

        // Exactly one of the two buttons is active after Start.
        bool isHaveDetectSecApp = ApplicationChecker.IsItInstalled(C.PROJECT.DETECT2);

        btnHaveApp.SetActive(isHaveDetectSecApp);
        btnNoHaveApp.SetActive(!isHaveDetectSecApp);
    }

    //簡略化して誘導する
    public void OnJumpStore()
    {
		//追跡用
		if(SingletonMonoBehaviour<csAdjustManager>.Instance != null)
		{
			// The tap event is skipped when no csAdjustManager instance exists.
			SingletonMonoBehaviour<csAdjustManager>.Instance.addEventAtButtonTap(GetType().ToString(), csAdjustManager.EventTapName.yes, "jump_detectsec_store");
		}

        // Any platform other than Android, the editor included, uses the iOS store key.
        if (Application.platform == RuntimePlatform.Android)
        {
            string url = GM.StrMgr.KeyItems.getString("storeurl_detectsec_and");
            Application.OpenURL(url);  //アプリストアに飛ぶ
        }
        else
        {
            string url = GM.StrMgr.KeyItems.getString("storeurl_detectsec_ios");
            Application.OpenURL(url);  //アプリストアに飛ぶ
        }

    }

    public void OnJumpDetectSec()
    {
		//追跡用
		if(SingletonMonoBehaviour<csAdjustManager>.Instance != null)
		{
			SingletonMonoBehaviour<csAdjustManager>.Instance.addEventAtButtonTap(GetType().ToString(), csAdjustManager.EventTapName.yes, "jump_detectsec_app");
		}

        //ここでディテクトセックを起動させればいい
        string schemeUrl = Application.platform == RuntimePlatform.Android
                            ? "schemeUrl_detectsec_and"
                            : "schemeUrl_detectsec_ios";
        // The key is chosen above by the same Android-or-else rule as OnJumpStore.
        string url = GM.StrMgr.KeyItems.getString(schemeUrl);
        ApplicationChecker.LaunchProcess(url);   //ディテクトセックを起動
    }

}
