using UnityEngine;

// One file for csDownloadManager: where it comes from and goes, who is told, and the texture made from it.
public class csDownloadObject
{
	public string url;
	public string path;
	public string filename;
	public int version;
	public GameObject target;
	public string callbackMethod;
	public UITexture targetTexture;
	public int retryCnt;
	public Texture2D texture;
}
