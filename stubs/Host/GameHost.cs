// Stands in for the Unity player: sets up the data folder, the Resources folder and the network map, builds the boot
// scene, runs frames and carries out the commands (wait, show, tap, click, input, pause, resume [S], quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class GameHost
{
    public const string ServerHost = "api.example";
    // The push server's host (csGameManager.sendPushAddUser); the server stand-in answers it too.
    public const string PushHost = "push.example";
    // The image host of the test item (csTestDownloadImageItem); the server stand-in answers it too.
    public const string ImageHost = "x-native.storyapp.example";

    public bool Quit { get; private set; }
    // The game server stand-in (null with --offline).
    public GameServer Server { get; private set; }

    public GameHost(string dataFolder, bool offline)
    {
        Player.Reset();
        Application.DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "game-" + Path.GetRandomFileName());
        Directory.CreateDirectory(Application.DataFolder);
        Application.QuitRequested = false;
        Resources.Root = Path.Combine(RepositoryRoot(), "src", "Assets", "Resources");
        WWW.HostMap.Clear();
        if (!offline)
        {
            Server = new GameServer(Application.DataFolder, Path.Combine(RepositoryRoot(), "stubs", "Server", "data"));
            WWW.HostMap[ServerHost] = WWW.HostMap[PushHost] = WWW.HostMap[ImageHost] = "127.0.0.1:" + Server.Port;
        }
        Scenes.Register();
    }

    // The folder that holds Game.sln (the Host runs from its build folder or from the tests').
    public static string RepositoryRoot()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return d.FullName;
        return Directory.GetCurrentDirectory();
    }

    // Builds the boot scene; with a scene name, loads that scene instead of the Opening once the GameManager exists.
    public void Boot(string scene)
    {
        Scenes.StartScene = scene;
        Player.LoadLevel("01_Lannelia");
        if (scene == null) return;
        Player.Frame();
        csGameManager gm = csGameManager.getInstance;
        foreach (csGameManager.SceneState state in Enum.GetValues(typeof(csGameManager.SceneState)))
        {
            if (gm.sceneName(state) != scene) continue;
            gm.MoveSceneNoStack(state, new csSceneSwapData());
            return;
        }
        Console.Error.WriteLine("no scene named " + scene);
    }

    public void Stop()
    {
        Player.Reset();
        if (Server != null) Server.Dispose();
    }

    public string Run(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        string result;
        try
        {
            switch (parts[0])
            {
                case "wait": Player.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); result = ""; break;
                case "show": result = Show(); break;
                case "tap": result = Tap(arg); break;
                case "click": result = Click(arg); break;
                case "input": result = Input(arg); break;
                case "pause": Player.Pause(true); result = ""; break;
                case "resume": Resume(arg); result = ""; break;
                case "quit": Quit = true; result = ""; break;
                default: result = "unknown command: " + parts[0] + " (wait S, show, tap Type.Method [args], click Name, input Name text, pause, resume [S], quit)\n"; break;
            }
        }
        catch (Exception e)
        {
            result = "error: " + (e is TargetInvocationException ? e.InnerException : e).Message + "\n";
        }
        if (Application.QuitRequested && !Quit)
        {
            Quit = true;
            result += "the game quit\n";
        }
        return result;
    }

    // What the screen shows: the scene, every active label with text (but those of a panel faded out), the buttons that
    // take a touch, the open pages and popups, the page dots, the page of the web view when it is shown.
    public string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("scene: ").Append(Application.loadedLevelName).Append('\n');
        foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
        {
            UIPanel panel = label.GetComponentInParent<UIPanel>();
            if (label.text.Length > 0 && (panel == null || panel.alpha > 0)) sb.Append("label ").Append(PathOf(label.transform)).Append(": ").Append(label.text.Replace("\n", "\\n")).Append('\n');
        }
        foreach (UIButton button in Object.FindObjectsOfType<UIButton>())
            sb.Append("button ").Append(PathOf(button.transform)).Append('\n');
        foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
            if (mb is csPopup || mb is csPopupComponentBase) sb.Append("popup ").Append(mb.GetType().Name).Append(' ').Append(PathOf(mb.transform)).Append('\n');
            else if (mb is csFullSCComponentBase) sb.Append("page ").Append(mb.GetType().Name).Append(' ').Append(PathOf(mb.transform)).Append('\n');
        foreach (Transform t in Object.FindObjectsOfType<Transform>().Where(t => t.name == "TouchEffect(Clone)"))
            sb.Append("effect ").Append(PathOf(t)).Append(" at ").Append(t.localPosition.x).Append(',').Append(t.localPosition.y).Append('\n');
        foreach (Transform t in Object.FindObjectsOfType<Transform>().Where(t => t.name == "dot(Clone)"))
            sb.Append("dot ").Append(PathOf(t)).Append(" scale ").Append(t.localScale.x).Append('\n');
        if (WebMediator.isShowWebview())
            sb.Append("webview ").Append(typeof(WebMediator).GetField("lastRequestedUrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(WebMediator.instance)).Append('\n');
        return sb.ToString();
    }

    private static string PathOf(Transform t)
    {
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
        return path;
    }

    // Calls the handler that a prefab's button is wired to, on the newest active component of that type ("" is an empty
    // argument, null a null one, e.g. no callback).
    private string Tap(string arg)
    {
        string[] words = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int dot = words.Length > 0 ? words[0].LastIndexOf('.') : -1;
        if (dot <= 0) return "usage: tap Type.Method [args]\n";
        Type type = FindType(words[0].Substring(0, dot));
        string name = words[0].Substring(dot + 1);
        string[] args = words.Skip(1).Select(a => a == "\"\"" ? "" : a == "null" ? null : a).ToArray();
        if (type == null) return "no type " + words[0].Substring(0, dot) + "\n";
        // An OnGUI button: its text is the arguments, pressed when OnGUI runs.
        if (name == "OnGUI" && args.Length > 0) { GUI.Pressed = string.Join(" ", args); args = new string[0]; }
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
        if (method == null) return "no method " + words[0] + " taking " + args.Length + " arguments\n";
        object target = null;
        if (!method.IsStatic)
        {
            target = Object.FindObjectsOfType(type).OrderByDescending(o => o.GetInstanceID()).FirstOrDefault();
            if (target == null) return "no active " + type.Name + "\n";
        }
        ParameterInfo[] ps = method.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
            values[i] = ps[i].ParameterType.IsEnum ? Enum.Parse(ps[i].ParameterType, args[i])
                : Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
        method.Invoke(target, values);
        return "";
    }

    private static Type FindType(string name)
    {
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type t = a.GetType(name);
            if (t != null) return t;
        }
        return null;
    }

    // A touch on the named object (the newest, or the N-th of that name as `show` lists them with "Name N"): NGUI sends it
    // OnClick; the touch goes down and up at its position in the next two frames.
    private string Click(string arg)
    {
        int space = arg.LastIndexOf(' '), n = 0;
        bool nth = space > 0 && int.TryParse(arg.Substring(space + 1), out n);
        string name = nth ? arg.Substring(0, space) : arg;
        List<GameObject> named = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToList();
        GameObject go = nth ? named.ElementAtOrDefault(n - 1) : named.LastOrDefault();
        if (go == null) return "no active object " + name + "\n";
        UnityEngine.Input.TouchesAt[Time.frameCount + 1] = new Touch { position = go.transform.position, phase = TouchPhase.Began };
        UnityEngine.Input.TouchesAt[Time.frameCount + 2] = new Touch { position = go.transform.position, phase = TouchPhase.Ended };
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return "";
    }

    // Back from the background after S seconds (none: at once): the game measures the gap from the time it kept at the
    // pause (DateTime.UtcNow), which therefore goes S seconds back.
    private static void Resume(string arg)
    {
        if (arg.Length > 0)
        {
            FieldInfo paused = typeof(csGameManager).GetField("_fApplicationOnPauseTime", BindingFlags.Instance | BindingFlags.NonPublic);
            paused.SetValue(csGameManager.getInstance, (double)paused.GetValue(csGameManager.getInstance) - double.Parse(arg, CultureInfo.InvariantCulture));
        }
        Player.Pause(false);
    }

    private string Input(string arg)
    {
        string[] parts = arg.Split(new[] { ' ' }, 2);
        GameObject go = Object.FindObjectsOfType<UIInput>().Select(i => i.gameObject).LastOrDefault(g => g.name == parts[0]);
        if (go == null) return "no active input " + parts[0] + "\n";
        go.GetComponent<UIInput>().value = parts.Length > 1 ? parts[1] : "";
        return "";
    }
}
