/*
 * A thin front for Unity's Debug.Log, plus a formatter that fills "@@" markers in order.
 */
using UnityEngine;

public static class MyDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    // each "@@" of the format takes the next argument
    public static void LogFotmat(string format, params object[] args)
    {
        string[] parts = format.Split(new string[] { "@@" }, System.StringSplitOptions.None);
        string text = parts[0];
        for (int i = 1; i < parts.Length; i++)
        {
            // Markers beyond the argument count stay as "@@" and extra arguments are dropped, so
            // ("a@@b@@", 1) gives "a1b@@".
            text += ((i - 1 < args.Length) ? args[i - 1] : "@@") + parts[i];
        }
        Debug.Log(text);
    }
}
