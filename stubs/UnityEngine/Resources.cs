// Stand-in for UnityEngine's Resources and TextAsset (see README): Load(path) gives the prefab the host registered
// under that path (Host.CreatePrefab), else a text file Resources/<path>.<any extension> shipped beside the assemblies
// as a TextAsset, else null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, TextAsset> s_Texts = new Dictionary<string, TextAsset>();

        public static Object Load(string path)
        {
            if (path == null) return null;
            if (s_Prefabs.TryGetValue(path, out var prefab) && prefab) return prefab;
            if (s_Texts.TryGetValue(path, out var text)) return text;
            string file = FindFile(path);
            if (file == null) return null;
            return s_Texts[path] = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir) || name.Length == 0) return null;
            var files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            // Any extension but .meta is read as text here, first by exact name and then ignoring
            // case; Unity makes TextAssets only from the file types it imports as text.
            foreach (var comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
                foreach (var f in files)
                    if (string.Equals(Path.GetFileNameWithoutExtension(f), name, comparison) && !f.EndsWith(".meta", StringComparison.Ordinal))
                        return f;
            return null;
        }

        internal static void Reset()
        {
            s_Prefabs.Clear();
            s_Texts.Clear();
        }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        internal TextAsset(string name, string text) { m_Name = name; m_Text = text; }

        public string text { get { return m_Text; } }
        public override string ToString() { return m_Text; }
    }
}
