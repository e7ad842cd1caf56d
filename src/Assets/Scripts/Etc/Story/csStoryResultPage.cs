/*
 * Story result screen with buttons for home, story map, replay and a continue prompt. Init only
 * fills the HP label. In mock mode, Replay reloads the test story at the last debug play index.
 * Otherwise Replay sends a retry request, and a successful reply triggers a user-status request
 * whose reply is parsed before moving to the top page. OK shows a yes/no prompt with the stage and
 * scene numbers filled in, leading to ready-story or home.
 */
using System;
using UnityEngine;

public class csStoryResultPage : csStoryResultBase {
	[SerializeField]
	private UILabel _labelLevelAfter;
	[SerializeField]
	private UILabel _labelLevelBefore;
	[SerializeField]
	private UILabel _labelKitaPoint;
	[SerializeField]
	private UILabel _labelHP;
	[SerializeField]
	private UILabel _labelDoubtSuccess;
	[SerializeField]
	private UILabel _labelDoubtFail;
	[SerializeField]
	private csStoryResultPageSubList _subList;
	[SerializeField]
	private UILabel _labelMessage01;
	[SerializeField]
	private UILabel _labelResult;
	[SerializeField]
	private UILabel _labelExp;
	[SerializeField]
	private UILabel _labelExpPlus;
	[SerializeField]
	private UILabel _labelUnlockStoryMessage;
	
	public override void Init(csStoryResultSwapData data) {
		if (data != null) {
			// Only the HP label is filled, as "labelHP = " followed by the current HP; the other
			// serialized labels are left as they are.
			_labelHP.text = "labelHP = " + GM.GameInfo.StatusInfo.HP;
		}
	}
	
	public void OnThiefNextStory() {
		GM.MoveSceneHome();
	}

	public void OnThiefSubList() {
        GM.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, new csSceneSwapData(csGameManager.SceneState.TOPPAGE, 0, 0));
	}
	
	public void OnReplay() {
		if (GM.bMockMode) {
			string currentLastPlayIdxForMock = GM.GameInfo._debugLastPlayIdx;
			csLoadStorySwapData swapData = new csLoadStorySwapData(csGameManager.SceneState.TEST_MOCK, (byte)StoryType.TESTSTORY, 0, currentLastPlayIdxForMock);
			GM.MoveScene(csGameManager.SceneState.LOAD_STORY, swapData);
		} else {
			this.sendRetry();
		}
	}

	public void OnOK() {
		string text = csGameManager.GetLocalString("TE000003");
		// Replaces the @1s and @2s placeholders. For example, stage "3" and scene "2" turn
		// "@1s-@2s" into "3-2".
		text = text.Replace("@1s", GM.GameInfo.CurrentStoryInfo.StageNo);
		text = text.Replace("@2s", GM.GameInfo.CurrentStoryInfo.SceneNo);
		csPopup.showPopupYESNO(string.Empty, string.Empty, text, delegate(string key) {
			GM.MoveScene(csGameManager.SceneState.READY_STORY, new csSceneSwapData());
		}, delegate(string key) {
			GM.MoveSceneHome();
		}, csGameManager.GetLocalString("TE000004"), csGameManager.GetLocalString("TE000005"));
	}

	private void sendRetry() {
		string[] data = new string[0];
		GM.NetMgr.SendPacket(data, csNetManager.Url_Type.STDoOverAgain, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData));
	}

	private void sendGetUserStates() {
		string[] data = new string[0];
		GM.NetMgr.SendPacket(data, csNetManager.Url_Type.MyGetUserState, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData));
	}

	/// <summary>
	/// Returns false only for a null or empty reply. A failed result check falls through with no
	/// action and still returns true.
	/// </summary>
	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		if (jsonStr == null || jsonStr.Equals(string.Empty)) return false;
		JSONObject jsonObj = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(jsonObj)) {
			switch (type) {
			case csNetManager.Url_Type.STDoOverAgain:
				// A successful retry refreshes the user status before any scene change, so the top
				// page is reached only after the status reply is parsed.
				this.sendGetUserStates();
				break;
			case csNetManager.Url_Type.MyGetUserState:
				csGameManager.jsoParsingUserStatus(jsonObj);
				GM.MoveScene(csGameManager.SceneState.TOPPAGE, new csSceneSwapData());
				break;
			}
		} else {
			switch (type) {
			case csNetManager.Url_Type.STDoOverAgain:
				break;
			case csNetManager.Url_Type.MyGetUserState:
				break;
			}
		}
		return true;
	}
}
