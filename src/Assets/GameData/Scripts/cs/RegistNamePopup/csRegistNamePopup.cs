/*
 * Shows a modal popup for entering a first and last name, sends the name to the server, and stores
 * it locally on success. showPopup creates the prefab under the MainRoot-tagged object with a
 * small start scale, a z taken from the shared static posZ, and a depth above the foreground; Init
 * then stores the tutorial key. Start fills the inputs with the stored name or localized defaults,
 * and Update strips spaces and newlines from both inputs every frame. OnOk validates and calls
 * sendRegistUserName, and each closing path calls rollbackPosZ before the shrink animation that
 * ends in destruction.
 */
using UnityEngine;
using System.Collections;

public class csRegistNamePopup : MonoBehaviour
{
    public UIInput inputFirstName;
    public UIInput inputLastName;
    public GameObject lbFirstName;
    public GameObject lbLastName;
    public GameObject lbAlert;
    public GameObject imgbtnCancel;

    public delegate void PopupActionNameRegist(string firstName, string lastName);
    public event PopupActionNameRegist evActionNameRegist;
    private string _key;

    /// <summary>
    /// Shared by every instance. It starts at -660 - 30 = -690; rollbackPosZ adds 30 on each close
    /// and caps the value at -660.
    /// </summary>
    private static int posZ = defaultPosZ - posOffset;
    private const int defaultPosZ = -660;
    private const int posOffset = 30;


    /// <summary>
    /// Returns null when no MainRoot object exists. Init runs synchronously here, before Unity
    /// calls Start, so _key is already set when Start checks for a tutorial.
    /// </summary>
    public static csRegistNamePopup showPopup(string key, bool cancelButton)
    {
        GameObject popup = getPopup();

        if (popup != null)
        {
            csRegistNamePopup pop = popup.GetComponent<csRegistNamePopup>();
            pop.Init(key,cancelButton);
        }

        return popup != null ? popup.GetComponent<csRegistNamePopup>() : null;
    }
    //名前登録ポップアップのresourceをロード
    private static GameObject getPopup()
    {
        GameObject root = GameObject.FindWithTag("MainRoot");

        if (root == null)
        {
            Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
            return null;
        }
        string fileName = "Project/Detect/Prefabs/Common/RegistNamePopup";
        return createInstance(root, fileName);
    }

    //resourceからプレハブのインスタンス生成
    private static GameObject createInstance(GameObject parent, string path)
    {
        GameObject inst = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
        // The popup starts at 0.01 scale in x and y before csAssistFunc.ScaleAnimationShow is
        // applied.
        inst.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
        csAssistFunc.LocalTransformSetZ(inst.transform, posZ);
        csAssistFunc.ScaleAnimationShow(inst);
        UIPanel panel = inst.GetComponent<UIPanel>();
        // One above the depth reported by csAssistFunc, so the popup draws over it.
        panel.depth = csAssistFunc.getForegroundDepth() + 1;
        return inst;
    }

    private void Start()
    {
        //チュートリアルのキーをチェック トリガーが設定されていたらチュートリアル発生
        if (!string.IsNullOrEmpty(_key))
        {
            csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Popup, _key);
        }

        //黒幕を表示 黒幕は画面を暗くして奥側の処理をタップできなくするため
        csPopupComponentBase.addFadeBlackImg(base.gameObject);

        //defaultの名前を入れる
        csGameManager gm = C.GM();
        var firstName = gm.GameInfo.UserInfo.FirstName;
        var lastName = gm.GameInfo.UserInfo.LastName;
        // A null or empty stored name is replaced by a localized default string.
        if (string.IsNullOrEmpty(firstName))
        {
            firstName = csGameManager.GetString("CM000056");
        }
        if (string.IsNullOrEmpty(lastName))
        {
            lastName = csGameManager.GetString("CM000055");
        }

        inputFirstName.value = firstName;
        inputLastName.value = lastName;
    }

    private void Init(string key,bool cancelButton)
    {
        _key = key;

        if (cancelButton)
        {
            cancelButton = false;
        }
        imgbtnCancel.SetActive(cancelButton);
    }

    void OnDestroy()
    {
        // Drops subscribers so the destroyed popup holds no handler references.
        this.evActionNameRegist = null;
    }

    //object更新処理
    private void Update()
    {
        //ファーストネームからスペースと改行除去
        inputFirstName.text = shaveInvalidStrings(inputFirstName.text);

        //ラストネームからスペースと改行除去
        inputLastName.text = shaveInvalidStrings(inputLastName.text);
    }

    //処理補助系

    /// <summary>
    /// スペースと全角スペースと改行除去
    /// </summary>
    private string shaveInvalidStrings(string org)
    {
        // Removes only half-width spaces, full-width spaces and "\n"; tabs and "\r" remain.
        // Example: "Ta ro\n" becomes "Taro".
        string str = org;
        str = str.Replace (" ", string.Empty);
        str = str.Replace ("　", string.Empty);	// 全角スペース
		str = str.Replace ("\n", string.Empty);	// 改行
        return str;
    }

    //ボタンにタッチしたら作動する処理
    public void OnCancel()
    {
        rollbackPosZ();
        this.animationClose();
    }

    public void OnOk()
    {
        // Takes the cleaned label texts and compares them with the stored name. If both stored
        // parts are non-empty and equal to the new ones, the popup closes without a request.
        UILabel _FirstName = lbFirstName.GetComponent<UILabel>();
        UILabel _LastName = lbLastName.GetComponent<UILabel>();
        var fn = shaveInvalidStrings(_FirstName.text);
        var ln = shaveInvalidStrings(_LastName.text);

        //姓名が変わっていなかったらポップアップを閉じる
        csGameManager gm = C.GM();
        if (!string.IsNullOrEmpty(gm.GameInfo.UserInfo.FirstName) && !string.IsNullOrEmpty(gm.GameInfo.UserInfo.LastName) &&
            gm.GameInfo.UserInfo.FirstName.Equals(fn) && gm.GameInfo.UserInfo.LastName.Equals(ln))
        {
            rollbackPosZ();
            this.animationClose();
            return;
        }

        // The alert is cleared first, so an earlier message does not linger. Checks then run in
        // order and only the first failure is shown: empty last name, empty first name, then
        // IsJapaness on the last name and then the first name. The request is sent only if all
        // checks pass.
        UILabel _Alert = lbAlert.GetComponent<UILabel>();
        _Alert.text = string.Empty;

        if (string.IsNullOrEmpty(ln))
        {
            _Alert.text = csGameManager.GetString("CM000038");
        }
        else if (string.IsNullOrEmpty(fn))
        {
            _Alert.text = csGameManager.GetString("CM000039");
        }
        else if (!csAssistFunc.IsJapaness(ln))
        {
            _Alert.text = csGameManager.GetString("CM000036");
        }
        else if (!csAssistFunc.IsJapaness(fn))
        {
            _Alert.text = csGameManager.GetString("CM000036");
        }
        else
        {
            this.sendRegistUserName(fn, ln);
        }
    }


    private void sendRegistUserName(string firstName, string lastName)
    {
        string[] keys = {
            "first_name",
            firstName,
            "last_name",
            lastName
        };
        // receiveData handles a response and receiveLoginError handles an error.
        C.GM().NetMgr.SendPacket(keys, csNetManager.Url_Type.MyRegistUserName, gameObject, this.receiveData, this.receiveLoginError, null);
    }

    /// <summary>
    /// Returns false only for a null or empty body. Any other body returns true, but the name is
    /// stored and the popup closed only when jsoResultCheck passes.
    /// </summary>
    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        //バリデーションチェック
        if (jsonStr == null || jsonStr.Equals(string.Empty))
        {
            return false;
        }
        JSONObject apiData = new JSONObject(jsonStr);
        if (jsoUtil.jsoResultCheck(apiData))
        {
            //成功した
            switch (type)
            {
                case csNetManager.Url_Type.MyRegistUserName:
                    {
                        //登録処理（csGameManagerに格納。）
                        csGameManager gm = C.GM();
                        UILabel _FirstName = lbFirstName.GetComponent<UILabel>();
                        UILabel _LastName = lbLastName.GetComponent<UILabel>();
                        var fn = _FirstName.text;
                        var ln = _LastName.text;
                        // Stores the name locally, then notifies subscribers with the same strings
                        // before closing.
                        gm.GameInfo.UserInfo.SetUserName(fn, ln);

                        if (this.evActionNameRegist != null)
                            this.evActionNameRegist(fn, ln);

                        rollbackPosZ();
                        this.animationClose();
                        break;
                    }
            }
        }

        return true;
    }

    /// <summary>
    /// Parses the error body as JSON and shows its "res_message" field in the alert label. An empty
    /// message returns false.
    /// </summary>
    private bool receiveLoginError(csNetManager.Url_Type type, string errorMessage)
    {
        if (string.IsNullOrEmpty(errorMessage))
        {
            return false;
        }
        JSONObject apiData = new JSONObject(errorMessage);

        UILabel _Alert = lbAlert.GetComponent<UILabel>();
        _Alert.text = jsoUtil.jsoStringRead(apiData, "res_message");

        MyDebug.Log("Error " + jsoUtil.jsoStringRead(apiData, "res_message"));
        MyDebug.Log("errorMessage = " + errorMessage);

        return true;
    }


    //名前ポップアップを閉じた時の処理
    private void animationClose()
    {
        // Scales to x 0.01 and y 0.1 over 0.1 s. iTween then sends "closePopup" to this object by
        // name, which reaches the private method.
        Hashtable hash = new Hashtable();
        //x, y, time が今回必要な設定
        hash.Add("x", 0.01f);
        hash.Add("y", 0.1f);
        hash.Add("time", 0.1f);

        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "closePopup");
        iTween.ScaleTo(base.gameObject, hash);
    }

    //名前ポップアップを閉じる
    private void closePopup()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Trace: -690 becomes -660. A further call gives -630, which is above the cap and is reset to
    /// -660.
    /// </summary>
    private void rollbackPosZ()
    {
        posZ += posOffset;

        if (posZ > defaultPosZ)
        {
            posZ = defaultPosZ;
        }
    }
}
