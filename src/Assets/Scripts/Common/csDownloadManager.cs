/*
 * add only queues a csDownloadObject. Update starts queued items in order as download coroutines
 * while fewer than DownloadMaxCount are running. Each coroutine lowers _downloadingCnt when it
 * ends, and finish delivers the result. The saved version of each file is kept in PlayerPrefs
 * under kVERSION_KEY plus its path and filename.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Downloads files (images) into the documents folder, DownloadMaxCount at a time, and hands each one on as a
/// csDownloadObject: to target.SendMessage(callbackMethod) and / or into a UITexture.
/// A file already there with the same version is not fetched again unless IsSameFileOK; IsDownloadOnly only saves files;
/// IsRetryMode tries a failed download again (kRETRY_MAX times).
/// </summary>
public class csDownloadManager : MonoBehaviour
{
	private const int kRETRY_MAX = 3;
	private const string kVERSION_KEY = "kdownloadver_";

	private List<csDownloadObject> _waitList = new List<csDownloadObject>();
	private int _downloadingCnt = 0;

	public int DownloadMaxCount = 3;
	public bool IsDownloadOnly { get; set; }
	public bool IsSameFileOK { get; set; }
	public bool IsRetryMode { get; set; }

	public void addDownloadStoryTexture(string url, string path, string filename, int version, int width, int height, GameObject target, string callbackMethod = null)
	{
		add(url, path, filename, version, target, callbackMethod);
	}

	public void addDownloadTexture(string url, string filename, int width, int height, GameObject target, string callbackMethod)
	{
		add(url, string.Empty, filename, 0, target, callbackMethod);
	}

	public void addDownloadTexture(string url, string filename, UITexture target)
	{
		add(url, string.Empty, filename, 0, null, null).targetTexture = target;
	}

	private csDownloadObject add(string url, string path, string filename, int version, GameObject target, string callbackMethod)
	{
		csDownloadObject obj = new csDownloadObject();
		obj.url = url;
		obj.path = path;
		obj.filename = filename;
		obj.version = version;
		obj.target = target;
		obj.callbackMethod = callbackMethod;
		_waitList.Add(obj);
		return obj;
	}

	// Whether some download is still waiting or running.
	public bool checkHaveDownloadCount()
	{
		return _waitList.Count > 0 || _downloadingCnt > 0;
	}

	public void stopDownloadTexture(string filename)
	{
		// Removes only queued items; a download already running keeps going and still reports.
		_waitList.RemoveAll(obj => obj.filename == filename);
	}

	public void stopAllDownload()
	{
		// Stopped coroutines never reach finish, so their targets get no callback; the counter is
		// reset because those coroutines will no longer lower it.
		StopAllCoroutines();
		_waitList.Clear();
		_downloadingCnt = 0;
	}

	void Update()
	{
		// With DownloadMaxCount 3 and five items queued, three start in this frame and the other
		// two start in later frames as running ones end.
		while (_downloadingCnt < DownloadMaxCount && _waitList.Count > 0)
		{
			csDownloadObject obj = _waitList[0];
			_waitList.RemoveAt(0);
			_downloadingCnt++;
			StartCoroutine(download(obj));
		}
	}

	private IEnumerator download(csDownloadObject obj)
	{
		string file = ResourcesLoadFromLocal.pathForDocumentsFile(obj.path + obj.filename);
		string versionKey = kVERSION_KEY + obj.path + obj.filename;
		// Fetches when IsSameFileOK is set, the file is missing, or the stored version differs (-1
		// when none was saved); otherwise the local copy is used as it is.
		if (IsSameFileOK || !File.Exists(file) || PlayerPrefs.GetInt(versionKey, -1) != obj.version)
		{
			WWW www = new WWW(obj.url);
			yield return www;
			if (www.error != null)
			{
				_downloadingCnt--;
				// retryCnt is compared before it is incremented, so a failing file is tried at
				// most four times: the first try plus three retries.
				if (IsRetryMode && obj.retryCnt++ < kRETRY_MAX)
				{
					_waitList.Add(obj);
				}
				else
				{
					// Reported with texture still null, so callbacks and target textures must
					// handle a failed file.
					finish(obj);
				}
				yield break;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, www.bytes);
			PlayerPrefs.SetInt(versionKey, obj.version);
		}
		_downloadingCnt--;
		if (!IsDownloadOnly)
		{
			obj.texture = ResourcesLoadFromLocal.loadTextureFromZmgFile(file);
		}
		finish(obj);
	}

	private void finish(csDownloadObject obj)
	{
		if (obj.targetTexture != null)
		{
			obj.targetTexture.mainTexture = obj.texture;
		}
		if (obj.target != null && !string.IsNullOrEmpty(obj.callbackMethod))
		{
			obj.target.SendMessage(obj.callbackMethod, obj);
		}
	}
}
