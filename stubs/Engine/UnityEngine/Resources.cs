// Stand-in for UnityEngine.Resources: text assets are read from the game's src/Assets/Resources/<path>.<xml|txt|bytes|json>;
// a prefab path gives a prefab built by Player.LoadPrefab; any other art is a blank placeholder named after its path.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // The game's Resources folder; the Host and the tests set it.
        public static string Root = "src/Assets/Resources";

        private static readonly string[] TextExtensions = { ".xml", ".txt", ".bytes", ".json" };

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (type == null || type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in TextExtensions)
                {
                    string file = Path.Combine(Root, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
                if (type == typeof(TextAsset)) return null;
            }
            if ((type == null || type == typeof(GameObject) || type == typeof(Object)) && Player.HasPrefab(path)) return Player.LoadPrefab(path);
            if (type != null && typeof(Component).IsAssignableFrom(type)) return Player.HasPrefab(path) ? Player.LoadPrefab(path).GetComponent(type) : null;
            if (type == null || type == typeof(Object) || type == typeof(Texture)) type = typeof(Texture2D);
            if (type == typeof(GameObject)) return null;
            Object art = (Object)Activator.CreateInstance(type, true);
            art.name = Path.GetFileName(path);
            return art;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }
}
