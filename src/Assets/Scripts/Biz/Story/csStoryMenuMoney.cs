/*
 * Runs a slide-out story menu with one "Menu" animation clip: OnOpenClose plays the clip forward
 * to open or in reverse to close. The animation callbacks then end each run, evAniOpenFinish for
 * an open and evAniOpenStart for a close. Button handlers do nothing unless the menu is open, and
 * most of them forward to the attached csStory. The popups they open call OnOpenClose when they
 * finish, so the menu closes behind them.
 */
using UnityEngine;

public class csStoryMenuMoney : MonoBehaviour
{
	public delegate void OptionBtnHistory();
	public event OptionBtnHistory evOptionHistory;

	public delegate void OptionBtnAbort();
	public event OptionBtnAbort evOptionAbort;

	[SerializeField] private Animation _aniOpen;
	[SerializeField] private UIPanel _panel;
	
	protected bool _isOpen;
	public csStory _story;
	
	[SerializeField] private GameObject _objBtnBigClose;
	
	public virtual bool IsOpen
	{
		get
		{
			return _isOpen;
		}
	}
	
	private bool _isAniOpenNow;
	private bool _isAniCloseNow;
	
	/// <summary>
	/// Acts only during a close. _isOpen turns false here, not when the close begins, so IsOpen and
	/// the button guards stay true for the whole reverse animation.
	/// </summary>
	public void evAniOpenStart()
	{
		if (_isAniCloseNow)
		{
			_isAniCloseNow = false;
			_isOpen = false;
		}
	}

	public void evAniOpenFinish()
	{
		if (_isAniOpenNow)
		{
			_isAniOpenNow = false;
			
			if (_objBtnBigClose != null)
			{
				_objBtnBigClose.SetActive(true);
			}
		}
	}
	
	protected void sendEventBtnHistory()
	{
		if (_story != null)
		{
			_story.evOptionHistory();
		}

		if (evOptionHistory != null)
		{
			evOptionHistory();
		}
	}
	
	/// <summary>
	/// The story takes precedence: evOptionAbort fires only when no csStory is attached, whereas
	/// the history path notifies both.
	/// </summary>
	protected void sendEventBtnAbort()
	{
		if (_story != null)
		{
			_story.evOptionAbort();
		}
		else 
		if (evOptionAbort != null)
		{
			evOptionAbort();
		}
	}
	
	protected void sendEventBtnShop()
	{
		if (_story != null)
		{
			_story.OnShop();
		}
	}
	
	protected void sendEventBtnHelp()
	{
		if (_story != null)
		{
			_story.OnHelp();
		}
	}
	
	/// <summary>
	/// While either animation flag is set the call is ignored, so taps during a transition cannot
	/// restart the clip. A close starts at the clip's end with speed -1 so it plays backwards. An
	/// open is refused when the story reports that no action is allowed.
	/// </summary>
	public void OnOpenClose()
	{
		if (_isAniOpenNow || _isAniCloseNow)
		{
			return;
		}
		
		if (IsOpen)
		{
			_aniOpen["Menu"].speed = -1.0f;
			_aniOpen["Menu"].time = _aniOpen["Menu"].length;
			_aniOpen.Play("Menu");
			
			_isAniCloseNow = true;
			
			if (_objBtnBigClose != null)
			{
				_objBtnBigClose.SetActive(false);
			}
		}
		else
		{
			if (!_story.checkUpdateActionEnable())
			{
				return;
			}
			
			_isOpen = true;
			_aniOpen["Menu"].speed = 1.0f;
			_aniOpen["Menu"].time = 0.0f;
			_aniOpen.Play("Menu");
			
			_isAniOpenNow = true;
		}
	}
	
	public void OnHelp()
	{
		if (!_isOpen)
		{
			return;
		}

		sendEventBtnHelp();
	}
	
	public void OnMap()
	{
		if (!_isOpen)
		{
			return;
		}

		sendEventBtnAbort();
	}
	
	public void OnSetting()
	{
		if (!_isOpen)
		{
			return;
		}
		
		csStoryOptionMenu menu = csStoryOptionMenu.createSettingInStory(C.MAINROOT());
		menu._story = _story;

		menu.evOptionMenuFinished += (csStoryOptionMenu _menu) => 
			{
				OnOpenClose();
			};
	}
	
	public void OnCharInfo()
	{
		if (!_isOpen)
		{
			return;
		}
		
		csStoryDatas storyData = _story.GetStoryDatas<csStoryDatas>();
		// The stage id is the first eight characters of the scene id, the length of "01_01_01".
		// For example, "01_02_03_04" gives "01_02_03".
		string stageId = storyData.SceneMasterId.Substring(0, "01_01_01".Length);
		
		csStoryDetectReinvestigation detection = csStoryDetectReinvestigation.createInstanceFromPrefab(stageId);
		detection.evDetectReinvestigationFinished += (csStoryDetectReinvestigation ret) => 
			{
				OnOpenClose();
			};
	}
	
	public void OnHistory()
	{
		if (!_isOpen)
		{
			return;
		}
		
		csStoryHistoryPopup history = csStoryHistoryPopup.showPopup(_story.Row,
			_story.ListStoryData, 
			_story.ListSelectData, 
			_story.SaveMgr, 
			csStoryHistoryPopup.ColorTypes.Name);
		
		history.evPopupClose += () =>
			{
				OnOpenClose();
			};
	}
	
	public void OnShop()
	{
		if (!_isOpen)
		{
			return;
		}

		sendEventBtnShop();
	}
	
	public void OnSound()
	{
		if (!_isOpen)
		{
			return;
		}

		Debug.Log("SOUND SETTING");
	}
}
