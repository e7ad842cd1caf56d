// Stand-in for iTween (the tween library for Unity): each tween is an iTween component on its target that advances by
// Time.deltaTime in the Player's frames. ValueTo sends "onupdate" with the current value every frame; MoveTo, ScaleTo,
// RotateTo and ShakePosition move the transform; "oncomplete" is sent at the end of each pass; loop and pingPong repeat.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic
    }
    public enum LoopType { none, loop, pingPong }

    private string _type, _name;
    private Hashtable _args;
    private float _time, _delay, _clock;
    private EaseType _ease;
    private LoopType _loop;
    private bool _begun, _reverse;
    private Vector3 _from, _to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // An odd trailing argument is dropped silently here, whereas iTween logs an error and
        // returns null when given an odd number of arguments.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake"); }

    public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.Kill(); }
    public static void StopByName(GameObject target, string name) { foreach (iTween t in target.GetComponents<iTween>()) if (t._name == name) t.Kill(); }

    private static void Launch(GameObject target, Hashtable args, string type)
    {
        Hashtable h = new Hashtable();
        foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLower()] = e.Value;
        if (type != "value") foreach (iTween t in target.GetComponents<iTween>()) if (t._type == type) t.Kill();   // a newer tween of a kind replaces the older
        iTween tw = target.AddComponent<iTween>();
        tw._type = type;
        tw._args = h;
        tw._name = h["name"] as string;
        // A "speed" argument is not read here; iTween derives the duration from speed and distance
        // when it is given, but here such a tween takes the default one second.
        tw._time = h.ContainsKey("time") ? Convert.ToSingle(h["time"]) : 1f;
        tw._delay = h.ContainsKey("delay") ? Convert.ToSingle(h["delay"]) : 0f;
        tw._ease = h.ContainsKey("easetype") ? (EaseType)Enum.Parse(typeof(EaseType), h["easetype"].ToString()) : EaseType.easeOutExpo;
        tw._loop = h.ContainsKey("looptype") ? (LoopType)Enum.Parse(typeof(LoopType), h["looptype"].ToString()) : LoopType.none;
        tw._clock = -tw._delay;
    }

    private void Kill()
    {
        enabled = false;
        Destroy(this);
    }

    void Update()
    {
        // Scaled Time.deltaTime is always used here; the "ignoretimescale" argument that iTween
        // honours is not read.
        _clock += Time.deltaTime;
        if (_clock < 0f) return;
        if (!_begun) Begin();
        float p = _time > 0f ? Mathf.Min(_clock / _time, 1f) : 1f;
        Apply(Ease(_ease, _reverse ? 1f - p : p), p >= 1f);
        if (p < 1f || !enabled) return;
        if (_loop == LoopType.none) Kill();
        else
        {
            if (_loop == LoopType.pingPong) _reverse = !_reverse;
            _clock = -_delay;
        }
        CallBack("oncomplete", _args["oncompleteparams"]);
    }

    // The start and end values, taken when the tween first starts (after its delay).
    private void Begin()
    {
        _begun = true;
        bool local = _args["islocal"] is bool && (bool)_args["islocal"];
        switch (_type)
        {
            case "value": _from = new Vector3(Convert.ToSingle(_args["from"]), 0, 0); _to = new Vector3(Convert.ToSingle(_args["to"]), 0, 0); return;
            case "move": _from = local ? transform.localPosition : transform.position; _to = Target("position", _from); return;
            case "scale": _from = transform.localScale; _to = Target("scale", _from); return;
            case "rotate": _from = local ? transform.localEulerAngles : transform.eulerAngles; _to = Target("rotation", _from); return;
            case "shake": _from = local ? transform.localPosition : transform.position; _to = Target("amount", Vector3.zero); return;
        }
    }

    private Vector3 Target(string key, Vector3 v)
    {
        // A Transform passed as position, rotation or scale, which iTween accepts, is not read
        // here, so the start value is kept unless x, y or z are given.
        if (_args[key] is Vector3) return (Vector3)_args[key];
        if (_args.ContainsKey("x")) v.x = Convert.ToSingle(_args["x"]);
        if (_args.ContainsKey("y")) v.y = Convert.ToSingle(_args["y"]);
        if (_args.ContainsKey("z")) v.z = Convert.ToSingle(_args["z"]);
        return v;
    }

    private void Apply(float e, bool end)
    {
        Vector3 v = _from + (_to - _from) * e;
        bool local = _args["islocal"] is bool && (bool)_args["islocal"];
        switch (_type)
        {
            case "value": CallBack("onupdate", v.x); return;
            case "scale": transform.localScale = v; break;
            case "rotate": if (local) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
            case "move":
            case "shake":
                if (_type == "shake")   // a random offset within the amount, fading out; back to the start at the end
                {
                    float f = end ? 0f : 1f - _clock / _time;
                    v = _from + new Vector3(UnityEngine.Random.Range(-_to.x, _to.x), UnityEngine.Random.Range(-_to.y, _to.y), UnityEngine.Random.Range(-_to.z, _to.z)) * f;
                }
                if (local) transform.localPosition = v; else transform.position = v;
                break;
        }
        CallBack("onupdate", _args["onupdateparams"]);
    }

    private void CallBack(string key, object arg)
    {
        if (_args[key] == null) return;
        GameObject to = _args.ContainsKey(key + "target") ? (GameObject)_args[key + "target"] : gameObject;
        if (to != null) to.SendMessage(_args[key].ToString(), arg, SendMessageOptions.DontRequireReceiver);
    }

    // Standard easing curves: each family's ease-in curve, mirrored for ease-out and joined for ease-in-out.
    private static float Ease(EaseType type, float t)
    {
        string n = type.ToString();
        if (type == EaseType.linear) return t;
        string family = n.Substring(n.StartsWith("easeInOut") ? 9 : n.StartsWith("easeIn") ? 6 : 7);
        if (n.StartsWith("easeInOut")) return t < 0.5f ? EaseIn(family, 2f * t) / 2f : 1f - EaseIn(family, 2f - 2f * t) / 2f;
        return n.StartsWith("easeIn") ? EaseIn(family, t) : 1f - EaseIn(family, 1f - t);
    }

    private static float EaseIn(string family, float t)
    {
        switch (family)
        {
            case "Quad": return t * t;
            case "Cubic": return t * t * t;
            case "Quart": return t * t * t * t;
            case "Quint": return t * t * t * t * t;
            case "Sine": return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case "Expo": return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case "Circ": return 1f - Mathf.Sqrt(1f - t * t);
            case "Back": return t * t * (2.70158f * t - 1.70158f);
            case "Elastic": return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
            case "Bounce":
                float u = 1f - t;   // ease-in bounce is the mirror of the bouncing ease-out
                if (u < 1f / 2.75f) return 1f - 7.5625f * u * u;
                if (u < 2f / 2.75f) { u -= 1.5f / 2.75f; return 1f - (7.5625f * u * u + 0.75f); }
                if (u < 2.5f / 2.75f) { u -= 2.25f / 2.75f; return 1f - (7.5625f * u * u + 0.9375f); }
                u -= 2.625f / 2.75f; return 1f - (7.5625f * u * u + 0.984375f);
        }
        return t;
    }
}
