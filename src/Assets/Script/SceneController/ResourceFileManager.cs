using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;


/// <summary>
/// Brings the game's downloaded resources (master tables, images ...) in the documents folder up to the server's last ones.
/// Server calls (the fields besides the ones every csNetManager request has), replies in res_data:
///   ResourceLastVersion  { device, app_version } -> { last_resource_res_id }
///   ResourceLastResource { res_id }              -> { file_cnt, files: [ { name, hash, size } ] }
///   ResourceLastFiles    { res_id, name }        -> { name, data }
/// name: the file's path in the documents folder (e.g. "XML/t_fade.zxt"); hash: MD5 of its bytes in lowercase hex;
/// size: its length in bytes; data: its bytes in Base64. Each listed file that is missing or whose MD5 differs is fetched,
/// one ResourceLastFiles call per file; at the end the res_id is kept in PlayerPrefs "kuserkeyresid".
/// The target gets SendMessage(nextFunction, Phase) at the end (Finished, Error or DiskFull), and SendMessage(errorFunction)
/// when the server's answer makes no sense; a lost connection is retried every second (DisconnectStartTime tells since when).
/// </summary>
public class ResourceFileManager : MonoBehaviour
{
    /// <summary>
    /// Only Finished, Error and DiskFull are sent to the target; the first two values track state
    /// while working.
    /// </summary>
    public enum Phase
    {
        ComparingFiles,
        Downloading,
        Finished,
        Error,
        DiskFull,
    }

    /// <summary>
    /// Size is the server's figure; it feeds progress and the disk check and is never compared with
    /// the bytes written.
    /// </summary>
    private class ResFile
    {
        public string Name;
        public string Hash;
        public long Size;
    }

    private const string kRESID_KEY = "kuserkeyresid";

    private csGameManager _gm = null;
    private GameObject _target = null;
    private string _nextFunction = string.Empty;
    private string _errorFunction = string.Empty;
    private Phase _phase = Phase.ComparingFiles;
    private csNetManager.Url_Type _sendType = csNetManager.Url_Type.ResourceLastVersion;
    private string _resId = string.Empty;
    private List<ResFile> _downloadList = new List<ResFile>();
    /// <summary>
    /// Index of the file being fetched. sendRequest and saveFile both read the entry at this
    /// position.
    /// </summary>
    private int _finishCnt = 0;
    private long _totalSize = 0;
    private long _finishSize = 0;
    private float _startTime = 0f;
    private float _transferRate = 0f;
    private int _transferRateCnt = 0;
    private float _disconnectStartTime = 0f;
    private string _strCurrentStatus = string.Empty;

    public string StrCurrentStatus
    {
        get { return _strCurrentStatus; }
    }

    public void setFunctionName(string nextFunction, string errorFunction)
    {
        _nextFunction = nextFunction;
        _errorFunction = errorFunction;
    }

    public void Init(csGameManager gm, GameObject target, string device, string appVersion)
    {
        _gm = gm;
        _target = target;
        _gm.NetMgr.SendPacket(new string[] { "device", device, "app_version", appVersion }, csNetManager.Url_Type.ResourceLastVersion, gameObject, receiveData);
    }

    // 0..1 of the bytes to fetch.
    public float FTotalProgress()
    {
        if (_phase == Phase.Finished)
            return 1f;
        // An empty download list leaves _totalSize at 0; returning 0 avoids dividing by zero.
        return _totalSize == 0 ? 0f : (float)_finishSize / _totalSize;
    }

    // Minutes left at the transfer rate so far; -1 while unknown.
    public float GetNecessaryTime()
    {
        if (_transferRate <= 0f)
            return -1f;
        // _transferRate is bytes per second: 30,000,000 bytes left at 500,000 B/s gives 60 s, i.e.
        // 1 minute.
        return (_totalSize - _finishSize) / _transferRate / 60f;
    }

    public int UpdateTransferRateCnt()
    {
        return _transferRateCnt;
    }

    // Time.time when the connection was lost, 0 while connected.
    public float DisconnectStartTime()
    {
        return _disconnectStartTime;
    }

    public int IDownloadCnt()
    {
        return _downloadList.Count;
    }

    public int IDownloadFinishCnt()
    {
        return _finishCnt;
    }

    /// <summary>
    /// Reads _sendType and _finishCnt at call time, so a retry repeats the current step.
    /// </summary>
    private void sendRequest()
    {
        string[] param = _sendType == csNetManager.Url_Type.ResourceLastResource
            ? new string[] { "res_id", _resId }
            : new string[] { "res_id", _resId, "name", _downloadList[_finishCnt].Name };
        _gm.NetMgr.SendBackgroundPacket(param, _sendType, gameObject, receiveData, receiveError);
    }

    private bool receiveError(csNetManager.Url_Type type, string jsonStr)
    {
        // Only the first failure's time is kept, so the timeout counts from when the connection
        // was first lost.
        if (_disconnectStartTime == 0f)
            _disconnectStartTime = Time.time;
        // Several errors in a row leave a single pending retry.
        if (!IsInvoking("sendRequest"))
            Invoke("sendRequest", 1f);
        return true;
    }

    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // Errors of ResourceLastVersion: csNetManager shows its retry popup.
        if (type == csNetManager.Url_Type.Error)
            return false;

        // Any reply clears the disconnect time.
        _disconnectStartTime = 0f;
        JSONObject json = new JSONObject(jsonStr);
        switch (type)
        {
            case csNetManager.Url_Type.ResourceLastVersion:
                // res_id is written to PlayerPrefs only in finish(), after every file is saved.
                _resId = jsoUtil.jsoStringRead(json, "res_data", "last_resource_res_id");
                _sendType = csNetManager.Url_Type.ResourceLastResource;
                sendRequest();
                break;
            case csNetManager.Url_Type.ResourceLastResource:
                compareFiles(json);
                break;
            case csNetManager.Url_Type.ResourceLastFiles:
                saveFile(jsoUtil.jsoStringRead(json, "res_data", "data"));
                break;
        }
        return true;
    }

    private void compareFiles(JSONObject json)
    {
        int cnt = jsoUtil.jsoIntRead(json, "res_data", "file_cnt");
        for (int i = 0; i < cnt; i++)
        {
            ResFile file = new ResFile();
            file.Name = jsoUtil.jsoStringRead(json, "res_data", "files", i, "name");
            file.Hash = jsoUtil.jsoStringRead(json, "res_data", "files", i, "hash");
            file.Size = jsoUtil.jsoIntRead(json, "res_data", "files", i, "size");
            // An empty name stops the whole run: no request is sent and the phase stays
            // ComparingFiles.
            if (string.IsNullOrEmpty(file.Name))
            {
                _target.SendMessage(_errorFunction);
                return;
            }
            string path = ResourcesLoadFromLocal.pathForDocumentsFile(file.Name);
            // Each local file is read whole into memory to hash it. Convert.ToHexString gives
            // uppercase, so it is lowered to match the server's lowercase hash.
            if (!File.Exists(path) || !file.Hash.Equals(Convert.ToHexString(MD5.HashData(File.ReadAllBytes(path))).ToLowerInvariant()))
            {
                _downloadList.Add(file);
                _totalSize += file.Size;
            }
        }

        // Sizes are compared in MB: 52,428,800 bytes to fetch needs 50 MB free. This runs before
        // any download, and res_id is not saved.
        if (Extras.GetFreeSpaceAtMB() < _totalSize / (1024f * 1024f))
        {
            setPhase(Phase.DiskFull);
        }
        else if (_downloadList.Count == 0)
        {
            finish();
        }
        else
        {
            _phase = Phase.Downloading;
            // Set before the first request, so the rate includes request time.
            _startTime = Time.time;
            _strCurrentStatus = _downloadList[0].Name;
            _sendType = csNetManager.Url_Type.ResourceLastFiles;
            sendRequest();
        }
    }

    private void saveFile(string data)
    {
        // Only one request is out at a time, so the reply belongs to the entry at _finishCnt.
        ResFile file = _downloadList[_finishCnt];
        try
        {
            string path = ResourcesLoadFromLocal.pathForDocumentsFile(file.Name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Overwrites any existing file. Bad Base64 throws FormatException and is handled as a
            // write error.
            File.WriteAllBytes(path, Convert.FromBase64String(data));
        }
        catch (Exception e)
        {
            MyDebug.Log("RESOURCE WRITE ERROR " + file.Name + " : " + e.Message);
            // res_id stays unsaved, so the next run compares again. Files already written match
            // their hash and are skipped.
            setPhase(Phase.Error);
            return;
        }

        _finishCnt++;
        _finishSize += file.Size;
        // Average since start, e.g. 3,000,000 bytes after 6 s gives 500,000 B/s.
        _transferRate = _finishSize / (Time.time - _startTime);
        _transferRateCnt++;

        if (_finishCnt < _downloadList.Count)
        {
            _strCurrentStatus = _downloadList[_finishCnt].Name;
            sendRequest();
        }
        else
        {
            finish();
        }
    }

    private void finish()
    {
        // Saved only once everything is in place, so an interrupted run does not record the new
        // res_id.
        PlayerPrefs.SetString(kRESID_KEY, _resId);
        PlayerPrefs.Save();
        _strCurrentStatus = string.Empty;
        setPhase(Phase.Finished);
    }

    private void setPhase(Phase phase)
    {
        _phase = phase;
        _target.SendMessage(_nextFunction, phase);
    }
}
