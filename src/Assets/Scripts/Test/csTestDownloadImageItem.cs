/*
 * Picks a random image URL once and asks the tagged download manager to load it into _tex whenever
 * enabled, cancelling the download by file name when disabled.
 */
using UnityEngine;

public class csTestDownloadImageItem : MonoBehaviour
{
	[SerializeField]	UITexture	_tex;

	private csDownloadManager _dlmgr;

	private string	_url		= string.Empty;
	private string _filename	= string.Empty;

	private void Awake()
	{
		// Random.Range with ints excludes the upper bound, so the numbers 1 to 29 are padded to
		// five digits; for example, 7 becomes 00007.
		string no = UnityEngine.Random.Range(1, 30).ToString("D5");
		_url = "http://x-native.storyapp.example/storage/item/1" + no + ".png";
		_filename = csAssistFunc.ConvertUrlImageToFilename(this._url);
	}

	private void OnEnable()
	{
		Debug.Log("ON");
		// The downloader is looked up by tag until it is found, and nothing is queued if no such
		// object exists.
		if ( null == this._dlmgr )
		{
			GameObject obj = GameObject.FindGameObjectWithTag("ImageDownloader");
			if ( null != obj )
			{
				this._dlmgr = obj.GetComponent<csDownloadManager>();
			}
		}
		if (null != this._dlmgr)
		{
			this._dlmgr.addDownloadTexture(this._url, this._filename, this._tex);
		}
	}

	private void OnDisable()
	{
		Debug.Log("OFF");
		if (null != this._dlmgr)
		{
			this._dlmgr.stopDownloadTexture(this._filename);
		}
	}

}
