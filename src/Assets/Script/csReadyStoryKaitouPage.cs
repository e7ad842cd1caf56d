/*
 * Drives a story-start screen that plays its show animation on wake. Each On… handler is ignored
 * until evEndShowAnimation clears the action lock, and again while a clip is playing. Start takes
 * the scene id and the auto-use toggles from the current game info and fills the labels. Starting
 * the story checks HP tickets and plays the exit clip; the next call to evEndShowAnimation then
 * moves to the story. The restart button sends a request, and its reply refreshes the story info
 * and the view.
 */
using UnityEngine;
using System;

public class csReadyStoryKaitouPage : csFullSCComponentBase
{
	/// <summary>
	/// Records what evEndShowAnimation should do next; only LoadStory triggers a move there, while
	/// Prev is set just before leaving at once.
	/// </summary>
	private enum NextSceneType
	{
		None,
		Prev,
		LoadStory
	}

	protected override void Awake()
	{
		base.Awake();
		this.PlayAnimation(csReadyStoryKaitouPage.kKEY_ANIM_SHOW, false);
	}

	/// <summary>
	/// Forward plays from time 0 at normal speed; reverse starts at the clip's end and runs
	/// backwards at 1.8 times speed, so the clip rewinds. Always returns true.
	/// </summary>
	private bool PlayAnimation(string key, bool isReverse)
	{
		this._anim[key].speed = ((!isReverse) ? 1f : -1.8f);
		this._anim[key].time = ((!isReverse) ? 0f : this._anim[key].length);
		this._anim.Play(key);
		return true;
	}

	/// <summary>
	/// A missing Animation component counts as not playing, so handlers are then gated only by the
	/// lock.
	/// </summary>
	private bool IsPlaying()
	{
		return !(this._anim == null) && this._anim.isPlaying;
	}

	/// <summary>
	/// Replaces any scene id given to Init with the current story's id, so the titles come from
	/// Init but the id comes from game info; the toggles mirror the saved auto settings.
	/// </summary>
	protected override void Start()
	{
		this._strParamSceneId = GM.GameInfo.CurrentStoryInfo.SceMasterId;
		this._toggleAutoHP.value = GM.GameInfo.AutoUseTicket;
		this._toggleAutoSaveInfo.value = GM.GameInfo.AutoSaveInfo;
		this.UpdateView();
	}

	public void Init(string strParamSceneId, string titleNumber, string title)
	{
		this._strParamSceneId = strParamSceneId;
		this._strTitle = title;
		this._strTitleNumber = titleNumber;
	}

	private void UpdateView()
	{
		this._labelTitleNumber.text = this._strTitleNumber;
		this._labelTitle.text = this._strTitle;
		// Needs more than 11 characters so Substring(9, 2) stays in range. For an id like
		// 01_02_03_04_05 it reads 04, which is scene 4, and shows the return-to-first button
		// because that is above 1. Shorter ids leave the button as it was.
		if (!string.IsNullOrEmpty(this._strParamSceneId) && this._strParamSceneId.Length > 11)
		{
			int sceneNo = csAssistFunc.ToInt(this._strParamSceneId.Substring(9, 2));
			this._objBtnReturnFirst.SetActive(sceneNo > 1);
		}
	}

	private void moveToStory(bool isUsedHPTicket, bool isNetabare)
	{
		csLoadStorySwapData swapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)StoryType.MAINSTORY, 0, this._strParamSceneId);
		GM.MoveScene(csGameManager.SceneState.LOAD_STORY, swapData);
	}

	private void moveToShop()
	{
		GM.MoveScene(csGameManager.SceneState.SHOP, new csSceneSwapData(csGameManager.SceneState.READY_STORY, 0, 0));
	}

	private bool isEnableButtonAction()
	{
		// Buttons act only after the lock is cleared and while no clip plays, which also blocks
		// repeat taps during the exit clip.
		return !this._isActionLock && !this.IsPlaying();
	}

	/// <summary>
	/// Stores the ticket flag for evEndShowAnimation and plays the exit clip; the actual scene move
	/// waits for that callback.
	/// </summary>
	private void MoveStoryAnimation(bool isUsedHPTicket, bool isNetabare)
	{
		this._isUsedHPTicket = isUsedHPTicket;
		this._nextScene = csReadyStoryKaitouPage.NextSceneType.LoadStory;
		this.PlayAnimation(csReadyStoryKaitouPage.kKEY_ANIM_ED, false);
	}

	public void OnMoveStory()
	{
		if (!this.isEnableButtonAction())
		{
			return;
		}
		csGameInfo gameInfo = GM.GameInfo;
		// The ticket cost comes from the current story, which must be a StoryInfoKaitou. The first
		// two callbacks start the exit with the ticket flag false or true, and the third opens the
		// shop; useTicket decides which one runs.
		int needHPTicket = gameInfo.getCurrentStoryInfo<StoryInfoKaitou>().NeedHPTicket;
		GameHandlerTheif.useTicket(needHPTicket, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, delegate
		{
			this.MoveStoryAnimation(false, false);
		}, delegate
		{
			this.MoveStoryAnimation(true, false);
		}, delegate
		{
			this.moveToShop();
		}, null);
	}

	public void OnMovePrev()
	{
		if (!this.isEnableButtonAction())
		{
			return;
		}
		this._nextScene = csReadyStoryKaitouPage.NextSceneType.Prev;
		GM.MovePrevScene();
	}

	public void OnBackToFirst()
	{
		if (!this.isEnableButtonAction())
		{
			return;
		}
		// The server reply is handled in receiveData.
		this.sendDoOverAgain();
	}

	public void OnThiefInfoHelp()
	{
		if (!this.isEnableButtonAction())
		{
			return;
		}
		csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("ST000004"));
	}

	public void OnThiefHPHelp()
	{
		if (!this.isEnableButtonAction())
		{
			return;
		}
		csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("ST000005"));
	}

	public void OnChangeAutoHP()
	{
		if (!this.isEnableButtonAction())
		{
			return;
		}
		GM.GameInfo.AutoUseTicket = this._toggleAutoHP.value;
	}

	public void OnChangeAutoInfo()
	{
		if (!this.isEnableButtonAction())
		{
			return;
		}
		GM.GameInfo.AutoSaveInfo = this._toggleAutoSaveInfo.value;
	}

	/// <summary>
	/// Clears the lock on every call, so the first call unlocks the buttons. It hands off to
	/// moveNextStory only after MoveStoryAnimation has set LoadStory.
	/// </summary>
	public void evEndShowAnimation()
	{
		this._isActionLock = false;
		if (this._nextScene == csReadyStoryKaitouPage.NextSceneType.LoadStory)
		{
			GameHandlerTheif.moveNextStory(csGameManager.SceneState.TOPPAGE, StoryType.MAINSTORY, this._strParamSceneId, this._isUsedHPTicket, this._isNetabare);
		}
	}

	private void sendDoOverAgain()
	{
		string[] param = new string[0];
		// Sends an empty parameter list; the response comes back through receiveData.
		GM.NetMgr.SendPacket(param, csNetManager.Url_Type.STDoOverAgain, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData));
	}

	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		// Null or empty replies return false and change nothing. Every other reply returns true,
		// but the story is updated only when the result check passes and the type is
		// STDoOverAgain.
		if (jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}
		JSONObject jso = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(jso) && type == csNetManager.Url_Type.STDoOverAgain)
		{
			csGameManager.jsoParsingSenarioDefaultInfo(jso);
			// Applies the returned status to the current story and copies its new title, number
			// and id, so UpdateView can redraw the labels and the return button.
			string str = jsoUtil.jsoStringRead(jso, "res_data", "u_sce_status");
			StoryInfoKaitou currentStoryInfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoKaitou>();
			currentStoryInfo.setCurrentStatus(str);
			_strTitle = currentStoryInfo.StageTitle;
			_strTitleNumber = currentStoryInfo.StageNumString;
			_strParamSceneId = currentStoryInfo.SceMasterId;
			UpdateView();
		}
		return true;
	}

	public csReadyStoryKaitouPage()
	{
	}

	private const string kKEY_ANIM_SHOW = "ReadyStoryShow";

	private const string kKEY_ANIM_ED = "ReadyStoryED";

	[SerializeField]
	private UILabel _labelTitleNumber;

	[SerializeField]
	private UILabel _labelTitle;

	[SerializeField]
	private UIToggle _toggleAutoSaveInfo;

	[SerializeField]
	private UIToggle _toggleAutoHP;

	[SerializeField]
	private GameObject _objBtnReturnFirst;

	[SerializeField]
	private Animation _anim;

	private csReadyStoryKaitouPage.NextSceneType _nextScene;

	private bool _isUsedHPTicket;

	private bool _isNetabare;

	private string _strTitleNumber;

	private string _strTitle;

	private string _strParamSceneId;

	/// <summary>
	/// Starts true so nothing reacts before evEndShowAnimation runs.
	/// </summary>
	private bool _isActionLock = true;
}
