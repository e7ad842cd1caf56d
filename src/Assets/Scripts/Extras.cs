/*
 * Each method returns a fixed or local value, or only writes a Debug.Log line; the ids come from
 * Unity's Application and PlayerPrefs.
 */
using System;
using System.IO;
using UnityEngine;

// The native bridge (ids, store, push, analytics), answering as a PC does: nothing is sent anywhere.
public static class Extras
{
    private const string kKEY_UNIQUE_ID = "kuserkeyuniqueid";

    public static string GetAdvertisersID()
    {
        return string.Empty;
    }

    public static string GetAppVersion()
    {
        return Application.version;
    }

    // stable for this data folder
    public static string GetUniqueID()
    {
        // The id is made once as a new GUID and kept in PlayerPrefs, so it changes only if those
        // preferences are cleared.
        string id = PlayerPrefs.GetString(kKEY_UNIQUE_ID);
        if (string.IsNullOrEmpty(id))
        {
            id = Guid.NewGuid().ToString();
            PlayerPrefs.SetString(kKEY_UNIQUE_ID, id);
        }
        return id;
    }

    public static long GetFreeSpaceAtMB()
    {
        // AvailableFreeSpace is in bytes; integer division by 1024*1024 floors it to whole
        // mebibytes, so 1,572,864 bytes gives 1.
        return new DriveInfo(Application.persistentDataPath).AvailableFreeSpace / (1024 * 1024);
    }

    public static void SetLocalPush(string title, string message, string time)
    {
        Debug.Log("Extras.SetLocalPush " + time + " " + message);
    }

    public static void ClearLocalPush()
    {
        Debug.Log("Extras.ClearLocalPush");
    }

    public static void sendGAEvent(string category, string action, string label = null)
    {
        Debug.Log("Extras.sendGAEvent " + category + " " + action + " " + label);
    }

    public static void sendGAScreen(string name)
    {
        Debug.Log("Extras.sendGAScreen " + name);
    }

    public static void sendGAUserId(string userId)
    {
        Debug.Log("Extras.sendGAUserId " + userId);
    }

    public static void SetDebugMode()
    {
        Debug.Log("Extras.SetDebugMode");
    }

    public static void SetAppId()
    {
        Debug.Log("Extras.SetAppId");
    }

    public static void SetPushAppId(string userId)
    {
        Debug.Log("Extras.SetPushAppId " + userId);
    }
}
