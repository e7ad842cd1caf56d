/*
 * Static helpers shared across the game: string-to-number conversions that give 0 on bad input,
 * path and URL splitting, input checks, device info, prefab loading from Resources, NGUI depth
 * lookups and local transform setters. The prefab loaders build paths under the
 * Project/Detect/Prefabs folder, then either instantiate at the scene root or attach as an NGUI
 * child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class csAssistFunc
{
    private const string kPROJECT_PREFAB_PATH = "Project/Detect/Prefabs/";

    #region convert
    /// <summary>
    /// Invariant culture keeps parsing independent of the device locale. A leading sign and
    /// surrounding spaces are allowed, so " -7 " gives -7, while null, "", "1.5" or a value beyond
    /// int range gives 0.
    /// </summary>
    public static int ToInt(this string str)
    {
        int value;
        return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    public static float ToFloat(string str)
    {
        float value;
        // NumberStyles.Float accepts a decimal point and an exponent but no thousands separator,
        // so "1e3" gives 1000 and "1,000" gives 0.
        return float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
    }

    public static byte ToByte(string str)
    {
        byte value;
        // Uses the current culture; anything outside 0..255, such as "256" or "-1", gives 0.
        return byte.TryParse(str, out value) ? value : (byte)0;
    }

    public static double ConvertToUnixTimestamp(DateTime date)
    {
        // ToUniversalTime treats Local and Unspecified dates as local time; a UTC date of
        // 1970-01-02 00:00 gives 86400.
        return (date.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    public static string EncriptString(string str)
    {
        return csFileManager.EncriptString(str);
    }

    public static string DecriptString(string str)
    {
        return csFileManager.DecriptString(str);
    }

    public static string strSubRegex(string str, string pattern)
    {
        return Regex.Replace(str, pattern, string.Empty);
    }

    // "name(key=value,key=value)" -> {key: value}
    public static Dictionary<string, string> GetSubValues(string str)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        int start = str.IndexOf('(');
        int end = str.LastIndexOf(')');
        // With no "(", or with the last ")" placed before the first "(", the result is an empty
        // dictionary; otherwise the text between them is split on commas.
        if (start < 0 || end < start) return dic;
        foreach (string pair in str.Substring(start + 1, end - start - 1).Split(','))
        {
            string[] kv = pair.Split('=');
            // Pairs without exactly one "=" are dropped, both sides are trimmed, and a repeated
            // key keeps its last value: "f(a=1, b = 2,c,a=3)" gives {a:"3", b:"2"}.
            if (kv.Length == 2) dic[kv[0].Trim()] = kv[1].Trim();
        }
        return dic;
    }

    public static string ConvertUrlImageToFilename(string url)
    {
        // Path.GetFileName cuts after the last slash, so a URL path ending in "img/a.png" gives
        // "a.png"; any query string stays attached.
        return Path.GetFileName(url);
    }

    public static string ConvertUrlImageToOnlyFilename(string url)
    {
        return Path.GetFileNameWithoutExtension(url);
    }

    public static string ConvertAssetBundleImageToFilename(string name)
    {
        // Without a slash, LastIndexOf returns -1 and the whole name comes back; "ui/top/logo"
        // gives "logo".
        return name.Substring(name.LastIndexOf('/') + 1);
    }

    public static string ConvertAssetBundleImageToPath(string name)
    {
        // Keeps the trailing slash: "ui/top/logo" gives "ui/top/", and a name without a slash
        // gives "".
        return name.Substring(0, name.LastIndexOf('/') + 1);
    }
    #endregion

    #region check
    public static bool IsJapaness(string str)
    {
        // Every character must be hiragana, katakana, a CJK ideograph or the repeat mark 々. An
        // empty string, digits, spaces or Latin letters fail.
        return Regex.IsMatch(str, @"^[\p{IsHiragana}\p{IsKatakana}\p{IsCJKUnifiedIdeographs}々]+$");
    }

    public static bool IsAuthCode(string str)
    {
        return Regex.IsMatch(str, "^[0-9a-zA-Z]+$");
    }

    public static bool isNear(Vector2 a, Vector2 b, float length)
    {
        // The check is inclusive: points exactly length apart count as near.
        return (a - b).magnitude <= length;
    }
    #endregion

    #region system
    public static Dictionary<string, string> GetSysInfo()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("operatingSystem", SystemInfo.operatingSystem);
        dic.Add("deviceModel", SystemInfo.deviceModel);
        dic.Add("graphicsDeviceName", SystemInfo.graphicsDeviceName);
        dic.Add("processorType", SystemInfo.processorType);
        dic.Add("systemMemorySize", SystemInfo.systemMemorySize.ToString());
        return dic;
    }

    public static string getDicObject(Dictionary<string, string> dic, string key)
    {
        string value;
        // Returns null rather than throwing when the key is missing.
        return dic.TryGetValue(key, out value) ? value : null;
    }

    public static void DeleteDirectory(string path)
    {
        // Deletes the directory and all its contents; a missing directory is skipped without
        // error.
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }
    #endregion

    #region object
    public static GameObject LoadResObj(string path)
    {
        // The copy is placed at the scene root, not under any parent.
        return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path, typeof(GameObject)));
    }

    public static GameObject LoadResObj(GameObject parent, string path)
    {
        return NGUITools.AddChild(parent, (GameObject)Resources.Load(path, typeof(GameObject)));
    }

    public static GameObject LoadTargetProjectPrefab(GameObject parent, string folder, string name)
    {
        return LoadResObj(parent, ProjectPrefabPath(folder, name));
    }

    public static T LoadTargetProjectPrefab<T>(GameObject parent, string folder, string name) where T : Component
    {
        return LoadTargetProjectPrefab(parent, folder, name).GetComponent<T>();
    }

    public static T LoadProjectPrefab<T>(string folder, string name) where T : Component
    {
        return LoadResObj(ProjectPrefabPath(folder, name)).GetComponent<T>();
    }

    private static string ProjectPrefabPath(string folder, string name)
    {
        // Folder "Common" and name "SharePopup" give "Project/Detect/Prefabs/Common/SharePopup";
        // with an empty or null folder, the separator is dropped.
        return kPROJECT_PREFAB_PATH + (string.IsNullOrEmpty(folder) ? string.Empty : folder + "/") + name;
    }

    public static GameObject GetNewObject(GameObject parent, string name)
    {
        GameObject obj = NGUITools.AddChild(parent);
        obj.name = name;
        return obj;
    }

    public static int getForegroundDepth()
    {
        return csPopup.getForegroundDepth();
    }

    // the highest UIPanel depth in the scene, leaving out the given object
    public static int getForcegroundDepth(GameObject except)
    {
        // Because the search starts from 0, no active panel, or only panels at negative depth,
        // gives 0.
        int depth = 0;
        foreach (UIPanel panel in NGUITools.FindActive<UIPanel>())
        {
            // Skips only a panel on the except object itself, not panels on its children.
            if (panel.gameObject != except && depth < panel.depth) depth = panel.depth;
        }
        return depth;
    }
    #endregion

    #region transform
    public static void LocalTransformSetXAndY(Transform t, float x, float y)
    {
        t.localPosition = new Vector3(x, y, t.localPosition.z);
    }

    public static void LocalTransformSetY(Transform t, float y)
    {
        t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
    }

    public static void LocalTransformSetZ(Transform t, float z)
    {
        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, z);
    }

    public static void ScaleformSetXAndY(Transform t, float x, float y)
    {
        t.localScale = new Vector3(x, y, t.localScale.z);
    }

    public static void RotationformSetX(Transform t, float deg)
    {
        Vector3 e = t.localEulerAngles;
        t.localEulerAngles = new Vector3(deg, e.y, e.z);
    }

    public static void RotationformSetZ(Transform t, float deg)
    {
        Vector3 e = t.localEulerAngles;
        t.localEulerAngles = new Vector3(e.x, e.y, deg);
    }

    // popup opening: grows from 80% to full size
    public static void ScaleAnimationShow(GameObject obj)
    {
        // The scale is set to 0.8 before the tween, so the grow always starts from there. z is
        // untouched, and the tween takes 0.2 seconds on an ease-out cubic curve.
        ScaleformSetXAndY(obj.transform, 0.8f, 0.8f);
        Hashtable hash = new Hashtable();
        hash.Add("x", 1f);
        hash.Add("y", 1f);
        hash.Add("time", 0.2f);
        hash.Add("easetype", iTween.EaseType.easeOutCubic);
        iTween.ScaleTo(obj, hash);
    }
    #endregion
}
