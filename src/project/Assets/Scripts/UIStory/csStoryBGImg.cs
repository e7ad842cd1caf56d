/*
 * Background layer that shows either a static UITexture or an SsSprite animation, never both, and
 * fades them through updateAlpha when the base class's alpha-animation flag is set. The show
 * methods activate one child and hide the other. The hide methods set _isHide, and after an
 * optional fade-out, completeHideUpdate deactivates everything and drops the texture and
 * animation. Because completeHideUpdate checks _isHide again, a show issued during a fade-out
 * keeps the object visible when that tween completes. Shaders come from the game manager's shader
 * store, which also supplies per-shader material values.
 */
using UnityEngine;

public class csStoryBGImg : csStoryViewObjBase
{
	private const string kANIMATION_NAME = "csStoryBGImg";

	[SerializeField]
	private SsSprite _sSprite;

	[SerializeField]
	private UITexture _tex;

	public SsSprite AniSprite
	{
		get
		{
			return _sSprite;
		}
	}

	public UITexture Tex
	{
		get
		{
			return _tex;
		}
	}

	public Texture AniTexture()
	{
		// Returns the first material's texture, or null when the sprite has no materials.
		if (0 < _sSprite._materials.Length)
		{
			return _sSprite._materials[0].mainTexture;
		}
		return null;
	}

	public Texture Texture()
	{
		return _tex.mainTexture;
	}

	public float getWidth()
	{
		return _tex.width;
	}

	private void Awake()
	{
	}

	/// <summary>
	/// Acts only when the material already has a texture. The shader is swapped, and its values
	/// reapplied, only when the name differs, so repeated calls with the same shader do nothing.
	/// </summary>
	public void setTextureShader(string shaderName)
	{
		if (_tex.material != null && !string.IsNullOrEmpty(shaderName) && _tex.material.mainTexture != null)
		{
			Shader shader = C.GM().StrMgr.Shaders.getShader(shaderName);
			if (!_tex.material.shader.name.Equals(shader.name))
			{
				_tex.material.shader = shader;
				C.GM().StrMgr.ShaderValues.setMaterialValues(shaderName, _tex.material);
			}
		}
	}

	/// <summary>
	/// A null animation does nothing. The shader name must not be null, since Equals is called on
	/// it. The name "IGNORE" skips per-material shader changes and turns off the renderer's
	/// override.
	/// </summary>
	public void showAnimation(SsAnimation anime, int cnt, string shader)
	{
		SsSprite aniSprite = AniSprite;
		if (anime == null)
		{
			return;
		}
		Shader customShader = C.GM().StrMgr.Shaders.getShader(shader);
		bool isShader = !shader.Equals("IGNORE");
		if (isShader)
		{
			foreach (SsImageFile image in anime.ImageList)
			{
				Material[] materials = image.materials;
				foreach (Material material in materials)
				{
					if (material != null && customShader != null)
					{
						material.shader = customShader;
						C.GM().StrMgr.ShaderValues.setMaterialValues(shader, material);
					}
					else if (material != null && material.shader.name.Equals("Default") && material.HasProperty("_BlurSize"))
					{
						material.SetFloat("_BlurSize", 0f);
					}
				}
			}
		}
		UIUnityRenderer component = aniSprite.GetComponent<UIUnityRenderer>();
		component.isOverrideShader = isShader;
		component.customShaderName = shader;
		// An empty name stores no custom shader, even if the lookup returned one.
		component.customShader = ((string.IsNullOrEmpty(shader) ? null : customShader));
		aniSprite.enabled = true;
		aniSprite.gameObject.SetActive(true);
		aniSprite.Animation = anime;
		aniSprite.PlayCount = cnt;
		aniSprite.Play();
		if (component != null)
		{
			component.resetDrawCall();
		}
	}

	/// <summary>
	/// With a material, a named shader is applied, or the material is reset to Default when no name
	/// is given, and the texture goes on the material. Without a material, the texture goes on the
	/// widget itself.
	/// </summary>
	public void setTexture(Texture tex, string shaderName)
	{
		if (_tex.material != null)
		{
			if (!string.IsNullOrEmpty(shaderName))
			{
				Shader shader = C.GM().StrMgr.Shaders.getShader(shaderName);
				if (!_tex.material.shader.name.Equals(shader.name))
				{
					_tex.material.shader = shader;
					C.GM().StrMgr.ShaderValues.setMaterialValues(shaderName, _tex.material);
				}
			}
			else if (!_tex.material.shader.name.Equals("Default"))
			{
				_tex.material.shader = Shader.Find("Default");
			}
			_tex.material.mainTexture = tex;
		}
		else
		{
			_tex.mainTexture = tex;
		}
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

	public int getDepth()
	{
		return _tex.depth;
	}

	public override void setDepth(int depth)
	{
		_tex.depth = depth;
		UIUnityRenderer component = _sSprite.GetComponent<UIUnityRenderer>();
		if (component != null)
		{
			component.depth = depth;
		}
		else
		{
			Debug.Log("NO UIUNITYRENDERRER");
		}
	}

	/// <summary>
	/// Hides at once without fading and clears the cached previous data held by the base class.
	/// </summary>
	public void resetObjs()
	{
		hideProc(false);
		_prevOrgData = string.Empty;
		_prevSpriteData = null;
	}

	public void hideObjs()
	{
		hideProc(_isAlphaAnimation);
	}

	public void showTexture()
	{
		showTexProc(_isAlphaAnimation);
	}

	public void showAniSprite()
	{
		showAniProc(_isAlphaAnimation);
	}

	public void hideAnimation()
	{
		hideProc(_isAlphaAnimation);
	}

	public void showAnimationTexture()
	{
		showTexProc(_isAlphaAnimation);
	}

	public void showAnimationAniSprite()
	{
		showAniProc(_isAlphaAnimation);
	}

	private void showTexProc(bool isAnimation)
	{
		Tex.enabled = true;
		Tex.gameObject.SetActive(true);
		AniSprite.enabled = false;
		AniSprite.gameObject.SetActive(false);
		base.gameObject.SetActive(true);
		_isHide = false;
		if (isAnimation)
		{
			iTweenManager.PlayWithHashTable(kANIMATION_NAME, 0f, 1f, _timeAlphaAnimation, "updateAlpha", "linear", base.gameObject);
		}
		else
		{
			updateAlpha(1f);
		}
	}

	private void showAniProc(bool isAnimation)
	{
		Tex.enabled = false;
		Tex.gameObject.SetActive(false);
		AniSprite.enabled = true;
		AniSprite.gameObject.SetActive(true);
		base.gameObject.SetActive(true);
		_isHide = false;
		if (isAnimation)
		{
			iTweenManager.PlayWithHashTable(kANIMATION_NAME, 0f, 1f, _timeAlphaAnimation, "updateAlpha", "linear", base.gameObject);
		}
		else
		{
			updateAlpha(1f);
		}
	}

	private void hideProc(bool isAnimation)
	{
		_isHide = true;
		if (isAnimation)
		{
			iTweenManager.PlayWithHashTable(kANIMATION_NAME, 1f, 0f, _timeAlphaAnimation, "updateAlpha", "linear", base.gameObject, "completeHideUpdate", base.gameObject);
		}
		else
		{
			completeHideUpdate();
		}
	}

	/// <summary>
	/// Ignored while hidden. Otherwise sets the texture, the renderer and every part to val,
	/// whatever the alpha-animation flag says.
	/// </summary>
	public override void updateForcingAlpha(float val)
	{
		if (!_isHide)
		{
			Tex.alpha = val;
			UIUnityRenderer component = AniSprite.GetComponent<UIUnityRenderer>();
			if (component != null)
			{
				component.alpha = val;
			}
			if (AniSprite.GetParts() != null)
			{
				SsPart[] parts = AniSprite.GetParts();
				foreach (SsPart part in parts)
				{
					part.ForceAlpha(val);
				}
			}
		}
	}

	/// <summary>
	/// Unlike updateForcingAlpha, this touches the texture and parts only when alpha animation is
	/// on.
	/// </summary>
	protected override void updateAlpha(float val)
	{
		base.updateAlpha(val);
		if (_isAlphaAnimation)
		{
			Tex.alpha = val;
		}
		if (!_isAlphaAnimation)
		{
			return;
		}
		SsPart[] parts = AniSprite.GetParts();
		if (parts != null)
		{
			foreach (SsPart part in parts)
			{
				part.ForceAlpha(val);
			}
		}
	}

	/// <summary>
	/// Runs as the fade-out's completion callback, or directly. Does nothing if a show has cleared
	/// _isHide in the meantime.
	/// </summary>
	private void completeHideUpdate()
	{
		if (_isHide)
		{
			Tex.enabled = false;
			Tex.gameObject.SetActive(false);
			if (Tex.material != null)
			{
				Tex.material.mainTexture = null;
			}
			AniSprite.Animation = null;
			AniSprite.enabled = false;
			AniSprite.gameObject.SetActive(false);
			base.gameObject.SetActive(false);
		}
	}
}
