/*
 * Swaps the filter texture by key; when Resources.Load finds nothing, mainTexture becomes null and
 * the UITexture is disabled so nothing is drawn.
 */
using UnityEngine;

// 背景に重ねるフィルター. 演出キーの画像 (Story/BGFilter/<key>) を出す, なければ消す.
public class csStoryBGFilter : MonoBehaviour
{
	[SerializeField] private UITexture _texFilter;

	public void LoadFilter(string key)
	{
		_texFilter.mainTexture = Resources.Load("Story/BGFilter/" + key, typeof(Texture)) as Texture;
		_texFilter.enabled = _texFilter.mainTexture != null;
	}
}
