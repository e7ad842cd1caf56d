/*
 * Story menu on csStoryMenuBase that plays the same "Menu" clip forward to open and in reverse to
 * close. It raises its panel depth to 2 on open and drops it to -2 once a close ends. It opens
 * without asking the story first, and OnMap raises the abort event even while the menu is closed.
 */
using UnityEngine;

public class csStoryMenuThief : csStoryMenuBase
{
	[SerializeField] private Animation _aniOpen;
	[SerializeField] private UIPanel _panel;
	
	
	private bool _isAniOpenNow;
	private bool _isAniCloseNow;
	
	public void evAniOpenStart()
	{
		if (_isAniCloseNow)
		{
			_isAniCloseNow = false;
			_isOpen = false;
			_panel.depth = -2;
		}
	}

	public void evAniOpenFinish()
	{
		if (_isAniOpenNow)
		{
			_isAniOpenNow = false;
		}
	}
	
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
		}
		else
		{
			_panel.depth = 2;
			_isOpen = true;
			_aniOpen["Menu"].speed = 1.0f;
			_aniOpen["Menu"].time = 0.0f;
			_aniOpen.Play("Menu");
			
			_isAniOpenNow = true;
		}
	}
	
	public void OnMap()
	{
		sendEventBtnAbort();
	}
	
	public void OnSetting()
	{
		UnityEngine.Debug.Log("SETTING");
	}
	
	public void OnShop()
	{
		UnityEngine.Debug.Log("SHOPSHOP");
	}
	
	public void OnSound()
	{
		UnityEngine.Debug.Log("SOUND SETTING");
	}
}
