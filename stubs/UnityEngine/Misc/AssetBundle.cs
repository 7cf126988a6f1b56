// Stand-in for Unity's AssetBundle: a bundle is a zip archive of resource files (same rules as Resources:
// text files are TextAssets, *.prefab files prefabs, art a blank placeholder), loaded from memory or a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, byte[]> _entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Always null in this stub, unlike Unity, which gives the bundle's main asset.
        /// </summary>
        public Object mainAsset { get { return null; } }

        /// <summary>
        /// The bytes must be a zip archive here; a bundle built by Unity is not one, so it fails
        /// with the logged error and null.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null) return null;
            try
            {
                var bundle = new AssetBundle();
                using (var archive = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry e in archive.Entries)
                    {
                        if (e.FullName.EndsWith("/", StringComparison.Ordinal)) continue;
                        using (var s = e.Open())
                        using (var ms = new MemoryStream())
                        {
                            s.CopyTo(ms);
                            bundle._entries[e.FullName.Replace('\\', '/')] = ms.ToArray();
                        }
                    }
                }
                return bundle;
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
                return null;
            }
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(LoadFromMemory(binary));
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest(LoadFromFile(path)); }

        public bool Contains(string name) { return Find(name) != null; }

        public string[] GetAllAssetNames() { return new List<string>(_entries.Keys).ToArray(); }

        // An entry by its path or its file name, with or without extension.
        private string Find(string name)
        {
            if (name == null) return null;
            name = name.Replace('\\', '/');
            if (_entries.ContainsKey(name)) return name;
            foreach (string key in _entries.Keys)
            {
                string noExt = key.Contains(".") ? key.Substring(0, key.LastIndexOf('.')) : key;
                if (string.Equals(noExt, name, StringComparison.OrdinalIgnoreCase)) return key;
                string file = Path.GetFileName(key);
                string fileNoExt = Path.GetFileNameWithoutExtension(key);
                if (string.Equals(file, name, StringComparison.OrdinalIgnoreCase) || string.Equals(fileNoExt, name, StringComparison.OrdinalIgnoreCase))
                    return key;
            }
            return null;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public Object LoadAsset(string name, Type type)
        {
            string key = Find(name);
            if (key == null) return null;
            Object asset;
            if (key.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase) && type.IsAssignableFrom(typeof(GameObject)))
                asset = PrefabLoader.Parse(System.Text.Encoding.UTF8.GetString(_entries[key]), key);
            else if (type == typeof(Object) || type == typeof(TextAsset))
                asset = new TextAsset(_entries[key]);
            else
                asset = Resources.Placeholder(type);
            if (asset != null) asset.name = Path.GetFileNameWithoutExtension(key);
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest(new[] { LoadAsset(name) }); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(new[] { LoadAsset(name, type) }); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

        public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }

        public Object[] LoadAllAssets(Type type)
        {
            var list = new List<Object>();
            foreach (string key in _entries.Keys)
            {
                Object o = LoadAsset(key, type);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            Object[] all = LoadAllAssets(typeof(T));
            var r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }

        public AssetBundleRequest LoadAllAssetsAsync() { return new AssetBundleRequest(LoadAllAssets()); }

        /// <summary>
        /// The argument is ignored, whereas Unity also destroys already loaded objects when it is
        /// true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            _entries.Clear();
            _destroyed = true;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        private readonly AssetBundle _bundle;

        internal AssetBundleCreateRequest(AssetBundle bundle) : base(true) { _bundle = bundle; }

        public AssetBundle assetBundle { get { return _bundle; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        private readonly Object[] _assets;

        internal AssetBundleRequest(Object[] assets) : base(true) { _assets = assets; }

        public Object asset { get { return _assets.Length > 0 ? _assets[0] : null; } }
        public Object[] allAssets { get { return _assets; } }
    }
}
