/*
 * Holds the story's data objects from Init and, on loadStory, reloads the scenario named by
 * _nextSceId into them through csLoadStory, passing along the story's object and _finishFunc. Init
 * must run before loadStory, and ResetNextSceId changes the target of later loads.
 */
using UnityEngine;

/// <summary>
/// Reloads a scenario inside the story scene (prefab Prefabs/Story/LoadStory): refills the story's datas and
/// data manager, then sends finishFunc to the story.
/// </summary>
public class csReloadStoryManager : MonoBehaviour
{
	[SerializeField] private csLoadStoryManager _loadStoryManager = null;

	private StoryType _storyType = StoryType.NONE;
	private csStoryDatas _storyDatas = null;
	private csStoryDataManager _dataManager = null;
	private csStory _story = null;
	private string _nextSceId = string.Empty;
	private string _finishFunc = string.Empty;

	public void Init(StoryType storyType, csStoryDatas storyDatas, csStoryDataManager dataManager, csStory story, string nextSceId, string finishFunc)
	{
		_storyType = storyType;
		_storyDatas = storyDatas;
		_dataManager = dataManager;
		_story = story;
		_nextSceId = nextSceId;
		_finishFunc = finishFunc;
	}

	public void ResetNextSceId(string nextSceId)
	{
		_nextSceId = nextSceId;
	}

	public void loadStory(bool isReleaseResourceData, bool isCheckImage)
	{
		if (isReleaseResourceData)
		{
			// Frees the data manager's loaded resources before loading, but only when asked to.
			_dataManager.Unload(null, true);
		}
		_loadStoryManager.Init(_dataManager, _storyDatas);
		// Only TESTSTORY takes the test path; every other type, NONE included, loads as a main
		// story.
		if (_storyType == StoryType.TESTSTORY)
		{
			csLoadStory.loadTestStory(_loadStoryManager, _story.gameObject, _finishFunc, _nextSceId);
		}
		else
		{
			csLoadStory.loadMainStoryDetect(_loadStoryManager, _story.gameObject, _finishFunc, isCheckImage, false, _nextSceId, false);
		}
	}
}
