/*
 * Shows the pre-story screen for a money story. Init must supply swap data before Start, and the
 * title images are built from fixed positions in the scene id. The contents appear only once the
 * background is ready: a thumbnail URL is downloaded by the page's own download manager and polled
 * each frame by checkImage, otherwise a local background is used. OnMoveStory tries to spend HP;
 * if that fails it runs a tutorial check, then either a shop prompt or an HP charge popup that can
 * retry it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csReadyStoryMoneyPage : csFullSCComponentBase
{
	protected override void Awake()
	{
		base.Awake();
		// The download manager is created per page and set to download only, with retries. The
		// contents stay hidden and the loading indicator stays drawn until a background is set.
		this._downloadManager = base.gameObject.AddComponent<csDownloadManager>();
		this._downloadManager.IsDownloadOnly = true;
		this._downloadManager.IsRetryMode = true;
		this._contents.SetActive(false);
		GM.DrawLoading();
	}

	protected override void Start()
	{
		base.Start();
		csMoveSceneAnimation.FadeInStar(null);
		// The button is shown unless data exists and flags that there is no button. The view is
		// built only when Init supplied data.
		this._objBtn.SetActive(this._data == null || !this._data.MoneyData.IsNoBtn);
		if (this._data != null)
		{
			this.updateView();
		}
	}

	public void Init(csReadyStorySwapData data)
	{
		this._data = data;
	}

	private void updateView()
	{
		// Ids shorter than the 14-character pattern cannot be cut into the pieces below, so an
		// error popup appears and both of its callbacks return home.
		if (string.IsNullOrEmpty(this._data.MoneyData.SceMasterId) || this._data.MoneyData.SceMasterId.Length < "01_01_01_01_01".Length)
		{
			GM.StopLoading();
			csPopup.showFitPopupOK(string.Empty, csGameManager.GetString("ER000001"), csGameManager.GetString("ER000008"), delegate(string key)
			{
				GM.MoveSceneHome();
			}, delegate(string key)
			{
				GM.MoveSceneHome();
			}, null);
			return;
		}
		// Example with id 01_02_03_04_05: the title id becomes 01_02_03_01_01, the stage image
		// uses characters 6-7 (03), and the chapter image parses characters 9-10 as an int, giving
		// img_story_chap_4.
		string firstSceMasterId = this._data.MoneyData.SceMasterId.Substring(0, "01_01_01_".Length) + "01_01";
		string fileName = "img_story_stage_" + this._data.MoneyData.SceMasterId.Substring("01_01_".Length, "01".Length);
		this._texStageSubTitle.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("TITLES/" + fileName);
		this._texStageSubTitle.MakePixelPerfect();
		fileName = "img_story_title_" + firstSceMasterId;
		this._texStageTitle.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("TITLES/" + fileName);
		this._texStageTitle.MakePixelPerfect();
		fileName = "img_story_chap_" + csAssistFunc.ToInt(this._data.MoneyData.SceMasterId.Substring("01_01_01_".Length, "01".Length)).ToString();
		this._texSceneSubTitle.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("TITLES/" + fileName);
		this._texSceneSubTitle.MakePixelPerfect();
		// With a thumbnail URL, the background is downloaded under BG/ at screen size and
		// checkImage later reveals the contents; otherwise a local image is shown at once.
		if (!string.IsNullOrEmpty(this._data.MoneyData.SceneThumbnailUrl))
		{
			this._strBGFileName = csAssistFunc.ConvertUrlImageToOnlyFilename(this._data.MoneyData.SceneThumbnailUrl);
			this._downloadManager.addDownloadStoryTexture(this._data.MoneyData.SceneThumbnailUrl, "BG/", this._strBGFileName, this._data.MoneyData.SceneThumbnailVer, (int)C.kSC_WIDTH, (int)C.kSC_HEIGHT, base.gameObject, null);
			base.StartCoroutine(this.checkImage());
		}
		else
		{
			this._texBG.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("BG/04_rou");
			this._texBG.MakePixelPerfect();
			this._contents.SetActive(true);
			GM.StopLoading();
		}
		// In retry mode, when the story's no-map status is DobonPoint, the retry image replaces
		// the message and all three title images.
		if (this._isSelectRetryMode)
		{
			StoryInfoMoney currentStoryInfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney>();
			if (currentStoryInfo.NoMapStatus == StoryInfoMoney.MoneyNoMapStatus.DobonPoint)
			{
				this._texRetryDobonPoint.gameObject.SetActive(true);
				this._objLabelMessage.SetActive(false);
				this._texStageSubTitle.gameObject.SetActive(false);
				this._texStageTitle.gameObject.SetActive(false);
				this._texSceneSubTitle.gameObject.SetActive(false);
			}
		}
	}

	private void moveToStory(bool isUsedHPTicket, bool isNetabare)
	{
		csLoadStorySwapData swapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)StoryType.MAINSTORY, 0, this._data.MoneyData.SceMasterId);
		GM.MoveScene(csGameManager.SceneState.LOAD_STORY, swapData);
	}

	private void moveToShop()
	{
		GM.MoveSceneNoStack(csGameManager.SceneState.SHOP, new csSceneSwapData());
	}

	public void OnMoveStory()
	{
		csGameInfo gameInfo = GM.GameInfo;
		// useTicket reports whether HP could be spent; both callbacks move to the next story with
		// the same arguments.
		bool usedTicket = GameHandlerMoney.useTicket(this._data.MoneyData.NeedHp, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, delegate()
		{
			GameHandlerTheif.moveNextStory(csGameManager.SceneState.TOPPAGE, StoryType.MAINSTORY, this._data.MoneyData.SceMasterId, this._data.MoneyData.NeedHp);
		}, delegate()
		{
			GameHandlerTheif.moveNextStory(csGameManager.SceneState.TOPPAGE, StoryType.MAINSTORY, this._data.MoneyData.SceMasterId, this._data.MoneyData.NeedHp);
		}, null);
		// Only when no ticket was used: if CheckTutorial returns true, a tutorial takes over and
		// its callback re-runs OnMoveStory, so the popups below are skipped.
		if (!usedTicket && csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.HPZero, Application.loadedLevelName, delegate(csTutorialMasterInfo tutorialMasterInfo)
		{
			this.OnMoveStory();
		}))
		{
			return;
		}
		// With no coins the player is offered the shop. Otherwise the HP charge popup appears; its
		// second callback retries OnMoveStory and its third starts a free charge.
		if (!usedTicket && GM.GameInfo.StatusInfo.Coin <= 0)
		{
			csPopup.showFitPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("CM000065"), delegate(string key)
			{
				C.GM().MoveSceneNoStack(csGameManager.SceneState.SHOP, new csSceneSwapData());
			}, delegate(string key)
			{
			}, csGameManager.GetString("CM000058"), null);
		}
		else if (!usedTicket)
		{
			csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Top, GM.GameInfo.StatusInfo.Coin, this._data.MoneyData.NeedHp, GM.GameInfo.AutoUseTicket, this._data.MoneyData.SceMasterId, delegate
			{
			}, delegate
			{
				this.OnMoveStory();
			}, delegate
			{
				GameHandlerMoney.chargeFree(delegate(SocialTypes socialType)
				{
				}, delegate
				{
				});
			});
		}
	}

	/// <summary>
	/// This handler and the two below all move to the login scene without stacking it.
	/// </summary>
	public void OnMoveMap()
	{
		GM.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData());
	}

	public void OnMoveStageList()
	{
		GM.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData());
	}

	public void OnMoveSceneList()
	{
		GM.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData());
	}

	public void OnMovePrev()
	{
		// Fades out first and moves back only in the fade's callback.
		csMoveSceneAnimation.FadeOutAlpha(delegate(csMoveSceneAnimation anim)
		{
			GM.MovePrevScene();
		});
	}

	private IEnumerator checkImage()
	{
		// Waits one frame. While downloads remain it starts a fresh copy of itself, so it polls
		// once per frame until the manager is idle, then loads the saved file and shows the
		// contents.
		yield return null;
		if (this._downloadManager.checkHaveDownloadCount())
		{
			base.StartCoroutine(this.checkImage());
		}
		else
		{
			string path = ResourcesLoadFromLocal.pathForDocumentsFile("BG/" + this._strBGFileName);
			this._texBG.mainTexture = ResourcesLoadFromLocal.loadTextureFromZmgFile(path);
			this._texBG.MakePixelPerfect();
			this._contents.SetActive(true);
			GM.StopLoading();
		}
		yield break;
	}

	public csReadyStoryMoneyPage()
	{
	}

	[SerializeField]
	private UITexture _texBG;

	[SerializeField]
	private UITexture _texStageSubTitle;

	[SerializeField]
	private UITexture _texStageTitle;

	[SerializeField]
	private UITexture _texSceneSubTitle;

	[SerializeField]
	private UITexture _texRetryDobonPoint;

	[SerializeField]
	private GameObject _objLabelMessage;

	[SerializeField]
	private UILabel _labelStageSubTitle;

	[SerializeField]
	private UILabel _labelStageTitle;

	[SerializeField]
	private UILabel _labelSceneSubTitle;

	[SerializeField]
	private GameObject _contents;

	[SerializeField]
	private GameObject _objBtn;

	private csDownloadManager _downloadManager;

	private csReadyStorySwapData _data;

	private string _strBGFileName;

	/// <summary>
	/// Set in the inspector; turns on the DobonPoint check in updateView.
	/// </summary>
	[SerializeField]
	private bool _isSelectRetryMode;
}
