// Stand-in for UnityEngine's LayerMask (see README): a bit mask of layers; NameToLayer reads the project's layer
// names from ProjectSettings/Layers.txt beside the assemblies (line i names layer i; an empty line names none).
using System;
using System.IO;

namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;
        static string[] s_Names;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        /// <summary>The layer number of that name, or -1 for a name no layer has.</summary>
        public static int NameToLayer(string layerName)
        {
            if (s_Names == null)
            {
                string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
                s_Names = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            }
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < s_Names.Length && i < 32; i++)
                if (s_Names[i].Trim() == layerName) return i;
            return -1;
        }
    }
}
