// Stand-in for UnityEngine.PlayerPrefs: a JSON file "PlayerPrefs.json" in the player's data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;
        private static string _loadedFrom;

        private static string FilePath { get { Directory.CreateDirectory(Application.DataFolder); return Path.Combine(Application.DataFolder, "PlayerPrefs.json"); } }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath)
                {
                    _loadedFrom = FilePath;
                    _values = File.Exists(_loadedFrom)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(_loadedFrom))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Each setter writes the whole file to disk at once in this stub, whereas Unity keeps
            // changes in memory and writes them on quitting or on an explicit Save.
            Save();
        }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            JsonElement v; int i;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out i) ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }
}
