/*
 * Loads the tutorial prefab, starts its row data at the first row of the given scene list and
 * draws each row in turn through csStoryDraw. A tap or a button press moves to the next row, and a
 * button also sends its key to the manager. When no next row exists, evTutorialEnd fires and the
 * tutorial object destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a tutorial scenario (story rows) over the screen.
/// </summary>
public class csTutorial : MonoBehaviour
{
	public delegate void TutorialEnd(csTutorial tutorial);

	public event TutorialEnd evTutorialEnd;

	[SerializeField] private csStoryDraw _draw = null;

	private csTutorialManager _manager = null;
	private csStory.RowData _row = new csStory.RowData();

	public static csTutorial GetTutorialWithInfo(GameObject root, csTutorialManager manager, csStoryDataManager dataManager, List<SceneData> sceneDataList)
	{
		csTutorial tutorial = csAssistFunc.LoadTargetProjectPrefab<csTutorial>(root, "Tutorial", "Tutorial");
		tutorial._manager = manager;
		tutorial._row.setFirstRow(sceneDataList);
		tutorial._draw.Init(dataManager, tutorial._row, null);
		tutorial.nextRow();
		return tutorial;
	}

	// 画面タッチ: 文字送りを終え, ボタンのない行なら次の行へ
	public void OnClick()
	{
		if (_draw.checkTypeEffect() && _row.Btn[0] == null)
		{
			nextRow();
		}
	}

	// ボタン (csStoryBtnImg.OnBtnClick) のイベント
	public void OnBtnEvent(string key)
	{
		_manager.sendBtnEvent(key);
		nextRow();
	}

	private void nextRow()
	{
		if (!_row.setNextDataFromSceneData())
		{
			evTutorialEnd(this);
			Destroy(gameObject);
			return;
		}
		_row.setCurrentDataFromSceneData();
		_draw.setViews();
		_draw.drawBG();
		_draw.drawEfBg();
		_draw.drawCh();
		_draw.drawEfCg();
		_draw.drawHeroine();
		_draw.drawEffectFront();
		_draw.drawLabel();
	}
}
