/*
 * Ready screen shown before a thief-mode story scene. Start takes the scene id and the two auto
 * toggles from GM.GameInfo and draws the titles. Button handlers are ignored while _isActionLock
 * is set, and only evEndShowAnimation clears it. OnMoveStory either runs the HP-ticket check and
 * then hands off to GameHandlerTheif.moveNextStory, or opens the mission scene. The do-over
 * request refreshes the title number and scene id from the server reply and redraws.
 */
using UnityEngine;
using System;
using System.Text;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

public class csReadyStoryKaitouInvestigation : csFullSCComponentBase
{
	[SerializeField]
	private	UILabel		_labelTitleNumber;
	[SerializeField]
	private UILabel		_labelTitle;

	[SerializeField]
	private UIToggle _toggleAutoSaveInfo;
	[SerializeField]
	private UIToggle _toggleAutoHP;

	[SerializeField]
	private	GameObject	_objBtnReturnFirst;

	/// <summary>
	/// Records where the screen is headed; only LoadStory changes what evEndShowAnimation does.
	/// </summary>
	private enum NextSceneType
	{
		None,
		Prev,
		LoadStory,
	}

	private NextSceneType	_nextScene = NextSceneType.None;
	private bool			_isUsedHPTicket = false;
	private bool			_isNetabare = false;
	private string 			_strTitleNumber;
	private string			_strTitle;
	private string			_strParamSceneId;

	private const string	kKEY_ANIM_SHOW = "ReadyStoryShow";
	private const string	kKEY_ANIM_ED = "ReadyStoryED";
	/// <summary>
	/// Starts true and is cleared only in evEndShowAnimation, so until that runs every handler
	/// gated by isEnableButtonAction returns at once.
	/// </summary>
	private bool			_isActionLock = true;

	protected override void Awake()
	{
		base.Awake();

		_isActionLock = true;
	}

	private bool PlayAnimation(string key, bool isReverse)
	{
		return false;
	}

	private bool IsPlaying()
	{
		return false;
	}

	protected override void Start()
	{
		// Overwrites any scene id set earlier through Init; the title strings passed to Init are
		// kept.
		_strParamSceneId = GM.GameInfo.CurrentStoryInfo.SceMasterId;

		// The toggles show the stored settings; OnChangeAutoHP and OnChangeAutoInfo write changes
		// back once the lock is cleared.
		_toggleAutoHP.value = GM.GameInfo.AutoUseTicket;
		_toggleAutoSaveInfo.value = GM.GameInfo.AutoSaveInfo;

		UpdateView();
	}

	public void Init(string strParamSceneId, string titleNumber, string title)
	{
		_strParamSceneId = strParamSceneId;
		_strTitle = title;
		_strTitleNumber = titleNumber;
	}

	private void UpdateView()
	{
        _labelTitleNumber.text = this._strTitleNumber;
        _labelTitle.text = this._strTitle;

		if (string.IsNullOrEmpty(_strParamSceneId) == false)
		{
			// Ids of 12 or more characters have the two characters at index 9 and 10 parsed. For
			// example, "03" gives 3, so the return-to-first button is shown; "01" gives 1, so it
			// is hidden. Shorter ids leave the button as it is.
			if (_strParamSceneId.Length > 11)
			{
				int scenarioID = csAssistFunc.ToInt(_strParamSceneId.Substring(9, 2));
				_objBtnReturnFirst.SetActive(scenarioID > 1);
			}
		}
	}

    private void moveToStory(bool isUsedHPTicket, bool isNetabare)
    {   
		csLoadStorySwapData data = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, 1, 0, _strParamSceneId );
		GM.MoveScene( csGameManager.SceneState.LOAD_STORY, data );
	}
	
	private void moveToShop()
	{
		GM.MoveScene(csGameManager.SceneState.SHOP, new csSceneSwapData(csGameManager.SceneState.READY_STORY, Info.SHOP_ACTION_TYPE.T_00, 0));
	}

    /// <summary>
    /// With IsPlaying returning false, the result depends only on _isActionLock.
    /// </summary>
    private bool isEnableButtonAction()
	{
		if (_isActionLock)
		{
			return false;
		}

		if (IsPlaying())
		{
			return false;
		}
		return true;
	}

	private void MoveStoryAnimation(bool isUsedHPTicket, bool isNetabare)
	{
		// Stores the ticket choice for evEndShowAnimation, which forwards it to moveNextStory
		// along with the scene id.
		_isUsedHPTicket = isUsedHPTicket;
		_nextScene = NextSceneType.LoadStory;
		evEndShowAnimation();
	}

	public void OnMoveStory()
	{
		// This handler is not gated by isEnableButtonAction. Only the MISSION_FLAG0 mission type
		// goes through the ticket check; every other type opens the mission scene.
		if (GM.GameInfo.getCurrentStoryInfo<StoryInfoKaitou>().CurrentMissionType == StoryMissionType.MISSION_FLAG0)
		{
			var info = GM.GameInfo;
			var needTicket = info.getCurrentStoryInfo<StoryInfoKaitou>().NeedHPTicket;
			// The ticket helper gets the needed tickets, HP, the auto-use setting and coins, then
			// calls back exactly one path. The add path moves on with isUsedHPTicket false, the
			// change path with true, and the shop path leaves for the shop.
			GameHandlerTheif.useTicket(needTicket,
           	                           info.StatusInfo.HP,
			                           info.AutoUseTicket,
			                           info.StatusInfo.Coin,
									   doAddTicket : delegate() {
											MoveStoryAnimation(false, false);
										},
										
										doChangeTicket : delegate() {
											MoveStoryAnimation(true, false);
										},
										
										doMoveShop : delegate() {
											moveToShop();
										}
           	);
        }
        else
        {
			var data = new csMissionKaitouSwapData(csGameManager.SceneState.TOPPAGE, 1, 0);
			GM.MoveScene( csGameManager.SceneState.MISSION, data );
        }
    }

    public void OnMovePrev()
    {
        if (isEnableButtonAction() == false)
        {
            return;
        }

		_nextScene = NextSceneType.Prev;

		GM.MovePrevScene();
    }

    public void OnBackToFirst()
    {
        if (isEnableButtonAction() == false)
        {
            return;
        }

        this.sendDoOverAgain();
    }

    public void OnThiefInfoHelp()
    {
        if (isEnableButtonAction() == false)
        {
            return;
        }

		csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("ST000004"));
    }

    public void OnThiefHPHelp()
    {
        if (isEnableButtonAction() == false)
        {
            return;
        }

		csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("ST000005"));
    }

	public void OnChangeAutoHP()
	{
        if (isEnableButtonAction() == false)
        {
            return;
        }
		GM.GameInfo.AutoUseTicket = _toggleAutoHP.value;
    }

	public void OnChangeAutoInfo()
	{
        if (isEnableButtonAction() == false)
        {
            return;
        }
		GM.GameInfo.AutoSaveInfo = _toggleAutoSaveInfo.value;
    }

	public void evEndShowAnimation()
	{
		// Clears the button lock on every call. The story move happens only when
		// MoveStoryAnimation set LoadStory beforehand.
		_isActionLock = false;

		if (_nextScene == NextSceneType.LoadStory)
		{
            GameHandlerTheif.moveNextStory(
                csGameManager.SceneState.TOPPAGE,
                StoryType.MAINSTORY,
                _strParamSceneId,
                _isUsedHPTicket,
                _isNetabare);
		}
	}

    private void sendDoOverAgain()
    {
        string[] packet = new string[]
        {
        };
        
        GM.NetMgr.SendPacket( packet, csNetManager.Url_Type.STDoOverAgain, this.gameObject, this.receiveData);
    }

    #region レスポンス解析
    private bool receiveData( csNetManager.Url_Type type, string jsonStr )
    {
        if (jsonStr == null || jsonStr.Equals (string.Empty))
        {
            return false;
        }
        
        JSONObject json = new JSONObject (jsonStr);
        
        if (jsoUtil.jsoResultCheck (json))
        {
            switch (type)
            {
                case csNetManager.Url_Type.STDoOverAgain:
                    {
                        // Default scenario info is parsed before the status string is applied to
                        // the current thief story info. The title number and scene id are then
                        // read back from that info, so UpdateView shows the restarted scene.
                        csGameManager.jsoParsingSenarioDefaultInfo(json);
                        var sceneStatus = jsoUtil.jsoStringRead( json, "res_data", "u_sce_status" );
                        var info = GM.GameInfo.getCurrentStoryInfo<StoryInfoKaitou>();

                        info.setCurrentStatus(sceneStatus);
                        _strTitleNumber = info.StageNumString;
                        _strParamSceneId = info.SceMasterId;
                        UpdateView();
                        break;
                    }
                default:
                    break;

            }
        }
        else
        {
        }
        
        // A null or empty body returns false; anything else returns true, including a failed
        // result check, which changes nothing.
        return true;
    }
    #endregion
}
