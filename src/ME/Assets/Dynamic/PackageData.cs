/*
 * Holds the package manifest and the download state of each package. ManifestData keeps its
 * PackageInfo entries both in an insertion-ordered list and in a map keyed by path: the list
 * drives Resolve and ForEach, and the map drives GetPackageInfo. Each PackageInfo describes one
 * package file as the manifest lists it. On first query it compares that entry with a small
 * encrypted meta file next to the local copy, which records version, signature and bytes received.
 * A downloader calls Create, then AppendSize and Update, and the last two rewrite the meta file;
 * readers use state, progress and ReadAllBytes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using System.IO;

namespace ME.Assets.Dynamic
{
    [Serializable]
    public class ManifestData
    {
        /// <summary>
        /// _list and _map must hold the same entries; every add path writes both, and the XML
        /// setter rebuilds both together.
        /// </summary>
        List<PackageInfo> _list = new List<PackageInfo>();
        Dictionary<string, PackageInfo> _map = new Dictionary<string, PackageInfo>();

        public ManifestData()
        {
        }

        /// <summary>
        /// The getter returns null instead of an empty array when there are no entries. The setter
        /// replaces all current entries and uses Dictionary.Add, so two entries with the same path
        /// throw ArgumentException, unlike AddPackageInfo.
        /// </summary>
        [XmlArray("set"), XmlArrayItem("data")]
        public PackageInfo[] _infosXml
        {
            get
            {
                return _list.Count == 0 ? null : _list.ToArray();
            }
            set
            {
                _list.Clear();
                _map.Clear();
                _list.AddRange(value);
                foreach (var info in value)
                    _map.Add(info.path, info);
            }
        }

        public int count
        {
            get { return _list.Count; }
        }

        /// <summary>
        /// Searches packages in insertion order and returns the first whose prefixed asset names
        /// contain path, so when two packages hold the same full asset path, the earlier-added one
        /// wins. This scans every asset of each package checked; on a miss both outputs are null.
        /// </summary>
        public bool Resolve(string path, out PackageInfo packageInfo, out AssetInfo assetInfo)
        {
            for (int j = 0, count = _list.Count; j < count; ++j)
            {
                packageInfo = _list[j];
                assetInfo = packageInfo.GetAssetInfo(path);
                if (assetInfo != null)
                    return true;
            }
            packageInfo = null;
            assetInfo = null;
            return false;
        }

        /// <summary>
        /// Exact, ordinal lookup by package path through the map; returns null when the path is
        /// absent.
        /// </summary>
        public PackageInfo GetPackageInfo(string packagePath)
        {
            PackageInfo info;
            if (_map.TryGetValue(packagePath, out info))
                return info;
            return null;
        }

        /// <summary>
        /// Null is ignored, and a path already present is logged and skipped, so the first entry
        /// for a path is kept.
        /// </summary>
        public void AddPackageInfo(PackageInfo info)
        {
            if (info != null)
            {
                if (_map.ContainsKey(info.path)) {
                    Debug.LogError(string.Format("duplicated path key {0}", info.path));
                    return;
                }
                _map.Add(info.path, info);
                _list.Add(info);
            }
        }

        /// <summary>
        /// The count is taken once before the loop, so entries added by the callback are not
        /// visited.
        /// </summary>
        public void ForEach(Action<string, PackageInfo> callback)
        {
            for (int i = _list.Count, j=0; j < i; j++)
            {
                var info = _list[j];
                callback(info.path, info);
            }
        }

        public override string ToString()
        {
            return string.Format("Packages: {0}", count);
        }
    }

    /// <summary>
    /// One manifest entry: the XML attributes come from the manifest, while the private fields hold
    /// local download state that XmlSerializer does not write.
    /// </summary>
    [Serializable]
    public class PackageInfo
    {
        /// <summary>
        /// A manifest signature equal to this key matches any local signature in Synchronize and
        /// Update.
        /// </summary>
        public const string SkeletonKey = "_万能_";

        [XmlAttribute]
        public string path;
        [XmlAttribute]
        public EFileFormat format;
        [XmlAttribute]
        public int version;
        [XmlAttribute]
        public long size;
        [XmlAttribute]
        public string signature;
        [XmlAttribute]
        public bool isolated;

        /// <summary>
        /// Prepended to each asset name by ToFullPath before it is compared with a requested path.
        /// </summary>
        [XmlAttribute]
        public string prefix;// reserved: 允许打包文件差异化, 方便动态解析地址

        [XmlArray("assets"), XmlArrayItem("asset")]
        public AssetInfo[] assets;

        /// <summary>
        /// The deserialized meta record; it stays null until Synchronize reads one or Create builds
        /// one.
        /// </summary>
        LocalPackageInfo _local;
        string _localAbsPath;
        bool _isOpened = false;
        /// <summary>
        /// Unchecked makes the first GetAssetState call run Synchronize; after that only Create and
        /// Update change it.
        /// </summary>
        EPackageState _state = EPackageState.Unchecked;

        [XmlIgnore]
        public long localSize
        {
            get
            {
                return _local != null ? _local.size : 0;
            }
        }

        [XmlIgnore]
        public string localSignature
        {
            get
            {
                return _local != null ? _local.signature : string.Empty;
            }
        }

        /// <summary>
        /// Fraction of size received so far: a manifest size of 1000 with 250 bytes recorded
        /// locally gives 0.25. A zero-size package counts as complete, and one with no local record
        /// counts as 0.
        /// </summary>
        [XmlIgnore]
        public float progress
        {
            get
            {
                if (size == 0) return 1f;
                if (_local == null) return 0f;
                return size == 0 ? 1f : (float) _local.size / size;
            }
        }

        [XmlIgnore]
        public EPackageState state
        {
            get
            {
                return this.GetAssetState();
            }
        }

        /// <summary>
        /// True whenever the package is not marked open by Open, whatever its download state.
        /// </summary>
        public bool isDone
        {
            get{ return !_isOpened; }
        }

        /// <summary>
        /// Built once and cached: a cache path "cache/" and path "ui/main" give
        /// "cache/ui/main.pkg". PackageConfig.PackageCachePath must be set before the first access,
        /// because later changes are not seen.
        /// </summary>
        public string localPath
        {
            get
            {
                return _localAbsPath ?? (_localAbsPath = string.Format("{0}{1}{2}", PackageConfig.PackageCachePath,
                    path, PackageConfig.PackageExtension));
            }
        }

        public override string ToString()
        {
            return string.Format("[PackageInfo: localSize={0}, localSignature={1}, state={2}, localPath={3}]", localSize, localSignature, state, localPath);
        }

        /// <summary>
        /// Example: prefix "ui/" and asset name "icon" give "ui/icon"; with no prefix the name is
        /// used as is.
        /// </summary>
        public string ToFullPath(string asset_name)
        {
            return string.IsNullOrEmpty(prefix) ? asset_name : (prefix + asset_name);
        }

        /// <summary>
        /// Compares each prefixed asset name with assetPath by ordinal equality and returns the
        /// first match; returns null when assets is null or nothing matches.
        /// </summary>
        public AssetInfo GetAssetInfo(string assetPath)
        {
            if (assets != null)
            {
                for(int i=assets.Length, j=0; j<i; ++j)
                {
                    var asset = assets[j];
                    if (ToFullPath(asset.name) == assetPath)
                        return asset;
                }
            }
            return null;
        }

        public bool ContainsAsset(string assetPath)
        {
            if (assets != null)
            {
                for (int i = assets.Length, j = 0; j < i; ++j)
                {
                    var asset = assets[j];
                    if (ToFullPath(asset.name) == assetPath)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads _local directly, so Synchronize (through state) or Create must have run first.
        /// </summary>
        public long GetLocalSize()
        {
            return _local.size;
        }

        /// <summary>
        /// The lock is taken only while the state is Unchecked. A second thread that waited on it
        /// finds _local already set, so the meta file is read at most once, and later calls return
        /// the cached state.
        /// </summary>
        public EPackageState GetAssetState()
        {
            if (_state == EPackageState.Unchecked)
            {
                lock (this)
                {
                    Synchronize();
                }
            }
            return _state;
        }

        /// <summary>
        /// Compares the saved local meta with the manifest entry. The order is version, then
        /// signature, then size: a mismatch in any of the first three makes the package Legacy; a
        /// smaller size means Partial, an equal one Latest, or Invalid when no signature was recorded.
        /// </summary>
        void Synchronize()
        {
            // Only the first call does any work; once _local is set, nothing changes here.
            if (_local == null)
            {
                #region read downloaded __meta file
                // The meta file sits beside the package with DownloaderMetaExtension appended,
                // e.g. "cache/ui/main.pkg.meta".
                string localMetaPath = this.localPath + PackageConfig.DownloaderMetaExtension;
                {
                    try
                    {
                        // A missing file leaves _local null, and so does a read, decrypt or parse
                        // failure, which is logged; both cases fall through to Create below.
                        if (File.Exists(localMetaPath))
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(LocalPackageInfo));
                            byte[] binXml = File.ReadAllBytes(localMetaPath);
                            using (var reader = new StringReader(Crypto.DecryptToString(binXml)))
                            {
                                _local = (LocalPackageInfo)xmlSerializer.Deserialize(reader);
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        Debug.LogError("下载数据meta文件打开失败, 无法获取已知版本信息, 重新下载文件");
                        Debug.LogError(exp);
                    }
                }
                #endregion

                // With no usable record the package counts as a fresh download: Create resets the
                // record to this version with zero bytes and sets Partial.
                if (_local == null)
                {
                    Create();
                    return;
                }
                else
                {
                    if (_local.version != this.version)
                    {
                        _state = EPackageState.Legacy;
                        Debug.LogErrorFormat("VERSION NOT MATCH: {0} {1} VER:{2}/{3}", path, _state, _local.version, this.version);
                        return;
                    }
                    // An empty local signature, or a manifest signature equal to SkeletonKey,
                    // skips this comparison.
                    if (_local.signature != string.Empty && this.signature != PackageInfo.SkeletonKey && _local.signature != this.signature)
                    {
                        _state = EPackageState.Legacy;
                        Debug.LogErrorFormat("SIGNATURE NOT MATCH: {0} {1} SIG:{2}/{3}", path, _state, _local.signature, signature);
                        return;
                    }
                    if (_local.size > this.size)
                    {
                        _state = EPackageState.Legacy;
                        Debug.LogErrorFormat("SIZE TOO LARGE: {0} {1} SIZE:{2}/{3}", path, _state, _local.size, this.size);
                        return;
                    }
                    // Example: manifest size 1000 and local 400 give Partial; local 1000 goes on
                    // to the signature test below; local 1200 was already caught above as Legacy.
                    if (_local.size < this.size)
                    {
                        _state = EPackageState.Partial;
                        return;
                    }
                    // All bytes are present but no signature was recorded, so the download is
                    // complete yet unverified.
                    if (_local.signature == string.Empty)
                    {
                        _state = EPackageState.Invalid;
                        return;
                    }
                    _state = EPackageState.Latest;
                }
            }
            return;
        }

        /// <summary>
        /// Open and Close only log a call that does not match the current flag; they set the flag
        /// either way.
        /// </summary>
        public void Close()
        {
            if (!_isOpened)
                Debug.LogError("并没有标记为打开状态: " + this.path);
            _isOpened = false;
        }

        public void Open()
        {
            if (_isOpened)
                Debug.LogError("文件已经打开过: " + this.path);
            _isOpened = true;
        }

        /// <summary>
        /// Serializes _local to XML in memory, encrypts it with Crypto.Encrypt and overwrites the
        /// meta file, which Synchronize reads back through Crypto.DecryptToString. Errors are
        /// logged and swallowed, so the in-memory record can be ahead of the file.
        /// </summary>
        void _SaveLocal()
        {
            try
            {
                string localMetaPath = localPath + PackageConfig.DownloaderMetaExtension;
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(LocalPackageInfo));
                using (var stream = new MemoryStream(512))
                {
                    xmlSerializer.Serialize(stream, _local);
                    stream.Flush();
                    File.WriteAllBytes(localMetaPath, Crypto.Encrypt(stream.ToArray()));
                }
            }
            catch (Exception exp)
            {
                Debug.LogError(exp);
            }
        }

        /// <summary>
        /// Returns null when the file is absent or cannot be read; the exception is logged only in
        /// debug builds.
        /// </summary>
        public byte[] ReadAllBytes()
        {
            try
            {
                if (File.Exists(localPath))
                    return File.ReadAllBytes(localPath);
            }
            catch (Exception exp)
            {
                if (Debug.isDebugBuild)
                    Debug.LogError(exp);
            }
            return null;
        }

        /// <summary>
        /// Resets the record in memory to this version with no bytes and no signature, and marks
        /// the package Partial; nothing reaches disk until AppendSize or Update saves it.
        /// </summary>
        public void Create()
        {
            if (_local == null)
            {
                _local = new LocalPackageInfo();
            }
            _local.version = this.version;
            _local.signature = string.Empty;
            _local.size = 0;
            _state = EPackageState.Partial;
        }

        /// <summary>
        /// A null or empty signature gives Invalid. One equal to the manifest signature, or any
        /// signature when the manifest uses SkeletonKey, gives Latest; any other gives Partial. The
        /// value is recorded and the meta file saved in every case, and _local must already exist.
        /// </summary>
        public void Update(string signature)
        {
            if (string.IsNullOrEmpty(signature))
            {
                _state = EPackageState.Invalid;
                _local.signature = string.Empty;
            }
            else
            {
                if (this.signature == PackageInfo.SkeletonKey || this.signature == signature)
                {
                    _state = EPackageState.Latest;
                    _local.signature = signature;
                }
                else
                {
                    _state = EPackageState.Partial;
                    _local.signature = signature;
                }
            }
            _SaveLocal();
        }

        /// <summary>
        /// Saves on every call, so the byte count is read back by Synchronize on the next run;
        /// requires _local from Create or Synchronize.
        /// </summary>
        public void AppendSize(long appendSize)
        {
            _local.size += appendSize;
            _SaveLocal();
        }
    }
}
