/*
 * Loads assets by path from packaged bundles, Unity Resources or both, and coordinates those loads
 * for the whole scene. Awake registers the first instance as the static singleton, and Initialize
 * then fetches the manifest, whose handlers fire once it arrives. CreateAsset caches Asset objects
 * by path and calls Load, which picks a synchronous path or a coroutine from storageOrder. That
 * path maps the asset to a package through Resolve and gets a shared Request through
 * CreateRequest. A waiting request is only enabled while the running-task count, kept by
 * AddRunningTask and RemoveRunningTask, is below one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ME.Assets
{
    public class RequestActivity : MonoBehaviour, IMemoryApartment
    {
        public const EPlatform platform = EPlatform.Android;

        /// <summary>
        /// Raised from AddRunningTask and RemoveRunningTask with the request as sender. A throwing
        /// listener is logged in debug builds and does not undo the count change.
        /// </summary>
        public event EventHandler RunningAdded;
        public event EventHandler RunningRemoved;
        /// <summary>
        /// Count of requests currently running. Schedule only enables a waiting request while this
        /// is below one.
        /// </summary>
        private int _runningTask;

        /// <summary>
        /// Live package requests keyed by package path, so repeated CreateRequest calls for one
        /// package share a single Request.
        /// </summary>
        private Dictionary<string, Request> _packageMap = new Dictionary<string, Request>();
        /// <summary>
        /// The same requests in creation order. Schedule walks this list from the front, so older
        /// waiting requests start first.
        /// </summary>
        private LinkedList<Request> _packageList = new LinkedList<Request>();
        /// <summary>
        /// Assets that hold one extra reference from CreateAsset with hasPhantom set. The list is
        /// created lazily and set back to null by OnMemorySuppress.
        /// </summary>
        private LinkedList<Asset> _phantomList; 
        /// <summary>
        /// Asset cache keyed by the path given to CreateAsset. Entries leave it only through
        /// RemoveCachedAsset.
        /// </summary>
        private Dictionary<string, Asset> _database = new Dictionary<string, Asset>();

        private static List<EventHandler> _manifestHandler = new List<EventHandler>();
        /// <summary>
        /// Late subscribers are served at once. If the manifest is already loaded, the handler runs
        /// immediately and is not stored. Otherwise it is queued once, ignoring duplicates, until
        /// OnManifestDataLoaded drains the queue.
        /// </summary>
        public static event EventHandler ManifestLoaded {
            add
            {
                if (_manifestData != null)
                {
                    value(_manifestData, EventArgs.Empty);
                }
                else if (!_manifestHandler.Contains(value))
                {
                    _manifestHandler.Add(value);
                }
            }
            remove { _manifestHandler.Remove(value); }
        }

        /// <summary>
        /// Static, so it outlives the component. Once it is set, later ManifestLoaded subscribers
        /// are invoked immediately.
        /// </summary>
        private static Dynamic.ManifestData _manifestData;

        public static Dynamic.ManifestData manifestData
        {
            get { return _manifestData; }
        }

        public int phantomCount
        {
            get { return _phantomList != null ? _phantomList.Count : 0; }
        }

        private static RequestActivity _g;
        private static string _fileSystemPrefix;
        private static string _streamingPrefix;

        public bool useAssetDatabase;

        /// <summary>
        /// Load uses this together with Asset.isSynchronized: when either is true LoadSync runs,
        /// otherwise LoadAsync.
        /// </summary>
        public bool preferSynchronized = true;
        /// <summary>
        /// Decides whether LoadSync and LoadAsync try bundles, Resources or both, and in which
        /// order.
        /// </summary>
        public EStorageOrder storageOrder;

        public ThreadPriority threadPriority = ThreadPriority.Normal;
        public string signature = "none";
        public string cacheServerUrl = "http://cdn.example/";
        public string editorUrl = "../Build/";
        public string fileSystemUrl = "../Build/";
        public string localUrl = string.Empty;

        [NonSerialized]
        public int manifestVersion;

        private Dynamic.Downloader _dl;
        public ERequestMode requestMode;
        public Dynamic.Downloader downloader
        {
            get{ return _dl; }
        }

        /// <summary>
        /// Singleton setup. A second instance destroys only its own component and leaves the first
        /// one as _g, so the static entry points keep going to the first instance.
        /// </summary>
        private void Awake()
        {
            if (_g != null)
            {
                Destroy(this);
                return;
            }

            _g = this;
            Application.backgroundLoadingPriority = threadPriority;
            _fileSystemPrefix = string.Format("file://{0}/", Application.dataPath);
            // Android keeps streaming assets inside the APK, where they are reached through a
            // jar:file URL that ends in "!/assets/".
            _streamingPrefix = "jar:file://" + Application.dataPath + "!/assets/";
            
            GameMonitor.AddMemoryApartment(this);
        }

        /// <summary>
        /// Closes the downloader. _g is cleared only when this is the registered instance, so
        /// destroying a rejected duplicate leaves the singleton in place. The static manifest data
        /// stays set.
        /// </summary>
        private void OnDestroy()
        {
            GameMonitor.RemoveMemoryApartment(this);
            if (_dl != null)
            {
                _dl.Close();
                _dl = null;
            }
            if (_g == this) _g = null;
        }

        /// <summary>
        /// The drain type is not consulted. Every cached asset releases its pool, then each phantom
        /// asset loses the extra reference CreateAsset gave it.
        /// </summary>
        public void OnMemorySuppress(EMemoryDrainType type)
        {
            foreach (var pair in _database)
            {
                var phantom = pair.Value;
                if (phantom != null)
                {
                    phantom.ReleasePool();
                }
            }
            
            if (_phantomList != null)
            {
                int c = _phantomList.Count;
                if (c > 0)
                {
                    // The list is copied, cleared and set to null before any RemoveReference call.
                    // A RemoveCachedAsset triggered during the loop therefore finds no list to
                    // change while it is being walked.
                    var array = new Asset[c];
                    _phantomList.CopyTo(array, 0);
                    _phantomList.Clear();
                    _phantomList = null;

                    for (int i = 0; i < c; i++)
                    {
                        var phantom = array[i];
                        phantom.RemoveReference();
                    }
                }
                else _phantomList = null;
            }
        }

        /// <summary>
        /// Does nothing when no instance has woken yet.
        /// </summary>
        public static void Initialize(string version)
        {
            if (_g != null) _g._Initialize(version);
        }

        private void _Initialize(string version)
        {
            // The version is appended in place: "base/" with version "12" becomes "base/12/".
            // Calling this again appends a second segment.
            cacheServerUrl = cacheServerUrl + version + "/";

            if (requestMode == ERequestMode.Downloader)
            {
                if (_dl == null)
                {
                    // The downloader base is cacheServerUrl plus the platform and "/bundle/". The
                    // downloader is built only once.
                    var url = string.Format("{0}{1}/{2}", cacheServerUrl, platform, "bundle/");
                    PackageConfig.PackageCachePath = string.Format("{0}/{1}", Consts.GetDataPath(), "bundle/");
                    if (Debug.isDebugBuild) Debug.Log("PackageCache: " + PackageConfig.PackageCachePath);

                    _dl = new Dynamic.Downloader(url);
                }
            }
            else if (requestMode == ERequestMode.Null)
            {
                // Null mode skips fetching. An empty manifest is installed and waiting handlers
                // are notified at once.
                _manifestData = new Dynamic.ManifestData();
                OnManifestDataLoaded();
            }

            // No manifest exists yet to describe the manifest itself, so it is fetched as a
            // package described by a hand-built PackageInfo. This Request is enabled directly and
            // is never added to _packageMap or _packageList.
            if (_manifestData == null)
            {
                var request = this.gameObject.AddComponent<Request>();
                Dynamic.PackageInfo info = new Dynamic.PackageInfo() {
                    version = -1, signature = "_万能_", size = 0, path = "manifest", format = EFileFormat.Encrypted, assets = new Dynamic.AssetInfo[] {
                        new Dynamic.AssetInfo("manifest"),
                    }
                };
                info.Create();

                request.Init(this, "manifest", info);
                request.Loaded += OnManifestRequestLoaded;
                request.enabled = true;
            }
        }

        /// <summary>
        /// Starts the first request in _packageList that is ready and not yet enabled, and only
        /// when no task is running. At most one request is enabled per call.
        /// </summary>
        private void Schedule()
        {
            if (_runningTask < 1)
            {
                var node = _packageList.First;
                while (node != null)
                {
                    var request = node.Value;
                    if (!request.enabled && request.state == ERequestState.Ready)
                    {
                        request.enabled = true;
                        break;
                    }

                    node = node.Next;
                }
            }
        }

        /// <summary>
        /// A complete request returns true untouched. Otherwise enabled is set to whether no task
        /// is running, so while a task runs the request stays disabled until Schedule() starts it
        /// later.
        /// </summary>
        private bool Schedule(Request bundle)
        {
            if (bundle.state == ERequestState.Complete) return true;
            var result = _runningTask < 1;
            bundle.enabled = result;
            return result;
        }
		
        public static Asset CreateAsset<T>(string path) where T : UnityEngine.Object
        {
            return CreateAsset<T>(path, 1000, false);
        }

        public static Asset CreateAsset<T>(string path, int priority) where T : UnityEngine.Object
        {
            return CreateAsset<T>(path, priority, false);
        }

        /// <summary>
        /// A cached path returns the existing Asset with one more reference and skips Load, so
        /// priority and hasPhantom only matter on first creation. Without an instance the asset is
        /// neither cached nor tracked.
        /// </summary>
        public static Asset CreateAsset<T>(string path, int priority, bool hasPhantom) where T : UnityEngine.Object
        {
            if (string.IsNullOrEmpty(path)) return null;

            Asset asset = null;
            if (_g != null)
            {
                var dict = _g._database;
                if (dict.TryGetValue(path, out asset))
                {
                    asset.AddReference();
                    return asset;
                }

                asset = dict[path] = new Asset(path, typeof(T), priority);
                // The phantom list holds its own reference. This keeps the asset alive after
                // callers release theirs, until OnMemorySuppress drops it.
                if (hasPhantom)
                {
                    if(_g._phantomList == null) _g._phantomList = new LinkedList<Asset>();
                    asset.AddReference();
                    _g._phantomList.AddLast(asset);
                }
            }
            else
            {
                asset = new Asset(path, typeof(T), priority);
            }
            asset.Load();
            return asset;
        }

        private UnityEngine.Object LoadFromAssetDatabase(Asset asset)
        {
            return null;
        }

        /// <summary>
        /// The cache entry is removed only when it is this exact instance. A different Asset under
        /// the same url is logged and left in place. The asset is removed from the phantom list
        /// either way.
        /// </summary>
        public static void RemoveCachedAsset(Asset cobj)
        {
            if (_g == null) return;
            Asset asset = null;
            var dict = _g._database;
            if (dict.TryGetValue(cobj.url, out asset))
            {
                if (asset == cobj)
                {
                    dict.Remove(cobj.url);
                }
                else
                {
                    Debug.LogError("缓存不一致" + cobj.url);
                }
            }
            var list = _g._phantomList;
            if(list != null) list.Remove(cobj); 
        }

        public string MakeUrl(string path, int version, string extension)
        {
            switch (requestMode)
            {
                case ERequestMode.FileSystem:
                    return string.Format("{0}{1}{2}/{3}{4}{5}", _fileSystemPrefix, fileSystemUrl, RequestActivity.platform, "bundle/", path, extension);
                case ERequestMode.Editor:
                    return string.Format("{0}{1}{2}/{3}{4}{5}", _fileSystemPrefix, editorUrl, RequestActivity.platform, "bundle/", path, extension);
                case ERequestMode.StreamingAssets:
                    return string.Format("{0}{1}{2}{3}", _streamingPrefix, "bundle/", path, extension);
                case ERequestMode.Local:
                    return string.Format("{0}{1}/{2}{3}{4}?v={5}&s={6}", localUrl, RequestActivity.platform, "bundle/", path, extension, version, signature);
                case ERequestMode.Remote:
                case ERequestMode.Downloader:
                    return string.Format("{0}{1}/{2}{3}{4}?v={5}&s={6}", cacheServerUrl, RequestActivity.platform, "bundle/", path, extension, version, signature);
            }
            throw new NotSupportedException("未知模式 " + requestMode);
        }

        /// <summary>
        /// The result is a jar path under the APK's assets. It is only valid after Awake has set
        /// the prefix.
        /// </summary>
        public static string GetStreamingAssetsPath(string path)
        {
            return string.Format("{0}{1}", _streamingPrefix, path);
        }

        /// <summary>
        /// A failed or null request still notifies the handlers. They then receive a null manifest
        /// as sender, and the queue is emptied.
        /// </summary>
        private void OnManifestRequestLoaded(Request request)
        {
            var success = request != null && request.state == ERequestState.Complete;
            if (success)
            {
                _manifestData = request.LoadEx<Dynamic.ManifestData>("manifest");
            }
            OnManifestDataLoaded();
        }

        private void OnManifestDataLoaded()
        {
            // Handlers are copied and the queue is cleared before any is invoked. Each queued
            // handler runs once, and a handler that subscribes or unsubscribes during the call
            // does not alter the loop.
            int c = _manifestHandler.Count;
            var array = new EventHandler[c];
            _manifestHandler.CopyTo(array);
            _manifestHandler.Clear();
            for (int i = 0; i < c; i++)
            {
                array[i](_manifestData, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Does nothing before the manifest is loaded. The package name from the manifest is
        /// dropped and only the info is passed on.
        /// </summary>
        public static void ForEach(Action<Dynamic.PackageInfo> callback)
        {
            if (_manifestData == null) return;
            _manifestData.ForEach((name,info)=> {
                callback(info);
            });
        }

		 /// <summary>
		 /// Returns null when the manifest is not loaded or has no package for path. The new
		 /// Request is a component on this GameObject, is registered in both collections, and
		 /// unregisters itself through Disposed.
		 /// </summary>
		 private Request NewRequest(string path)
        {
            if (_manifestData == null)
            {
                Debug.LogWarning("找不到清单数据, 无法创建正确的 Request: " + path);
                return null;
            }

            var info = _manifestData.GetPackageInfo(path);
            if (info == null) return null;

            var request = this.gameObject.AddComponent<Request>();
            request.Init(this, path, info);
            _packageMap[path] = request;
            _packageList.AddLast(request);

            request.Disposed += request_Disposed;
            return request;
        }

        private void request_Disposed(Request bundle)
        {
            bundle.Disposed -= request_Disposed;
            DeleteRequest(bundle);
        }

        /// <summary>
        /// The count is incremented before the event is raised, so listeners see the new value.
        /// Listener exceptions are swallowed and logged only in debug builds.
        /// </summary>
        public void AddRunningTask(Request bundle)
        {
            this._runningTask++;
            try
            {
                if (RunningAdded != null) RunningAdded(bundle, EventArgs.Empty);
            }
            catch (Exception e)
            {
                if (Debug.isDebugBuild) Debug.LogError(e);
            }
        }

        /// <summary>
        /// Decrements the count and schedules the next waiting request before RunningRemoved is
        /// raised.
        /// </summary>
        public void RemoveRunningTask(Request bundle)
        {
            this._runningTask--;
            this.Schedule();

            try
            {
                if (RunningRemoved != null) RunningRemoved(bundle, EventArgs.Empty);
            }
            catch (Exception e)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogError(bundle != null ? bundle.url : "bundle is null");
                    Debug.LogError(e);
                }
            }
        }

        /// <summary>
        /// Called from request_Disposed after that handler is detached.
        /// </summary>
        private void DeleteRequest(Request request)
        {
            this._packageMap.Remove(request.path);
            this._packageList.Remove(request);
        }

        private Request GetRequest(string path)
        {
            Request request;
            return _packageMap.TryGetValue(path, out request) ? request : null;
        }

        /// <summary>
        /// An existing request gets one more reference, and a missing one comes from NewRequest.
        /// Either is then passed to Schedule, which may leave it disabled until the running task
        /// finishes. Returns null without an instance or a matching package.
        /// </summary>
        public static Request CreateRequest(string path)
        {
            if (_g == null) return null;
            var request = _g.GetRequest(path);
            if (request != null)
            {
                request.AddReference();
            }
            else
            {
                request = _g.NewRequest(path);
            }

            if (request != null)
            {
                _g.Schedule(request);
            }
            return request;
        }

        /// <summary>
        /// Returns whether a load was started or finished, not whether an object was found. Without
        /// an instance the asset loads straight from Resources, and true is returned even when
        /// Resources.Load finds nothing.
        /// </summary>
        public static bool Load(Asset asset)
        {
            if (asset == null) return false;
            if (_g != null)
            {
                if (_g.useAssetDatabase)
                {
                    var obj = _g.LoadFromAssetDatabase(asset);
                    if (obj != null)
                    {
                        asset.OnLoaded(obj);
                        return true;
                    }
                }

                return asset.isSynchronized || _g.preferSynchronized ? _g.LoadSync(asset) : _g.LoadAsync(asset);
            }
            asset.OnLoaded(Resources.Load(asset.url, asset.type));
            return true;
        }

        /// <summary>
        /// An exact manifest match wins. Otherwise the path is split at each '/' from the left,
        /// trying shorter package names first. For "a/b/c" it tries package "a" with asset "b/c",
        /// then "a/b" with asset "c". Both outs are null on failure.
        /// </summary>
        public bool Resolve(string path, out Dynamic.PackageInfo packageInfo, out Dynamic.AssetInfo assetInfo)
        {
            if (_manifestData != null)
            {
                if (_manifestData.Resolve(path, out packageInfo, out assetInfo))
                    return true;

                int index = 0;
                while (true)
                {
                    var split = path.IndexOf('/', index);
                    if (split < 0) break;

                    index = split + 1;
                    var packageName = path.Substring(0, split);
                    var assetName = path.Substring(index);

                    var tempPackageInfo = _manifestData.GetPackageInfo(packageName);
                    if (tempPackageInfo != null)
                    {
                        var tempAssetInfo = tempPackageInfo.GetAssetInfo(assetName);
                        if (tempAssetInfo != null)
                        {
                            packageInfo = tempPackageInfo;
                            assetInfo = tempAssetInfo;
                            return true;
                        }
                    }

                    if (index <= 0) break;
                }
            }

            packageInfo = null;
            assetInfo = null;
            return false;
        }

        /// <summary>
        /// Request uses bundles only. RequestAndResources falls back to Resources.Load when no
        /// package resolves, and ResourcesAndRequest tries Resources first. A hit in Resources
        /// completes the asset at once through OnLoaded.
        /// </summary>
        private bool LoadSync(Asset asset)
        {
            switch (storageOrder)
            {
                case EStorageOrder.Request:
                {
                    Dynamic.PackageInfo packageInfo; 
                    Dynamic.AssetInfo assetInfo;
                    if (this.Resolve(asset.url, out packageInfo, out assetInfo))
                    {
                        var request = CreateRequest(packageInfo.path);
                        if (request != null)
                        {
                            asset._SetRequest(request, assetInfo);
                            // Drops the reference CreateRequest obtained for this call, once the
                            // asset is attached to the request.
                            request.RemoveReference();
                            return true;
                        }
                    }
                }
                    return false;
                case EStorageOrder.RequestAndResources:
                {
                    Dynamic.PackageInfo packageInfo; 
                    Dynamic.AssetInfo assetInfo;
                    if (this.Resolve(asset.url, out packageInfo, out assetInfo))
                    {
                        var request = CreateRequest(packageInfo.path);
                        if (request != null)
                        {
                            asset._SetRequest(request, assetInfo);
                            request.RemoveReference();
                            return true;
                        }
                    }
                }
                        // Reached only when the bundle lookup above fails.
                        var resourceObj = Resources.Load(asset.url, asset.type);
                        if (resourceObj != null)
                        {
                            asset.OnLoaded(resourceObj);
                            return true;
                        }
                        return false;
                case EStorageOrder.ResourcesAndRequest:
                {
                    var obj = Resources.Load(asset.url, asset.type);
                    if (obj != null)
                    {
                        asset.OnLoaded(obj);
                        return true;
                    }

                    Dynamic.PackageInfo packageInfo; 
                    Dynamic.AssetInfo assetInfo;
                    if (this.Resolve(asset.url, out packageInfo, out assetInfo))
                    {
                        var request = CreateRequest(packageInfo.path);
                        if (request != null)
                        {
                            asset._SetRequest(request, assetInfo);
                            request.RemoveReference();
                            return true;
                        }
                    }
                }
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Bundle handling matches LoadSync, but Resources loading runs in a coroutine. Both
        /// Resources cases therefore return true at once and report failure later through
        /// OnLoaded(null).
        /// </summary>
        private bool LoadAsync(Asset asset)
        {
            switch (storageOrder)
            {
                case EStorageOrder.Request:
                {
                    Dynamic.PackageInfo packageInfo; 
                    Dynamic.AssetInfo assetInfo;
                    if (this.Resolve(asset.url, out packageInfo, out assetInfo))
                    {
                        var request = CreateRequest(packageInfo.path);
                        if (request != null)
                        {
                            asset._SetRequest(request, assetInfo);
                            request.RemoveReference();
                            return true;
                        }
                    }
                }
                    return false;
                case EStorageOrder.RequestAndResources:
                {
                    Dynamic.PackageInfo packageInfo; 
                    Dynamic.AssetInfo assetInfo;
                    if (this.Resolve(asset.url, out packageInfo, out assetInfo))
                    {
                        var request = CreateRequest(packageInfo.path);
                        if (request != null)
                        {
                            asset._SetRequest(request, assetInfo);
                            request.RemoveReference();
                            return true;
                        }
                    }
                }
                        StartCoroutine(_ResourcesLoadAsync(asset, false));
                        return true;
                case EStorageOrder.ResourcesAndRequest:
                        StartCoroutine(_ResourcesLoadAsync(asset, true));
                        return true;
            }
            return false;
        }

        private IEnumerator _ResourcesLoadAsync(Asset asset, bool tryRequest)
        {
            // Waits two frames before calling Resources.LoadAsync.
            yield return null;
            yield return null;
            var req = Resources.LoadAsync(asset.url, asset.type);
            if (req == null)
            {
                asset.OnLoaded(null);
                yield break;
            }
            UnityEngine.Object obj = null;
            if (req != null)
            {
                // Copies the asset priority to the request, then polls once per frame and forwards
                // progress changes. A released asset ends the coroutine without OnLoaded.
                req.priority = asset.priority;
                while (!req.isDone)
                {
                    if (asset.state == EAssetState.Released)
                    {
                        yield break;
                    }
                    if (asset.progress != req.progress)
                    {
                        asset.OnProgressChanged(req.progress);
                    }
                    yield return 1;
                }
                yield return req;
                obj = req.asset;
            }
            // With tryRequest set, an object missing from Resources falls back to the package
            // lookup. If that also fails, the asset completes with null.
            if (obj == null && tryRequest)
            {
                Dynamic.PackageInfo packageInfo; 
                Dynamic.AssetInfo assetInfo;
                if (this.Resolve(asset.url, out packageInfo, out assetInfo))
                {
                    var request = CreateRequest(packageInfo.path);
                    if (request != null)
                    {
                        asset._SetRequest(request, assetInfo);
                        request.RemoveReference();
                        yield break;
                    }
                }
                asset.OnLoaded(null);
            }
            else
            {
                asset.OnLoaded(obj);
            }
        }
    }
}
