/*
 * Fills a grid with one item per side-scene entry and shows a bottom message. init stores the
 * array and ignores null, and Start builds items only if an array was stored, so init must run
 * before Start.
 */
using UnityEngine;

public class csStoryResultPageSubList : MonoBehaviour {
	[SerializeField]
	private UIGrid _grid;
	[SerializeField]
	private UIScrollView _scrollView;
	
	private KaitouSideSceneData[] _datas;
	
	private void Start() {
		if (this._datas != null) {
			addItems();
			csBottomMessagePop.showMessage(csBottomMessagePop.IconType.None, csGameManager.GetString("ST000022"));
		}
	}

	public void init(KaitouSideSceneData[] datas) {
		if (datas != null) {
			this._datas = datas;
		}
	}
	
	private void addItems() {
		string resPath = "Project/Detect/Prefabs/StoryResult/ResultSubStoryItem";
		// Each item is created from a fixed prefab path, given its data, and added to the grid;
		// ResetPosition runs once after all items are added.
		foreach (KaitouSideSceneData data in this._datas) {
			csStoryResultPageSubListItem csStoryResultPageSubListItem = csAssistFunc.LoadResObj(base.gameObject, resPath).GetComponent<csStoryResultPageSubListItem>();
			csStoryResultPageSubListItem.init(data);
			_grid.AddChild(csStoryResultPageSubListItem.gameObject.transform, false);
		}
		_scrollView.ResetPosition();
	}
}
