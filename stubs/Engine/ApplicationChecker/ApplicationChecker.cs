// Stand-in for the phone's check of the series' other installed apps: none is installed; starting one logs its URL.
using UnityEngine;

public static class ApplicationChecker
{
    public static bool IsItInstalled(System.Enum project)
    {
        return false;
    }

    public static void LaunchProcess(string url)
    {
        Debug.Log("ApplicationChecker.LaunchProcess " + url);
    }
}
