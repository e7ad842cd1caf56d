/*
 * Hosts the story result scene. On Awake it takes the swap data from the game manager and loads
 * the page for its result type, or the plain Page when no swap data was passed. Pages are prefabs
 * loaded under the main root and tracked in _views, so they can be stacked, all replaced at once,
 * or removed one by one. Every page gets the same swap data through Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class csStoryResult : csSceneBase {
	public enum StoryResultType {
		None
	,	DetectFail
	,	DetectLiars
	,	DetectPerfect
	,	DetectReinvestigation
	,	KaitouLiars
	,	KaitouPage
	,	KaitouSideResult
	,	KaitouSpeeches
	,	KaitouStartDoubts
	,	MoneyDobonAdvice
	,	MoneyGoodNormalAdvice
	,	MoneyPage
	}

	#region FolderName
	const string kSTORYRESULT_FOLDERNAME = "StoryResult";
	#endregion // FolderName

	private csStoryResultSwapData _swapData = null;
	private List<GameObject> _views = new List<GameObject>();

	protected override void Awake () {
		base.Awake();
		_swapData = GM.CheckSwapData<csStoryResultSwapData>();
		this.LoadViewWithType(_swapData == null ? StoryResultType.None : _swapData.ResultType);
	}

	// Adds the page of the type over the current views.
	public void LoadViewWithType(StoryResultType type) {
		string prefab;
		// Some types share or rename a prefab: None and DetectFail both use Page, and DetectLiars
		// uses KaitouLiars. The rest use the enum name, so MoneyPage loads StoryResultMoneyPage.
		switch (type) {
			case StoryResultType.None:
			case StoryResultType.DetectFail:		prefab = "Page";			break;
			case StoryResultType.DetectLiars:		prefab = "KaitouLiars";	break;
			case StoryResultType.KaitouSideResult:	prefab = "SidePage";		break;
			case StoryResultType.KaitouSpeeches:	prefab = "Speeches";		break;
			default:								prefab = type.ToString();	break;
		}
		csStoryResultBase page = csAssistFunc.LoadTargetProjectPrefab<csStoryResultBase>(C.MAINROOT(), kSTORYRESULT_FOLDERNAME, "StoryResult" + prefab);
		_views.Add(page.gameObject);
		page.Init(_swapData);
	}

	// Replaces every current view with the page of the type.
	public void LoadViewNoStack(StoryResultType type) {
		foreach (GameObject view in _views) {
			Destroy(view);
		}
		_views.Clear();
		this.LoadViewWithType(type);
	}

	public void DestroyView(GameObject view) {
		_views.Remove(view);
		Destroy(view);
	}

	public void LoadReminisce() {
		GM.MoveSceneNoStack(csGameManager.SceneState.LOAD_STORY, new csLoadStorySwapData(csGameManager.SceneState.STORY_RESULT, (byte)StoryType.REMIND, 0, GM.GameInfo.CurrentStoryInfo.SceMasterId));
	}
}
