/*
 * Holds the textures and animations a story has loaded, plus the names that failed to load.
 * csStoryResourceLoadManager checks all three collections before loading, so a cached or failed
 * name is never loaded again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texture and SpriteStudio animation cache of a story, keyed by file name.
/// </summary>
public class csStoryDataManager
{
	public Dictionary<string, SsAnimation> dictAnimDatas = new Dictionary<string, SsAnimation>();
	public Dictionary<string, Texture> dictTexDatas = new Dictionary<string, Texture>();
	/// <summary>
	/// Names kept here are skipped by later loads, so a missing file is not retried until clearData
	/// runs.
	/// </summary>
	public List<string> listFailLoadList = new List<string>();

	public bool isHaveTexData(string name)
	{
		return dictTexDatas.ContainsKey(name);
	}

	public void setTexDatas(string name, Texture tex)
	{
		// A null texture is recorded as a failure instead of being stored.
		if (tex == null)
		{
			listFailLoadList.Add(name);
			return;
		}
		dictTexDatas[name] = tex;
	}

	public Texture getTexDatas(string name)
	{
		// Returns null when the name is not cached.
		Texture tex = null;
		dictTexDatas.TryGetValue(name, out tex);
		return tex;
	}

	public SsAnimation getAnimDatas(string name)
	{
		SsAnimation anim = null;
		dictAnimDatas.TryGetValue(name, out anim);
		return anim;
	}

	/// <summary>
	/// Drops the named entries, or everything when isAll.
	/// </summary>
	public void Unload(List<string> names, bool isAll)
	{
		// Only the full clear also empties the fail list; removing by name leaves it as it is, and
		// names that are not cached are ignored.
		if (isAll)
		{
			clearData();
			return;
		}
		foreach (string name in names)
		{
			dictTexDatas.Remove(name);
			dictAnimDatas.Remove(name);
		}
	}

	public void clearData()
	{
		dictAnimDatas.Clear();
		dictTexDatas.Clear();
		listFailLoadList.Clear();
	}
}
