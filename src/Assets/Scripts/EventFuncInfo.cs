/*
 * Pairs a key with a target object and a message name, all set once in the constructor and
 * read-only from outside.
 */
using UnityEngine;

public class EventFuncInfo
{
    public string Key { get; private set; }
    public GameObject Target { get; private set; }
    public string MessageName { get; private set; }

    public EventFuncInfo(string key, GameObject target, string messageName)
    {
        this.Key = key;
        this.Target = target;
        this.MessageName = messageName;
    }
}
