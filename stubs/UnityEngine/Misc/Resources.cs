// Stand-in for Unity's Resources: assets under a resources/ folder (env UNITY_RESOURCES, else the first resources/
// found walking up from the current directory and from the assembly's). Text files load as TextAsset, *.prefab
// files as GameObject prefabs (see PrefabLoader); art (Sprite, Texture2D, AudioClip, Material...) is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        private static string _root;

        // The resources folder, found once; tests may set it.
        public static string RootPath
        {
            get
            {
                if (_root != null) return _root;
                string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
                if (!string.IsNullOrEmpty(env)) return _root = env;
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                {
                    for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    {
                        string candidate = Path.Combine(dir.FullName, "resources");
                        if (Directory.Exists(candidate)) return _root = candidate;
                    }
                }
                return _root = Path.Combine(Directory.GetCurrentDirectory(), "resources");
            }
            set
            {
                _root = value;
                _cache.Clear();
            }
        }

        // The file for a resource path given without extension (the path itself when it has one);
        // names match without regard to case, as in Unity.
        internal static string FindFile(string path)
        {
            string[] parts = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            string dir = RootPath;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dir = FindEntry(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i], false);
                if (dir == null) return null;
            }
            if (!Directory.Exists(dir)) return null;
            string name = parts[parts.Length - 1];
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            return FindEntry(files, name, true) ?? FindEntry(files, name, false);
        }

        private static string FindEntry(string[] entries, string name, bool withoutExtension)
        {
            string found = null;
            foreach (string e in entries)
            {
                if (e.EndsWith(".meta", StringComparison.Ordinal)) continue;
                string n = withoutExtension ? Path.GetFileNameWithoutExtension(e) : Path.GetFileName(e);
                if (n == name) return e;
                if (found == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) found = e;
            }
            return found;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string key = path + "|" + systemTypeInstance.FullName;
            Object cached;
            if (_cache.TryGetValue(key, out cached) && cached != null) return cached;
            Object asset = LoadUncached(path, systemTypeInstance);
            if (asset != null) _cache[key] = asset;
            return asset;
        }

        private static Object LoadUncached(string path, Type type)
        {
            string file = FindFile(path);
            if (file == null)
            {
                // Missing art is a blank placeholder with the asset's name.
                if (!IsArt(type)) return null;
                Object art = Placeholder(type);
                if (art != null) art.name = Path.GetFileName(path);
                return art;
            }
            string assetName = Path.GetFileNameWithoutExtension(file);
            Object asset;
            if (file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase) && type.IsAssignableFrom(typeof(GameObject)))
                asset = PrefabLoader.Load(file);
            else if (type == typeof(Object) || type == typeof(TextAsset))
                asset = new TextAsset(File.ReadAllBytes(file));
            else
                asset = Placeholder(type);
            if (asset == null) return null;
            asset.name = assetName;
            return asset;
        }

        private static bool IsArt(Type type)
        {
            return typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && type != typeof(GameObject) && type != typeof(TextAsset)
                && !typeof(Component).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type);
        }

        // A blank stand-in for art the game only hands around.
        internal static Object Placeholder(Type type)
        {
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(4, 4);
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
            if (type == typeof(Material)) return new Material((Shader)null);
            if (type == typeof(Shader)) return new Shader();
            if (type == typeof(GameObject)) return null;
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
            return (Object)Activator.CreateInstance(type, true);
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            var result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var result = new List<Object>();
            string dir = Path.Combine(RootPath, path);
            if (Directory.Exists(dir))
            {
                foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    if (f.EndsWith(".meta", StringComparison.Ordinal)) continue;
                    string rel = Path.GetRelativePath(RootPath, f);
                    rel = Path.Combine(Path.GetDirectoryName(rel), Path.GetFileNameWithoutExtension(rel)).Replace('\\', '/');
                    Object o = Load(rel, systemTypeInstance);
                    if (o != null && systemTypeInstance.IsInstanceOfType(o)) result.Add(o);
                }
            }
            else
            {
                Object o = Load(path, systemTypeInstance);
                if (o != null) result.Add(o);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Each LoadAsync overload finishes loading here before it returns, unlike Unity, which
        /// loads in the background and completes the request later.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest(Load(path, typeof(T))); }

        /// <summary>
        /// This only drops the stub's cache entries that point at this object, so the next Load
        /// makes a new object; Unity frees the asset's memory instead.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(_cache))
                if (ReferenceEquals(pair.Value, assetToUnload)) _cache.Remove(pair.Key);
        }

        /// <summary>
        /// Nothing is unloaded here, not even the cache; Unity unloads assets that nothing
        /// references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }
    }
}
