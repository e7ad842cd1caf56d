/*
 * Both entry points build the same menu from the prefab and set the two sliders and three toggles
 * from GameInfo. Any change saves all five values at once and, when a story is attached, applies
 * the message speed and play option to it. Closing clears _isOpen, raises evOptionMenuFinished,
 * then goes back.
 */
using UnityEngine;

// 設定メニュー. ストーリー中とオプション画面から開く.
public class csStoryOptionMenu : csStoryMenuBase
{
	private const string kPREFAB = "Project/Detect/Prefabs/Common/StoryOptionMenu";

	public delegate void OptionMenuFinished(csStoryOptionMenu menu);
	public event OptionMenuFinished evOptionMenuFinished;

	[SerializeField] private UISlider _sliderBgm;
	[SerializeField] private UISlider _sliderSe;
	[SerializeField] private UIToggle _toggleVibe;
	[SerializeField] private UIToggle _toggleFast;
	[SerializeField] private UIToggle _toggleAuto;

	public static csStoryOptionMenu createSettingInStory(GameObject parent)
	{
		return create(parent);
	}

	public static csStoryOptionMenu createSettingInOption(GameObject parent)
	{
		return create(parent);
	}

	private static csStoryOptionMenu create(GameObject parent)
	{
		csStoryOptionMenu menu = NGUITools.AddChild(parent, Resources.Load(kPREFAB) as GameObject).GetComponent<csStoryOptionMenu>();
		// Marked open as soon as it is created; OnClose clears the flag.
		menu._isOpen = true;
		menu._sliderBgm.value = menu.GM.GameInfo.Bgm;
		menu._sliderSe.value = menu.GM.GameInfo.Se;
		menu._toggleVibe.value = menu.GM.GameInfo.Vibe;
		menu._toggleFast.value = menu.GM.GameInfo.PlaySpeed;
		menu._toggleAuto.value = menu.GM.GameInfo.AutoPlay;
		return menu;
	}

	// スライダー、トグルの変更: 保存してストーリーに反映
	public void OnChanged()
	{
		// Every change saves every value, not only the control that moved.
		GM.SaveSettingData(_sliderBgm.value, _sliderSe.value);
		GM.SaveStorySettingData(_toggleVibe.value, _toggleFast.value, _toggleAuto.value);
		// Without an attached story, the settings are only saved.
		if (_story != null)
		{
			_story.setSettingMessageSpeed(_toggleFast.value);
			_story.evChangedOption(ToggleOption.IsPlay);
		}
	}

	public void OnClose()
	{
		_isOpen = false;
		if (evOptionMenuFinished != null)
		{
			evOptionMenuFinished(this);
		}
		OnBack();
	}
}
