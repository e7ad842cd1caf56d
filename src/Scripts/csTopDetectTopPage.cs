/*
 * Top page variant. It shows the banner on Start only in the TOPPAGE state, and again whenever
 * tap-to-start is shown. Hiding or showing tap-to-start also disables or enables the move-device
 * button and fades its widget. MoveToStory on a first play shows the terms popup and, once it
 * closes, fades out into the ready-story flow for the current story; later plays fade out straight
 * to the story map.
 */
using UnityEngine;

public class csTopDetectTopPage : csTopProjectTopPage
{
	[SerializeField]
	protected UIButton _buttonMoveDevice;

	[SerializeField]
	protected UIWidget _widgetMoveDevice;

	[SerializeField]
	private csBannerManager _banner;

	protected override void Start()
	{
		base.Start();
		if( GM.eSceneState == csGameManager.SceneState.TOPPAGE )
		{
			_banner.showBanner();
		}
	}

    private void OnGUI()
    {
    }

	protected override void MoveToStory()
	{
		if( GM.GameInfo.UserInfo.IsFirstTimePlay )
		{
			// The flag is cleared as soon as the terms popup is created, so the next call takes
			// the else branch even while that popup is open.
			GM.GameInfo.UserInfo.IsFirstTimePlay = false;

			csCheckTermPopup termPopup = csCheckTermPopup.createFromFrefab();
			termPopup.evClosedPopup += () =>
			{
				csMoveSceneAnimation.FadeOutAlpha( ( csMoveSceneAnimation anim ) =>
				{
					StoryInfo storyInfo = GM.GameInfo.CurrentStoryInfo;
					csReadyStorySwapData swapData = new csReadyStorySwapData( csGameManager.SceneState.STORY_MAP, 0, 6 );
					// The current story's IDs, titles and thumbnails are copied into the swap data
					// that moveNextStory uses.
					swapData.MoneyData.setData( storyInfo.SceMasterId, storyInfo.NeedHPTicket, storyInfo.StageTitle, storyInfo.StageSubTitle, storyInfo.SceneSubTitle, storyInfo.SceneThumbnail, storyInfo.SceneThumbnailUrl, storyInfo.SceneThumbnailVer );
					swapData.MoneyData.setReadyType( true );
					GameHandlerMoney.moveNextStory( csGameManager.SceneState.STORY_MAP, StoryType.MAINSTORY, storyInfo.SceMasterId, swapData, storyInfo.NeedHPTicket );
				} );
			};
		}
		else
		{
			csMoveSceneAnimation.FadeOutAlpha( ( csMoveSceneAnimation anim ) =>
			{
				csStoryMapDetectSwapData swapData = new csStoryMapDetectSwapData( csGameManager.SceneState.STORY_MAP, 6, 6 );
				GM.MoveScene( csGameManager.SceneState.STORY_MAP, swapData );
			} );
		}
    }
	public override void HideTapToStart()
	{
		base.HideTapToStart();

		// Both move-device fields are optional because of these null checks, but _banner is used
		// without one.
		if( _buttonMoveDevice != null )
		{
			_buttonMoveDevice.enabled = false;
		}
		if( _widgetMoveDevice != null )
		{
			_widgetMoveDevice.alpha = 0.0f;
		}
	}
	public override void ShowTapToStart()
	{
		base.ShowTapToStart();

		if( _buttonMoveDevice != null )
		{
			_buttonMoveDevice.enabled = true;
		}
		if( _widgetMoveDevice != null )
		{
			_widgetMoveDevice.alpha = 1.0f;
		}
		_banner.showBanner();
	}

	public void OnMoveNewTopPage()
	{
		// Unity destroys the object at the end of the frame, so the old top page prefab is loaded
		// while this one still exists.
		Destroy( gameObject );
		GameObject parentObj = GameObject.FindGameObjectWithTag( "MainRoot" );
		csAssistFunc.LoadResObj( parentObj.gameObject, "Prefabs/TopPage/TopPageOld" );
	}

	public void OnMoveResultLiars()
	{
		// Both result buttons move without stacking the scene and use NONE as the return state,
		// differing only in the result type.
		csStoryResultSwapData swapData = new csStoryResultSwapData( csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectLiars );
		GM.MoveSceneNoStack( csGameManager.SceneState.STORY_RESULT, swapData );
	}

	public void OnMoveResultReinvestigation()
	{
		csStoryResultSwapData swapData = new csStoryResultSwapData( csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation );
		GM.MoveSceneNoStack( csGameManager.SceneState.STORY_RESULT, swapData );
	}

	public void OnMoveDevice()
	{
		csMoveDevicePopup.showPopup( string.Empty );
	}
}
