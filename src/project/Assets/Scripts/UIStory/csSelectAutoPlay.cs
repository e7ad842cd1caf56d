/*
 * Shows the auto-play choice popup and records the answer: showPopup instantiates the prefab as a
 * child of C.MAINROOT(), and both button handlers go through select, which writes
 * GameInfo.AutoPlay, raises evActionSelectAutoPlay and then destroys the popup, so handlers must
 * be attached to the returned component before a button is pressed.
 */
using UnityEngine;

// オートプレイにするかを選ぶポップアップ.
public class csSelectAutoPlay : MonoBehaviour
{
	public delegate void ActionSelectAutoPlay();

	public event ActionSelectAutoPlay evActionSelectAutoPlay;

	public static csSelectAutoPlay showPopup(string key)
	{
		GameObject prefab = Resources.Load("Project/Detect/Prefabs/Common/SelectAutoPlay") as GameObject;
		return NGUITools.AddChild(C.MAINROOT(), prefab).GetComponent<csSelectAutoPlay>();
	}

	public void OnAutoPlayOn()
	{
		select(true);
	}

	public void OnAutoPlayOff()
	{
		select(false);
	}

	private void select(bool isAutoPlay)
	{
		C.GM().GameInfo.AutoPlay = isAutoPlay;
		if (evActionSelectAutoPlay != null)
		{
			evActionSelectAutoPlay();
		}
		Object.Destroy(base.gameObject);
	}
}
