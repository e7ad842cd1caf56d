/*
 * Plays the story's screen fades on one shared UITexture: LoadAnimations caches fade rows for the
 * keys a story needs, StartFadeIn or StartFadeOut starts a coroutine only for a cached key of the
 * matching type, and fade waits the row's delay, ramps the texture's alpha, pins the final value
 * and raises evFadeEnd. A fade-out ends at alpha 1, and a fade-in or HideAllFadeOutObjects brings
 * it back to 0. Fades are neither queued nor cancelled, so two running at once both write the same
 * alpha.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen fades of the story (t_fade): a fade-in uncovers the screen, a fade-out covers it until HideAllFadeOutObjects.
/// </summary>
public class csStoryFadePhaseController : MonoBehaviour
{
	/// <summary>
	/// Keeps one fade row as strings and parses on every property read, so Duration is parsed again
	/// on each frame of a fade.
	/// </summary>
	public class csFadeInfo
	{
		public enum FadeType
		{
			fadein,
			fadeout
		}

		private Dictionary<string, string> _dic = new Dictionary<string, string>();

		/// <summary>
		/// Enum.Parse is case-sensitive here, so the column must hold exactly fadein or fadeout;
		/// any other text, or a missing column, throws.
		/// </summary>
		public FadeType FType { get { return (FadeType)Enum.Parse(typeof(FadeType), _dic[csFadeParser.kFADETYPE]); } }

		public float Duration { get { return csAssistFunc.ToFloat(_dic[csFadeParser.kDURATION]); } }

		public float Delay { get { return csAssistFunc.ToFloat(_dic[csFadeParser.kDELAY]); } }

		public void InitWithDictionary(Dictionary<string, string> dic)
		{
			_dic.Clear();
			SetDictionary(dic);
		}

		/// <summary>
		/// Merges rather than replaces: keys already present are overwritten and the rest kept,
		/// which is why InitWithDictionary clears first.
		/// </summary>
		public void SetDictionary(Dictionary<string, string> dic)
		{
			foreach (KeyValuePair<string, string> pair in dic)
			{
				_dic[pair.Key] = pair.Value;
			}
		}
	}

	public delegate void FadeEnd(csFadeInfo info);

	public event FadeEnd evFadeEnd;

	[SerializeField]
	private UITexture _fadeTexture;

	private Dictionary<string, csFadeInfo> _dictFadeInfo = new Dictionary<string, csFadeInfo>();

	/// <summary>
	/// Only keys that have a fade row are cached; loading a key again replaces its info, and keys
	/// from earlier loads stay until RemoveAnimations.
	/// </summary>
	public void LoadAnimations(HashSet<string> animations)
	{
		if (animations == null)
		{
			return;
		}
		foreach (string key in animations)
		{
			csFadeInfo info = FadeInfoForKey(key);
			if (info != null)
			{
				_dictFadeInfo[key] = info;
			}
		}
	}

	public void RemoveAnimations()
	{
		_dictFadeInfo.Clear();
	}

	public csFadeInfo FadeInfoForKey(string key)
	{
		return C.GM().StrMgr.Fade.GetFadeInfo(key);
	}

	public void HideAllFadeOutObjects()
	{
		_fadeTexture.alpha = 0f;
	}

	public bool StartFadeIn(string key)
	{
		return startFade(key, csFadeInfo.FadeType.fadein);
	}

	public bool StartFadeOut(string key)
	{
		return startFade(key, csFadeInfo.FadeType.fadeout);
	}

	private bool startFade(string key, csFadeInfo.FadeType type)
	{
		csFadeInfo info;
		// A key that was never loaded, or a row of the other type, starts nothing and returns
		// false, so StartFadeIn on a fadeout row does nothing.
		if (!_dictFadeInfo.TryGetValue(key, out info) || info.FType != type)
		{
			return false;
		}
		StartCoroutine(fade(info));
		return true;
	}

	private IEnumerator fade(csFadeInfo info)
	{
		yield return new WaitForSeconds(info.Delay);
		bool isOut = info.FType == csFadeInfo.FadeType.fadeout;
		// Example: Duration 0.5 at t = 0.25 gives alpha 0.5 for a fade-out rising from 0 and 0.5
		// for a fade-in falling from 1; since the loop ends before t reaches Duration, the exact
		// end value is set after it.
		for (float t = 0f; t < info.Duration; t += Time.deltaTime)
		{
			_fadeTexture.alpha = isOut ? t / info.Duration : 1f - t / info.Duration;
			yield return null;
		}
		_fadeTexture.alpha = isOut ? 1f : 0f;
		if (evFadeEnd != null)
		{
			evFadeEnd(info);
		}
	}
}
