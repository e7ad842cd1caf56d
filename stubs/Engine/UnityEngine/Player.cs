// Stand-in for the Unity player's runtime: the scene's objects, the life cycle (Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnDestroy, called by reflection as Unity does), frames of 1/30 s of game time, coroutines, Invoke,
// SendMessage, Destroy at the end of the frame, scene loading through the Host's scene table, prefab copies and wiring.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public const float FrameTime = 1f / 30f;

        // Set by the Host: builds the named scene's objects (false when the scene table has no such scene).
        public static Func<string, bool> SceneBuilder;
        // Set by the Host: a prefab path that breaks the naming rule -> the component its root carries (null: an empty object).
        public static readonly Dictionary<string, Type> PrefabTable = new Dictionary<string, Type>();
        // Set by the Host: a prefab path -> what its prefab holds beyond the root component (children, references).
        public static readonly Dictionary<string, Action<GameObject>> PrefabBuilders = new Dictionary<string, Action<GameObject>>();
        // Set by the Host: what every prefab's root holds beside its component (e.g. a popup's panel).
        public static Action<GameObject> PrefabRootBuilder;
        // Serialized fields ("Type.field") a prefab leaves empty: references to a scene's objects, set by the code.
        public static readonly HashSet<string> Unwired = new HashSet<string>();
        // Set by the Host: "ComponentType.field" -> length of that serialized array in the prefab.
        public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>();
        // Every exception a script threw during a frame (Unity logs them and goes on).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static bool BuildingAsset;
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _startQueue = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<Component> _pendingAwake = new List<Component>();
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static int _suspend;
        private static string _pendingLevel;
        private static AsyncOperation _pendingLevelOp;
        private static int _pendingLevelFrame;

        internal sealed class InvokeEntry
        {
            public readonly string method;
            public float time;
            public readonly float repeat;
            public InvokeEntry(string method, float time, float repeat) { this.method = method; this.time = time; this.repeat = repeat; }
        }

        // ---- objects ----
        internal static void Register(GameObject go) { if (!go.isAsset) _objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return _objects.Where(g => !g.destroyed).ToList(); }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.isAsset) return;
            _behaviours.Add(mb);
            if (_suspend > 0) { _pendingAwake.Add(c); return; }
            Activate(mb);
        }

        private static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Call(mb, "OnEnable");
                QueueStart(mb);
            }
        }

        private static void QueueStart(MonoBehaviour mb)
        {
            if (mb.started || mb.startQueued) return;
            mb.startQueued = true;
            _startQueue.Add(mb);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset || _suspend > 0) return;
            foreach (Component c in go.components.ToList())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (nowActive) Activate(mb);
                else
                {
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.gameObject == null || mb.gameObject.isAsset || _suspend > 0 || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { Activate(mb); return; }
            if (mb.enabled) { Call(mb, "OnEnable"); QueueStart(mb); }
            else Call(mb, "OnDisable");
        }

        // Builds objects with the life cycle held back, then wakes them all (as a scene load or Instantiate does).
        public static void Build(Action build)
        {
            _suspend++;
            try { build(); }
            finally { _suspend--; }
            if (_suspend > 0) return;
            List<Component> pending = _pendingAwake.ToList();
            _pendingAwake.Clear();
            foreach (Component c in pending)
                if (c is MonoBehaviour) Activate((MonoBehaviour)c);
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object obj, float time) { _destroyQueue.Add(new KeyValuePair<Object, float>(obj, time)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                _objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
            if (comp != null) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); return; }
            obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                if (mb.awoken) Call(mb, "OnDestroy");
                mb.StopAllCoroutines();
                mb.invokes.Clear();
                _behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- copies of prefabs and objects ----
        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                // Any other Object, such as a ScriptableObject, gets a shallow MemberwiseClone
                // here. The clone shares every array, list and object its fields hold with the
                // original, while Unity's Instantiate copies the serialized data.
                MethodInfo copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
                Object o = (Object)copy.Invoke(original, null);
                o.destroyed = false;
                return o;
            }
            GameObject source = go ?? comp.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
            GameObject result = null;
            bool wasAsset = BuildingAsset;
            BuildingAsset = false;
            try
            {
                Build(() =>
                {
                    result = CopyHierarchy(source, null, map);
                    result.name = source.name + "(Clone)";
                    foreach (KeyValuePair<Object, Object> kv in map.ToList())
                        if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
                });
            }
            finally { BuildingAsset = wasAsset; }
            return go != null ? (Object)result : (Object)map[comp];
        }

        private sealed class RefEq : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return o.GetInstanceID(); }
        }

        private static GameObject CopyHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.tag = src.tag;
            dst.layer = src.layer;
            if (!src.activeSelf) dst.SetActive(false);
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parent != null) dst.transform.SetParent(parent, false);
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = dst;
                dst.components.Add(n);
                if (c is Behaviour && !((Behaviour)c).enabled) ((Behaviour)n).enabled = false;
                ComponentAdded(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children) CopyHierarchy(child.gameObject, dst.transform, map);
            return dst;
        }

        private static readonly HashSet<Type> _coreTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform)
        };

        // The fields Unity would serialize: public or [SerializeField], not [NonSerialized], no delegates.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && !_coreTypes.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
            }
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array a = v as Array;
            if (a != null)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            IList list = v as IList;
            if (list != null && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) n.Add(CopyValue(e, map));
                return n;
            }
            // Any other value, including an instance of a [Serializable] class, goes into the copy
            // by reference, so the clone and the original share it; Unity gives the clone its own
            // copy of such a value.
            return v;
        }

        // Gives null serialized references what a prefab would hold: a component of that type on the object or a parent,
        // else a new child named after the field carrying it (an empty child for a GameObject field).
        public static void Wire(GameObject root) { Wire(root, 0); }

        private static void Wire(GameObject root, int depth)
        {
            if (depth > 6) return;
            foreach (Transform child in root.transform.children.ToList()) Wire(child.gameObject, depth);
            foreach (Component c in root.components.ToList())
            {
                if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(Player).Assembly) continue;
                foreach (FieldInfo f in SerializedFields(c.GetType()))
                {
                    if (f.IsDefined(typeof(HideInInspector), true) || Unwired.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray && (typeof(Component).IsAssignableFrom(ft.GetElementType()) || ft.GetElementType() == typeof(GameObject)))
                    {
                        if (f.GetValue(c) as Array != null && ((Array)f.GetValue(c)).Length > 0) continue;
                        int len;
                        ArrayLengths.TryGetValue(c.GetType().Name + "." + f.Name, out len);
                        Array arr = Array.CreateInstance(ft.GetElementType(), len);
                        for (int i = 0; i < len; i++) arr.SetValue(NewChild(root, f.Name + i, ft.GetElementType(), depth), i);
                        f.SetValue(c, arr);
                        continue;
                    }
                    if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                    if (ft.IsAbstract || (f.GetValue(c) as Object) != null) continue;
                    if (ft != typeof(GameObject))
                    {
                        Component found = null;
                        for (Transform t = c.transform; t != null && found == null; t = t.parent) found = t.gameObject.GetComponent(ft);
                        if (found != null) { f.SetValue(c, found); continue; }
                    }
                    f.SetValue(c, NewChild(root, f.Name, ft, depth));
                }
            }
        }

        private static object NewChild(GameObject parent, string name, Type type, int depth)
        {
            GameObject child = new GameObject(name.TrimStart('_'));
            child.layer = parent.layer;
            child.transform.SetParent(parent.transform, false);
            if (type == typeof(GameObject)) return child;
            Component comp = type == typeof(Transform) ? child.transform : child.AddComponent(type);
            Wire(child, depth + 1);
            return comp;
        }

        // A prefab asset: its root carries the component the Host's table names, else cs<last path segment> if the game has it.
        internal static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            if (_prefabs.TryGetValue(path, out prefab)) return prefab;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            Type type;
            if (!PrefabTable.TryGetValue(path, out type)) type = FindType("cs" + last);
            bool was = BuildingAsset;
            BuildingAsset = true;
            try
            {
                prefab = new GameObject(last);
                if (type != null) prefab.AddComponent(type);
                if (PrefabRootBuilder != null) PrefabRootBuilder(prefab);
                Action<GameObject> build;
                if (PrefabBuilders.TryGetValue(path, out build)) build(prefab);
                Wire(prefab);
            }
            finally { BuildingAsset = was; }
            _prefabs[path] = prefab;
            return prefab;
        }

        internal static bool HasPrefab(string path)
        {
            string last = path.Substring(path.LastIndexOf('/') + 1);
            return PrefabTable.ContainsKey(path) || PrefabBuilders.ContainsKey(path) || FindType("cs" + last) != null || path.StartsWith("Prefabs/") || path.Contains("/Prefabs/");
        }

        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        public static Type FindType(string name)
        {
            Type t;
            if (_types.TryGetValue(name, out t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(name);
                if (t != null && typeof(Component).IsAssignableFrom(t)) break;
                t = null;
            }
            _types[name] = t;
            return t;
        }

        // ---- messages ----
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        private static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            string key = type.FullName + ":" + name + ":" + withArg;
            MethodInfo m;
            if (_methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n == 0 || (withArg && n == 1)) { if (m == null || n == (withArg ? 1 : 0)) m = mi; }
                }
            }
            _methods[key] = m;
            return m;
        }

        // Calls a method by name as Unity's messages do; an IEnumerator it returns runs as a coroutine.
        internal static object CallMethod(MonoBehaviour mb, string name, object arg, bool returnRoutine)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, true);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : new object[0];
            object result;
            try { result = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
            if (!returnRoutine && result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, name);
            return result;
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            if (FindMethod(mb.GetType(), name, false) != null) CallMethod(mb, name, null, false);
        }

        internal static bool Send(GameObject go, string name, object arg)
        {
            bool any = false;
            foreach (Component c in go.components.ToList())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || FindMethod(mb.GetType(), name, true) == null) continue;
                any = true;
                CallMethod(mb, name, arg, false);
            }
            return any;
        }

        public static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine(mb, routine, name);
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                c.done = true;
                return c;
            }
            mb.coroutines.Add(c);
            StepCoroutine(c, true, false);
            return c;
        }

        private static void StepCoroutine(Coroutine c, bool first, bool endOfFrame)
        {
            try { c.Step(first, endOfFrame); }
            catch (Exception e) { c.Stop(); LogException(e); }
        }

        // ---- frames ----
        public static void Frame()
        {
            Time.Advance(FrameTime);
            while (_startQueue.Count > 0)
            {
                List<MonoBehaviour> starts = _startQueue.ToList();
                _startQueue.Clear();
                foreach (MonoBehaviour mb in starts)
                {
                    mb.startQueued = false;
                    if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            List<MonoBehaviour> live = _behaviours.Where(b => b.started).ToList();
            foreach (MonoBehaviour mb in live) if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update");
            // Only behaviours that have run Start are scanned here. An Invoke set in Awake on a
            // script that was disabled before its Start never fires, while Unity still calls
            // pending invokes on a disabled script whose object is active.
            foreach (MonoBehaviour mb in live)
            {
                foreach (InvokeEntry inv in mb.invokes.ToList())
                {
                    if (mb.destroyed || inv.time > Time.time || !mb.invokes.Contains(inv)) continue;
                    if (inv.repeat > 0) inv.time += inv.repeat; else mb.invokes.Remove(inv);
                    if (mb.gameObject.activeInHierarchy) CallMethod(mb, inv.method, null, false);
                }
            }
            foreach (MonoBehaviour mb in _behaviours.ToList())
                foreach (Coroutine c in mb.coroutines.ToList()) if (!c.WaitsForEndOfFrame) StepCoroutine(c, false, false);
            foreach (MonoBehaviour mb in live) if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            foreach (MonoBehaviour mb in _behaviours.ToList())
                foreach (Coroutine c in mb.coroutines.ToList()) if (c.WaitsForEndOfFrame) StepCoroutine(c, false, true);
            EndOfFrame();
        }

        private static void EndOfFrame()
        {
            List<KeyValuePair<Object, float>> due = _destroyQueue.Where(d => d.Value <= Time.time).ToList();
            _destroyQueue.RemoveAll(d => d.Value <= Time.time);
            foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
            if (_pendingLevel != null && Time.frameCount >= _pendingLevelFrame) LoadLevelNow();
        }

        // Runs frames for the given seconds of game time.
        public static void Wait(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / FrameTime - 0.0001f);
            for (int i = 0; i < frames; i++) Frame();
        }

        // ---- scenes ----
        public static string LoadedLevelName { get; private set; }

        internal static AsyncOperation RequestLevel(string name, int framesLater)
        {
            _pendingLevel = name;
            _pendingLevelFrame = Time.frameCount + framesLater;
            _pendingLevelOp = new AsyncOperation();
            return _pendingLevelOp;
        }

        private static void LoadLevelNow()
        {
            string name = _pendingLevel;
            AsyncOperation op = _pendingLevelOp;
            _pendingLevel = null;
            _pendingLevelOp = null;
            LoadLevel(name);
            op.progress = 1f;
            op.isDone = true;
            // What waits on the load goes on as soon as the scene is in, before the scene's objects Start (as in Unity).
            foreach (MonoBehaviour mb in _behaviours.ToList())
                foreach (Coroutine c in mb.coroutines.ToList()) if (c.WaitsFor(op)) StepCoroutine(c, false, false);
        }

        // Destroys every object not kept by DontDestroyOnLoad and builds the named scene from the Host's scene table.
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in _objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
            bool known = false;
            Build(() => { known = SceneBuilder != null && SceneBuilder(name); });
            if (!known) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            else LoadedLevelName = name;
        }

        public static void Pause(bool pause)
        {
            foreach (MonoBehaviour mb in _behaviours.ToList())
                if (!mb.destroyed && mb.isActiveAndEnabled) CallMethod(mb, "OnApplicationPause", pause, false);
        }

        // Clears everything: a fresh player (used between starts in one process).
        public static void Reset()
        {
            foreach (GameObject go in _objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            _objects.Clear();
            _behaviours.Clear();
            _startQueue.Clear();
            _destroyQueue.Clear();
            _pendingAwake.Clear();
            _prefabs.Clear();
            _pendingLevel = null;
            Exceptions.Clear();
            LoadedLevelName = null;
            Time.Reset();
        }
    }
}
