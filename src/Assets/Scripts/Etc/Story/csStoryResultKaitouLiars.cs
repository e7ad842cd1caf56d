/*
 * Loads the liar-selection data for the thief story from the server when the view starts. It
 * parses the reply into liar and speech lists and passes them to the base class's FinishLoad,
 * which stores them in the shared swap data. Hint and select buttons index into that stored liar
 * list. A hint asks for confirmation and then shows that liar's judgement text; a selection
 * records the choice and opens the speeches view. Button handlers do nothing while the base
 * animation is playing.
 */
using System;
using System.Collections.Generic;

public class csStoryResultKaitouLiars : csStoryResultLiars {
	/// <summary>
	/// The base class's OnHint01..OnHint06 pass indexes 0 to 5, and indexes past the loaded list
	/// are ignored. The judgement popup opens only after the player answers yes.
	/// </summary>
	protected override void OnHint(int idx) {
		if (base.IsPlaying()) return;
		csStoryResultSwapData csStoryResultSwapData = GM.SwapData as csStoryResultSwapData;
		if (idx < csStoryResultSwapData.LiarList.Count) {
			csPopup.showPopupYESNO(string.Empty, string.Empty, GM.StrMgr.GetStringFromXML("ST000017"), (csPopup.PopupActionYes) delegate(string key) {
				csPopup.showPopupOK(string.Empty, string.Empty, csStoryResultSwapData.LiarList[idx].Judgement, (csPopup.PopupActionOk) delegate(string inKey) {}, null);
			}, (csPopup.PopupActionNo) delegate(string key) {}, null, null);
		}
	}

	/// <summary>
	/// Stores the chosen liar in the shared swap data before loading the speeches view, so that
	/// view can read the choice. An index past the list only shows a popup in debug mode.
	/// </summary>
	protected override void OnSelectLiar(int idx) {
		if (base.IsPlaying()) return;
		csStoryResultSwapData csStoryResultSwapData = GM.SwapData as csStoryResultSwapData;
		if (idx < csStoryResultSwapData.LiarList.Count) {
			csStoryResultLiarInfo selectedLiarInfo = csStoryResultSwapData.LiarList[idx];
			csStoryResultSwapData.selectLiar(selectedLiarInfo);
			base.LoadViewWithType(csStoryResult.StoryResultType.KaitouSpeeches);
		}
		else if (GM.bDebugMode) {
			csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetString("ST000031"), (csPopup.PopupActionOk) delegate(string key) {}, null);
		}
	}

	/// <summary>
	/// Sends a request with no arguments; the reply comes back through receiveData with the same
	/// Url_Type.
	/// </summary>
	protected override void sendGetLiarSelection() {
		string[] data = new string[0];
		GM.NetMgr.SendPacket(data, csNetManager.Url_Type.DTGetLiarSelection, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData));
	}

	/// <summary>
	/// Returns false only for a null or empty reply. Any other reply returns true, even when the
	/// result check fails, and in that case nothing is loaded.
	/// </summary>
	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		if (jsonStr == null || jsonStr.Equals(string.Empty)) return false;
		JSONObject jsonObj = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(jsonObj)) {
			switch (type) {
			case csNetManager.Url_Type.DTGetLiarSelection:
				List<csStoryResultLiarInfo> liarList = new List<csStoryResultLiarInfo>();
				List<csStoryResultSpeechInfo> speechList = new List<csStoryResultSpeechInfo>();
				
				string liarId = jsoUtil.jsoStringRead(jsonObj, "res_data", "liar_id");
				int charCnt = jsoUtil.jsoIntRead(jsonObj, "res_data", "liar_char_cnt");
				// The count fields drive indexed reads: for example, liar_char_cnt 3 reads
				// liar_char entries 0, 1 and 2, and liar_speech works the same way.
				for (int i = 0; i < charCnt; i++) {
					int charNo = jsoUtil.jsoIntRead(jsonObj, "res_data", "liar_char", i, "char_no");
					string charSurvey = jsoUtil.jsoStringRead(jsonObj, "res_data", "liar_char", i, "char_survey");
					string judgement = jsoUtil.jsoStringRead(jsonObj, "res_data", "liar_char", i, "judgement");
					string thumbChar = jsoUtil.jsoStringRead(jsonObj, "res_data", "liar_char", i, "char_thumb_char");
					string thumbMessage = jsoUtil.jsoStringRead(jsonObj, "res_data", "liar_char", i, "char_thumb_speech");
					csStoryResultLiarInfo liarInfo = new csStoryResultLiarInfo();
					liarInfo.Init(charNo, charSurvey, judgement, thumbChar, thumbMessage);
					liarList.Add(liarInfo);
				}
				int speechCnt = jsoUtil.jsoIntRead(jsonObj, "res_data", "liar_speech_cnt");
				for (int j = 0; j < speechCnt; j++) {
					string speechId = jsoUtil.jsoStringRead(jsonObj, "res_data", "liar_speech", j, "speech_id");
					int charNo = jsoUtil.jsoIntRead(jsonObj, "res_data", "liar_speech", j, "char_no");
					string speech = jsoUtil.jsoStringRead(jsonObj, "res_data", "liar_speech", j, "speech");
					string judgement = jsoUtil.jsoStringRead(jsonObj, "res_data", "liar_speech", j, "judgement");
					csStoryResultSpeechInfo speechInfo = new csStoryResultSpeechInfo();
					speechInfo.Init(speechId, charNo, speech, judgement);
					speechList.Add(speechInfo);
				}
				// FinishLoad stores the lists, sets the thumbnails and plays the opening clip.
				base.FinishLoad(liarId, liarList, speechList);
				break;
			}
		} else {
			switch (type) {
			case csNetManager.Url_Type.DTGetLiarSelection:
				break;
			}
		}
		return true;
	}

	public override void evStartAnimation() {
		// _nextScene is set by the base OnPrev and OnReminisce before they reverse the clip; the
		// None and Speeches values do nothing here.
		switch (_nextScene) {
		case csStoryResultLiars.NextSceneType.Prev:
			base.LoadViewNoStack(csStoryResult.StoryResultType.KaitouStartDoubts);
			break;
		case csStoryResultLiars.NextSceneType.Reminisce:
			StoryResult.LoadReminisce();
			break;
		}
	}

	public override void evEndAnimation() {
	}
}
