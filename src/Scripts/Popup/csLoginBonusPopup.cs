/*
 * Shows the login bonus from GM.GameInfo.LoginbonusInfo and notifies the caller when the popup
 * closes. showPopup creates the instance under MainRoot at local Z -300 and stores a key through
 * Init. Start fills in the labels, toggles the completion object and loads the thumbnail. The
 * OnBack override raises evLoginBonusComplete before the base class closes the popup.
 */
using UnityEngine;

/// <summary>
/// ログインボーナスポップアップクラス.
/// </summary>
public class csLoginBonusPopup : csPopupComponentBase
{
    #region クラス定義

    /// <summary>
    /// ログインボーナスポップアップコールバックイベント.
    /// </summary>
    public delegate void LoginBonusComplete();    
    public event LoginBonusComplete evLoginBonusComplete;
    
    #endregion

    #region 変数

    /// <summary> タイトルラベル </summary>
    [SerializeField]
    private UILabel _labelTitle;

    /// <summary> 日数ラベル </summary>
    [SerializeField]
    private UILabel _labelDays;

    /// <summary> 内容ラベル </summary>
    [SerializeField]
    private UILabel _labelContent;

    /// <summary> サムネイルフリクエスト用テクスチャー </summary>
    [SerializeField]
    private UITexture _textureThumbnail;

    /// <summary> 達成時オブジェクト </summary>
    [SerializeField]
    private GameObject _kiraObject;

    // キー
    private string _key = string.Empty;

    #endregion

    #region 生成

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public csLoginBonusPopup() { }

    /// <summary>
    /// ログインボーナスポップアップを表示します.
    /// </summary>
    /// <returns>ポップアップコンポーネント</returns>
    public static csLoginBonusPopup showPopup( string key)
    {
        GameObject popup = getPopup();
        
        if(popup != null)
        {
            csLoginBonusPopup pupup_com = popup.GetComponent<csLoginBonusPopup>();

            // Init runs right after creation, so the key is set before Start.
            pupup_com.Init( key);
        }

        return popup.GetComponent<csLoginBonusPopup>();
    }

    /// <summary>
    /// ログインボーナスのゲームオブジェクトを取得する.
    /// </summary>
    /// <returns>ログインボーナスのゲームオブジェクト</returns>
    private static GameObject getPopup()
    {
        string path, prefab;

        GameObject main = GameObject.FindWithTag("MainRoot");

        path = "Project/Detect/Prefabs/Common/LoginBonusPopup";
        prefab = path;
        return createInstance(main, prefab, -300f);
    }

    #endregion

    #region イベント

    /// <summary>
    /// Drops listeners when the object is destroyed.
    /// </summary>
    private void OnDestroy() {
        evLoginBonusComplete = null;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // The content is a template: @cnt1 becomes ItemsCountBefore, @cnt2 becomes ItemsCount and
        // @left becomes DayLeftCount. With values 2, 3 and 5, "from @cnt1 to @cnt2, @left left"
        // becomes "from 2 to 3, 5 left".
        string content = GM.GameInfo.LoginbonusInfo.Content;
        content = content.Replace("@cnt1", GM.GameInfo.LoginbonusInfo.ItemsCountBefore.ToString());
        content = content.Replace("@cnt2", GM.GameInfo.LoginbonusInfo.ItemsCount        .ToString());
        content = content.Replace("@left", GM.GameInfo.LoginbonusInfo.DayLeftCount      .ToString());
        _labelContent   .text = content;
        _labelDays      .text = GM.GameInfo.LoginbonusInfo.DaysCount.ToString();
        // The completion object is visible only when IsComplete is true.
        _kiraObject     .SetActive( GM.GameInfo.LoginbonusInfo.IsComplete);

        // The texture is returned directly, looked up by the thumbnail name under the LOGINBONUS
        // folder.
        Texture2D tex = ResourcesLoadFromLocal.loadTexFromDocZmgFile("LOGINBONUS/" + GM.GameInfo.LoginbonusInfo.Thumbnail);
        _textureThumbnail.mainTexture = tex;
    }

    /// <summary>
    /// Any close that goes through OnBack notifies listeners first and then closes through the base
    /// class.
    /// </summary>
    public override void OnBack()
    {
        if( evLoginBonusComplete != null)
        {
            evLoginBonusComplete();
        }
        base.OnBack();
    }
    #endregion

    #region 表示状態

    #endregion

    #region コールバック処理
    /// <summary>
    /// Only stores the key.
    /// </summary>
    public void    Init( string key)
    {
        _key = key;
    }

    #endregion
}
