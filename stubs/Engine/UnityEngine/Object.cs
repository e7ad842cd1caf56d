// Stand-in for UnityEngine.Object: names, destruction (at the end of the frame), the "destroyed equals null" rule,
// Instantiate (a deep copy of a hierarchy) and the object searches. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId = 1;
        private readonly int _id = _nextId++;
        private string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value ?? ""; } }
        public int GetInstanceID() { return _id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
        public override int GetHashCode() { return _id; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Player.QueueDestroy(obj, Time.time + t);
        }
        // Keeps only a root object (as Unity: on a child it does nothing).
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null && go.transform.parent == null) go.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) { return Player.Clone(original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Player.Clone(original);
            Transform t = o is GameObject ? ((GameObject)o).transform : (o is Component ? ((Component)o).transform : null);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Player.Clone(original); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Player.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)) found.Add(c);
            }
            // As in Unity, the array is of the type asked for (callers cast it with "as T[]").
            if (!type.IsSubclassOf(typeof(Object))) return found.ToArray();
            Array typed = Array.CreateInstance(type, found.Count);
            Array.Copy(found.ToArray(), typed, found.Count);
            return (Object[])typed;
        }
    }

    // Any piece of art (texture, sound, material, animation data...) is a blank placeholder named after its path.
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { width = 2; height = 2; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Reads the size of a PNG or JPEG; the pixels themselves are never drawn.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 0x50)
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            for (int i = 2; i + 8 < data.Length; i++)
            {
                if (data[i] == 0xFF && (data[i + 1] == 0xC0 || data[i + 1] == 0xC2))
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
            }
            return data[0] == 0xFF && data[1] == 0xD8;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;
        public TextAsset(byte[] bytes) { _bytes = bytes ?? new byte[0]; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return _bytes; } }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Unlike Unity, which returns null for a shader it cannot find, this stub returns a new
        /// Shader named after any name it is given.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        /// <summary>
        /// In Unity, this property reads and writes the shader's "_Color" property. Here it is
        /// stored apart from the property values, so setting it does not make HasProperty("_Color")
        /// true.
        /// </summary>
        public Color color { get; set; }
        public void SetFloat(string property, float value) { _values[property] = value; }
        public void SetColor(string property, Color value) { _values[property] = value; }
        public void SetVector(string property, Vector4 value) { _values[property] = value; }
        /// <summary>
        /// Unlike Unity, where the answer depends on the properties the shader declares, this stub
        /// answers true only for a name already passed to SetFloat, SetColor or SetVector.
        /// </summary>
        public bool HasProperty(string property) { return _values.ContainsKey(property); }
    }
}
