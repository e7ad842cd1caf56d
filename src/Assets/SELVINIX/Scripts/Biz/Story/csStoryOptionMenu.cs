using UnityEngine;

// 設定メニュー. ストーリー中とオプション画面から開く.
public class csStoryOptionMenu : csStoryMenuBase
{
	private const string kPREFAB = "Project/Detect/Prefabs/Common/StoryOptionMenu";

	public delegate void OptionMenuFinished(csStoryOptionMenu menu);
	public event OptionMenuFinished evOptionMenuFinished;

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
		menu._isOpen = true;
		return menu;
	}

	public void OnSlider(SliderOption option, float value)
	{
		GM.SaveSettingData(option == SliderOption.IsVolumeBgm ? value : GM.GameInfo.Bgm, option == SliderOption.IsVolumeSe ? value : GM.GameInfo.Se);
		sendEventSliderValueChanged();
	}

	public void OnToggle(ToggleOption option, bool value)
	{
		csGameInfo info = GM.GameInfo;
		GM.SaveStorySettingData(option == ToggleOption.IsVibe ? value : info.Vibe, info.PlaySpeed, option == ToggleOption.IsPlay ? value : info.AutoPlay);
		sendEventToggleValueChanged();
		sendEventToggleValueChangedWithOption(option);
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
