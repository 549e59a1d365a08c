// Engine stand-in (Unity): PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // One key holds one value of one kind, as in Unity.
        class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedPath;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        // Loaded on first use, and again when the data folder has changed.
        static Store Current
        {
            get
            {
                string path = FilePath;
                if (store == null || path != loadedPath)
                {
                    store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : null;
                    store = store ?? new Store();
                    loadedPath = path;
                }
                return store;
            }
        }

        public static void SetInt(string key, int value)
        {
            Store s = Current;
            Remove(s, key);
            s.Ints[key] = value;
            // Each set writes the whole file at once, whereas Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Current.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Store s = Current;
            Remove(s, key);
            s.Floats[key] = value;
            Save();
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Current.Floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Store s = Current;
            Remove(s, key);
            s.Strings[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Current.Strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        static void Remove(Store s, string key)
        {
            s.Ints.Remove(key);
            s.Floats.Remove(key);
            s.Strings.Remove(key);
        }

        public static void Save()
        {
            Store s = Current;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedPath)));
            File.WriteAllText(loadedPath, JsonConvert.SerializeObject(s, Formatting.Indented));
        }

        // Forgets the loaded values; the next use reads the file again.
        internal static void ResetForHost()
        {
            store = null;
            loadedPath = null;
        }
    }
}
