using UnityEngine;

// The Adjust (install tracking) SDK wrapper: on a PC it only logs.
public class csAdjustManager : SingletonMonoBehaviour<csAdjustManager>
{
    public enum EventTapName
    {
        yes,
    }

    public void addEventAtDisplayName(string name, string action)
    {
        Debug.Log("Adjust display " + name + " " + action);
    }

    public void addEventAtButtonTap(string name, EventTapName tap, string action)
    {
        Debug.Log("Adjust tap " + name + " " + tap + " " + action);
    }
}
