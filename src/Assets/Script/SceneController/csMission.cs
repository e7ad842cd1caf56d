/*
 * Loads the Mission page matching the swap data's init type, using the enum name as the prefab
 * name in the Mission folder.
 */
using UnityEngine;

public class csMission : csSceneBase {
	public enum InitType : int{
		None
	,	KaitouType1
	,	KaitouType2
	}
	
	#region FolderName
	const string kMISSION_FOLDERNAME = "Mission";
	#endregion // FolderName
	
	// Use this for initialization
	protected override void Awake () {
		base.Awake();

		// Swap Data.
		csMissionKaitouSwapData swapData = GM.CheckSwapData<csMissionKaitouSwapData>();

		// Initialize Page.
		InitType pageType = (InitType)swapData.SceneInitType;
		// None matches no case, so no page is loaded.
		switch (pageType) {
			case InitType.KaitouType1: {
				this.getPageComponent<csMissionKaitouType1>(pageType);
				}
			break;
			
			case InitType.KaitouType2: {
				this.getPageComponent<csMissionKaitouType2>(pageType);
				}
			break;
		}
	}

	T getPageComponent<T>(InitType type) where T : Component {
		// The prefab name is the enum text; KaitouType2 loads "KaitouType2".
		T page = csAssistFunc.LoadTargetProjectPrefab<T>(C.MAINROOT(), kMISSION_FOLDERNAME, type.ToString());
		return page;
	}
}
