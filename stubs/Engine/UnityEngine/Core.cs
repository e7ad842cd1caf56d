// Stand-in for UnityEngine's static services: Time (game time of the Player's frames), Debug (to standard error),
// Application (a PC player; scenes through Player), Screen, Input, SystemInfo, Handheld, attributes and enums.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt;
            time += dt;
        }

        internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; Input.TouchesAt.Clear(); }
    }

    public static class Debug
    {
        // Where the logs go (the Host: standard error).
        public static TextWriter Output = Console.Error;
        public static void Log(object message) { Write("Log", message); }
        public static void Log(object message, Object context) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        public static void LogException(Exception e) { Write("Exception", e); }
        private static void Write(string kind, object message)
        {
            if (Output != null) Output.WriteLine("[" + kind + "] " + message);
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Always WindowsPlayer here, so code that branches on Android or IPhonePlayer takes its
        /// other path; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static string loadedLevelName { get { return Player.LoadedLevelName; } }
        public static string version { get { return "1.0.0"; } }
        /// <summary>
        /// Always reachable over a local network, unlike Unity, which reports NotReachable when
        /// offline.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        // The folder of this player's data (PlayerPrefs, documents, cache); the Host sets it (--data).
        public static string DataFolder = Path.Combine(Path.GetTempPath(), "game-data");
        public static string persistentDataPath { get { return Folder("Documents"); } }
        public static string temporaryCachePath { get { return Folder("Cache"); } }
        private static string Folder(string name)
        {
            string p = Path.Combine(DataFolder, name);
            Directory.CreateDirectory(p);
            return p;
        }

        // Quit and OpenURL are recorded for the Host (a phone would leave the app).
        public static bool QuitRequested { get; set; }
        public static string LastOpenedURL { get; set; }
        public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) { LastOpenedURL = url; Debug.Log("Application.OpenURL " + url); }

        public static void LoadLevel(string name) { Player.RequestLevel(name, 0); }
        public static AsyncOperation LoadLevelAsync(string name) { return Player.RequestLevel(name, 1); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 640 x 1136 whatever the window, where Unity reports the current screen or window
        /// size.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string graphicsDeviceName { get { return "Stand-in graphics"; } }
        public static string processorType { get { return "Stand-in processor"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static string operatingSystem { get { return "PC"; } }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
    }
}
