using UnityEngine;

// The in-app web view (native plug-in): on a PC nothing is shown.
public class csWebView : MonoBehaviour
{
    // Opens the terms of use page: the game has no URL for it here.
    public static void ShowTerms()
    {
        Debug.Log("csWebView.ShowTerms");
    }
}
