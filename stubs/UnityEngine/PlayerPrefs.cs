// Stand-in for Unity's UnityEngine.PlayerPrefs: int and string values by key, kept in memory and in
// "playerprefs.json" in PlayerPrefs.Folder (when set). Every Set writes the file, so values survive a restart.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps all values in one locked dictionary; setting Folder clears it and reloads the JSON
    /// file, skipping numbers outside the int range and values of other JSON kinds. Unlike Unity,
    /// which writes to disk on Save or on quit, this stub also rewrites the file on DeleteKey and
    /// DeleteAll, writing a temporary file and moving it over the old one.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly object Gate = new object();
        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        private static string folder;

        // Where playerprefs.json lives; setting it loads that file. Null keeps the values in memory only.
        public static string Folder
        {
            get { return folder; }
            set
            {
                lock (Gate)
                {
                    folder = value;
                    Values.Clear();
                    Load();
                }
            }
        }

        private static string FilePath
        {
            get { return folder == null ? null : Path.Combine(folder, "playerprefs.json"); }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (Gate)
            {
                return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
            }
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            lock (Gate)
            {
                return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            lock (Gate)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (Gate)
            {
                Values.Remove(key);
                Write();
            }
        }

        public static void DeleteAll()
        {
            lock (Gate)
            {
                Values.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (Gate)
            {
                Write();
            }
        }

        private static void Set(string key, object value)
        {
            lock (Gate)
            {
                Values[key] = value;
                Write();
            }
        }

        private static void Load()
        {
            string path = FilePath;
            if (path == null || !File.Exists(path))
            {
                return;
            }
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
            {
                if (p.Value.ValueKind == JsonValueKind.Number && p.Value.TryGetInt32(out int i))
                {
                    Values[p.Name] = i;
                }
                else if (p.Value.ValueKind == JsonValueKind.String)
                {
                    Values[p.Name] = p.Value.GetString();
                }
            }
        }

        private static void Write()
        {
            string path = FilePath;
            if (path == null)
            {
                return;
            }
            Directory.CreateDirectory(folder);
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(Values));
            File.Move(temp, path, true);
        }

        internal static void ResetCache()
        {
            lock (Gate)
            {
                Values.Clear();
                folder = null;
            }
        }
    }
}
