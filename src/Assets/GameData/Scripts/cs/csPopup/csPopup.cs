/*
 * Shows a modal message popup with OK or Yes/No buttons and reports the pressed button through
 * events that carry the popup's key. The static show methods pick one of three prefabs by size and
 * create it under the MainRoot-tagged object above all active panels, with z from the shared
 * static posZ. Init then sets buttons, title and message, and the OK/YESNO helpers add the key,
 * callbacks and labels. Start runs after all of that, filling default button labels, adding the
 * dark backdrop and checking for a tutorial. Each button handler raises its event, steps posZ
 * back, and plays a 0.2 s shrink-and-fade before destruction.
 */
using UnityEngine;

public class csPopup : MonoBehaviour
{
    public UIScrollView scrollView;

    public UnityEngine.GameObject lbTitle;
    public UnityEngine.GameObject lbMessage;
    public UnityEngine.GameObject imgbtnNo;
    public UnityEngine.GameObject imgbtnYes;
    public UnityEngine.GameObject imgbtnOk;

    public UILabel _btnNo = null;
    public UILabel _btnYes = null;
    public UILabel _btnOk = null;

    private enum ePOPUP_SIZE
    {
        NORMAL,
        LARGE,
        SCROLL,
    }

    private ePOPUP_TYPE _type;
    private ePOPUP_SIZE _size;
    /// <summary>
    /// Passed to every button event and to the tutorial check in Start.
    /// </summary>
    private string _key;

    /// <summary>
    /// A null or empty label means Start substitutes a localized default.
    /// </summary>
    private string _strYes;
    private string _strNo;
    private string _strOk;

    public delegate void PopupActionYes(string key);
    public delegate void PopupActionNo(string key);
    public delegate void PopupActionOk(string key);
    public delegate void PopupActionBack(string key);
    /// <summary>
    /// Cached at creation and fetched again in animationClose; evUpdate fades its alpha.
    /// </summary>
    private UIPanel popupPanel;
    public  event PopupActionYes   evActionYes;
    public  event PopupActionNo    evActionNo;
    public  event PopupActionOk    evActionOk;
    public  event PopupActionBack  evActionBack;
    /// <summary>
    /// Separate from the name popup's counter. It starts at -690, and each close adds 30 with a cap
    /// at -660.
    /// </summary>
    private static int posZ = defaultPosZ - posOffset;
    private const int defaultPosZ = -660;
    private const int posOffset = 30;
    public string PopKey { get { return _key; } }

    
    public static GameObject showFitPopup(ePOPUP_TYPE type, string title, string message){
        return showPopup(type, fitSizeType(message), title, message);
    }
    //メッセージの長さにあわせてサイズを分ける 今は使わず
    private static ePOPUP_SIZE fitSizeType(string text)
    {
        return ePOPUP_SIZE.NORMAL;
    }

    private static GameObject showPopup(ePOPUP_TYPE type, ePOPUP_SIZE size, string title, string message)
    {
        GameObject inst = getPopup(size);

        if (inst != null) {

            csPopup popup = inst.GetComponent<csPopup>();
            // Init receives an empty key; the OK and YESNO helpers replace it afterward through
            // InitKey.
            popup.Init(type, size, string.Empty, title, message);
        }
        return inst;
    }

    public static GameObject showPopup(ePOPUP_TYPE type, string title, string message)
    {
        return showPopup(type, ePOPUP_SIZE.NORMAL, title, message);
    }

    public static GameObject showPopupL(ePOPUP_TYPE type, string title, string message)
    {
        return showPopup(type, ePOPUP_SIZE.LARGE, title, message);
    }

    public static GameObject showPopupLScroll(ePOPUP_TYPE type, string title, string message)
    {
        return showPopup(type, ePOPUP_SIZE.SCROLL, title, message);
    }



    public static GameObject showPopupOK(string key, string title, string message, PopupActionOk actionOk, string strOk = null)
    {
        return showPopupOK(key, title, message, actionOk, null, strOk);
    }

    public static GameObject showPopupOK(string key, string title, string message, PopupActionOk actionOk, PopupActionBack actionBack, string strOk = null)
    {
        GameObject popup = showPopup(ePOPUP_TYPE.OK, title, message);

        if (popup != null)
        {
            csPopup pop = popup.GetComponent<csPopup>();
            pop.InitKey(key);
            // Only the OK and back callbacks are attached. A null strOk leads to the default label
            // in Start.
            pop.InitAction(null, null, actionOk, actionBack);
            pop.InitBtnStr(null, null, strOk);
        }

        return popup;
    }

    public static GameObject showFitPopupOK(string key, string title, string message, PopupActionOk actionOk, string strOk = null)
    {
        return showFitPopupOK(key, title, message, actionOk, null, strOk);
    }

    public static GameObject showFitPopupOK(string key, string title, string message, PopupActionOk actionOk, PopupActionBack actionBack, string strOk = null)
    {
        GameObject popup = showFitPopup(ePOPUP_TYPE.OK, title, message);

        if (popup != null)
        {
            csPopup pop = popup.GetComponent<csPopup>();
            pop.InitKey(key);
            pop.InitAction(null, null, actionOk, actionBack);
            pop.InitBtnStr(null, null, strOk);
        }

        return popup;
    }


    public static GameObject showPopupYESNO(string key, string title, string message, PopupActionYes actionYes, PopupActionNo actionNO, string strYes = null, string strNo = null)
    {
        return showPopupYESNO(key, title, message, actionYes, actionNO, null, strYes, strNo);
    }
  
    public static GameObject showPopupYESNO(string key, string title, string message, PopupActionYes actionYes, PopupActionNo actionNO, PopupActionBack actionBack, string strYes, string strNo)
    {
        GameObject popup = showPopup(ePOPUP_TYPE.YESNO, title, message);

        if (popup != null)
        {
            csPopup pop = popup.GetComponent<csPopup>();
            pop.InitKey(key);
            pop.InitAction(actionYes, actionNO, null, actionBack);
            pop.InitBtnStr(strYes, strNo, null);
        }

        return popup;
    }

    public static GameObject showFitPopupYESNO(string key, string title, string message, PopupActionYes actionYes, PopupActionNo actionNO, string strYes = null, string strNo = null)
    {
        return showFitPopupYESNO(key, title, message, actionYes, actionNO, null, strYes, strNo);
    }

    public static GameObject showFitPopupYESNO(string key, string title, string message, PopupActionYes actionYes, PopupActionNo actionNO, PopupActionBack actionBack, string strYes, string strNo)
    {
        GameObject popup = showFitPopup(ePOPUP_TYPE.YESNO, title, message);

        if (popup != null)
        {
            csPopup pop = popup.GetComponent<csPopup>();
            pop.InitKey(key);
            pop.InitAction(actionYes, actionNO, null, actionBack);
            pop.InitBtnStr(strYes, strNo, null);
        }

        return popup;
    }


    private static GameObject getPopup(ePOPUP_SIZE size)
    {
        GameObject root = GameObject.FindWithTag ("MainRoot");

        if (root == null) {
            Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
            return null;
        }

        // LARGE loads PopupL, SCROLL loads PopupLScroll, and any other size loads the normal Popup
        // prefab.
        if (size == ePOPUP_SIZE.LARGE)
        {
            return createInstanceL(root);
        }
        else if (size == ePOPUP_SIZE.SCROLL)
        {
            return createInstanceLScroll(root);
        }
        return createInstance(root);

    }

    /// <summary>
    /// Returns the highest depth among active NGUI panels, or 0 if there are none or all are
    /// negative.
    /// </summary>
    public static int getForegroundDepth()
    {
        UIPanel[] panels = NGUITools.FindActive<UIPanel> ();
        int maxDepth = 0;
        foreach (UIPanel panel in panels)
        {
            if( panel.depth > maxDepth )
            {
                maxDepth = panel.depth;
            }
        }
        return maxDepth;
    }

    private static GameObject createInstance(GameObject parent, string path)
    {
        GameObject inst = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
        inst.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
        csAssistFunc.LocalTransformSetZ(inst.transform, posZ);
        csAssistFunc.ScaleAnimationShow(inst);
        UIPanel panel = inst.GetComponent<UIPanel>();
        // One above the current top. With active depths 2 and 9, the popup gets 10.
        panel.depth = getForegroundDepth() + 1;
        csPopup scr = inst.GetComponent<csPopup>();
        // Cached so the close tween can fade this panel's alpha.
        scr.popupPanel = panel;
        return inst;
    }

    private static GameObject createInstance(GameObject parent)
    {
        string PREFAB_PATH = "Project/Detect/Prefabs/Common/Popup";
        return createInstance(parent, PREFAB_PATH);
    }
    private static GameObject createInstanceL(GameObject parent)
    {
        string PREFAB_PATH = "Project/Detect/Prefabs/Common/PopupL";
        return createInstance(parent, PREFAB_PATH);
    }
    private static GameObject createInstanceLScroll(GameObject parent)
    {
        string PREFAB_PATH = "Project/Detect/Prefabs/Common/PopupLScroll";
        return createInstance(parent, PREFAB_PATH);
    }
    private void Start()
    {
		// The defaults are applied here rather than in InitBtnStr, which stores nulls as given.
		// Start runs after the show helpers return, so caller-supplied labels take precedence.
		if(string.IsNullOrEmpty(this._strNo)){
			_strNo = csGameManager.GetLocalString("ER000005");
		}

		if(string.IsNullOrEmpty(this._strOk)){
			_strOk = csGameManager.GetLocalString("ER000003");
		}
		
		if(string.IsNullOrEmpty(this._strYes)){
			_strYes = csGameManager.GetLocalString("ER000004");
		}

        _btnNo.text = _strNo;
        _btnYes.text = _strYes;
        _btnOk.text = _strOk;

        // Scroll panelを調整
        if (this.scrollView != null)
        {
            UIPanel scrollPanel = this.scrollView.gameObject.GetComponent<UIPanel>();
            if (scrollPanel != null)
            {
                UIPanel basePanel = base.gameObject.GetComponent<UIPanel>();
                // Places the scroll panel one depth above the popup panel so the scrolled message
                // draws over the body.
                scrollPanel.depth = basePanel.depth + 1;
            }

            // Runs after Init has set the message text, so the scroll position matches the final
            // content.
            this.scrollView.ResetPosition();
        }

        // 基礎のパネルを黒っぽくする
        csPopupComponentBase.addFadeBlackImg(base.gameObject);

        // 必要であればチュートリアルフラグをトリガー
        if (!string.IsNullOrEmpty(_key))
        {
            csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Popup, _key);
        }
    }

    private void InitKey(string key)
    {
        _key = key;
    }

    private void InitType(ePOPUP_TYPE type, ePOPUP_SIZE size,string key)
    {
        _type = type;
        _size = size;
        _key = key;

        // Only these buttons are switched on here; the others keep whatever state the prefab gives
        // them.
        switch (_type)
        {
            case ePOPUP_TYPE.OK:
                imgbtnOk.SetActive(true);
                break;
            case ePOPUP_TYPE.YESNO:
                imgbtnNo.SetActive(true);
                imgbtnYes.SetActive(true);
                break;
        }
    }

    private void Init(ePOPUP_TYPE type, ePOPUP_SIZE size, string key, string title, string message)
    {
        InitType(type, size, key);

        if (!string.IsNullOrEmpty(title))
        {
            lbTitle.SetActive(true);
            UILabel _title = lbTitle.GetComponent<UILabel>();
            _title.text = title;
        }


        lbMessage.SetActive(true);
        UILabel _message = lbMessage.GetComponent<UILabel>();
        if (!string.IsNullOrEmpty(message))
        {
            // "@n" becomes a line break, so "A@nB" shows on two lines.
            message = message.Replace("@n", "\n");
        }
        _message.text = message;

        if (string.IsNullOrEmpty(title))
        {
            // Without a title, the message moves 10% of the way toward the title's position. Its
            // height grows by the title height plus three times the distance moved. Example:
            // message y -20 and title y 80 give new y -10, a move of 10, and t = 30; with a title
            // height of 40, the height grows by 70.
            float y = lbMessage.transform.localPosition.y;
            lbMessage.transform.localPosition = Vector3.Lerp(lbMessage.transform.localPosition, lbTitle.transform.localPosition, 0.1f);

            float t = (Mathf.Abs(y - lbMessage.transform.localPosition.y) * 3.0f);
            _message.height += Mathf.RoundToInt(lbTitle.GetComponent<UILabel>().height + t);

        }
    }
    private void InitBtnStr(string strYes, string strNo, string strOk)
    {
        _strNo = strNo;
        _strYes = strYes;
        _strOk = strOk;
    }
    private void InitAction(PopupActionYes actionYes, PopupActionNo actionNO, PopupActionOk actionOk, PopupActionBack actionBack)
    {
        // Handlers are added with +=, so repeated calls stack them.
        if (actionYes != null)
            this.evActionYes += actionYes;

        if (actionNO != null)
            this.evActionNo += actionNO;

        if (actionOk != null)
            this.evActionOk += actionOk;

        if (actionBack != null)
            this.evActionBack += actionBack;
    }

    void OnDestroy()
    {
        this.evActionYes = null;
        this.evActionNo = null;
        this.evActionOk = null;
        this.evActionBack = null;
    }

    public void OnOk()
    {
        // The event fires before closing, so the handler runs while the popup still exists.
        if (this.evActionOk != null)
            this.evActionOk(this._key);

        rollbackPosZ();
        this.animationClose();
    }

    public void OnYes()
    {
        if (this.evActionYes != null)
            this.evActionYes(this._key);

        rollbackPosZ();
        this.animationClose();
    }

    public void OnNo()
    {
        if (this.evActionNo != null)
            this.evActionNo(this._key);

        rollbackPosZ();
        this.animationClose();
    }

    public void OnBack()
    {
        if (this.evActionBack != null)
            this.evActionBack(this._key);

        rollbackPosZ();
        this.animationClose();
    }

    private void rollbackPosZ()
    {
        posZ += posOffset;

        if (posZ > defaultPosZ)
        {
            posZ = defaultPosZ;
        }
    }

    private void animationClose()
    {
        popupPanel = base.gameObject.GetComponent<UIPanel>();

        // Drives evUpdate from 0 to 1 over 0.2 s, then calls evEnd once.
        iTweenManager.PlayWithHashTable(0f, 1f, 0.2f, 0f, "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, base.gameObject, "evEnd", base.gameObject);
    }

    void evUpdate(float v)
    {
        // Trace: v = 0 gives 1.1, clamped to 1; v = 0.5 gives 0.6; v = 1 gives 0.1. The popup
        // stays at full size until v passes 0.1, while opacity falls from 1 to 0 over the whole
        // tween.
        var scale = Mathf.Clamp01(1.1f - v);
        csAssistFunc.ScaleformSetXAndY(base.gameObject.transform, scale, scale);

        var opacity = 1.0f - v;
        if (popupPanel != null)
            popupPanel.alpha = opacity;
    }

    void evEnd()
    {
        // Destruction triggers OnDestroy, which clears all four events.
        Destroy(gameObject);
    }
}
