/*
 * Popup for taking over an account on a new device, where the player types an auth code and a
 * password. A successful UserTryMoveDevice request clears local user info and sends the game back
 * to the login scene. showPopup creates the prefab under MainRoot with a grow animation, and
 * Update keeps both inputs free of whitespace. OnOk validates the input, sendTryMoveDevice posts
 * it, and receiveData or receiveLoginError reports the result. Closing goes through rollbackPosZ
 * and an iTween shrink whose completion destroys the object.
 */
using UnityEngine;
using System.Collections;

public class csMoveDevicePopup : MonoBehaviour
{
    /// <summary>
    /// Upper bound applied to posZ by rollbackPosZ.
    /// </summary>
    private const int defaultPosZ = -660;
    private const int posOffset = 30;
    /// <summary>
    /// Static, so every instance shares one Z value; it changes only in rollbackPosZ and is read
    /// whenever a popup is created.
    /// </summary>
    private static int posZ = -630;

    public UIInput inputAuthCode;
    public UIInput inputAuthPass;

    //ローカライズ
    public GameObject lbAuthCode;
    public GameObject lbAuthPass;

    public UILabel labelAuthCodePlaceholder;
    public UILabel labelAuthPassPlaceholder;

    public GameObject lbAlert;
    public GameObject imgbtnCancel;

    /// <summary>
    /// Tutorial key set by Init; each Start checks it before starting a popup tutorial.
    /// </summary>
    protected string _key;
    protected MoveDeviceTypeKind _moveDeviceType;

    #region delegate
    public delegate void PopupMoveDevice();
    public event PopupMoveDevice evPopupMoveDevice;

    #endregion

    /// <summary>
    /// Returns null when no MainRoot object exists; otherwise Init runs before Start, so the key is
    /// in place for the tutorial check.
    /// </summary>
    public static csMoveDevicePopup showPopup( string key)
    {
        GameObject popup = getPopup();

        if(popup != null)
        {
            csMoveDevicePopup pupup_com = popup.GetComponent<csMoveDevicePopup>();
            pupup_com.Init( key);
        }

        return popup != null ? popup.GetComponent<csMoveDevicePopup>() : null;
    }

    private static GameObject getPopup()
    {
        string path;

        GameObject main = GameObject.FindWithTag("MainRoot");
        
        if(main == null)
        {
            Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
            return null;
        }

        path = "Project/Detect/Prefabs/Common/MoveDevicePopup";
        return createInstance(main, path);
    }

    /// <summary>
    /// 画面描画時の深度取得処理
    /// </summary>
    /// <returns></returns>
    public static int getForegroundDepth()
    {
        // Finds the highest depth among active panels, starting from 0.
        UIPanel[] uiPanels = NGUITools.FindActive<UIPanel>();

        int maxDepth = 0;
        foreach (UIPanel uiPanel in uiPanels)
        {
            if(maxDepth < uiPanel.depth)
            {
                maxDepth = uiPanel.depth;
            }
        }

        return maxDepth;
    }

    /// <summary>
    /// Starts at 0.01 scale so ScaleAnimationShow can grow it, uses the shared posZ, and takes a
    /// depth one above the highest active panel: with panels at 3 and 7 it gets 8.
    /// </summary>
    private static GameObject createInstance(GameObject parent, string path)
    {
        GameObject popup = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
        popup.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        csAssistFunc.LocalTransformSetZ(popup.transform, posZ);
        csAssistFunc.ScaleAnimationShow(popup);    
        UIPanel pane = popup.GetComponent<UIPanel>();
        pane.depth = getForegroundDepth() + 1;

        return popup;
    }


    /// <summary>
    /// Starts a popup tutorial when a key was set, adds the dark backdrop and clears both inputs.
    /// </summary>
    private void Start()
    {

        if(!string.IsNullOrEmpty( _key))
        {
            csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Popup, _key);
        }
    
        csPopupComponentBase.addFadeBlackImg(gameObject);

        if(inputAuthCode != null)
        {
            inputAuthCode.value = string.Empty;
        }
        if(inputAuthPass != null)
        {
            inputAuthPass.value = string.Empty;
        }
    }

    private void Init( string key)
    {
        _key = key;
        _moveDeviceType = MoveDeviceTypeKind.Try;
    }

    private void OnDestroy() {
        evPopupMoveDevice = null;
    }   
    /// <summary>
    /// Runs every frame, so whitespace is removed as soon as it is typed and each placeholder
    /// appears only while its field is empty.
    /// </summary>
    private void Update() {
        // 文字に反映.
        if (inputAuthCode != null) {
            inputAuthCode.text = shaveInvalidStrings(inputAuthCode.text);
        }
        
        if (inputAuthPass != null) {
            inputAuthPass.text = shaveInvalidStrings(inputAuthPass.text);
        }

        if (labelAuthCodePlaceholder != null) {
            labelAuthCodePlaceholder.gameObject.SetActive(string.IsNullOrEmpty(inputAuthCode.text));
        }

        if (labelAuthPassPlaceholder != null) {
            labelAuthPassPlaceholder.gameObject.SetActive(string.IsNullOrEmpty(inputAuthPass.text));
        }
    }

    /// <summary>
    /// Removes ASCII spaces, full-width spaces and newlines anywhere in the text, so "12 34\n"
    /// becomes "1234".
    /// </summary>
    protected string shaveInvalidStrings(string org) {
        string buf = org;
        buf = buf.Replace(" ", string.Empty);
        buf = buf.Replace("　", string.Empty);
        buf = buf.Replace("\n", string.Empty);

        return buf;
    }

    /// <summary>
    /// Adjusts the shared Z, then shrinks the popup; the popup is destroyed when the animation
    /// ends.
    /// </summary>
    public virtual void OnCancel()
    {
        rollbackPosZ();
        animationClose();
    }

    /// <summary>
    /// The alert label is cleared first so an old message does not linger. Checks then stop at the
    /// first failure and write its message, in this order: empty password, empty code, password
    /// format, code format.
    /// </summary>
    public virtual void OnOk()
    {
        string authCode = shaveInvalidStrings(inputAuthCode.text);
        string authPass = shaveInvalidStrings(inputAuthPass.text);

        UILabel lbAlertWidget = lbAlert.GetComponent<UILabel>();
        lbAlertWidget.text = string.Empty;
        if (string.IsNullOrEmpty(authPass)) {
            lbAlertWidget.text = csGameManager.GetString("CM000092");
            return;
        }

        if (string.IsNullOrEmpty(authCode)) {
            lbAlertWidget.text = csGameManager.GetString("CM000091");
            return;
        }

        if (!csAssistFunc.IsAuthCode(authPass)) {
            lbAlertWidget.text = csGameManager.GetString("CM000094");
            return;
        }

        if (!csAssistFunc.IsAuthCode(authCode)) {
            lbAlertWidget.text = csGameManager.GetString("CM000093");
            return;
        }
        sendTryMoveDevice(authCode, authPass);
    }

    /// <summary>
    /// The password is encrypted before sending; the code is sent as entered.
    /// </summary>
    private void sendTryMoveDevice(string authCode, string authPass) {

        // エンコード
        authPass = csFileManager.EncriptString(authPass, System.Text.Encoding.UTF8);
        string[] str = new string[]{
            "auth_code", authCode, 
            "auth_pass", authPass
        };

        C.GM().NetMgr.SendPacket(str, csNetManager.Url_Type.UserTryMoveDevice,
            gameObject, 
            receiveData,
            receiveLoginError
        );
    }

    /// <summary>
    /// A null or empty body returns false; a body that fails jsoResultCheck still returns true and
    /// changes nothing.
    /// </summary>
    private bool receiveData( csNetManager.Url_Type type, string jsonStr)
    {
        // データなしエラー.
        if (jsonStr == null || jsonStr.Equals(string.Empty)) {
            return false;
        }

        JSONObject jso = new JSONObject(jsonStr);

        if (jsoUtil.jsoResultCheck(jso)) {

            switch (type) {
                case csNetManager.Url_Type.UserTryMoveDevice:
                    // バックアップ登録完了.
                    // 新しいUserIDを使ってログインし直してもらう.
                    csGameManager gm= C.GM();
                    // Clearing user info and moving to the login scene without a stack wait until
                    // the player confirms this popup, while the event and the close below run at
                    // once.
                    csPopup.showFitPopupOK( string.Empty, string.Empty, csGameManager.GetString("CM000097"), delegate(string key) {
                            C.GM().GameInfo.UserInfo.ClearUserInfo();
                            gm.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData());
                        });

                    if (evPopupMoveDevice != null) {
                        evPopupMoveDevice();
                    }
                    rollbackPosZ();
                    animationClose();
                    break;
                 default:
                    break;
            }

        } else {

        }
        return true;
    }

    /// <summary>
    /// ログインエラー
    /// </summary>
    private bool receiveLoginError(csNetManager.Url_Type type, string errorMessage) {
        // Parses the error text as JSON and shows its res_message on the alert label, leaving the
        // popup open for another try.
        if (string.IsNullOrEmpty(errorMessage)) {
            return false;
        }

        JSONObject jso = new JSONObject(errorMessage);
        UILabel lbAlertWidget = lbAlert.GetComponent<UILabel>();
        lbAlertWidget.text = jsoUtil.jsoStringRead(jso, "res_message");
        return true;
    }

    /// <summary>
    /// Shrinks to 0.01 on x and 0.1 on y over 0.1 seconds. iTween calls closePopup by name when it
    /// finishes, so renaming that method would leave the popup open.
    /// </summary>
    private void animationClose()
    {
        Hashtable ht = new Hashtable();
        ht.Add("x", 0.01f);
        ht.Add("y", 0.1f);
        ht.Add("time", 0.1f);
        ht.Add("oncompletetarget", gameObject);
        ht.Add("oncomplete","closePopup");
        iTween.ScaleTo(gameObject, ht);
    }

    private void closePopup()
    {
        Destroy (gameObject);
    }

    /// <summary>
    /// Moves the shared Z back by posOffset but never past defaultPosZ: from -630, adding 30 gives
    /// -600, which is above -660, so posZ becomes -660.
    /// </summary>
    private void rollbackPosZ()
    {
        posZ += posOffset;

        if(posZ > defaultPosZ)
        {
            posZ = defaultPosZ;
        }
    }

    /// <summary>
    /// Try marks this popup's take-over flow, and Regist marks the registration flow of
    /// csMoveDevicePage.
    /// </summary>
    public enum MoveDeviceTypeKind : int {
        Regist = 0,
        Try = 1,
    }
}
