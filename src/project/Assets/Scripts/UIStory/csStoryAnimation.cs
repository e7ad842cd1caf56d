/*
 * Turns story animation keys into work for a fade-phase controller, a background filter, and
 * popups for name entry, auto-play choice and the staff roll, then reports each completion through
 * evFinishedAnimation. loadAnimations fills the controller, startAnimationStart begins a key, and
 * startAnimationEnd fades it out. Fade ends and popup callbacks all go through evAniEnd, which
 * stores the reported csSTAniInfo in _info. _info is shared state: its showStatus is carried into
 * every later report, so a StatusOff stays in force until StatusOn or the end of the staff roll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csStoryAnimation : MonoBehaviour
{
	public delegate void FinishedAnimation(csSTAniInfo info);

	/// <summary>
	/// Report payload for listeners. The callbacks below each build a fresh one that fills a single
	/// detail field, while status and staff-roll results reuse _info.
	/// </summary>
	public class csSTAniInfo
	{
		public class RegistNameInfo
		{
			public string firstName;

			public string lastName;

			public RegistNameInfo(string f, string l)
			{
				firstName = f;
				lastName = l;
			}
		}

		public class AutoPlayInfo
		{
			public bool isAutoPlay;

			public AutoPlayInfo(bool flag)
			{
				isAutoPlay = flag;
			}
		}

		public csStoryFadePhaseController.csFadeInfo fadeInfo;

		public csStorySuspectSelectPop.csSuspectSelectInfo suspectSelectInfo;

		public RegistNameInfo registNameInfo;

		public AutoPlayInfo autoPlayInfo;

		public bool finishStaffRoll;

		public bool showStatus = true;

		public RegistNameInfo setRegistNameInfo(string f, string l)
		{
			return registNameInfo = new RegistNameInfo(f, l);
		}

		public AutoPlayInfo setAutoPlayInfo(bool flag)
		{
			return autoPlayInfo = new AutoPlayInfo(flag);
		}

		/// <summary>
		/// Resets every field to its constructed state, which sets showStatus back to true.
		/// </summary>
		public void clearData()
		{
			fadeInfo = null;
			suspectSelectInfo = null;
			registNameInfo = null;
			autoPlayInfo = null;
			showStatus = true;
			finishStaffRoll = false;
		}
	}

	public const string kANI_NONE = "NONE";

	public const string kANI_REGISTNAME = "RegistName";

	public const string kANI_AUTOPLAY = "AutoPlay";

	public const string kANI_STATUS_ON = "StatusOn";

	public const string kANI_STATUS_OFF = "StatusOff";

	public const string kANI_STAFFROLL = "StaffRoll";

	[SerializeField]
	private csStoryFadePhaseController _fadePhaseController;

	[SerializeField]
	private csStoryBGFilter _bgFilter;

	private csRegistNamePopup _registNamePop;

	private csSelectAutoPlay _selectAutoPlay;

	private csStaffRollPage _staffRollPage;

	/// <summary>
	/// Last reported info, and the source of the showStatus value copied into every new report.
	/// </summary>
	private csSTAniInfo _info = new csSTAniInfo();

	public event FinishedAnimation evFinishedAnimation;

	/// <summary>
	/// Without the fade controller the component destroys itself rather than run without it.
	/// </summary>
	private void Awake()
	{
		if (_fadePhaseController == null)
		{
			Debug.Log("NOT FOUND csStoryFadePhaseController");
			UnityEngine.Object.Destroy(this);
			return;
		}
		_fadePhaseController.evFadeEnd += evFadeEnd;
	}

	private void OnDestroy()
	{
		if (_fadePhaseController != null)
		{
			_fadePhaseController.evFadeEnd -= evFadeEnd;
		}
	}

	public void loadAnimations(HashSet<string> animations)
	{
		// Old animations are removed first, so the given set replaces what was loaded instead of
		// adding to it.
		_fadePhaseController.RemoveAnimations();
		_fadePhaseController.LoadAnimations(animations);
	}

	public csSTAniInfo getAniInfoForKey(string key)
	{
		// Clearing resets _info.showStatus to true, so calling this drops any StatusOff carried
		// from earlier reports.
		_info.clearData();
		csStoryFadePhaseController.csFadeInfo fadeInfo = _fadePhaseController.FadeInfoForKey(key);
		if (fadeInfo != null)
		{
			_info.fadeInfo = fadeInfo;
		}
		return _info;
	}

	/// <summary>
	/// Returns true when something that will report completion later has started: a fade-in, the
	/// name popup, the auto-play popup or the staff roll. The key checks are independent ifs, so
	/// one key can both fade in and open a popup. Status keys report at once and do not by
	/// themselves set the result.
	/// </summary>
	public bool startAnimationStart(string key, csStory.RowData row, csStoryDatas storyDatas, csStorySaveManager saveManager)
	{
		_fadePhaseController.HideAllFadeOutObjects();
		if (_info != null)
		{
			// A finishStaffRoll left over from an earlier staff roll is cleared, so it is reported
			// only once.
			_info.finishStaffRoll = false;
		}
		bool result = false;
		if (!string.IsNullOrEmpty(key))
		{
			if (_fadePhaseController.StartFadeIn(key))
			{
				result = true;
			}
			if (_bgFilter)
			{
				_bgFilter.LoadFilter(key);
			}
			// The name and auto-play popups appear only while the user's RegistName flag is "N".
			if (key.Equals(kANI_REGISTNAME) && C.GM().GameInfo.UserInfo.RegistName.Equals("N"))
			{
				result = true;
				_registNamePop = csRegistNamePopup.showPopup("RegistName", false);
				_registNamePop.evActionNameRegist += evActionNameRegist;
			}
			if (key.Equals(kANI_AUTOPLAY))
			{
				if (C.GM().GameInfo.UserInfo.RegistName.Equals("N"))
				{
					result = true;
					_selectAutoPlay = csSelectAutoPlay.showPopup("SelectAutoPlay");
					_selectAutoPlay.evActionSelectAutoPlay += evActionSelectAutoPlay;
				}
				else
				{
					// When the flag is not "N", no popup is shown. After 0.2 seconds the stored
					// auto-play setting is reported as if it had been chosen, and the result stays
					// false unless a fade-in started.
					StartCoroutine(delayActionSelectAutoPlay());
				}
			}
			if (key.Equals(kANI_STATUS_ON))
			{
				_info.showStatus = true;
				evAniEnd(_info);
			}
			if (key.Equals(kANI_STATUS_OFF))
			{
				_info.showStatus = false;
				evAniEnd(_info);
			}
			// The null check stops a second StaffRoll key from opening another page while one is
			// showing. Status stays hidden while the page is up.
			if (key.Equals(kANI_STAFFROLL) && _staffRollPage == null)
			{
				_staffRollPage = csStaffRollPage.showStaffRoll();
				_staffRollPage.evActionFinishStaffRoll += evActionFinishStaffRoll;
				_info.showStatus = false;
				evAniEnd(_info);
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Always returns false and does not use its parameters.
	/// </summary>
	public bool startAnimationFinish(string key, csStory.RowData row, csStoryDatas storyDatas, csStorySaveManager saveManager)
	{
		return false;
	}

	public bool startAnimationEnd(string key, csStory.RowData row, csStoryDatas storyDatas, csStorySaveManager saveManager)
	{
		bool result = false;
		if (!string.IsNullOrEmpty(key) && _fadePhaseController.StartFadeOut(key))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Each fade completion becomes a fresh report that carries only the fade info.
	/// </summary>
	public void evFadeEnd(csStoryFadePhaseController.csFadeInfo info)
	{
		csSTAniInfo aniInfo = new csSTAniInfo();
		aniInfo.fadeInfo = info;
		evAniEnd(aniInfo);
	}

	public void evActionNameRegist(string firstName, string lastName)
	{
		csSTAniInfo aniInfo = new csSTAniInfo();
		aniInfo.setRegistNameInfo(firstName, lastName);
		evAniEnd(aniInfo);
	}

	private IEnumerator delayActionSelectAutoPlay()
	{
		yield return new WaitForSeconds(0.2f);
		evActionSelectAutoPlay();
	}

	public void evActionSelectAutoPlay()
	{
		csSTAniInfo aniInfo = new csSTAniInfo();
		aniInfo.setAutoPlayInfo(C.GM().GameInfo.AutoPlay);
		evAniEnd(aniInfo);
	}

	/// <summary>
	/// Destroys the stored page rather than the argument, then restores status and marks the staff
	/// roll as finished.
	/// </summary>
	public void evActionFinishStaffRoll(csStaffRollPage staffRollPage)
	{
		UnityEngine.Object.Destroy(_staffRollPage.gameObject);
		_staffRollPage = null;
		_info.showStatus = true;
		_info.finishStaffRoll = true;
		evAniEnd(_info);
	}

	/// <summary>
	/// Copies the carried showStatus onto the incoming info before storing it. For example, after
	/// StatusOff a later fade-end report, created with showStatus true, is sent with false. With no
	/// subscriber, nothing is stored or sent.
	/// </summary>
	public void evAniEnd(csSTAniInfo info)
	{
		if (this.evFinishedAnimation != null)
		{
			info.showStatus = _info.showStatus;
			_info = info;
			this.evFinishedAnimation(_info);
		}
	}
}
