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
