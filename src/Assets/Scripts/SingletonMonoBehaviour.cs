/*
 * Gives a static instance of T: Awake registers the first instance to wake, and otherwise the
 * first access finds one with FindObjectOfType and caches it. Every accessor returns that same
 * cached object.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));
            }
            return _instance;
        }
    }

    public static T getInstance { get { return Instance; } }

    public static T ShareInstance()
    {
        return Instance;
    }

    public static U ShareInstance<U>() where U : MonoBehaviour
    {
        return Instance as U;
    }

    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }
    }
}
