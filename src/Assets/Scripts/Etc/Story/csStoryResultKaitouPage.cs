/*
 * Shows the thief story result: the unlock message, the current and added experience, and the side
 * scenes, which go to the sub-list component. Both navigation buttons move to the story map
 * without stacking and open a fixed sub-list group.
 */
using UnityEngine;

public class csStoryResultKaitouPage : csStoryResultBase {
	[SerializeField]
	private GameObject _objClear;
	[SerializeField]
	private GameObject _objPerfect;
	[SerializeField]
	private GameObject _objFail;
	[SerializeField]
	private UILabel _labelExp;
	[SerializeField]
	private UILabel _labelExpPlus;
	[SerializeField]
	private UILabel _labelUnlockStoryMessage;
	[SerializeField]
	private csStoryResultPageSubList _subList;
	
	public override void Init(csStoryResultSwapData data) {
		if (data != null) {
			// Reads KaitouData without a null check, so it must be set whenever data is non-null.
			_labelUnlockStoryMessage.text = data.KaitouData.UnLockMessage;
			_labelExp.text = data.KaitouData.CurExp.ToString();
			_labelExpPlus.text = data.KaitouData.AddExp.ToString();
			_subList.init(data.KaitouData.KaitouSideSceneDatas);
			
			// Every clear-type case, including unknown ones, ends with no action, so the clear,
			// perfect and fail objects keep their scene state.
			switch (data.KaitouData.ClearType) {
			case "P":
				break;
			case "N":
				break;
			case "F":
				break;
			default:
				break;
			}
		}
	}
	
	public void OnThiefNextStory() {
		OnThiefSubList();
	}
	
	public void OnThiefSubList() {
		csStoryMapKaitouSwapData csStoryMapKaitouSwapData = new csStoryMapKaitouSwapData(csGameManager.SceneState.TOPPAGE, 1, 0);
		// The sub-list group id is a fixed literal and is not taken from the result data.
		csStoryMapKaitouSwapData.setOpenSubListGroupId("01_01_01");
		GM.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, csStoryMapKaitouSwapData);
	}
}
