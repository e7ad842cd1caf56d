using UnityEngine;

// The in-app web view: pages open in the native web view through WebMediator, which tells the GameManager's
// WebviewEvent when it is closed.
public class csWebView : MonoBehaviour
{
    // Opens the terms of use page (its URL is the KeyItems entry "url_terms").
    public static void ShowTerms()
    {
        WebMediator.Install("GameManager", "WebviewEvent");
        WebMediator.LoadUrl(C.GM().StrMgr.KeyItems.getString("url_terms"));
        WebMediator.Show();
    }
}
