/*
 * Intro view for the doubt part. Init sets the title and clears the destination. The buttons
 * record a destination in _nextScene and play the opening clip in reverse. evStartAnimation acts
 * on that destination: previous scene, reminisce, or the liars view. evEndAnimation hides the
 * bullet sprite only while no destination has been chosen. The Next button asks yes or no: yes
 * goes to reminisce, and no skips to the liars view.
 */
using UnityEngine;

public class csStoryResultKaitouStartDoubts : csStoryResultBase {
	private const string kANIKEY_OP = "StartDoubtsOP";
	
	[SerializeField]
	private UILabel _labelTitle;
	[SerializeField]
	private UISprite _spriteBullet;
	[SerializeField]
	private Animation _animOP;
	
	private csStoryResultKaitouStartDoubts.NextSceneType _nextScene;
	private bool _isNext;
	
	public override void Init(csStoryResultSwapData data) {
		if (_labelTitle != null) {
			_labelTitle.text = "ダウトパート 嘘つきを探せ!";
		}
		_nextScene = csStoryResultKaitouStartDoubts.NextSceneType.None;
	}
	
	private void PlayAnimation(bool isReverse) {
		// Reverse play starts at the clip's end time at speed -1.8, so it runs back to zero 1.8
		// times faster than forward play; for example, a 0.9 s clip rewinds in 0.5 s. Forward play
		// starts at 0 at speed 1.
		_animOP[kANIKEY_OP].speed = ((!isReverse) ? 1f : -1.8f);
		_animOP[kANIKEY_OP].time = ((!isReverse) ? 0f : _animOP[kANIKEY_OP].length);
		_animOP.Play();
	}
	
	private bool IsPlaying() {
		return _animOP.isPlaying;
	}
	
	public void OnPrev() {
		// Each button is ignored while the clip plays, so a destination already chosen can't be
		// overwritten during the transition.
		if (this.IsPlaying()) return;
		_nextScene = csStoryResultKaitouStartDoubts.NextSceneType.Prev;
		this.PlayAnimation(true);
	}

	public void OnNext() {
		if (this.IsPlaying()) return;
		// The popup callbacks go through OnReminisce and OnSkip, which check IsPlaying again when
		// the answer arrives.
		csPopup.showPopupYESNO(string.Empty, string.Empty, GM.StrMgr.GetStringFromXML("ST000009"), delegate(string key) {
			this.OnReminisce();
		}, delegate(string key) {
			this.OnSkip();
		}, null, null);
	}
	
	public void OnSkip() {
		if (this.IsPlaying()) return;
		_nextScene = csStoryResultKaitouStartDoubts.NextSceneType.Liars;
		this.PlayAnimation(true);
	}
	
	public void OnReminisce() {
		if (this.IsPlaying()) return;
		_nextScene = csStoryResultKaitouStartDoubts.NextSceneType.Reminisce;
		this.PlayAnimation(true);
	}

	public void evStartAnimation() {
		switch (_nextScene) {
		case csStoryResultKaitouStartDoubts.NextSceneType.Prev:
			GM.MovePrevScene();
			break;
		case csStoryResultKaitouStartDoubts.NextSceneType.Reminisce:
			StoryResult.LoadReminisce();
			break;
		case csStoryResultKaitouStartDoubts.NextSceneType.Liars:
			base.LoadViewNoStack(csStoryResult.StoryResultType.KaitouLiars);
			break;
		}
	}

	public void evEndAnimation() {
		switch (_nextScene) {
		// Only the None state hides the bullet; once a button has set a destination, this handler
		// does nothing.
		case csStoryResultKaitouStartDoubts.NextSceneType.None:
			_spriteBullet.alpha = 0f;
			break;
		}
	}
	
	private enum NextSceneType {
		None,
		Prev,
		Reminisce,
		Liars
	}
}
