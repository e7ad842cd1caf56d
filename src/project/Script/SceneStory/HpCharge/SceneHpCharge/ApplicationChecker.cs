using UnityEngine;

// Looks for and starts the other apps of the series: none is installed on a PC.
public static class ApplicationChecker
{
    public static bool IsItInstalled(C.PROJECT project)
    {
        return false;
    }

    public static void LaunchProcess(string url)
    {
        Debug.Log("ApplicationChecker.LaunchProcess " + url);
    }
}
