// Stand-in for UnityEngine's built-in components (audio, camera, renderers, colliders, legacy Animation) and for
// Input, GUI and the Android bridge: they keep their state; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera") is GameObject g ? g.GetComponent<Camera>() : null; } }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material { get; set; }
        public Material[] materials { get { return material == null ? new Material[0] : new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size;
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float time;
        public float length = 1f;
        public bool enabled;
        public WrapMode wrapMode;
    }

    // Legacy Animation: named clips that "play" for their length in game time.
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        private string _playing;
        private float _until;
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!_states.TryGetValue(name, out s)) _states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public bool Play() { return Play(clip != null ? clip.name : ""); }
        public bool Play(string name)
        {
            AnimationState s = this[name];
            _playing = name;
            _until = Time.time + s.length / Math.Max(0.0001f, Math.Abs(s.speed));
            return true;
        }
        public bool isPlaying { get { return _playing != null && (Time.time < _until || this[_playing].wrapMode == WrapMode.Loop); } }
        public AnimationClip GetClip(string name) { return this[name] == null ? null : new AnimationClip { name = name, length = this[name].length }; }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public static class Profiler
    {
        public static uint usedHeapSize { get { return (uint)System.GC.GetTotalMemory(false); } }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get { return Quaternion.identity; } }
    }

    // No keys or mouse reach the game: the Host's commands call the handlers the buttons are wired to; its click is also a touch.
    public static class Input
    {
        private static readonly Gyroscope _gyro = new Gyroscope();
        public static bool multiTouchEnabled { get; set; }
        // The touches by the frame they happen in (the Host's click: down in the next frame, up in the one after).
        public static readonly Dictionary<int, Touch> TouchesAt = new Dictionary<int, Touch>();
        public static Touch[] touches { get { Touch t; return TouchesAt.TryGetValue(Time.frameCount, out t) ? new[] { t } : new Touch[0]; } }
        public static Gyroscope gyro { get { return _gyro; } }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    // Immediate-mode GUI (debug menus only): nothing is drawn; a button is pressed only by the Host (GUI.Pressed).
    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        // The text of the button the Host's next OnGUI call presses (once).
        public static string Pressed;
        public static bool Button(Rect position, string text) { if (text != Pressed) return false; Pressed = null; return true; }
        public static void Label(Rect position, string text) { }
    }

    // Android Java bridge: this is a PC player, so calls answer plain values.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        // A Java object field (e.g. the player's "currentActivity") is a plain object whose calls do nothing.
        public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
