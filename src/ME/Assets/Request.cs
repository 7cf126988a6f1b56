using ICSharpCode.SharpZipLib.Zip;
using ME.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ME.Assets
{
    using ME.Assets.Dynamic;

    /// <summary>
    /// 对 Unity::WWW 的维护与扩展
    /// 扩充了缓存支持
    /// 管理加载进来的 AssetBundle
    /// </summary>
    public class Request : MonoBehaviour, IMemoryApartment
    {
        public delegate void    DisposedHandler (Request request);
        public delegate void    ProgressChangedHandler(Request request, float progress);
        public delegate void    LoadedHandler(Request request);
        public event            DisposedHandler Disposed;
        /// <summary>
        /// Handlers added after the request has finished are not stored: they get one immediate
        /// call with 1 after Complete, or 0 after Fail or Dead. Adding the same handler twice while
        /// loading registers it only once.
        /// </summary>
        public event            ProgressChangedHandler ProgressChanged
        {
            add
            {
                if (_state == ERequestState.Complete)
                {
                    value(this, 1.0f);
                }
                else if (_state == ERequestState.Dead || _state == ERequestState.Fail)
                {
                    value(this, 0.0f);
                }
                else
                {
                    if (!_progressEvent.Contains(value))
                    {
                        _progressEvent.Add(value);
                    }
                }
            }
            remove
            {
                _progressEvent.Remove(value);
            }
        }

        /// <summary>
        /// In a finished state (Complete, Dead or Fail) the handler runs at once and is not kept.
        /// Otherwise it is stored once and later fired and cleared by OnDownloadFinishOnce.
        /// </summary>
        public event LoadedHandler Loaded
        {
            add
            {
                if (_state == ERequestState.Complete || _state == ERequestState.Dead || _state == ERequestState.Fail)
                {
                    value(this);
                    return;
                }

                if (!_finishOnceEvent.Contains(value))
                {
                    _finishOnceEvent.Add(value);
                }
            }
            remove
            {
                _finishOnceEvent.Remove(value);
            }
        }

        private RequestActivity             _activity;
        private List<ProgressChangedHandler> _progressEvent = new List<ProgressChangedHandler>();
        private List<LoadedHandler> _finishOnceEvent = new List<LoadedHandler>();

        /// <summary>
        /// For isolated packages the keys are asset names whose values _SetupAssetbundle fills; for
        /// the manifest package it holds one "manifest" entry with ManifestData.
        /// </summary>
        private Dictionary<string, object>  _objects;               // 是否隔离下载

        private WWW                         _www;                   // 下载的载体
        private AssetBundle                 _assetbundle;           //  AssetBundle
        private string                      _realUrl;               // 真实地址，解析之后的
        private string                      _path;                  // 在资源管理体系中的相对路径

        private float                       _progress;
        private ERequestState               _state = ERequestState.Created;
        private PackageInfo                 _packageInfo;
        /// <summary>
        /// Starts at 1, so whoever creates the request owns one reference and must call
        /// RemoveReference before destruction is scheduled.
        /// </summary>
        private long                        _ref_count = 1;         // 引用计数器
        private bool                        _disposed;              // 标示是否调用Dispose
        /// <summary>
        /// Non-null while a delayed _Destroy coroutine is pending; Release checks it to avoid
        /// scheduling twice, and _StopDestroy clears it.
        /// </summary>
        private IEnumerator                 _destroyRoutine;

        /// <summary>
        /// Also true for the manifest request, because its parsed data is stored in _objects.
        /// </summary>
        public bool isolated
        {
            get
            {
                return _objects != null && _objects.Count > 0;
            }
        }

        /// <summary>
        /// package本地签名
        /// </summary>
        public string localSignature
        {
            get { return _packageInfo != null ? _packageInfo.localSignature : string.Empty; }
        }

        /// <summary>
        /// package签名
        /// </summary>
        public string signature
        {
            get { return _packageInfo != null ? _packageInfo.signature : string.Empty; }
        }

        /// <summary>
        /// 版本号
        /// </summary>
        public int version
        {
            // Throws if read before Init, since _packageInfo is only assigned there.
            get { return _packageInfo.version; }
        }

        /// <summary>
        /// 资源长度
        /// </summary>
        public int size
        {
            // The stored size is cast to int, so values beyond int range wrap.
            get { return (int)_packageInfo.size; }
        }

        /// <summary>
        /// 目前使用的真实路径
        /// </summary>
        public string url
        {
            get { return _realUrl; }
        }

        /// <summary>
        /// 对资源管理的相对路径
        /// </summary>
        public string path
        {
            get { return _path; }
        }

        /// <summary>
        /// 返回处理状态
        /// </summary>
        public ERequestState state
        {
            get { return _state; }
        }

        public bool isDone
        {
            get { return _state == ERequestState.Complete; }
        }

        /// <summary>
        /// 返回下载进度
        /// </summary>
        public float progress
        {
            get { return _progress; }
        }

		public long RefCount
        {
            get { return _ref_count; }
        }

        protected void Release()
        {
            // StartCoroutine needs an active GameObject, so on an inactive object nothing is
            // scheduled and the request stays alive at zero references.
            if (_destroyRoutine == null && gameObject != null && gameObject.activeInHierarchy)
            {
                _destroyRoutine = _Destroy(180.0f); // 设置自我删除时间
                StartCoroutine(_destroyRoutine);
            }
        }

        //----- 内存引用计数管理 -----
        public void AddReference()
        {
            if (_disposed)
            {
                return;
            }
            ++_ref_count;

            // A new reference cancels any pending delayed destruction.
            _StopDestroy();
        }

        public void RemoveReference()
        {
            if (_disposed)
            {
                return;
            }

			--_ref_count;
			// An extra RemoveReference is logged and clamped to 0, which still schedules
			// destruction below.
			if (_ref_count < 0)
            {
                _ref_count = 0;
                Debug.LogError("not balanced reference");
            }

            // Reaching zero during loading still schedules destruction; _Destroy then waits until
            // the state leaves Loading.
            if (_ref_count == 0)
            {
                Release();
            }
        }

        void Awake()
        {
            GameMonitor.AddMemoryApartment(this);
        }

        void Start()
        {
            _progress = 0;
        }

        /// <summary>
        /// Tears down in this order: Disposed subscribers are notified while the fields are still
        /// intact, then isolated objects are destroyed, then the bundle and WWW are released, then
        /// any waiting callbacks fire. The component destroys itself last, and a second call
        /// returns early because _disposed is set.
        /// </summary>
        private void _DestroyImmediate()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            _destroyRoutine = null;
            GameMonitor.RemoveMemoryApartment(this);
            if(Disposed != null)    // 通知缓存及时删除
            {
                Disposed.Invoke(this);
            }
            if (_objects != null) // 隔离下载
            {
                foreach (var current in _objects)
                {
                    var obj = current.Value as Object;
                    if (obj != null)
                    {
                        // Passing true lets DestroyImmediate remove asset objects loaded from the
                        // bundle, not just scene objects.
                        Object.DestroyImmediate(obj, true);
                    }
                }

                _objects.Clear();
                _objects = null;
            }
            if (_www != null)
            {
                if (_assetbundle != null)
                {
                    // With a WWW attached, the bundle is unloaded only after a finished, completed
                    // download; otherwise only the field is cleared before the WWW is disposed.
                    if (_www.isDone && _state == ERequestState.Complete)
                    {
						_assetbundle.Unload(true);
						Object.DestroyImmediate(_assetbundle);
					}

                    _assetbundle = null;
                }
                _www.Dispose();
                _www = null;
            }
            else if(_assetbundle != null)
            {
                _assetbundle.Unload(true);
                Object.DestroyImmediate(_assetbundle); // 移出AssetBundle
                _assetbundle = null;
            }

            // A request torn down mid-download is removed from the activity's running set, so the
            // activity does not keep counting it.
            if (_state == ERequestState.Loading && _activity != null)
            {
				_activity.RemoveRunningTask (this);
			}
			_state = ERequestState.Dead;
            _progress = 0;
            // Holders that still reference the request get progress 1 and their Loaded callbacks,
            // but the state is already Dead by then.
            if(_ref_count > 0)
            {   // 强制引用，则强制触发回调
                OnProgressChanged(1.0f);
                OnDownloadFinishOnce();
            }

            GC.Collect();
            Object.DestroyImmediate(this);  // 删除自己
        }

        void OnEnable()
        {
            // Only a Ready request starts downloading here. Init disables the component and
            // _Download disables it again at the end, so re-enabling later does not restart a
            // download.
            if(_state != ERequestState.Ready)
            {
                return;
            }
            StartCoroutine(_Download());
        }

		void OnDisable()
        {
        }

        void _StopDestroy()
        {
            if(_destroyRoutine != null)
            {
                StopCoroutine(_destroyRoutine);
                _destroyRoutine = null;
            }
        }

        /// <summary>
        /// After the optional delay it polls once per frame until loading ends, so a bundle is
        /// never torn down mid-download.
        /// </summary>
        IEnumerator _Destroy(float destroyTime)
        {
            if (destroyTime > 0)
            {
                yield return new WaitForSeconds(destroyTime);
            }

            while (_state == ERequestState.Loading)
            {
                yield return 1;
            }
            _DestroyImmediate();
        }

        /// <summary>
        /// For isolated packages, each listed asset is loaded by name into _objects. Unload(false)
        /// then frees the bundle's file data but keeps those loaded objects. Non-isolated bundles
        /// stay fully loaded for later Load calls.
        /// </summary>
        private void _SetupAssetbundle(AssetBundle bundle)
        {
            if (bundle == null)
            {
                return;
            }

            if (_assetbundle != null && Debug.isDebugBuild)
            {
                Debug.LogError("严重错误!!! _assetbundle 未清理时被重复赋值");
            }
            _assetbundle = bundle;
            if (_objects != null) // 隔离下载
            {
                var len = _objects.Count;
                if (len > 0)
                {
                    var keys = new string[len];
                    _objects.Keys.CopyTo(keys, 0);
                    for (int i = 0; i < len; i++)
                    {
                        var key = keys[i];
                        _objects[key] = (Object)bundle.LoadAsset(key);
                    }
                }

                bundle.Unload(false);
            }
        }

        /// <summary>
        /// Parse errors are logged and turned into false, so the download loop treats them as a
        /// failed attempt and retries.
        /// </summary>
        private bool _ParseAsManifestData(byte[] rawBytes)
        {
            try
            {
                if(rawBytes != null)
                {
                    ManifestData data = ME.Utils.Xml.Deserialize.FromBytes<ManifestData>(rawBytes);
                    if(data != null)
                    {
                        if(_objects == null)
                        {
                            _objects = new Dictionary<string, object>(1);
                        }
                        _objects["manifest"] = data;
                        return true;
                    }
                }
            }
            catch(Exception exp)
            {
                Debug.LogError(exp);
            }
            return false;
        }

        /// <summary>
        /// Encrypted data is decrypted and Raw data is returned as is; any other format yields
        /// null, which then fails the load attempt.
        /// </summary>
        private byte[] Decode(EFileFormat format, byte[] data)
        {
            switch(format)
            {
                case EFileFormat.Encrypted:
                    return Crypto.Decrypt(data);
                case EFileFormat.Raw:
                    return data;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each pass of the loop is one attempt. Success sets Complete and breaks out; a
        /// recoverable failure falls through to the retry wait. Only the two setup checks in
        /// downloader mode set Fail.
        /// </summary>
        IEnumerator _Download()
        {
            int tick = 1;
            _state = ERequestState.Loading;
            if (_activity != null)
            {
				_activity.AddRunningTask (this);
			}

            float retry_interval = 2.0f; // 重试时间间隔
            while(true)
            {
				if (_activity.requestMode == ERequestMode.Downloader) {
					if (_activity.downloader == null) {
						if (Debug.isDebugBuild) {
							Debug.LogError("no downloader");
						}
						_state = ERequestState.Fail;
						break;
					}

                    if (_packageInfo == null) {
                        if (Debug.isDebugBuild) {
                            Debug.LogError("fail to addRequest");
                        }
                        _state = ERequestState.Fail;
                        break;
					}

                    // Progress starts at -1, so the first real value is always reported; after
                    // that only changes are reported, once per frame at most.
                    _activity.downloader.OpenRequest(_packageInfo);

                    var progress = -1.0f;
                    while (!_packageInfo.isDone)
                    {
                        if(progress != _packageInfo.progress)
                        {
                            progress = _packageInfo.progress;
                            OnProgressChanged(progress);
                        }
                        yield return tick;
                    }

                    // Bytes are read only when the package is in the Latest state; any other state
                    // is logged as a signature mismatch and retried.
                    if(_packageInfo.state == EPackageState.Latest)
                    {
                        var raw = _packageInfo.ReadAllBytes(); // 读取固化文件
                        if (raw != null)
                        {
                            if (_path == "manifest")
                            {
                                if (_ParseAsManifestData(Decode(_packageInfo.format, raw))) {
                                    OnProgressChanged(1.0f);
                                    _state = ERequestState.Complete;
                                    break;
                                }
                            }
                            else
                            {
                                AssetBundle ab = null;
                                // preferSynchronized picks between a blocking load and an async
                                // load polled each frame; both use the same decoded bytes.
                                if (_activity.preferSynchronized)
                                {
                                    ab = AssetBundle.LoadFromMemory(Decode(_packageInfo.format, raw));
                                }
                                else
                                {
                                    var req = AssetBundle.LoadFromMemoryAsync(Decode(_packageInfo.format, raw));
                                    if (req != null)
                                    {
                                        while (!req.isDone)
                                        {
                                            yield return tick;
                                        }
                                        ab = req.assetBundle;
                                    }
                                }
                                if(ab != null)
                                {
                                    _SetupAssetbundle(ab);
                                    OnProgressChanged(1.0f);
                                    _state = ERequestState.Complete;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        if(Debug.isDebugBuild)
                        {
                            Debug.LogError("下载文件签名错误: " + _packageInfo.path + " <EXPECT:" + _packageInfo.signature + "/GET:" + _packageInfo.localSignature + ">");
                        }
                    }
                    // Reached only when this attempt did not complete, just before the retry wait.
                    _packageInfo.Create();
                }
                else
                {
                    var progress = -1.0f;
                    // A fresh WWW is created on each attempt; a failed one is disposed below
                    // before the next try.
                    _www = new WWW(_realUrl);
                    
                    while (!_www.isDone)
                    {
                        if (progress != _www.progress)
                        {
                            progress = _www.progress;
                            OnProgressChanged(progress);
                        }

                        yield return tick;
                    }

                    if (_www.error == null)
                    {
                        if(_path == "manifest")
                        {
                            if (_ParseAsManifestData(Decode(_packageInfo.format, _www.bytes)))
                            {
                                OnProgressChanged(1.0f);
                                _state = ERequestState.Complete;
                                break;
                            }
                        }
                        else
						{
                            if(_packageInfo.format == EFileFormat.Encrypted)
                            {
                                AssetBundle ab = null;
                                if (_activity.preferSynchronized)
                                {
                                    ab = AssetBundle.LoadFromMemory(Crypto.Decrypt(_www.bytes));
                                }
                                else
                                {
                                    var req = AssetBundle.LoadFromMemoryAsync(Crypto.Decrypt(_www.bytes));
                                    if (req != null)
                                    {
                                        while (!req.isDone)
                                        {
                                            yield return tick;
                                        }
                                        ab = req.assetBundle;
                                    }
                                }
                                if (ab != null)
                                {
                                    _SetupAssetbundle(ab);
                                    OnProgressChanged(1.0f);
                                    _state = ERequestState.Complete;
                                    break;
                                }
                            }
                            else
                            {
                                _SetupAssetbundle(_www.assetBundle);
                                OnProgressChanged(1.0f);
                                _state = ERequestState.Complete;
                                break;
                            }
						}
					}

                    if (Debug.isDebugBuild)
                    {
                        Debug.LogError(_www.error);
                    }

					// Clearing _www here matters: _DestroyImmediate uses a non-null _www to decide
					// how to unload the bundle.
					_www.Dispose ();
					_www = null;
				}

				yield return new WaitForSeconds(retry_interval);

				if (Debug.isDebugBuild)
				{
					Debug.LogWarning("下载失败 " + _packageInfo.path + ", " + retry_interval + "秒后重试. [" + _realUrl + "]", this);
                }

                // The delay grows by 2 while it is 15 or less, so the waits run 2, 4, 6 … 14, 16
                // and then stay at 16 seconds.
                if (retry_interval <= 15.0f)
                {
                    retry_interval += 2;
                }
            }

            // Disabling keeps OnEnable from restarting the download, and progress handlers are
            // dropped because none will fire again.
            enabled = false;

			if (_activity != null) {
				_activity.RemoveRunningTask (this);
			}

            _ClearProgressEvent();

            OnDownloadFinishOnce();
            // If every holder let go during loading, destruction is scheduled now that the load
            // has finished.
            if (_ref_count == 0)
            {
                Release();
            }
        }

        //----- IMemoryApartment -----
        public void OnMemorySuppress(EMemoryDrainType type)
        {
            // Relies on the enum ordering: any state numbered at or below Loading is skipped.
            // Otherwise only a request that already has destruction scheduled is reclaimed, and it
            // is reclaimed immediately.
            if((int)_state <= (int)ERequestState.Loading)
            {   // Created<=state<=Loading
                return;
            }

            if (_destroyRoutine != null)
            {   // 如果有计划摧毁任务则立马执行
                StopCoroutine(_destroyRoutine);
                _destroyRoutine = null;
                _DestroyImmediate();
            }
        }

        //---- 下载相关位置 ------
        /// <summary>
        /// 清除进度事件
        /// </summary>
        private void _ClearProgressEvent()
        {
            _progressEvent.Clear();
        }

        private void OnProgressChanged(float progress)
        {
            // The latest value is cached for the progress property before the handlers are called.
            _progress = progress;
            var lmt = _progressEvent.Count;
            for (int i = 0; i < lmt; i++)
            {
                var evt = _progressEvent[i];
                evt(this, progress);
            }
        }

        private void OnDownloadFinishOnce()
        {
            if(_finishOnceEvent.Count > 0)
            {
                // Handlers are copied and the list cleared before any runs, so each fires at most
                // once. A handler that subscribes again from inside the callback is either run at
                // once (finished state) or kept for a later call.
                var lmt = _finishOnceEvent.ToArray();
                _finishOnceEvent.Clear();
                var len = lmt.Length;
                for (int i = 0; i < len; i++)
                {
                    var evt = lmt[i];
                    evt(this);
                }
            }
        }

        /// <summary>
        /// Throws if called more than once. A missing PackageInfo is replaced by a placeholder with
        /// version -1, size 0 and Raw format. The URL is built from the path, version and ".pkg",
        /// and the component is left disabled until the caller enables it to start the download.
        /// </summary>
        public void Init(RequestActivity activity, string rPath, PackageInfo pkgInfo)
        {
            if (_state != ERequestState.Created)
            {
                throw (new Exception());
            }
            if (pkgInfo == null)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogWarning("创建脱离版本控制的下载" + rPath);
                }
                pkgInfo = new PackageInfo();
                pkgInfo.version = -1;
                pkgInfo.size = 0;
                pkgInfo.path = rPath;
                pkgInfo.format = EFileFormat.Raw;
                pkgInfo.assets = null;
            }
            _packageInfo = pkgInfo;

            _activity = activity;
            _state = ERequestState.Ready;
            _path = rPath;
            _realUrl = activity.MakeUrl(_path, _packageInfo.version, ".pkg");
            enabled = false;

            if (_packageInfo.isolated)
            {
                // 需要利用objects进行标记
                MarkAsIsolated();
            }
        }

        /// <summary>
        /// Pre-seeds _objects with each asset name mapped to null, so _SetupAssetbundle knows which
        /// assets to load. Dictionary.Add throws on duplicate names, and an empty or null asset
        /// list leaves the request non-isolated.
        /// </summary>
        private void MarkAsIsolated()
        {
            var assets = _packageInfo.assets;
            if(assets != null)
            {
                var len = assets.Length;
                if(len > 0)
                {
                    _objects = new Dictionary<string, object>(len);
                    for(int i = 0; i < len; i++)
                    {
                        var asset = assets[i];
                        _objects.Add(asset.name, null);
                    }
                }
            }
        }

        /// <summary>
        /// Passes the asset's priority to Unity's request and reports progress only when it
        /// changes. It stops without calling OnLoaded if the asset is released meanwhile.
        /// </summary>
        private IEnumerator _AssetBundleLoadAsync(Asset asset, AssetBundleRequest req)
        {
            req.priority = (int)asset.priority;
            while (!req.isDone)
            {
                if (asset.state == EAssetState.Released)
                {   // 中断加载过程
                    yield break;
                }

                if (asset.progress != req.progress)
                {
                    asset.OnProgressChanged(req.progress);
                }

                yield return 1;
            }

            asset.OnLoaded(req.asset);
        }

        /// <summary>
        /// Returns null until the request is Complete. For isolated packages the lookup is limited
        /// to the pre-loaded dictionary; otherwise the bundle loads the asset on demand.
        /// </summary>
        public UnityEngine.Object Load(string name)
        {
            if (_state != ERequestState.Complete)
            {
                return null;
            }

            if (_objects != null)
            {
                object obj;
                if (_objects.TryGetValue(name, out obj))
                {
                    return obj as Object;
                }
                else
                {
                    if (Debug.isDebugBuild)
                    {
                        Debug.LogError(string.Format("{0} 中找不到指定资源 {1}", path, name), this);

                    }
                    return null;
                }
            }else if(_assetbundle != null)
            {
                return _assetbundle.LoadAsset(name);
            }

            if (Debug.isDebugBuild)
            {
                Debug.LogError("null bundle: " + path);
            }
            return null;
        }

        /// <summary>
        /// Returns false only when the request is not Complete or the asset is null. Otherwise it
        /// returns true and the asset always gets OnLoaded, possibly with null: at once for
        /// dictionary lookups and missing bundles, or after the async bundle load.
        /// </summary>
        public bool LoadAsync(Asset asset)
        {
            if (_state != ERequestState.Complete || asset == null)
            {
                return false;
            }

            var name = asset.innerPath;
            if (_objects != null)
            {
                object obj;
                if (_objects.TryGetValue(name, out obj))
                {
                    asset.OnLoaded(obj as Object);
                }
                else
                {
                    asset.OnLoaded(null);
                }
            }
            else if (_assetbundle != null)
            {
                var req = _assetbundle.LoadAssetAsync(name, asset.type);
                if(req == null)
                {
                    asset.OnLoaded(null);
                    return true;
                }

                var routine = _AssetBundleLoadAsync(asset, req);
                StartCoroutine(routine);
                return true;
            }
            else
            {
                asset.OnLoaded(null);
            }

            return true;
        }

        /// <summary>
        /// Unlike Load, this can return stored values that are not Unity objects, for example
        /// LoadEx&lt;ManifestData&gt;("manifest") on the manifest request.
        /// </summary>
        public T LoadEx<T>(string name) where T : class
        {
            if (_state != ERequestState.Complete)
            {
                return null;
            }

            if (_objects != null)
            {
                object obj;
                if (_objects.TryGetValue(name, out obj))
                {
                    return obj as T;
                }
                else
                {
                    if (Debug.isDebugBuild)
                    {
                        Debug.LogError(string.Format("{0} 中找不到指定资源 {1}", path, name), this);

                    }
                    return null;
                }
            }
            else if (_assetbundle != null)
            {
                return _assetbundle.LoadAsset(name, typeof(T)) as T;
            }

            if (Debug.isDebugBuild)
            {
                Debug.LogError("null bundle: " + path);
            }
            return null;
        }

        public UnityEngine.Object[] LoadEverything()
        {
            if(_state != ERequestState.Complete)
            {
                return null;
            }
            if(_objects != null)
            {
                // Entries that are not Unity objects, such as manifest data, become null in the
                // result.
                var lst = new List<Object>();
                foreach (var kv in _objects)
                {
                    lst.Add(kv.Value as Object);
                }
                return lst.ToArray();
            }
            else if(_assetbundle != null)
            {
                return _assetbundle.LoadAllAssets();
            }

            if (Debug.isDebugBuild)
            {
                Debug.LogError("null bundle: " + path);
            }
            return null;
        }

        public override string ToString()
        {
            // Reading version and size here throws if the request was never initialized.
            return string.Format("[Request: path={0} version={1}, size={2}, state={3}]",
                path,
                version,
                size,
                state);
        }
    }
}
