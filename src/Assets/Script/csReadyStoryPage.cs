/*
 * A simpler story-start screen: buttons work as soon as Awake clears the lock, and no animation
 * gates them. Init supplies the scene id and titles that Start shows. Starting the story asks
 * useTicket for one HP ticket, then MoveStoryAnimation moves straight to the story loading scene,
 * or the flow goes to the shop.
 */
using UnityEngine;

public class csReadyStoryPage : csFullSCComponentBase
{
	private enum NextSceneType
	{
		None,
		Prev,
		LoadStory
	}

	protected override void Awake()
	{
		base.Awake();
		this._isActionLock = false;
	}

	/// <summary>
	/// Forward plays from time 0 at speed 1; reverse runs backwards from the clip end at 1.8 times
	/// speed. Always returns true.
	/// </summary>
	private bool PlayAnimation(string key, bool isReverse)
	{
		this._anim[key].speed = ((!isReverse) ? 1f : -1.8f);
		this._anim[key].time = ((!isReverse) ? 0f : this._anim[key].length);
		this._anim.Play(key);
		return true;
	}

	/// <summary>
	/// Always false, so handlers are gated only by _isActionLock.
	/// </summary>
	private bool IsPlaying()
	{
		return false;
	}

	protected override void Start()
	{
		// An empty id is only logged; the labels are still filled.
		if (string.IsNullOrEmpty(this._strParamSceneId))
		{
			Debug.Log("GROUP ID IS NULL");
		}
		this.UpdateView();
	}

	public void Init(string strParamSceneId, string title)
	{
		this._strParamSceneId = strParamSceneId;
		this._strTitle = title;
	}

	/// <summary>
	/// Sets the id and title through the shorter overload, then the number.
	/// </summary>
	public void Init(string strParamSceneId, string titleNumber, string title)
	{
		this.Init(strParamSceneId, title);
		this._strTitleNumber = titleNumber;
	}

	private void UpdateView()
	{
		this._labelTitleNumber.text = this._strTitleNumber;
		this._labelTitle.text = this._strTitle;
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

	/// <summary>
	/// Goes directly to moveToStory, which opens LOAD_STORY with the stored id instead of waiting
	/// for a clip.
	/// </summary>
	private void MoveStoryAnimation(bool isUsedHPTicket, bool isNetabare)
	{
		this._isUsedHPTicket = isUsedHPTicket;
		this._nextScene = csReadyStoryPage.NextSceneType.LoadStory;
		this.moveToStory(this._isUsedHPTicket, isNetabare);
	}

	public void OnMoveStory()
	{
		if (this._isActionLock)
		{
			return;
		}
		if (this.IsPlaying())
		{
			return;
		}
		csGameInfo gameInfo = GM.GameInfo;
		// The cost is fixed at one ticket. The first two callbacks start the story with the ticket
		// flag false or true; the third opens the shop, passing READY_STORY in its swap data.
		int needHPTicket = 1;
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
		if (this._isActionLock)
		{
			return;
		}
		if (this.IsPlaying())
		{
			return;
		}
		this._nextScene = csReadyStoryPage.NextSceneType.Prev;
		GM.MovePrevScene();
	}

	public void OnThiefInfoHelp()
	{
		if (this._isActionLock)
		{
			return;
		}
		csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("ST000004"));
	}

	public void OnThiefHPHelp()
	{
		if (this._isActionLock)
		{
			return;
		}
		csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("ST000005"));
	}

	public void OnChangeAutoHP()
	{
		if (this._isActionLock)
		{
			return;
		}
		GM.GameInfo.AutoUseTicket = this._toggleAutoHP.value;
	}

	public void OnChangeAutoInfo()
	{
		if (this._isActionLock)
		{
			return;
		}
		GM.GameInfo.AutoSaveInfo = this._toggleAutoSaveInfo.value;
	}

	/// <summary>
	/// Clears the lock and, if LoadStory was recorded, hands the id to moveNextStory with 0.
	/// </summary>
	public void evEndShowAnimation()
	{
		this._isActionLock = false;
		if (this._nextScene == csReadyStoryPage.NextSceneType.LoadStory)
		{
			GameHandlerTheif.moveNextStory(csGameManager.SceneState.TOPPAGE, StoryType.MAINSTORY, this._strParamSceneId, 0);
		}
	}

	public csReadyStoryPage()
	{
	}

	private const string kKEY_ANIM_SHOW = "ReadyStoryShow";

	private const string kKEY_ANIM_ED = "ReadyStoryED";

	[SerializeField]
	private UILabel _labelTitleNumber;

	[SerializeField]
	private UILabel _labelTitle;

	private string _strTitleNumber;

	private string _strTitle;

	private string _strParamSceneId;

	private csReadyStoryPage.NextSceneType _nextScene;

	private bool _isUsedHPTicket;

	private bool _isNetabare;

	[SerializeField]
	private UIToggle _toggleAutoSaveInfo;

	[SerializeField]
	private UIToggle _toggleAutoHP;

	[SerializeField]
	private Animation _anim;

	/// <summary>
	/// Starts true, but Awake sets it false, so the handlers are enabled from the start.
	/// </summary>
	private bool _isActionLock = true;
}
