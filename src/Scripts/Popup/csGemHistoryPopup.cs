/*
 * Shows the user's current coin count and a text list of coin usage records fetched from the
 * server. Start fills in the count, places the scroll view's panel in front and hides it, then
 * sends a PaymentCoinRecord request. receiveData builds one line per record into _labelHistory and
 * relays out the grid and scroll view. Only then does it make the panel visible.
 */
using UnityEngine;

/// <summary>
/// ジェム使用履歴ポップアップクラス.
/// </summary>
public class csGemHistoryPopup : csPopupComponentBase
{
    #region クラス定義

    /// <summary>
    /// ジェム使用履歴ポップアップコールバックイベント.
    /// </summary>
    public delegate void GemHistoryPopupClose();
    /// <summary>
    /// Cleared in OnDestroy; nothing in this class raises it.
    /// </summary>
    public event GemHistoryPopupClose evGemHistoryPopupClose;
    
    #endregion

    #region 変数

    /// <summary> ジェム数 </summary>
    [SerializeField]
    private UILabel _labelGemCount;

    /// <summary> 履歴 </summary>
    [SerializeField]
    private UILabel _labelHistory;

    /// <summary> スクロールビュー </summary>
    [SerializeField]
    private UIScrollView _scrollView;

    [SerializeField]
    private UIGrid _grid;


    #endregion

    #region 生成

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public csGemHistoryPopup() {}

    /// <summary>
    /// ジェム使用履歴ポップアップを表示します.
    /// </summary>
    /// <returns>ポップアップコンポーネント</returns>
    public static csGemHistoryPopup showPopup()
    {
        GameObject popup = getPopup();
        if(popup != null) {
            csGemHistoryPopup pupup_com = popup.GetComponent<csGemHistoryPopup>();
        }

        return popup.GetComponent<csGemHistoryPopup>();
    }

    /// <summary>
    /// ジェム使用履歴のゲームオブジェクトを取得する.
    /// </summary>
    /// <returns>ジェム使用履歴のゲームオブジェクト</returns>
    private static GameObject getPopup()
    {
        string path, prefab;

        GameObject main = GameObject.FindWithTag("MainRoot");

        path = "Project/Detect/Prefabs/Common/GemHistoryPopup";
        prefab = path;
        return createInstance(main, prefab, -300f);
    }

    #endregion

    #region イベント

    private void OnDestroy() {
        evGemHistoryPopupClose = null;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        _labelGemCount.text = GM.GameInfo.StatusInfo.Coin.ToString();
        // Set one above the depth getForegroundDepth reports, and kept transparent until
        // receiveData sets alpha back to 1, so an empty list is never shown.
        _scrollView.panel.depth = getForegroundDepth() +1;
        _scrollView.panel.alpha = 0f;
        sendPaymentCoinRecord();
    }

    /// <summary>
    /// ジェム使用履歴を取得する.
    /// </summary>
    private void sendPaymentCoinRecord() {
        // The request carries no parameters.
        string[] str = new string[]{};

        GM.NetMgr.SendPacket(str, csNetManager.Url_Type.PaymentCoinRecord, 
            gameObject, 
            receiveData);
    }

    private bool receiveData( csNetManager.Url_Type type, string jsonStr) {

        // データなしエラー.
        if (jsonStr == null || jsonStr.Equals(string.Empty)) {
            // Returns false only for a null or empty body; a body that fails jsoResultCheck still
            // returns true and leaves the list hidden.
            return false;
        }

        JSONObject jso = new JSONObject(jsonStr);

        if (jsoUtil.jsoResultCheck(jso)) {

            switch (type) {
                case csNetManager.Url_Type.PaymentCoinRecord:
                    string strHistory = string.Empty;;
                    string currentCoin = jsoUtil.jsoStringRead(jso, "res_data", "current_user_coin");
                    string recordCount = jsoUtil.jsoStringRead(jso, "res_data", "coin_record_cnt");
                    int totalCount = jsoUtil.jsoIntRead(jso, "res_data", "total_coin_record_cnt");

                    // Reads total_coin_record_cnt entries of the coin_record array under res_data.
                    for(int i = 0; i < totalCount; i++){
                        string coin = jsoUtil.jsoStringRead(jso, "res_data", "coin_record", i, "coin");
                        string registDate = jsoUtil.jsoStringRead(jso, "res_data", "coin_record", i, "registdate");
                        string deleteDate = jsoUtil.jsoStringRead(jso, "res_data", "coin_record", i, "deletedate");

                        string strTemp = csGameManager.GetString("CM000030");
                        // Keeps only the first ten characters of deletedate and turns dashes into
                        // slashes, so a value shaped yyyy-mm-dd hh:mm:ss shows as yyyy/mm/dd.
                        strTemp = strTemp.Replace("@date", deleteDate.Substring(0,10).Replace("-","/"));
                        // Must follow the @date replacement: @d is a prefix of @date, so replacing
                        // it first would turn @date into the coin value followed by "ate".
                        strTemp = strTemp.Replace("@d",coin);
                        // Each record adds one line, including a trailing newline after the last.
                        strHistory += strTemp + "\n";
                    }
                    _labelHistory.text = strHistory;
                    // The grid is relaid out before the scroll view is restricted, so the bounds
                    // match the new text before the panel is revealed.
                    _grid.Reposition();
                    _scrollView.MoveRelative(new Vector3(0f, 0f));
                    _scrollView.RestrictWithinBounds(true);
                    _scrollView.panel.alpha = 1f;
                    break;
                 default:
                    break;
            }

        } else {
        }
        return true;
    }

    #endregion

    #region 表示状態

    #endregion

    #region コールバック処理

    #endregion
}
