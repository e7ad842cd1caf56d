using UnityEngine;

public class csBannerManager : MonoBehaviour
{
	[SerializeField]
	private UIGrid _grid;

	// 有効なバナーを並べ、画像をダウンロードして表示する (受け取りは csBannerImage)
	public void showBanner()
	{
		foreach( csBannerInfo info in C.GM().StrMgr.Banner.getList() )
		{
			GameObject obj = NGUITools.AddChild( _grid.gameObject );
			obj.AddComponent<UITexture>();
			obj.AddComponent<csBannerImage>();
			obj.AddComponent<csDownloadManager>().addDownloadTexture(
				info.BannerPath,
				csAssistFunc.ConvertUrlImageToFilename( info.BannerPath ),
				(int)obj.transform.localScale.x,
				(int)obj.transform.localScale.y,
				obj,
				"finishedDownloadImage" );
		}
		_grid.Reposition();
	}
}
