using System;
using System.Collections.Generic;
using UnityEngine;

// ストーリーの描画. キャラ(csTalkChar), 背景とエフェクト(csStoryBGImg), ボタン(csStoryBtnImg), 吹き出し(csStoryMessageFrame).
public class csStoryDraw : MonoBehaviour {
	[SerializeField] private csStory _story = null;
	[SerializeField] private csTalkChar[] _talkChars = null;		// IMG_1..IMG_7
	[SerializeField] private csTalkChar _heroine = null;
	[SerializeField] private csStoryBGImg[] _bgs = null;
	[SerializeField] private csStoryBGImg[] _efBgs = null;
	[SerializeField] private csStoryBGImg[] _efCgs = null;
	[SerializeField] private csStoryBGImg[] _efFronts = null;
	[SerializeField] private csStoryBtnImg _btn = null;
	[SerializeField] private csStoryMessageFrame _messageFrame = null;
	[SerializeField] private csStoryBlurManager _blurMgr = null;

	private csStoryDataManager _dataManager = null;

	public csStoryBlurManager BlurMgr { get { return _blurMgr; } }
	public csTalkChar[] TalkChars { get { return _talkChars; } }
	public csStory.RowData StoryRow { get { return _story.Row; } }

	public void Init(csStoryDataManager dataManager) {
		_dataManager = dataManager;
		_messageFrame.setEvent(_story.finishTypeEffect, evSetAnimationFrame);
	}

	private void OnDestroy() {
		_messageFrame.unsetEvent(_story.finishTypeEffect, evSetAnimationFrame);
	}

	public csTalkChar GetCurrentTalkChar() {
		return getTalkChar(StoryRow.UImgNo);
	}

	private csTalkChar getTalkChar(int uImgNo) {
		return csStory.RowData.CheckUImgNoIsIndex(uImgNo) ? _talkChars[uImgNo - 1] : null;
	}

	// 文字送りが終わったら話し手の口を止める.
	private void evSetAnimationFrame(int uImgNo) {
		csTalkChar talkChar = getTalkChar(uImgNo);
		if (talkChar != null) {
			talkChar.AniSpriteM.Pause();
			talkChar.setAnimationFrameM(talkChar.DefaultMouthFrame);
		}
	}

	public void setMessageSpeed(int speed) {
		_messageFrame.setMessageSpeed(speed);
	}

	public bool checkTypeEffect() {
		return _messageFrame.checkTypeEffect();
	}

	public bool isTypeEffectDone() {
		return _messageFrame.isTypeEffectDone();
	}

	public void hideLabel() {
		_messageFrame.setObjActive(false);
	}

	// isEffectWriter: 疑いの言葉(@d:@)に色を付けるか.
	public void setText(string text, int size, int uImgNo, bool isChanged, int showImgCnt, csStory.ControllType controllType, csStory.PageType pageType, bool isEffectWriter, int uCharNo, csStory.FrameType frameType) {
		_messageFrame.setText(text, size, uImgNo, isChanged, showImgCnt, _talkChars, pageType, isEffectWriter);
	}

	public void resetDrawObjs() {
		foreach (csTalkChar talkChar in _talkChars) {
			talkChar.resetObjs();
		}
		_heroine.resetObjs();
		foreach (csStoryBGImg[] imgs in new csStoryBGImg[][] { _bgs, _efBgs, _efCgs, _efFronts }) {
			foreach (csStoryBGImg img in imgs) {
				img.resetObjs();
			}
		}
		_btn.resetObjs();
		hideLabel();
	}

	public void updatePositions(List<string> usedPosKeys) {
		throw new NotImplementedException("places the view objects at the StrMgr.ScenePosition positions of the used position keys (story scene job)");
	}

	public void setCamDelay(csStoryCameraWork.CameraWorkInfo camInfo) {
		throw new NotImplementedException("holds the row's images back until the camera work's delay has passed (story scene job)");
	}

	public void setViews() {
		throw new NotImplementedException("gives each view object the row's priority (depth), alpha and translate columns by its DBColumnName (story scene job)");
	}

	public void drawBG() {
		throw new NotImplementedException("shows Row.Bg on _bgs: texture or SpriteStudio animation from the data manager, NONE hides (story scene job)");
	}

	public void drawEfBg() {
		throw new NotImplementedException("shows Row.EfBg on _efBgs like drawBG (story scene job)");
	}

	public void drawCh() {
		throw new NotImplementedException("shows Row.Img on the 7 csTalkChar: rear/front textures, eye and mouth animations, mouth frame, fade, translate (story scene job)");
	}

	public void drawEfCg() {
		throw new NotImplementedException("shows Row.EfCg on _efCgs like drawBG (story scene job)");
	}

	public void drawHeroine() {
		throw new NotImplementedException("shows Row.Heroine on _heroine like drawCh (story scene job)");
	}

	public void drawEffectFront() {
		throw new NotImplementedException("shows Row.EfFront on _efFronts like drawBG and Row.Btn on _btn (story scene job)");
	}

	public void drawLabel() {
		throw new NotImplementedException("shows the row's content through setText (Row.ContentSubCodes for lengths, ADD_MESSAGE/DELETE_PREV_MESSAGE) and starts the speaker's mouth (playAnimationM) (story scene job)");
	}

	public bool isAnimaationingSsSprite(csStory.ControllType type) {
		throw new NotImplementedException("true while the SpriteStudio animation of the slot that the WAIT_* type names (IMGn, BGn, EF_BGn, EF_CGn, EF_Fn) still plays (story scene job)");
	}
}
