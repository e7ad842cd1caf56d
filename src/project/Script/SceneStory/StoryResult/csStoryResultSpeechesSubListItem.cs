using UnityEngine;

public class csStoryResultSpeechesSubListItem : MonoBehaviour
{

    [SerializeField]
    private UILabel _labelSpeech;

    [SerializeField]
    private GameObject _objSelected;

    /// <summary>
    /// 選択オブジェクトのリターン型
    /// </summary>
    public delegate void SpeechItemDelegate(csStoryResultSpeechesSubListItem item);

    /// <summary>
    /// 選択したときのイベント
    /// </summary>
    public event SpeechItemDelegate evSelectSpeechItem;

    /// <summary>
    /// ヒントを出したときのイベント
    /// </summary>
    public event SpeechItemDelegate evHintSpeechItem;

    /// <summary>
    /// 実際に入っている値
    /// </summary>
    private bool _isSelect;

    /// <summary>
    /// 選択中
    /// </summary>
    public bool IsSelect { get { return _isSelect; } }

    /// <summary>
    /// 自データ
    /// </summary>
    private csStoryResultSpeechInfo _speechInfo;

    /// <summary>
    /// 証言情報
    /// </summary>
    public csStoryResultSpeechInfo SpeechInfo { get { return _speechInfo; } }

    /// <summary>
    /// 破棄時
    /// </summary>
    void OnDestroy()
    {
        // Drops subscribers on destroy.
        evSelectSpeechItem = null;
        evHintSpeechItem = null;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void init(csStoryResultSpeechInfo info)
    {
        // Must run before any tap, since the list's handlers read SpeechInfo.
        _speechInfo = info;
        _labelSpeech.text = _speechInfo.Speech;
    }

    /// <summary>
    /// 選んだとき
    /// </summary>
    public void OnSelectSpeech()
    {
        // Only raises the event. Selection state changes through SetSelect, called by the list.
        if (evSelectSpeechItem != null)
        {
            evSelectSpeechItem(this);
        }
    }

    /// <summary>
    /// 切り替え
    /// </summary>
    /// <param name="isSelect"></param>
    public void SetSelect(bool isSelect)
    {
        // Keeps the flag and the highlight object in step.
        _isSelect = isSelect;

        _objSelected.SetActive(_isSelect);
    }

    /// <summary>
    /// ヒントを押したとき
    /// </summary>
    public void OnHint()
    {
        if (evHintSpeechItem != null)
        {
            evHintSpeechItem(this);
        }
    }
}
