/*
 * Drives a story speech bubble. setText takes the current row's frame type from
 * _storyDraw.StoryRow and uses it to pick the bubble offset, its anchor and which of four labels
 * receives the text, each label with its own TypeEffect. The other public methods pass events,
 * typing speed and font size to all four at once, so a setting holds whichever label is in use.
 * checkTypeEffect lets a caller skip typing: it stops the active effect if it is still typing and
 * returns false.
 */
using UnityEngine;

public class csStoryMessageFrame : MonoBehaviour 
{
	[SerializeField] private csStoryDraw _storyDraw;
	[SerializeField] private csBoubleFollowTarget _follow;
	[SerializeField] private csUIVerticalLabelSpriteFixer _spriteFixer;
	
	[Header("frame")]
	[SerializeField] private UISprite _spriteLabelFrame;
	[SerializeField] private csUIVerticalLabel _labelMessage;
	[SerializeField] private csUIVerticalLabel _labelMessage01;
	[SerializeField] private csUIVerticalLabel _labelMessage02;
	[SerializeField] private csUIHorizonLabel _labelHorizonMessage;
	[SerializeField] private TypeEffect _typeEffect;
	[SerializeField] private TypeEffect _typeEffect01;
	[SerializeField] private TypeEffect _typeEffect02;
	[SerializeField] private TypeEffect _typeEffectHorizon;
	
	/// <summary>
	/// The same handlers are attached to all four effects, so the caller hears from whichever label
	/// types the row. Calling this twice adds each handler twice. unsetEvent must get the same
	/// delegate instances to detach them.
	/// </summary>
	public void setEvent(TypeEffect.FinishTypeEffect evEf, TypeEffect.SetAnimationFrame evAniFrame)
	{
		_typeEffect.evFinishTypeEffect += evEf;
		_typeEffect01.evFinishTypeEffect += evEf;
		_typeEffect02.evFinishTypeEffect += evEf;
		_typeEffect.evSetAnimationFrame += evAniFrame;
		_typeEffect01.evSetAnimationFrame += evAniFrame;
		_typeEffect02.evSetAnimationFrame += evAniFrame;
		_typeEffectHorizon.evFinishTypeEffect += evEf;
		_typeEffectHorizon.evSetAnimationFrame += evAniFrame;
	}

	public void unsetEvent(TypeEffect.FinishTypeEffect evEf, TypeEffect.SetAnimationFrame evAniFrame)
	{
		_typeEffect.evFinishTypeEffect -= evEf;
		_typeEffect01.evFinishTypeEffect -= evEf;
		_typeEffect02.evFinishTypeEffect -= evEf;
		_typeEffect.evSetAnimationFrame -= evAniFrame;
		_typeEffect01.evSetAnimationFrame -= evAniFrame;
		_typeEffect02.evSetAnimationFrame -= evAniFrame;
		_typeEffectHorizon.evFinishTypeEffect -= evEf;
		_typeEffectHorizon.evSetAnimationFrame -= evAniFrame;
	}

	/// <summary>
	/// Every effect gets the same rate, so switching between normal, twin and horizontal frames
	/// keeps the typing speed.
	/// </summary>
	public void setMessageSpeed(int speed)
	{
		_typeEffect.charsPerSecond = speed;
		_typeEffect01.charsPerSecond = speed;
		_typeEffect02.charsPerSecond = speed;
		_typeEffectHorizon.charsPerSecond = speed;
	}

	/// <summary>
	/// Returns true only when all four effects report boolDon, including the ones the current frame
	/// type does not use.
	/// </summary>
	public bool isTypeEffectDone()
	{
		return _typeEffect.boolDon && _typeEffect01.boolDon && _typeEffect02.boolDon && _typeEffectHorizon.boolDon;
	}
	
	/// <summary>
	/// The frame groups mirror the routing in setText: TWIN01 types go to _typeEffect01, TWIN02
	/// types go to _typeEffect02, and every other type checks _typeEffect. It returns false only
	/// when the bubble is visible and that effect is mid-typing with text, after stopping it. A
	/// hidden bubble or a finished effect returns true.
	/// </summary>
	public bool checkTypeEffect()
	{
		if (_storyDraw.StoryRow.FrameType == csStory.FrameType.TWIN01 || _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN01_ICON ||
		    _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_TWIN01 || _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN01_ICON)
		{
			if (_follow.gameObject.activeSelf)
			{
				if(!_typeEffect01.boolDon && _typeEffect01.mText != null)
				{
					_typeEffect01.Stop();
					return false;
				}
			}
		}
		else if (_storyDraw.StoryRow.FrameType == csStory.FrameType.TWIN02 || _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN02_ICON ||
		         _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_TWIN02 || _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN02_ICON)
		{
			if (_follow.gameObject.activeSelf)
			{
				if(!_typeEffect02.boolDon && _typeEffect02.mText != null)
				{
					_typeEffect02.Stop();
					return false;
				}
			}
		}
		else 
		{
			if (_follow.gameObject.activeSelf)
			{
				if(!_typeEffect.boolDon && _typeEffect.mText != null)
				{
					_typeEffect.Stop();
					return false;
				}
			}
		}

		return true;
	}

	public void setFontSize(int size)
	{
		_labelMessage.fontSize = size;
		_labelMessage01.fontSize = size;
		_labelMessage02.fontSize = size;
		_labelHorizonMessage.fontSize = size;
	}

	/// <summary>
	/// Shows or hides the bubble follower and the sprite fixer together.
	/// </summary>
	public void setObjActive(bool isActive)
	{
		_follow.gameObject.SetActive(isActive);
		_spriteFixer.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// Uses the current row's frame type. The result is true only for types outside this list,
	/// which covers the no-target, narration, twin, phone and label-only frames. setText passes the
	/// result to every _follow anchoring call.
	/// </summary>
	private bool checkIsFrameBgFlipOn(csStory.FrameType type)
	{
		return _storyDraw.StoryRow.FrameType != csStory.FrameType.NOTARGET_TWIN01_ICON &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.NOTARGET_TWIN02_ICON &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.NOTARGET &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.NOTARGET_ICON &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.OPACITY_NOTARGET_TWIN01_ICON &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.OPACITY_NOTARGET_TWIN02_ICON &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.OPACITY_NOTARGET &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.OPACITY_NOTARGET_ICON &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.NARRATION &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.OPACITY_TWIN01 &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.OPACITY_TWIN02 &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.TWIN01 &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.TWIN02 &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.OPACITY_PHONE &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.OPACITY_PHONE_ICON &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.PHONE &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.PHONE_ICON &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.ONLYLABEL &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.H_ONLYLABEL &&
			   _storyDraw.StoryRow.FrameType != csStory.FrameType.H_ONLYLABEL_CENTER;
	}
	
	/// <summary>
	/// When this is true, setText skips anchoring to the heroine or a character and places the
	/// bubble at the row's fixed frame position.
	/// </summary>
	private bool checkIsNoTarget()
	{
		return 	_storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_ICON ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN01_ICON ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN02_ICON ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_ICON ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN01_ICON ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN02_ICON ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.NARRATION ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_PHONE ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_PHONE_ICON ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.PHONE ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.PHONE_ICON ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.ONLYLABEL ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL_CENTER;
	}
	
	public void setText(string text, int size, int uImgNo, bool isChanged, int showImgCnt, csTalkChar[] talkChar, 
	                    csStory.PageType pageType, bool isDoubtGlass)
	{
		if (!string.IsNullOrEmpty(text))
		{
			text = "[000000]" + text;
		}
		else
		{
			_follow.gameObject.SetActive(false);
		}
		
		if(isDoubtGlass)
		{
			if(pageType == csStory.PageType.DOUBT)
			{
				text = text.Replace("@d:@", "[FF0000]");
			}
			else
			{
				text = text.Replace("@d:@", "[0000FF]");
			}
		}
		else
		{
			text = text.Replace("@d:@", "[000000]");
		}

		text = text.Replace("@b:@", "[b]");
		text = text.Replace("@/b:@", "[/b]");
		// When isChanged is false, the only lasting effect is hiding the bubble for empty text.
		// The font, position and labels stay as the previous row left them.
		if (!isChanged)
		{
			return;
		}
		
		setFontSize(size);

		// followPosition01 keeps (200, 150.5) unless a frame case below sets it, and it is used
		// only when anchoring to the heroine. Every showImgCnt branch here gives (150, -30).
		Vector2 followPosition = new Vector2(200, 150.5f);
		Vector2 followPosition01 = new Vector2(200, 150.5f);

		followPosition = new Vector2(150, -30);
		if (_storyDraw.StoryRow.FrameType != csStory.FrameType.OPACITY_NORMAL)
		{
			switch (showImgCnt)
			{
			case 1:
				// 1개
				followPosition = new Vector2(150, -30);
				break;
			case 2:
				// 2개
				followPosition = new Vector2(150, -30);
				break;
			default:
				// 3개
				followPosition = new Vector2(150, -30);
				break;
			}
		}

		// The anchor comes from the object tagged AncLeftBottom, or from C.PLAYER_POS if there is
		// none. Frame types then shift it in world units; for example, NORMAL with an anchor at
		// (1.0, 0.5) gives (1.2, 0.55).
		GameObject pos = GameObject.FindGameObjectWithTag("AncLeftBottom");
		Vector3 playerPos = (pos != null) ? pos.transform.position : C.PLAYER_POS;
		switch (_storyDraw.StoryRow.FrameType)
		{
		case csStory.FrameType.NORMAL:
		case csStory.FrameType.OPACITY_NORMAL:
		case csStory.FrameType.OPACITY_IMITATIVE:
			playerPos = new Vector3(playerPos.x + 0.2f, playerPos.y + 0.05f);
			break;
		case csStory.FrameType.H_NORMAL:
		case csStory.FrameType.TUTO_DETECT:
			followPosition = new Vector2(85, 350);
			playerPos = new Vector3(playerPos.x + 0.2f, playerPos.y + 0.05f);
			break;
		case csStory.FrameType.OPACITY_BIG:
			playerPos = new Vector3(playerPos.x + 0.3f, playerPos.y + 0.1f);
			break;
		case csStory.FrameType.TWIN01:
		case csStory.FrameType.TWIN02:
		case csStory.FrameType.OPACITY_TWIN01:
		case csStory.FrameType.OPACITY_TWIN02:
			switch (showImgCnt)
			{
			case 0:
			case 1:
				// 1개
				followPosition = new Vector2(150, -30);
				break;
			case 2:
				// 2개
				followPosition = new Vector2(150, -30);
				break;
			default:
				// 3개
				followPosition = new Vector2(150, -30);
				break;
			}
			followPosition01 = followPosition;
			break;
		case csStory.FrameType.MIND1:
		case csStory.FrameType.MIND2:
			switch (showImgCnt)
			{
			case 0:
			case 1:
				// 1개
				followPosition = new Vector2(150, -30);
				break;
			case 2:
				// 2개
				followPosition = new Vector2(150, -30);
				break;
			default:
				// 3개
				followPosition = new Vector2(150, -30);
				break;
			}
			followPosition01 = followPosition;
			playerPos = new Vector3(playerPos.x + 0.15f, playerPos.y + 0.25f);
			break;
		case csStory.FrameType.OPACITY_MIND1:
		case csStory.FrameType.OPACITY_MIND2:
		case csStory.FrameType.MIND3:
			switch (showImgCnt)
			{
			case 0:
			case 1:
				// 1개
				followPosition = new Vector2(150, -30);
				break;
			case 2:
				// 2개
				followPosition = new Vector2(150, -30);
				break;
			default:
				// 3개
				followPosition = new Vector2(150, -30);
				break;
			}
			followPosition01 = followPosition;
			playerPos = new Vector3(playerPos.x + 0.25f, playerPos.y - 0.15f);
			break;
		// MIND6 is the only case that gives the heroine bubble a different x (130) from the
		// general offset (150).
		case csStory.FrameType.MIND6:
		case csStory.FrameType.OPACITY_MIND6:
			followPosition = new Vector2(150, 404);
			followPosition01 = new Vector2(130, 404);
			break;
		case csStory.FrameType.OPACITY_LONG_ARROW_UP:
			followPosition = new Vector2(0, -320);
			followPosition01 = followPosition;
			break;
		case csStory.FrameType.OPACITY_LONG_ARROW_DOWN:
			followPosition = new Vector2(0, 300);
			followPosition01 = followPosition;
			break;
		}

		// The tutorial override runs after the frame switch, so it replaces any followPosition set
		// there: (67.5, 119.7), or (50, 250) for the horizontal and tutorial-detect frames.
		// followPosition01 is left as it was.
		if (csTutorialManager.IsTutorial())
		{
			followPosition = new Vector2(67.5f, 119.7f);
			if (_storyDraw.StoryRow.FrameType == csStory.FrameType.H_NORMAL ||
			    _storyDraw.StoryRow.FrameType == csStory.FrameType.TUTO_DETECT)
			{
				followPosition = new Vector2(50, 250);
			}
		}

		_follow.Offset = followPosition;

		// The sprite fixer gets new text only when there is some, but its sprite image is
		// refreshed from the row every time.
		if (!string.IsNullOrEmpty(text))
		{
			_spriteFixer.setText(text, size);
		}
		_spriteFixer.setSpriteImg(_storyDraw.StoryRow);

		bool isFlipOn = checkIsFrameBgFlipOn(_storyDraw.StoryRow.FrameType);

		//frame
		if (!string.IsNullOrEmpty(text))
		{
			_follow.gameObject.SetActive(true);
			// Image number 100 anchors to the heroine using followPosition01 and the shifted
			// anchor point. An index image anchors to the talkChar entry at UImgNoToIndex, so that
			// index must exist in the array. Everything else, and every no-target type, uses the
			// row's fixed frame position.
			if (_storyDraw.StoryRow.UImgNo == 100 && !checkIsNoTarget())
			{
				_follow.setForHeroine(followPosition01, playerPos, isFlipOn);
			}
			else if (_storyDraw.StoryRow.IsUImgNoIsIndex && !checkIsNoTarget())
			{
				if (_storyDraw.StoryRow.IsHaveFramePosition)
				{
					if(!_storyDraw.StoryRow.IsRelativePosition)
					{
						_follow.setForOnTargetAndPosition(talkChar[_storyDraw.StoryRow.UImgNoToIndex].gameObject,
					                                new Vector2(_storyDraw.StoryRow.FramePosition.x,_storyDraw.StoryRow.FramePosition.y),
					                               	isFlipOn);
					}
					else
					{
						// eyeY stays 0 when the row has no image in that slot. Otherwise it is the
						// y of the eye offset stored for the image's pose name.
						float eyeY = 0;
						
						if (_storyDraw.StoryRow.Img[_storyDraw.StoryRow.UImgNoToIndex] != null)
						{
							string poseName = _storyDraw.StoryRow.Img[_storyDraw.StoryRow.UImgNoToIndex].imgPoseName;
							var offset = C.GM().StrMgr.EyeOffset.getOffset(poseName);

							eyeY = offset.y;
						}
						
						_follow.setForOnTargetAndRelativePosition(talkChar[_storyDraw.StoryRow.UImgNoToIndex].gameObject,
					                                new Vector2(_storyDraw.StoryRow.FramePosition.x,_storyDraw.StoryRow.FramePosition.y),
					                                eyeY,
					                               	isFlipOn);
					}
				}
				else
				{
					_follow.setForOnTarget(talkChar[_storyDraw.StoryRow.UImgNoToIndex].gameObject, isFlipOn);
				}
			}
			else
			{
				_follow.setForFramePosition(
					new Vector2(_storyDraw.StoryRow.FramePosition.x, _storyDraw.StoryRow.FramePosition.y),
					isFlipOn);
			}
		}
		
		// message
		if (!string.IsNullOrEmpty(text))
		{
			// These groups match checkTypeEffect, except that the horizontal and label-only
			// horizontal types type through _typeEffectHorizon.
			if (_storyDraw.StoryRow.FrameType == csStory.FrameType.TWIN01 ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN01_ICON ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_TWIN01 ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN01_ICON)
			{
				setTwin01Text(text, uImgNo);
			}
			else if (_storyDraw.StoryRow.FrameType == csStory.FrameType.TWIN02 ||
			         _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN02_ICON ||
			         _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_TWIN02 ||
			         _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN02_ICON)
			{
				setTwin02Text(text, uImgNo);
			}
			else if (_storyDraw.StoryRow.FrameType == csStory.FrameType.H_NORMAL ||
				_storyDraw.StoryRow.FrameType == csStory.FrameType.TUTO_DETECT ||
			    _storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL ||
			    _storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL_CENTER)
			{
				setNormalHorizonText(text, uImgNo);
			}
			else
			{
				setNormalText(text, uImgNo);
			}
		}
	}

	/// <summary>
	/// Clears every other label and effect except label 01, then enables only label 01, so a TWIN01
	/// row starts the pair on an empty bubble.
	/// </summary>
	private void setTwin01Text(string text, int uImgNo)
	{
		_labelMessage.text = string.Empty;
		_labelMessage01.text = string.Empty;
		_labelMessage02.text = string.Empty;
		_labelHorizonMessage.text = string.Empty;
		_typeEffect.SetText(string.Empty, uImgNo);
		_typeEffect02.SetText(string.Empty, uImgNo);
		_typeEffectHorizon.SetText(string.Empty, uImgNo);
		
		_labelMessage.enabled = false;
		_labelMessage01.enabled = true;
		_labelMessage02.enabled = false;
		_labelHorizonMessage.enabled = false;
		
		_typeEffect01.SetText(text, uImgNo);
	}
	
	/// <summary>
	/// Label 01 is enabled but neither cleared nor reset, so the first twin line stays visible
	/// while the second line types into label 02.
	/// </summary>
	private void setTwin02Text(string text, int uImgNo)
	{
		_labelMessage.text = string.Empty;
		_labelHorizonMessage.text = string.Empty;
		_typeEffect.SetText(string.Empty, uImgNo);
		_typeEffectHorizon.SetText(string.Empty, uImgNo);
		
		_labelMessage.enabled = false;
		_labelMessage01.enabled = true;
		_labelMessage02.enabled = true;
		_labelHorizonMessage.enabled = false;
		
		_typeEffect02.SetText(text, uImgNo);
	}
	
	/// <summary>
	/// Labels 01 and 02 are disabled, not cleared, so any twin text they hold stays hidden until a
	/// twin row reuses them.
	/// </summary>
	private void setNormalText(string text, int uImgNo)
	{
		_labelMessage.text = string.Empty;
		_labelHorizonMessage.text = string.Empty;
		_typeEffectHorizon.SetText(string.Empty, uImgNo);
		
		_labelMessage.enabled = true;
		_labelMessage01.enabled = false;
		_labelMessage02.enabled = false;
		_labelHorizonMessage.enabled = false;
		
		_typeEffect.SetText(text, uImgNo);
	}
	
	/// <summary>
	/// The horizontal label replaces the main one; effect 01 and effect 02 are left as they are,
	/// with their labels disabled.
	/// </summary>
	private void setNormalHorizonText(string text, int uImgNo)
	{
		_labelMessage.text = string.Empty;
		_labelHorizonMessage.text = string.Empty;
		_typeEffect.SetText(string.Empty, uImgNo);
		
		_labelMessage.enabled = false;
		_labelMessage01.enabled = false;
		_labelMessage02.enabled = false;
		_labelHorizonMessage.enabled = true;
		
		_typeEffectHorizon.SetText(text, uImgNo);
	}
}
