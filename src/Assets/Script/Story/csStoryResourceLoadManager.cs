/*
 * Fills a csStoryDataManager from sprite data; Init must run first. Each SpriteData yields five
 * file names. The first three are loaded as Textures and the last two as SsAnimations, and any
 * name that is empty, already cached or already failed is skipped. A load can first release every
 * cached entry the new list does not use. The finish coroutine waits one frame, raises the
 * one-shot event (only for the single-data overload) and then evFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads the textures and animations of sprite data into a csStoryDataManager, then raises evFinished(key) the next frame.
/// </summary>
public class csStoryResourceLoadManager : MonoBehaviour
{
	public delegate void FinishedLoadDatas(string key);
	public delegate void ProgressLoad(int percent);

	public event FinishedLoadDatas evFinished;
	// one-shot: its handlers are dropped once raised
	public event FinishedLoadDatas evFinishedTemporaryData;
	public event ProgressLoad evProgress;

	private csStoryDataManager _dataManager;
	private GameObject _atlasTarget;
	public GameObject AtlasTarget { get { return _atlasTarget; } set { _atlasTarget = value; } }

	/// <summary>
	/// Every load and release reads this manager.
	/// </summary>
	public void Init(csStoryDataManager dataManager)
	{
		_dataManager = dataManager;
	}

	public void startLoadFromStory(List<SceneData.SpriteData> list, string key)
	{
		startLoad(list, false, key);
	}

	/// <summary>
	/// isDifference: also release what the list does not use.
	/// </summary>
	public void startLoad(List<SceneData.SpriteData> list, bool isDifference, string key)
	{
		if (isDifference)
		{
			differenceResRelease(list);
		}
		for (int i = 0; i < list.Count; i++)
		{
			load(list[i]);
			// Integer percent: with 3 items it reports 33, 66, then 100. An empty list reports
			// nothing.
			if (evProgress != null) evProgress((i + 1) * 100 / list.Count);
		}
		StartCoroutine(finish(key, false));
	}

	public void startLoad(SceneData.SpriteData data, bool isDifference, string key)
	{
		List<SceneData.SpriteData> list = new List<SceneData.SpriteData>();
		list.Add(data);
		if (isDifference)
		{
			differenceResRelease(list);
		}
		load(data);
		// Only this overload raises evFinishedTemporaryData.
		StartCoroutine(finish(key, true));
	}

	public void differenceResRelease(List<SceneData.SpriteData> list)
	{
		List<string> used = new List<string>();
		foreach (SceneData.SpriteData data in list)
		{
			if (data != null) used.AddRange(names(data));
		}
		// Release is every cached name minus the names in use: with a and b cached and only a
		// used, b is unloaded.
		List<string> release = new List<string>(_dataManager.dictTexDatas.Keys);
		release.AddRange(_dataManager.dictAnimDatas.Keys);
		release.RemoveAll(used.Contains);
		_dataManager.Unload(release, false);
	}

	private static string[] names(SceneData.SpriteData data)
	{
		// The order matters: load treats indexes 0 to 2 as textures and 3 and 4 as animations.
		return new string[] { data.filename, data.rearImgFilename, data.frontImgFilename, data.Fullname, data.FullnameMouse };
	}

	private void load(SceneData.SpriteData data)
	{
		if (data == null)
		{
			return;
		}
		string[] files = names(data);
		for (int i = 0; i < files.Length; i++)
		{
			string name = files[i];
			if (string.IsNullOrEmpty(name) || _dataManager.isHaveTexData(name) || _dataManager.dictAnimDatas.ContainsKey(name) || _dataManager.listFailLoadList.Contains(name))
			{
				continue;
			}
			if (i < 3)
			{
				_dataManager.setTexDatas(name, Resources.Load(name, typeof(Texture)) as Texture);
			}
			else
			{
				SsAnimation anim = Resources.Load(name, typeof(SsAnimation)) as SsAnimation;
				// A failed animation is recorded so later loads skip it.
				if (anim == null) _dataManager.listFailLoadList.Add(name);
				else _dataManager.dictAnimDatas[name] = anim;
			}
		}
	}

	private IEnumerator finish(string key, bool isTemporary)
	{
		yield return null;
		// The handlers are copied and the event is cleared before the call, so a handler that
		// subscribes again stays for the next temporary load.
		FinishedLoadDatas temporary = evFinishedTemporaryData;
		if (isTemporary && temporary != null)
		{
			evFinishedTemporaryData = null;
			temporary(key);
		}
		// Runs for both overloads, after the one-shot handlers.
		if (evFinished != null) evFinished(key);
	}
}
