/*
 * Story button that shows either a UITexture or an atlas UISprite with a colored title label, and
 * fades them like the other story view objects. The size setters keep the label and BoxCollider
 * matched to the visible image. A click sends the configured message, with BtnEvent as its
 * argument, to the notice target. Hiding deactivates the children after an optional fade but keeps
 * their textures, and setDepth does nothing.
 */
using UnityEngine;

public class csStoryBtnImg : csStoryViewObjBase
{
	[SerializeField]
	private GameObject _noticeTarget;

	[SerializeField]
	private string _messageUpdateToStory;

	[SerializeField]
	private UITexture _tex;

	[SerializeField]
	private UILabel _labelTextureTitle;

	[SerializeField]
	private UISprite _sprite;

	[SerializeField]
	private UILabel _labelSpriteTitle;

	/// <summary>
	/// Argument passed with the click message; it stays empty until set.
	/// </summary>
	private string _btnEvent = string.Empty;

	public UITexture Tex
	{
		get
		{
			return _tex;
		}
	}

	public UILabel LabelTextureTitle
	{
		get
		{
			return _labelTextureTitle;
		}
	}

	public UISprite Sprite
	{
		get
		{
			return _sprite;
		}
	}

	public UILabel LabelSpriteTitle
	{
		get
		{
			return _labelSpriteTitle;
		}
	}

	public string BtnEvent
	{
		get
		{
			return _btnEvent;
		}
		set
		{
			_btnEvent = value;
		}
	}

	public Texture Texture()
	{
		return _tex.mainTexture;
	}

	public UIAtlas Atlas()
	{
		return _sprite.atlas;
	}

	public string SpriteName()
	{
		return _sprite.spriteName;
	}

	public void setTexture(Texture tex, string btnTitle, float r, float g, float b)
	{
		_tex.mainTexture = tex;
		_tex.MakePixelPerfect();
		_labelTextureTitle.text = btnTitle;
		_labelTextureTitle.color = new Color(r, g, b);
		// Alpha starts at 0 when a fade-in will raise it, and at 1 otherwise.
		if (!IsAlphaAnimation)
		{
			_tex.alpha = 1f;
		}
		else
		{
			_tex.alpha = 0f;
		}
	}

	/// <summary>
	/// Only (0, 0) means pixel-perfect size. Any other pair is applied as given, so (100, 0) gives
	/// a height of 0.
	/// </summary>
	public void setTextureSize(int w, int h)
	{
		if (w == 0 && h == 0)
		{
			_tex.MakePixelPerfect();
		}
		else
		{
			_tex.width = w;
			_tex.height = h;
		}
		// The label and collider take the final size, so the tap area matches the drawn texture.
		_labelTextureTitle.width = _tex.width;
		_labelTextureTitle.height = _tex.height;
		GameObject texObj = _tex.gameObject;
		if (texObj != null)
		{
			BoxCollider boxCollider = texObj.GetComponent<BoxCollider>();
			if (boxCollider != null)
			{
				boxCollider.size = new Vector3(_tex.width, _tex.height, 0f);
				Debug.Log("collider:" + texObj.name + ",boxcollidersize:" + boxCollider.size + ",_sprite w:" + _tex.width + ",_sprite.h:" + _tex.height);
			}
		}
	}

	public void setSprite(UIAtlas atlas, string spriteName, string btnTitle, float r, float g, float b)
	{
		_sprite.atlas = atlas;
		_sprite.spriteName = spriteName;
		_labelSpriteTitle.text = btnTitle;
		_labelSpriteTitle.color = new Color(r, g, b);
		if (!IsAlphaAnimation)
		{
			_sprite.alpha = 1f;
		}
		else
		{
			_sprite.alpha = 0f;
		}
	}

	public void setSpriteSize(int w, int h)
	{
		if (w == 0 && h == 0)
		{
			_sprite.MakePixelPerfect();
		}
		else
		{
			_sprite.width = w;
			_sprite.height = h;
		}
		_labelSpriteTitle.width = _sprite.width;
		_labelSpriteTitle.height = _sprite.height;
		GameObject spriteObj = _sprite.gameObject;
		if (spriteObj != null)
		{
			BoxCollider boxCollider = spriteObj.GetComponent<BoxCollider>();
			if (boxCollider != null)
			{
				boxCollider.size = new Vector3(_sprite.width, _sprite.height, 0f);
			}
		}
	}

	public override void setDepth(int depth)
	{
	}

	/// <summary>
	/// Hides at once without fading and clears the base class's cached previous data.
	/// </summary>
	public void resetObjs()
	{
		hideProc(false);
		_prevOrgData = string.Empty;
	}

	public void hideObjs()
	{
		hideProc(_isAlphaAnimation);
	}

	public void showTexture()
	{
		showTexProc(_isAlphaAnimation);
	}

	public void showSprite()
	{
		showSpriteProc(_isAlphaAnimation);
	}

	public void hideAnimation()
	{
		hideProc(_isAlphaAnimation);
	}

	public void showAnimationTexture()
	{
		showTexProc(_isAlphaAnimation);
	}

	public void showAnimationSprite()
	{
		showSpriteProc(_isAlphaAnimation);
	}

	private void showTexProc(bool isAnimation)
	{
		Tex.enabled = true;
		Tex.gameObject.SetActive(true);
		Sprite.enabled = false;
		Sprite.gameObject.SetActive(false);
		base.gameObject.SetActive(true);
		_isHide = false;
		if (isAnimation)
		{
			iTweenManager.PlayWithHashTable(0f, 1f, _timeAlphaAnimation, "updateAlpha", "linear", base.gameObject);
		}
		else
		{
			updateAlpha(1f);
		}
	}

	private void showSpriteProc(bool isAnimation)
	{
		Tex.enabled = false;
		Tex.gameObject.SetActive(false);
		Sprite.enabled = true;
		Sprite.gameObject.SetActive(true);
		base.gameObject.SetActive(true);
		_isHide = false;
		if (isAnimation)
		{
			iTweenManager.PlayWithHashTable(0f, 1f, _timeAlphaAnimation, "updateAlpha", "linear", base.gameObject);
		}
		else
		{
			updateAlpha(1f);
		}
	}

	/// <summary>
	/// The fade-out calls completeHideUpdate when it ends; without a fade, it runs at once.
	/// </summary>
	private void hideProc(bool isAnimation)
	{
		_isHide = true;
		if (isAnimation)
		{
			iTweenManager.PlayWithHashTable(1f, 0f, _timeAlphaAnimation, "updateAlpha", "linear", base.gameObject, "completeHideUpdate", base.gameObject);
		}
		else
		{
			completeHideUpdate();
		}
	}

	protected override void updateAlpha(float val)
	{
		base.updateAlpha(val);
		// Both the texture and the sprite get the value, although only one of them is active at a
		// time.
		if (_isAlphaAnimation)
		{
			Tex.alpha = val;
			Sprite.alpha = val;
		}
	}

	private void completeHideUpdate()
	{
		// A show issued during the fade-out clears _isHide, so the late callback leaves the button
		// visible.
		if (_isHide)
		{
			Tex.enabled = false;
			Tex.gameObject.SetActive(false);
			Sprite.enabled = false;
			Sprite.gameObject.SetActive(false);
			base.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Uses Unity's name-based SendMessage, and sends nothing when no target is set.
	/// </summary>
	public void OnBtnClick()
	{
		if (_noticeTarget != null)
		{
			_noticeTarget.SendMessage(_messageUpdateToStory, BtnEvent);
		}
	}
}
