/*
 * A reference-counted handle to one Unity object, holding its load state, progress, completion
 * handlers and a pool of spare instances. Load moves the state from Created to Loading and hands
 * the asset to RequestActivity. Once a Request is attached through _SetRequest and fires Loaded,
 * the object is read synchronously or loading is started asynchronously. OnProgressChanged and
 * OnLoaded accept updates only while the state is Loading, and each outcome calls the queued
 * handlers once. AssetReader holds one asset reference for the span of a disposable scope.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ME.Assets.Dynamic;

namespace ME.Assets
{
	public class Asset : ReferencedObject
	{
		public const int DefaultPriority = 1000;

		LinkedList<UnityEngine.Object> _pool;
		EAssetState _state;
		string _url;
		float _progress;
		int _priority;
		Type _type;
		UnityEngine.Object _cached;
		Request _request;
		AssetInfo _assetInfo;

		/// <summary>
		/// Handlers run once and are then dropped. Adding one after completion calls it at once,
		/// and a handler already queued is not added twice.
		/// </summary>
		LinkedList<AssetLoadedHandler> _hLoaded = new LinkedList<AssetLoadedHandler>();
		public event AssetLoadedHandler Loaded {
			add {
				if(isDone) {
					value(this);		// 资源已经加载完成，立即调用Handler
				} else if(!_hLoaded.Contains(value)) {
					_hLoaded.AddLast(value);	// 资源还在加载，加入回调列表
				}
			}
			remove {
				_hLoaded.Remove(value);
			}
		}
		
		public Asset(string path, Type type, int priority)
		{
			_url = path;
			_type = type;
			_priority = priority;
		}

		public int priority
		{
			get {return _priority;}
		}

		public bool isSynchronized
		{
			// Only int.MaxValue passes, which is the value PriorityValue(true) returns; such
			// assets load directly inside the request's Loaded callback.
			get {return _priority >= int.MaxValue;}
		}
		
		public bool isDone {
			// True once an object is cached, or once the state is Succeeded or any state ordered
			// after it.
			get { return _cached != null || _state >= EAssetState.Succeeded;}
		}

		public string url {
			get {return _url;}
		}

		public EAssetState state {
			get {return _state;}
		}

		public float progress {
			get {return _progress;}
		}

		public Type type {
			get {return _type;}
		}

		public string text {
			get {return ToText();}
		}

		public Request request {
			get {return _request;}
		}
		
		public string innerPath {
			get {return _assetInfo.name;}
		}

		public UnityEngine.Object GetObject()
		{
			return _cached;
		}
		
		public static int PriorityValue(bool bSync = false)
		{
			return bSync ? int.MaxValue : DefaultPriority;
		}

		public void _SetRequest(Request value, AssetInfo assetInfo)
		{
			// Assigning the same request again does nothing and leaves assetInfo unchanged. The
			// old request is unhooked and its reference dropped before the new one is referenced
			// and hooked.
			if (_request != value) {
				if (_request != null) {
					_request.Loaded -= _request_DownloadFinishOnce;
					_request.RemoveReference();
				}
				_request = value;
				_assetInfo = assetInfo;
				if (_request != null) {
					_request.AddReference();
					_request.Loaded += _request_DownloadFinishOnce;
				}
			}
		}
		
		//此Request只加载一次
		void _request_DownloadFinishOnce(Request request)
		{
			// 所有资源加载完成，加载自己
			if(isSynchronized) {
				_cached = _request.Load(_assetInfo.name);
				_state = _cached != null ? EAssetState.Succeeded : EAssetState.Failed;
				_CallAssetLoadedHandler();
			} else {
				// A false return means asynchronous loading could not start, so the asset fails at
				// once.
				if(!_request.LoadAsync(this)) {
					_state = EAssetState.Failed;
					_CallAssetLoadedHandler();
				}
			}
		}

		public void OnProgressChanged(float progress)
		{
			if(_state != EAssetState.Loading) {
				return;
			}
			_progress = progress;
		}
			
		public void OnLoaded(UnityEngine.Object obj)
		{
			if(_state != EAssetState.Loading) {
				return;
			}

			_progress = 1;
			_cached = obj;
			// A null object counts as a failure.
			_state = _cached != null ? EAssetState.Succeeded : EAssetState.Failed;

			_CallAssetLoadedHandler();
		}

		public void Load()
		{
			// Runs at most once. Loading only starts from Created, and a true return means the
			// request finishes it later.
			while(_cached == null) {
				if(_state != EAssetState.Created) {
					Debug.LogWarning("Load: state conflict");
					return;
				}

				_state = EAssetState.Loading;

				if(RequestActivity.Load(this)) {
					return;
				}
					
				_state = EAssetState.Failed;
				_CallAssetLoadedHandler();
				return;
			}

			_state = EAssetState.Succeeded;
			_CallAssetLoadedHandler();
		}
		
		public T Cast<T>() where T : UnityEngine.Object
		{
			return GetObject() as T;
		}

		public string ToText()
		{
			var textAsset = _cached as TextAsset;
			return textAsset != null ? textAsset.text : null;
		}

		void _CallAssetLoadedHandler()
		{
			var count = _hLoaded.Count;
			if (count > 0) {
				// Handlers are copied and the list is cleared before any handler runs, so a
				// handler that adds or removes handlers does not disturb this loop.
				var handlers = new AssetLoadedHandler[count];
				_hLoaded.CopyTo(handlers, 0);
				_hLoaded.Clear();
				
				for(var i = 0; i < count; i++) {
					handlers[i](this);
				}
			}
		}
		
		//忽略资源加载是否成功Loaded与Cached是否为空，进行释放
		protected override void Release()
		{
			// Drops the request reference, destroys pooled instances and clears handlers; the
			// cached object is only dereferenced, not destroyed.
			RequestActivity.RemoveCachedAsset(this);
			_SetRequest(null, null);
			ReleasePool();
			_hLoaded.Clear();
			_cached = null;
			_state = EAssetState.Released;
		}

		public void PushInstance(UnityEngine.Object obj)
		{
			// The cached original is never pooled, so ReleasePool cannot destroy it.
			if (obj == GetObject()) {
				return;
			}
			if(_pool == null) {
				_pool = new LinkedList<UnityEngine.Object>();
			}
			_pool.AddLast(obj);
		}

		public T CreateComponent<T>() where T : Component
		{
			if (_cached is GameObject) {
				// The clone takes the source name, dropping the suffix that Instantiate adds. A
				// clone lacking a T component is destroyed, and null is returned.
				var go = UnityEngine.Object.Instantiate(_cached) as GameObject;
				if (go != null) {
					go.name = _cached.name;
					var c = go.GetComponent<T>();
					if (c != null) {
						return c;
					} else {
						UnityEngine.Object.DestroyImmediate(go);
					}
				}
			}
			return null;
		}

		public UnityEngine.Object CreateInstance()
		{
			return _cached != null ? UnityEngine.Object.Instantiate(_cached) : null;
		}

		public UnityEngine.Object PullInstance()
		{
			UnityEngine.Object obj = null;
			if(_pool != null) {
				// Returns the most recently pushed instance first, or null when the pool is empty.
				var last = _pool.Last;
				if(last != null) {
					obj = last.Value;
					_pool.RemoveLast();
				}
			}
			return obj;
		}

		public void ReleasePool()
		{
			if(_pool == null) return;
			for(var i = _pool.First; i != null; i = i.Next) {
				var obj = i.Value;
				if(obj != null) {
					UnityEngine.Object.DestroyImmediate(obj);
				}
			}
			_pool.Clear();
			_pool = null;
		}
		
		public override string ToString()
		{
			return string.Format("{0}:{1}/req:{2}", _url, _state, _request);
		}

		#region AssetLoadedHandler
		public delegate void AssetLoadedHandler(Asset asset);
		#endregion
	}

	/// <summary>
	/// Pins an Asset for the reader's lifetime. The Asset constructor adds a reference that Dispose
	/// removes once, and later Dispose calls do nothing.
	/// </summary>
	public class AssetReader<T> : System.IDisposable where T : UnityEngine.Object
	{
		private Asset _asset;

		public AssetReader(Asset asset)
		{
			_asset = asset;
			if (_asset != null) {
				_asset.AddReference();
			}
		}

		public AssetReader(string path)
		{
			// Creates the asset at synchronous priority through RequestActivity; no reference is
			// added here.
			_asset = RequestActivity.CreateAsset<T>(path, Asset.PriorityValue(true));
		}

		public string url {
			get {return _asset != null ? _asset.url : string.Empty;}
		}

		public T GetObject()
		{
			// Returns null unless loading succeeded, even if an object is cached.
			return _asset != null && _asset.state == EAssetState.Succeeded ? _asset.GetObject() as T : null;
		}

		public void Dispose()
		{
			if (_asset != null) {
				_asset.RemoveReference();
				_asset = null;
			}
		}

		public override string ToString()
		{
			return string.Format("[AssetReader: url={0}, asset={1}]", url, _asset);
		}
	}
}
