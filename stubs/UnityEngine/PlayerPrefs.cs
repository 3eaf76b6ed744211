// Stand-in for UnityEngine's PlayerPrefs (see README): string values by key, kept in the JSON file
// playerprefs.json in the folder named by the environment variable PLAYERPREFS_DIR (default: a "PlayerPrefs" folder
// in the user's local application data folder). The file is read at the first use; Save writes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Strings;

        static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlayerPrefs");
                return Path.Combine(dir, "playerprefs.json");
            }
        }

        static void Load()
        {
            if (s_Strings != null) return;
            s_Strings = new Dictionary<string, string>();
            string path = FilePath;
            if (!File.Exists(path)) return;
            using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
                foreach (var p in doc.RootElement.GetProperty("strings").EnumerateObject()) s_Strings[p.Name] = p.Value.GetString();
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            Load();
            return s_Strings.TryGetValue(key, out var v) ? v : defaultValue;
        }
        public static void SetString(string key, string value)
        {
            Load();
            s_Strings[key] = value ?? "";
        }

        /// <summary>Writes every value to the file.</summary>
        public static void Save()
        {
            Load();
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var data = new Dictionary<string, object> { ["strings"] = s_Strings };
            File.WriteAllText(path, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }

        internal static void SaveIfLoaded() { if (s_Strings != null) Save(); }

        // forgets the values read (Host.Reset): the next use reads the file again
        internal static void ResetCache() { s_Strings = null; }
    }
}
