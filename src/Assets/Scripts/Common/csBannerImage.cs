/*
 * Loads a banner texture from url when the object starts, using the csDownloadManager on the same
 * object. The result goes on its UITexture, or null if the download fails.
 */
using UnityEngine;

public class csBannerImage : MonoBehaviour {

	[SerializeField]
	public string url;
	private csDownloadManager _downloadManager;

	// Use this for initialization
	void Start () {
		if(url == null) {
			return;
		}
		_downloadManager = gameObject.GetComponent<csDownloadManager>();
		// The requested size is the object's local scale cast to int; the reply comes back through
		// finishedDownloadImage, which is named as a string.
		_downloadManager.addDownloadTexture(
			url, 
			csAssistFunc.ConvertUrlImageToFilename(url),
			(int)gameObject.transform.localScale.x,
			(int)gameObject.transform.localScale.y,
			gameObject,
			"finishedDownloadImage");
	}
	
	private void finishedDownloadImage(csDownloadObject downloadObj) {
		if(downloadObj.texture == null) {
			gameObject.GetComponent<UITexture>().mainTexture = null;
		} else {
			gameObject.GetComponent<UITexture>().mainTexture = downloadObj.texture;
		}
	}
}
