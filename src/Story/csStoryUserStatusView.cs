/*
 * Runs the story screen's status header: its sub-parts, the HP recovery countdown and two subtitle
 * labels, filled from the game manager's story and status info. Start passes the story to the
 * option menus and calls CommitView, which refreshes each assigned part. CommitView is called
 * again after an HP repair. Header buttons open a shop confirmation or try an HP repair, and the
 * whole panel is shown or hidden by setting or tweening its alpha.
 */
using UnityEngine;


public class csStoryUserStatusView : MonoBehaviour
{

    #region 変数
    private csGameManager _gm;
    [SerializeField] private UIPanel _panel;
    [SerializeField] private csStory _story;
    [SerializeField] private csStoryDoubtOrbs _doubtOrbs;
    [SerializeField] private csStoryDoubtGlass _doubtGlass;
    [SerializeField] private csStoryTicket _ticket;
    [SerializeField] private csStoryNextScenario _nextScenario;
    [SerializeField] private csStorySioriMenu _sioriMenu;
    [SerializeField] private csStoryTitle _title;
    [SerializeField] private GameObject _objDoubtLabel;
    [SerializeField] private UILabel _labelStageSubTitle;
    [SerializeField] private UILabel _labelSceneSubTitle;
    [SerializeField] private csStoryMenuBase _optionMenu;
    [SerializeField] private csStoryMenuMoney _optionMoneyMenu;
    [SerializeField] private csStoryHPLabelCount		_labelHPCount;

    #endregion // 変数

    #region プロパティ
    // マネージャー
    public csGameManager GM{
        get{
            // Looked up on first use and cached.
            if(_gm==null){
                _gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
            }
            return _gm;
        }
    }

    public UIPanel Panel{ get{ return _panel; } }
    public csStory Story{ get{ return _story; } set{_story = value;} }
    public csStoryDoubtOrbs DoubtOrbs{ get{return _doubtOrbs;} }
    public csStoryDoubtGlass DoubtGlass{ get{return _doubtGlass;} }
    public csStoryTicket Ticket{ get{return _ticket;} }
    public csStoryNextScenario NextScenario{ get{return _nextScenario;} }
    public csStorySioriMenu SioriMenu{ get{return _sioriMenu;} }
    public csStoryTitle Title{ get{return _title;} }
    public csStoryMenuBase OptionMenu{ get{ return _optionMenu; } }
    public csStoryMenuMoney OptionMoneyMenu{ get{ return _optionMoneyMenu; } }
    public bool IsOptionOpened{ 
        get{ 
            // When the money menu is assigned, it alone decides the answer, even if the plain
            // option menu is assigned as well.
            if( _optionMoneyMenu != null ) {
                return _optionMoneyMenu.IsOpen;
            }
            if( _optionMenu != null ) {
                return _optionMenu.IsOpen;
            }
            return false;
        } 
    }

    #endregion // プロパティ


    // Use this for initialization
    void Start()
    {
        // Replaces the inspector panel with the UIPanel on this object; both menus get the story
        // before the first CommitView.
        this._panel = this.gameObject.GetComponent<UIPanel>();
        if( _optionMenu != null ) {
            _optionMenu._story = _story;
        }
        if( _optionMoneyMenu != null ) {
            _optionMoneyMenu._story = _story;
        }
        CommitView();
    }

    public void CommitView() {
        if (_doubtOrbs)
            _doubtOrbs.CommitView();
        if(_nextScenario != null ) _nextScenario.commitView();
        if(_title != null ) _title.ResetTitle();
        //ライフ表示部分設定
        if (_labelHPCount != null)
        {
            // The target time is read from the status info on each call, so a later CommitView
            // picks up a changed recovery time.
            _labelHPCount.setTargetTime(GM.GameInfo.StatusInfo.NextHPRecoveryDateTime);
            _labelHPCount.resetLabelStats();
        }
    }

    public void resetTitles() {
        if (_labelStageSubTitle != null)
        {
            _labelStageSubTitle.text = GM.GameInfo.CurrentStoryInfo.StageSubTitle;
        }

        if (_labelSceneSubTitle != null)
        {
            _labelSceneSubTitle.text = GM.GameInfo.CurrentStoryInfo.SceneSubTitle;
        }
    }

    /////////////////////////////////////
    /// アクションコールバック
    /////////////////////////////////////
    public void OnHeaderShop()
    {
        // Asks for confirmation first: only the yes callback opens the shop through the story, and
        // the no callback does nothing.
        csPopup.showFitPopupYESNO(string.Empty,
            string.Empty,
            csGameManager.GetString("CM000066"),
            delegate(string key) {
                _story.OnShop();
            },
            delegate(string key) {
            },
            csGameManager.GetString("CM000058"),
            null);
    }

    public void OnHeaderRepairHp() {

        // Does nothing while the story reports that actions are not allowed.
        if (!_story.checkUpdateActionEnable())
        {
            return;
        }
        // The first callback refreshes the header; the second moves to the shop scene with swap
        // data naming the story map scene state.
        GameHandlerMoney.repairHp(true, delegate(){
            this.CommitView();
        }, delegate(){
            // ショップへ移動する
            csStoryMapMoneySwapData swapData = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, 0, 6);
            GM.MoveScene(csGameManager.SceneState.SHOP, swapData);
        });
    }

    public void ShowStatusView(bool isAnimation) {
        // Skips when already fully visible; with animation it forces alpha to 0, then tweens it to
        // 1 over 0.4 seconds with easeInOutQuad.
        if( _panel.alpha!=1 ) {
            if (isAnimation)
            {
                evUpdate(0);
                iTweenManager.PlayWithHashTable("StatusView",0f,1f,0.4f,0f,"evUpdate",iTween.EaseType.easeInOutQuad.ToString(),iTween.LoopType.none,this.gameObject,"evEnd",this.gameObject);
            }
            else
            {
                evUpdate(1);
            }
        }
    }

    public void HideStatusView(bool isAnimation){
        // Mirrors ShowStatusView: it skips when already invisible, otherwise fades from 1 to 0 or
        // sets 0 at once.
        if( _panel.alpha!=0 ) {
            if (isAnimation)
            {
                evUpdate(1);
                iTweenManager.PlayWithHashTable("StatusView",1f,0f,0.4f,0f,"evUpdate",iTween.EaseType.easeInOutQuad.ToString(),iTween.LoopType.none,this.gameObject,"evEnd",this.gameObject);
            }
            else
            {
                evUpdate(0f);
            }
        }
    }
    private void evUpdate(float v)
    {
        // The tween progress is used directly as the panel alpha.
        _panel.alpha = v;
    }

    /// <summary>
    /// Named as the completion callback of both fades; nothing is needed at the end.
    /// </summary>
    private void evEnd()
    {
    }
}
