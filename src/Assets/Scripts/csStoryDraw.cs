/*
 * Draws one story row onto fixed views: Init names each view after its row column (BG_1, EF_BG_1,
 * IMG_1, HEROINE, EF_CG_1, EF_F_1, BTN_1 ...), sorts them and hooks the message frame events. For
 * each row, updatePositions and setCamDelay prepare positions and the delay, setViews sets depths
 * and fade and translate flags, then the draw methods show each column's sprite data and drawLabel
 * shows the text. Image draws may run after the camera delay, so they copy the row's data first.
 * PrevSpriteData on each view lets unchanged pictures skip reloading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// ストーリーの描画. キャラ(csTalkChar), 背景とエフェクト(csStoryBGImg), ボタン(csStoryBtnImg), 吹き出し(csStoryMessageFrame).
public class csStoryDraw : MonoBehaviour {
	/// <summary>
	/// The depth of the i-th view in drawing order is 10 + 5i, so the third view gets 20.
	/// </summary>
	private const int kDEPTH_BASE = 10;
	private const int kDEPTH_STEP = 5;		// キャラは背景, 目と口, 前景の3枚
	private const float kEYE_SPEED = 0.5f;
	private const float kEYE_DELAY = 1f;
	private const float kMOUTH_SPEED = 1f;

	[SerializeField] private csTalkChar[] _talkChars = null;		// IMG_1..IMG_7
	[SerializeField] private csTalkChar _heroine = null;
	[SerializeField] private csStoryBGImg[] _bgs = null;
	[SerializeField] private csStoryBGImg[] _efBgs = null;
	[SerializeField] private csStoryBGImg[] _efCgs = null;
	[SerializeField] private csStoryBGImg[] _efFronts = null;
	[SerializeField] private csStoryBtnImg _btn = null;
	[SerializeField] private csStoryMessageFrame _messageFrame = null;
	[SerializeField] private UILabel _labelName = null;			// 話し手の名前
	[SerializeField] private csStoryBlurManager _blurMgr = null;

	private csStoryDataManager _dataManager = null;
	private csStory.RowData _row = null;							// 描く行 (ストーリーかチュートリアルの)
	private TypeEffect.FinishTypeEffect _evFinishTypeEffect = null;
	private List<csStoryViewObjBase> _views = new List<csStoryViewObjBase>();	// 奥から手前へ
	/// <summary>
	/// Maps a position key to local x/y and is filled by updatePositions; views move only to keys
	/// held here.
	/// </summary>
	private Dictionary<string, Vector2> _positions = new Dictionary<string, Vector2>();
	/// <summary>
	/// Seconds that image draws wait; zero draws at once.
	/// </summary>
	private float _camDelay = 0f;

	public csStoryBlurManager BlurMgr { get { return _blurMgr; } }
	public csTalkChar[] TalkChars { get { return _talkChars; } }
	public csStory.RowData StoryRow { get { return _row; } }

	/// <summary>
	/// Takes the row and the finish callback from the parent csStory, which must exist.
	/// </summary>
	public void Init(csStoryDataManager dataManager) {
		csStory story = GetComponentInParent<csStory>();
		Init(dataManager, story.Row, story.finishTypeEffect);
	}

	public void Init(csStoryDataManager dataManager, csStory.RowData row, TypeEffect.FinishTypeEffect evFinishTypeEffect) {
		_dataManager = dataManager;
		_row = row;
		_evFinishTypeEffect = evFinishTypeEffect;
		// OnDestroy removes this same pair, so _evFinishTypeEffect must keep the delegate given
		// here.
		_messageFrame.setEvent(_evFinishTypeEffect, evSetAnimationFrame);
		addViews(_bgs, "BG_");
		addViews(_efBgs, "EF_BG_");
		addViews(_talkChars, "IMG_");
		_heroine.DBColumnName = "HEROINE";
		_views.Add(_heroine);
		addViews(_efCgs, "EF_CG_");
		addViews(_efFronts, "EF_F_");
		addViews(new csStoryViewObjBase[] { _btn }, "BTN_");
		// OrderBy is stable, so views with equal priorities keep the order in which they were
		// added above.
		_views = _views.OrderBy(v => v.Priority).ToList();
		resetDrawObjs();
	}

	/// <summary>
	/// Numbering is 1-based: _bgs[0] becomes BG_1, matching the column names used by the row's
	/// priority and animation checks.
	/// </summary>
	private void addViews(csStoryViewObjBase[] views, string column) {
		for (int i = 0; i < views.Length; i++) {
			views[i].DBColumnName = column + (i + 1);
			_views.Add(views[i]);
		}
	}

	private void OnDestroy() {
		_messageFrame.unsetEvent(_evFinishTypeEffect, evSetAnimationFrame);
	}

	public csTalkChar GetCurrentTalkChar() {
		return getTalkChar(StoryRow.UImgNo);
	}

	private csTalkChar getTalkChar(int uImgNo) {
		// 100 means the heroine; other valid numbers are 1-based, so 3 picks _talkChars[2], and
		// anything else gives null.
		if (uImgNo == 100) {
			return _heroine;
		}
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
		_labelName.text = string.Empty;
	}

	// isEffectWriter: 疑いの言葉(@d:@)に色を付けるか.
	public void setText(string text, int size, int uImgNo, bool isChanged, int showImgCnt, csStory.ControllType controllType, csStory.PageType pageType, bool isEffectWriter, int uCharNo, csStory.FrameType frameType) {
		// The name shows only for a positive uCharNo with non-empty text; otherwise it is cleared.
		_labelName.text = (uCharNo > 0 && !string.IsNullOrEmpty(text)) ? C.GM().StrMgr.CharInfo.getName(uCharNo.ToString()) : string.Empty;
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

	// 使う位置キーの座標 (t_scene_position).
	public void updatePositions(List<string> usedPosKeys) {
		// Keys from earlier rows are dropped.
		_positions.Clear();
		foreach (string key in usedPosKeys) {
			_positions[key] = C.GM().StrMgr.ScenePosition.getPosition(key);
		}
	}

	// カメラワークの遅れの間, 行の画像を出さない.
	public void setCamDelay(csStoryCameraWork.CameraWorkInfo camInfo) {
		// No camera work means no delay.
		_camDelay = (camInfo != null) ? camInfo.Delay : 0f;
	}

	// 手前の順(行の priority "front:target" で front を target のすぐ手前へ), フェード(alpha), 変換(translate).
	public void setViews() {
		// Every row starts from the Init order, since _views itself is not changed. Rules apply in
		// sequence: with order [BG_1, IMG_1, IMG_2] and rule IMG_1:IMG_2, IMG_1 is removed, then
		// inserted after IMG_2 at index 2. Unknown columns and self-pairs are skipped.
		List<csStoryViewObjBase> order = new List<csStoryViewObjBase>(_views);
		foreach (csStory.RowData.RowPriority priority in StoryRow.Priority) {
			csStoryViewObjBase front = _views.Find(v => v.DBColumnName == priority.FrontColumn);
			csStoryViewObjBase target = _views.Find(v => v.DBColumnName == priority.TargetColumn);
			if (front != null && target != null && front != target) {
				order.Remove(front);
				order.Insert(order.IndexOf(target) + 1, front);
			}
		}
		for (int i = 0; i < order.Count; i++) {
			order[i].setDepth(kDEPTH_BASE + i * kDEPTH_STEP);
			// drawChar and playTranslate read these flags, so setViews must run before the draw
			// methods.
			order[i].IsAlphaAnimation = StoryRow.checkIsAlphaAnimation(order[i].DBColumnName);
			order[i].TranslateName = StoryRow.checkIsTranslateAnimation(order[i].DBColumnName);
		}
	}

	public void drawBG() {
		drawImgs(_bgs, StoryRow.Bg);
	}

	public void drawEfBg() {
		drawImgs(_efBgs, StoryRow.EfBg);
	}

	public void drawCh() {
		// The copy fixes which sprite data a delayed draw uses; the row's Img must have at least
		// one entry per talk char.
		SceneData.SpriteData[] datas = (SceneData.SpriteData[])StoryRow.Img.Clone();
		draw(() => {
			for (int i = 0; i < _talkChars.Length; i++) {
				drawChar(_talkChars[i], datas[i]);
			}
		});
	}

	public void drawEfCg() {
		drawImgs(_efCgs, StoryRow.EfCg);
	}

	public void drawHeroine() {
		SceneData.SpriteData data = StoryRow.Heroine;
		draw(() => drawChar(_heroine, data));
	}

	public void drawEffectFront() {
		drawImgs(_efFronts, StoryRow.EfFront);
		// Only the first button entry is drawn, on the single _btn.
		SceneData.SpriteData data = StoryRow.Btn[0];
		draw(() => drawBtn(data));
	}

	public void drawLabel() {
		csStory.RowData row = StoryRow;
		setText(row.Content, row.FontSize, row.UImgNo, row.IsChangedContent, row.CurrentShowImgCount(), row.ControllType, row.Page, true, row.UCharNo, row.FrameType);
		csTalkChar talker = GetCurrentTalkChar();
		// The mouth moves only when the content changed and a mouth animation is loaded; a custom
		// frame replaces the default, which evSetAnimationFrame restores when typing ends.
		if (talker != null && row.IsChangedContent && talker.AniSpriteM.Animation != null) {
			if (row.IsCustomMouseFrame) {
				talker.DefaultMouthFrame = row.MouthFrame;
			}
			talker.playAnimationM(kMOUTH_SPEED, row.CntEnableContnetLength);
		}
	}

	// WAIT_* の枠(IMGn, EF_BGn, BGn, EF_CGn, EF_Fn)の SpriteStudio アニメか変換がまだ動いているか.
	public bool isAnimaationingSsSprite(csStory.ControllType type) {
		csStoryViewObjBase view = getWaitView((int)type);
		if (view == null) {
			return false;
		}
		csStoryBGImg img = view as csStoryBGImg;
		// Background-type views also count as animating while their SpriteStudio sprite plays;
		// characters count only their translate.
		return view.Translate.IsAnimating || (img != null && img.AniSprite.IsPlaying());
	}

	private csStoryViewObjBase getWaitView(int type) {
		// Each start is the first value of a run of consecutive ControllType values, one per view
		// in the paired array, so WAIT_IMG1 + 2 maps to _talkChars[2]. The AUTOPLAY and plain runs
		// share arrays, and an unmatched type gives null.
		int[] starts = { (int)csStory.ControllType.WAIT_IMG1_AUTOPLAY, (int)csStory.ControllType.WAIT_IMG1,
			(int)csStory.ControllType.WAIT_EF_BG1_AUTOPLAY, (int)csStory.ControllType.WAIT_EF_BG1, (int)csStory.ControllType.WAIT_BG1_AUTOPLAY, (int)csStory.ControllType.WAIT_BG1,
			(int)csStory.ControllType.WAIT_EF_CG1_AUTOPLAY, (int)csStory.ControllType.WAIT_EF_CG1, (int)csStory.ControllType.WAIT_EF_F1_AUTOPLAY, (int)csStory.ControllType.WAIT_EF_F1 };
		csStoryViewObjBase[][] views = { _talkChars, _talkChars, _efBgs, _efBgs, _bgs, _bgs, _efCgs, _efCgs, _efFronts, _efFronts };
		for (int i = 0; i < starts.Length; i++) {
			if (starts[i] <= type && type < starts[i] + views[i].Length) {
				return views[i][type - starts[i]];
			}
		}
		return null;
	}

	private void draw(Action action) {
		// The delay is read at call time, and each delayed draw runs in its own coroutine.
		if (_camDelay > 0f) {
			StartCoroutine(drawDelay(_camDelay, action));
		} else {
			action();
		}
	}

	private IEnumerator drawDelay(float delay, Action action) {
		yield return new WaitForSeconds(delay);
		action();
	}

	// 画像のない枠 (まだない, 位置だけ, "NONE") は隠す.
	private static bool isEmpty(SceneData.SpriteData data) {
		return data == null || data.IsNullOrEmpty() || data.isNone();
	}

	// 新しい画像なら true. 枠の位置 "pos" か "pos(x=..,y=..)" へ動かす.
	private bool checkNewPicture(csStoryViewObjBase view, SceneData.SpriteData data) {
		bool isNew = !view.isSameToPrevSpriteData(data);
		Vector2 pos;
		// The view moves when the picture or its position changed and the key before '(' is known;
		// x or y sub-values replace the table's coordinate, so "left(x=100)" with left at (-200,
		// 50) goes to (100, 50).
		if ((isNew || view.PrevSpriteData.position != data.position) && !string.IsNullOrEmpty(data.position) && _positions.TryGetValue(data.position.Split('(')[0], out pos)) {
			Dictionary<string, string> sub = csAssistFunc.GetSubValues(data.position);
			csAssistFunc.LocalTransformSetXAndY(view.transform, sub.ContainsKey("x") ? csAssistFunc.ToFloat(sub["x"]) : pos.x, sub.ContainsKey("y") ? csAssistFunc.ToFloat(sub["y"]) : pos.y);
		}
		// Stored even when unchanged, so the next row compares against this one.
		view.PrevSpriteData = data;
		return isNew;
	}

	private void playTranslate(csStoryViewObjBase view) {
		// A null name means the row has no translate for this column.
		if (view.TranslateName != null) {
			view.PlayTranslate();
		}
	}

	private void drawImgs(csStoryBGImg[] imgs, SceneData.SpriteData[] rowDatas) {
		SceneData.SpriteData[] datas = (SceneData.SpriteData[])rowDatas.Clone();
		draw(() => {
			for (int i = 0; i < imgs.Length; i++) {
				drawImg(imgs[i], datas[i]);
			}
		});
	}

	private void drawImg(csStoryBGImg img, SceneData.SpriteData data) {
		if (isEmpty(data)) {
			if (!img.IsHide) {
				img.hideObjs();
			}
			// Clearing this makes the same picture count as new when it comes back.
			img.PrevSpriteData = null;
			return;
		}
		if (checkNewPicture(img, data)) {
			// An animation for Fullname takes precedence over a plain texture.
			SsAnimation anim = _dataManager.getAnimDatas(data.Fullname);
			if (anim != null) {
				img.showAnimation(anim, data.cnt, data.shader);
				img.showAniSprite();
			} else {
				img.setTexture(_dataManager.getTexDatas(data.filename), data.shader);
				img.showTexture();
			}
		}
		// Translates play every row, even for an unchanged picture.
		playTranslate(img);
	}

	// 背景テクスチャ, 目と口のアニメ, 前景テクスチャ (csTestDepth2 と同じ順).
	private void drawChar(csTalkChar ch, SceneData.SpriteData data) {
		if (isEmpty(data)) {
			if (!ch.IsHide) {
				ch.hideObjs();
			}
			ch.PrevSpriteData = null;
			return;
		}
		if (checkNewPicture(ch, data)) {
			ch.ImgNameData = new SceneData.ImgNameData();
			ch.ImgNameData.SetImgNameData(data.imgKey);
			ch.showAnimationRearTex(_dataManager.getTexDatas(data.rearImgFilename), data.shader);
			ch.setTransformAnimations(C.GM().StrMgr.EyeOffset.getOffset(data.filename));
			SsAnimation anim = _dataManager.getAnimDatas(data.Fullname);
			if (anim != null) {
				ch.showAnimationE(anim, data.cnt, false, data.shader);
				ch.playAnimationE(kEYE_SPEED, kEYE_DELAY);
			} else {
				ch.hideAnimationEye();
			}
			anim = _dataManager.getAnimDatas(data.FullnameMouse);
			if (anim != null) {
				ch.showAnimationM(anim, false, data.shader, false);
				ch.DefaultMouthFrame = C.GM().StrMgr.Imgs.getMouthFrame(data.imgKey);
				ch.setAnimationFrameM(ch.DefaultMouthFrame);
			} else {
				ch.hideAnimationMouth();
			}
			ch.showAnimationFrontTex(_dataManager.getTexDatas(data.frontImgFilename), data.shader);
			// The fade plays only for a new picture, using the flag set by setViews.
			ch.playFadeAnimation(ch.IsAlphaAnimation);
		}
		playTranslate(ch);
	}

	// t_btns: img, title, r/g/b (0-255), width/height (0: the texture's), event (送り先へ渡す).
	private void drawBtn(SceneData.SpriteData data) {
		if (isEmpty(data)) {
			if (!_btn.IsHide) {
				_btn.hideObjs();
			}
			_btn.PrevSpriteData = null;
			return;
		}
		if (checkNewPicture(_btn, data)) {
			// imgKey must be a t_btns key, since the dictionary indexer throws otherwise. Colours
			// scale from 0-255, so an r of 255 becomes 1.
			Dictionary<string, string> dic = C.GM().StrMgr.Btns.Dic[data.imgKey];
			_btn.BtnEvent = dic["event"];
			_btn.setTexture(_dataManager.getTexDatas(data.filename), dic["title"], csAssistFunc.ToFloat(dic["r"]) / 255f, csAssistFunc.ToFloat(dic["g"]) / 255f, csAssistFunc.ToFloat(dic["b"]) / 255f);
			_btn.setTextureSize(csAssistFunc.ToInt(dic["width"]), csAssistFunc.ToInt(dic["height"]));
			_btn.showTexture();
		}
		playTranslate(_btn);
	}
}
