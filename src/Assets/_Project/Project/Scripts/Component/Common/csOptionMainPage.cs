/*
 * Options screen whose buttons open other pages and popups. It fades the scene animation in on
 * Start; OnClose fades out, closes the page with OnBack, then fades in again and removes the
 * animation passed to the callback. Several handlers only log their name, and OnShareFriend also
 * opens the settings menu.
 */
using UnityEngine;

public class csOptionMainPage : csFullSCComponentBase
{
	#region control flow

	public static csOptionMainPage createFromPrefab()
	{
		string prefab = "Project/Detect/Prefabs/Common/OptionMainPage";
		
		csFullSCComponentBase component = getComponentFromPrefab(prefab, C.MAINROOT(), 605);
		return component.GetComponent<csOptionMainPage>();
	}
	
	// Start 이벤트
	protected override void Start()
	{
		base.Start();
		csMoveSceneAnimation.FadeInAlpha();
	}
	
	#endregion		// control flow

	#region UI Method
	public void OnClose()
	{
		csMoveSceneAnimation.FadeOutAlpha((csMoveSceneAnimation anim) =>
		{
			OnBack();
			// 주의 OnBack 후에
			// moveScene anim이 사라지기 때문에
			// 다시한번 FadeIn처리해줌
			csMoveSceneAnimation.FadeInAlpha();
			if(anim != null)
			{
				anim.Remove();
			}
		});
	}

	public void OnMoreNotice()
	{
		// 공지사항 보여주기
		csNoticeList.createFromPrefab();
	}

	/// <summary>
	/// Both setting handlers pass this page's object to csStoryOptionMenu, choosing the story or
	/// the option variant.
	/// </summary>
	public void OnStoryOption()
	{
		csStoryOptionMenu.createSettingInStory(gameObject);
	}

	public void OnSetting()
	{
		csStoryOptionMenu.createSettingInOption(gameObject);
	}

	public void OnSettingPush()
	{
		Debug.Log("OnSettingPush");
	}

	public void OnModifyProfile()
	{
		Debug.Log("OnModifyProfile");
	}

	public void OnSettingSound()
	{
		Debug.Log("OnSettingSound");
	}


	public void OnShareSns()
	{
		// Both share buttons open csSharePopup and differ only in the share type they pass.
		csSharePopup popup = csSharePopup.showPopup(string.Empty, csPlatformSharePlugin.CLIENT_SHARE_TYPE.KAKAOLINK, true);
	}

	public void OnWriteReview()
	{
		csSharePopup popup = csSharePopup.showPopup(string.Empty, csPlatformSharePlugin.CLIENT_SHARE_TYPE.REVIEW, true);
	}

	public void OnShareFriend()
	{
		Debug.Log("OnShareFriend");
		OnSetting();
	}

	public void OnChangeDevice()
	{
		Debug.Log("OnChangeDevice");
	}

	public void OnMultiDevice()
	{
		Debug.Log("OnMultiDevice");
	}

	public void OnHelp()
	{
		Debug.Log("OnHelp");
	}
	#endregion		// UI Method
}
