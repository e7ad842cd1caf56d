using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Debug page (prefab Prefabs/Story/StoryResourceList): the loaded animations and textures with the rows using
/// them; jumps to the row idx typed in.
/// </summary>
public class csStoryResourceList : csFullSCComponentBase
{
	public delegate void SuperJumpToIdx(int idx);
	public event SuperJumpToIdx evSuperJumpToIdx;

	[SerializeField] private UILabel _labelList = null;
	[SerializeField] private UIInput _inputIdx = null;

	public void CreateItems(Dictionary<string, SsAnimation> anims, Dictionary<string, Texture> texs, csStory.RowData row)
	{
		// Animations are listed before textures. A key present in both is listed twice.
		List<string> keys = new List<string>(anims.Keys);
		keys.AddRange(texs.Keys);
		string text = string.Empty;
		// Each line reads "key : idx idx ...", giving the row indexes that use that resource.
		foreach (string key in keys)
		{
			text += key + " :";
			foreach (SceneData data in row.GetSceneDatasUsingResource(key))
			{
				text += " " + data.idx;
			}
			text += "\n";
		}
		_labelList.text = text;
	}

	public void OnJump()
	{
		if (evSuperJumpToIdx != null)
		{
			// Non-numeric input is converted by ToInt. The page closes whether or not anyone is
			// subscribed.
			evSuperJumpToIdx(csAssistFunc.ToInt(_inputIdx.value));
		}
		close();
	}

	public void OnClose()
	{
		close();
	}
}
