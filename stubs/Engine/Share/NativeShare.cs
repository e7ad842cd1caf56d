// Stand-in for the phone's share plug-in (the system's share sheet posting a text to the app the player picks): nothing is
// posted anywhere; it logs the text and answers that the player shared it on Twitter.
using System;
using UnityEngine;

public static class NativeShare
{
    public static void Share(string text, Action<string> shared, Action cancelled)
    {
        Debug.Log("NativeShare.Share " + text);
        shared("Twitter");
    }
}
