using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a tutorial scenario (story rows) over the screen.
/// </summary>
public class csTutorial : MonoBehaviour
{
	public delegate void TutorialEnd(csTutorial tutorial);

	public event TutorialEnd evTutorialEnd;

	public static csTutorial GetTutorialWithInfo(GameObject root, csTutorialManager manager, csStoryDataManager dataManager, List<SceneData> sceneDataList)
	{
		throw new System.NotImplementedException("builds the tutorial player under root, plays sceneDataList like a story scene (buttons through manager.sendBtnEvent) and raises evTutorialEnd at the end");
	}
}
