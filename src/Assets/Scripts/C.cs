/*
 * Holds game-wide constants, switch flags and shortcuts: the screen size, debug and test toggles,
 * access to the game manager singleton and the MainRoot object, a one-letter device code, and the
 * temp folder path.
 */
using System.IO;
using UnityEngine;

public static class C
{
    public enum PROJECT { DETECT, DETECT2 }

    public const float kSC_WIDTH = 640f;
    public const float kSC_HEIGHT = 1136f;
    public static readonly Vector3 PLAYER_POS = Vector3.zero;

    public static bool IsLoadResource = false;
    public static bool IsResourceDownloadSkip = false;
    public static bool IsSampleStoryTestMode = false;
    public static bool IsStartCurrentScene = false;
    public static bool IsTestDoubtsTracking = false;
    public static bool IsTestPlayTimeTracking = false;
    public static bool IsCompareStoryJSon = true;
    public static bool IsBGDownloadEveryTime = true;

    public static bool IsTutorialDebugLog = false;
    public static bool IsCheckEndingFlagDebugLog = false;
    public static bool IsShowBoxcolliderCntDebugLog = false;
    public static bool IsShowCameraworkDebugLog = false;
    public static bool IsShowComponentLifeCycleDebugLog = false;
    public static bool IsShowEventDebugLog = false;
    public static bool IsShowGMProcessDebugLog = false;
    public static bool IsShowNetworkBackDebugLog = false;
    public static bool IsShowNetworkDebugLog = false;
    public static bool IsShowSceneStackDebugLog = false;
    public static bool IsShowSoundDebugLog = false;
    public static bool IsShowStoryDataManagerDebugLog = false;
    public static bool IsShowStoryDebugLog = false;

    public static csGameManager GM()
    {
        return csGameManager.getInstance;
    }

    public static GameObject MAINROOT()
    {
        // Searches the scene by the MainRoot tag on each call and gives null when no object
        // carries it.
        return GameObject.FindGameObjectWithTag("MainRoot");
    }

    public static string getDevice()
    {
        // iPhone maps to "I", Android to "A", and every other platform, the editor included, to
        // "P".
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer: return "I";
            case RuntimePlatform.Android: return "A";
            default: return "P";
        }
    }

    public static string GetTempFolderPath()
    {
        // The path is only built here; the folder itself is not created.
        return Path.Combine(Application.temporaryCachePath, "temp");
    }
}
