/*
 * Adds one child per banner entry to the grid. Each child carries a texture, a download manager
 * and a banner image. The grid is laid out once all children are added.
 */
using UnityEngine;

public class csBannerManager : MonoBehaviour
{
	[SerializeField]
	private UIGrid _grid;

	// 有効なバナーを並べる (画像のダウンロードと表示は csBannerImage が url から行う)
	public void showBanner()
	{
		foreach( csBannerInfo info in C.GM().StrMgr.Banner.getList() )
		{
			GameObject obj = NGUITools.AddChild( _grid.gameObject );
			obj.AddComponent<UITexture>();
			obj.AddComponent<csDownloadManager>();
			obj.AddComponent<csBannerImage>().url = info.BannerPath;
		}
		_grid.Reposition();
	}
}
