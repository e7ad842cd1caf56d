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
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset() { time = 0; deltaTime = 0; unscaledDeltaTime = 0; realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        // Where the logs go (the Host: standard error).
        public static TextWriter Output = Console.Error;
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Write("Log", message); }
        public static void Log(object message, Object context) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        public static void LogException(Exception e) { Write("Exception", e); }
        public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void Break() { }
        private static void Write(string kind, object message)
        {
            if (Output != null) Output.WriteLine("[" + kind + "] " + message);
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Japanese = 22, English = 10 }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static string loadedLevelName { get { return Player.LoadedLevelName; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0.0"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        // The folder of this player's data (PlayerPrefs, documents, cache); the Host sets it (--data).
        public static string DataFolder = Path.Combine(Path.GetTempPath(), "game-data");
        public static string persistentDataPath { get { return Folder("Documents"); } }
        public static string temporaryCachePath { get { return Folder("Cache"); } }
        public static string dataPath { get { return Folder("Data"); } }
        public static string streamingAssetsPath { get { return Folder("StreamingAssets"); } }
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
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
        public static float dpi { get { return 326f; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string deviceUniqueIdentifier { get { return "pc-device"; } }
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
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
        public RequireComponent(Type t, Type t2, Type t3) { m_Type0 = t; m_Type1 = t2; m_Type2 = t3; }
    }
}
