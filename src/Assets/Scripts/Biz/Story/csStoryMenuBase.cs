/*
 * Base for story menus. Subclasses call the protected sendEvent methods, and each one raises its
 * event only when a handler is attached, so a call with no subscribers does nothing. IsOpen
 * reports _isOpen, which subclasses set.
 */
using UnityEngine;

public class csStoryMenuBase : csPopupComponentBase
{
	public delegate void OptionBtnHistory();
	public event OptionBtnHistory evOptionHistory;

	public delegate void OptionBtnAbort();
	public event OptionBtnAbort evOptionAbort;

	public delegate void OptionSliderValueChanged();
	public event OptionSliderValueChanged evOptionSliderValueChanged;
	public enum SliderOption 
	{
		IsVolumeBgm,
		IsVolumeSe,
	}

	public delegate void OptionToggleValueChanged();
	public event OptionToggleValueChanged evOptionToggleValueChanged;

	/// <summary>
	/// Unlike the parameterless toggle event, this one passes the ToggleOption that changed, so a
	/// single handler can tell the toggles apart.
	/// </summary>
	public delegate void OptionToggleValueChangedWithOption(csStoryMenuBase.ToggleOption option);
	public event OptionToggleValueChangedWithOption evOptionToggleValueChangedWithOption;

	public enum ToggleOption 
	{
		IsVibe,
		IsPush,
		IsTicket,
		IsPlay,
		IsSkip,
	}

	/// <summary>
	/// Only read in this class; the Thief menu sets it as its open and close animations start and
	/// end.
	/// </summary>
	protected bool _isOpen;
	public csStory _story;
	
	protected void sendEventBtnHistory()
	{
		if (evOptionHistory != null)
		{
			evOptionHistory();
		}
	}
	
	protected void sendEventBtnAbort()
	{
		if (evOptionAbort != null)
		{
			evOptionAbort();
		}
	}

	protected void sendEventSliderValueChanged()
	{
		if (evOptionSliderValueChanged != null)
		{
			evOptionSliderValueChanged();
		}
	}

	protected void sendEventToggleValueChanged()
	{
		if (evOptionToggleValueChanged != null)
		{
			evOptionToggleValueChanged();
		}
	}

	protected void sendEventToggleValueChangedWithOption(csStoryMenuBase.ToggleOption option)
	{
		if (evOptionToggleValueChangedWithOption != null)
		{
			evOptionToggleValueChangedWithOption(option);
		}
	}

	public virtual bool IsOpen
	{
		get
		{
			return _isOpen;
		}
	}
}
