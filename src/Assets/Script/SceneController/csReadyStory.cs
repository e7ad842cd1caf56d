/*
 * On Awake, loads the ReadyStory page prefab and shows the current story's stage title; InitType
 * is not read here.
 */
using UnityEngine;


public class csReadyStory : csSceneBase {
	public enum InitType : int{
		None = 0
	,	MoneySelectRetry = 1
	}
	#region FolderName
	const string kREADYSTORY_FOLDERNAME = "ReadyStory";
	#endregion // FolderName

	// Use this for initialization
	protected override void Awake () {
		base.Awake();
		csReadyStoryPage page = csAssistFunc.LoadTargetProjectPrefab<csReadyStoryPage>(C.MAINROOT(),kREADYSTORY_FOLDERNAME,"ReadyStoryPage");
		page.Init(string.Empty, GM.GameInfo.CurrentStoryInfo.StageTitle);
	}
}
