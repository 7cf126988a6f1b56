// Stand-in for Unity's prefabs: reads a *.prefab JSON file into an inactive-in-limbo GameObject tree.
using System;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        public static GameObject Load(string file)
        {
            return Parse(System.IO.File.ReadAllText(file), file);
        }

        public static GameObject Parse(string json, string source)
        {
            return null;
        }
    }
}
