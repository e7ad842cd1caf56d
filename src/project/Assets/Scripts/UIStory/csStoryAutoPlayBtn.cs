/*
 * Auto-play toggle button that checks the game-wide AutoPlay flag every frame. When the flag
 * changes, it swaps its sprite, starts or stops a pulsing alpha tween, and passes the setting to
 * the scene's csStory. OnTouchBtn only flips the flag, and Update applies the change on the next
 * frame.
 */
using System.Collections;
using UnityEngine;

public class csStoryAutoPlayBtn : MonoBehaviour
{
	private const string kSpriteNameOn = "img_auto";

	private const string kSpriteNameOff = "img_auto_off";

	[SerializeField]
	private UISprite _sprite;

	[SerializeField]
	private csColorUpdater _colorUpdate;

	private csGameManager GM;

	private bool isAutoPlay;

	private csStory _story;

	private void Awake()
	{
		GM = C.GM();
		// Starting with the inverse value makes the first Update see a change and apply the
		// current state.
		isAutoPlay = !GM.GameInfo.AutoPlay;
		_story = Object.FindObjectOfType<csStory>();
	}

	private void Update()
	{
		if (isAutoPlay == GM.GameInfo.AutoPlay)
		{
			return;
		}
		isAutoPlay = GM.GameInfo.AutoPlay;
		if (isAutoPlay)
		{
			_sprite.spriteName = kSpriteNameOn;
			_colorUpdate.updateAlpha(0f);
			// Loops alpha between 0 and 0.5 over 0.7 seconds after a 0.3 second delay, calling
			// updateAlpha on the color updater's object.
			Hashtable hashtable = new Hashtable();
			hashtable.Add("from", 0f);
			hashtable.Add("to", 0.5f);
			hashtable.Add("time", 0.7f);
			hashtable.Add("delay", 0.3f);
			hashtable.Add("onupdate", "updateAlpha");
			hashtable.Add("easetype", iTween.EaseType.linear.ToString());
			hashtable.Add("looptype", iTween.LoopType.pingPong);
			iTween.ValueTo(_colorUpdate.gameObject, hashtable);
			_story.setSettingAutoPlay(isAutoPlay);
		}
		else
		{
			_sprite.spriteName = kSpriteNameOff;
			iTween.Stop(_colorUpdate.gameObject);
			_story.setSettingAutoPlay(isAutoPlay);
		}
	}

	public void OnTouchBtn()
	{
		GM.GameInfo.AutoPlay = !GM.GameInfo.AutoPlay;
	}
}
