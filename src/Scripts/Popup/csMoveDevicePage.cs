/*
 * Registration page for moving the account to another device: the player sets a four-character
 * password that is sent with their own move-device user ID. It derives from csMoveDevicePopup for
 * the input fields, shaveInvalidStrings and the alert label. It declares its own static showPopup,
 * getPopup, getForegroundDepth and createInstance, so it loads the MoveDevicePage prefab at full
 * scale. OnOk validates the input and sendRegistMoveDevice encrypts and sends it. receiveData then
 * confirms, raises evPageMoveDevice and destroys the page.
 */
using UnityEngine;

public class csMoveDevicePage : csMoveDevicePopup
{
    /// <summary>
    /// This class's own mode field, set to Regist; the base class's protected field of the same
    /// name is a separate field.
    /// </summary>
    MoveDeviceTypeKind _moveDeviceType = MoveDeviceTypeKind.Regist;

    #region delegate
    public delegate void PageMoveDevice();
    public event PageMoveDevice evPageMoveDevice;

    #endregion

    public static csMoveDevicePage showPopup( string key)
    {
        GameObject popup = getPopup();

        if(popup != null)
        {
            csMoveDevicePage pupup_com = popup.GetComponent<csMoveDevicePage>();
            pupup_com.Init( key);
        }

        // Returns null when no MainRoot object was found.
        return popup != null ? popup.GetComponent<csMoveDevicePage>() : null;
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

        path = "Project/Detect/Prefabs/Common/MoveDevicePage";
        return createInstance(main, path);
    }

    /// <summary>
    /// 画面描画時の深度取得処理
    /// </summary>
    /// <returns></returns>
    public static int getForegroundDepth()
    {
        // Returns the highest depth among active panels, or 0 when there are none or all are
        // negative.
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
    /// Placed at local Z -630 and one depth above every active panel, so it draws in front; unlike
    /// the base popup it uses no shared Z value and no scale animation.
    /// </summary>
    private static GameObject createInstance(GameObject parent, string path)
    {
        GameObject popup = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        csAssistFunc.LocalTransformSetZ(popup.transform, -630f);
        UIPanel pane = popup.GetComponent<UIPanel>();
        pane.depth = getForegroundDepth() + 1;

        return popup;
    }


    void Start()
    {

        if(!string.IsNullOrEmpty( _key))
        {
            csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Popup, _key);
        }
    
        csPopupComponentBase.addFadeBlackImg(gameObject);

        if(inputAuthPass != null)
        {
            inputAuthPass.value = string.Empty;
        }
        
        UILabel lbAuthCodeWidget = lbAuthCode.GetComponent<UILabel>();
        lbAuthCodeWidget.text = csGameManager.GetString("HE000013").Replace("@s",C.GM().GameInfo.UserInfo.GetMoveDeviceUserId());
    }

    void OnDestroy() {
        evPageMoveDevice = null;
    }

    private void Init( string key)
    {
        _key = key;
        _moveDeviceType = MoveDeviceTypeKind.Regist;
    }

    /// <summary>
    /// Runs every frame, so spaces and newlines vanish as soon as they are typed; the placeholder
    /// shows only while the field is empty.
    /// </summary>
    private void Update() {
        // 文字に反映.
        inputAuthPass.text = shaveInvalidStrings(inputAuthPass.text);

        if (labelAuthPassPlaceholder != null) {
            labelAuthPassPlaceholder.gameObject.SetActive(string.IsNullOrEmpty(inputAuthPass.text));
        }
    }

    /// <summary>
    /// Destroys the page at once, skipping the base class's Z rollback and close animation.
    /// </summary>
    public override void OnCancel()
    {
        Destroy (gameObject);
    }

    /// <summary>
    /// The code is not typed by the player; it is always the stored move-device user ID. Checks run
    /// in this order: empty, IsAuthCode, then exactly four characters. Each failure shows its own
    /// OK popup and stops.
    /// </summary>
    public override void OnOk()
    {
        string authCode = C.GM().GameInfo.UserInfo.GetMoveDeviceUserId();
        string authPass = shaveInvalidStrings(inputAuthPass.text);

        UILabel lbAlertWidget = lbAlert.GetComponent<UILabel>();
        lbAlertWidget.text = string.Empty;
        if (string.IsNullOrEmpty(authPass)) {
            csPopup.showPopupOK( string.Empty, string.Empty,csGameManager.GetString("CM000092"), (string key)=>{}, null);             
            return;
        }

        if (!csAssistFunc.IsAuthCode(authPass)) {
            csPopup.showPopupOK( string.Empty, string.Empty, csGameManager.GetString("CM000094"),(string key)=>{}, null);                          
            return;
        }

        if (authPass.Length != 4) {
            csPopup.showPopupOK( string.Empty, string.Empty, csGameManager.GetString("CM000095"), (string key)=>{}, null);             
            return;
        }

        sendRegistMoveDevice(authCode, authPass);
    }

    /// <summary>
    /// Only the password is encrypted; the code is sent as it is, each value following its key name
    /// in the parameter array.
    /// </summary>
    private void sendRegistMoveDevice(string authCode, string authPass) {

        // エンコード
        authPass = csFileManager.EncriptString(authPass, System.Text.Encoding.UTF8);
        string[] str = new string[]{
            "auth_code", authCode, 
            "auth_pass", authPass
        };

        C.GM().NetMgr.SendPacket(str, csNetManager.Url_Type.MyRegistMoveDevice,
            gameObject, 
            receiveData,
            receiveLoginError
        );
    }

    /// <summary>
    /// On a good result for MyRegistMoveDevice, this shows the completion notice, raises
    /// evPageMoveDevice and then destroys the page; a null or empty body returns false.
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
                case csNetManager.Url_Type.MyRegistMoveDevice:
                     // バックアップ登録完了.
                    csGameManager gm = C.GM();
                    csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty ,csGameManager.GetString("CM000096"));
                    if (evPageMoveDevice != null) {
                        evPageMoveDevice();
                    }
                    OnCancel();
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
        // The error body is parsed as JSON and its res_message is shown in an OK popup; an empty
        // message returns false and shows nothing.
        if (string.IsNullOrEmpty(errorMessage)) {
            return false;
        }

        JSONObject jso = new JSONObject(errorMessage);
        csPopup.showPopupOK( string.Empty, string.Empty, jsoUtil.jsoStringRead(jso, "res_message"), (string key)=>{}, null);             
        return true;
    }

}
