/*
 * A list row for one side scene: Init shows its title, and a touch raises evTouchSubItem with that
 * scene's master id for whoever listens.
 */
using UnityEngine;

/// <summary>
/// 怪盗モードサブストーリー一覧の項目
/// </summary>
public class csStoryMapThiefSubListItem : MonoBehaviour
{
	[SerializeField] private UILabel _labelTitle;
	private KaitouSideSceneData _data;

	public delegate void TouchSubItem(string sceId);
	public event TouchSubItem evTouchSubItem;

	public void Init(KaitouSideSceneData data)
	{
		_data = data;
		_labelTitle.text = data.Title;
	}

	public void OnTouchItem()
	{
		if (evTouchSubItem != null) evTouchSubItem(_data.SceMasterId);
	}
}
