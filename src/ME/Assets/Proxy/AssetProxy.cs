/*
 * A MonoBehaviour that holds one asset reference from RequestActivity.CreateAsset and reports its
 * loading through ILoadEntry. LoadFrom swaps the held asset and subscribes to its Loaded event.
 * When that event fires, OnAssetLoaded runs three overridable steps in order: OnPreviousInstance,
 * then OnAssetInstancing, which drops the subscription, then OnAssetInstanced, which raises
 * AssetInstanced. OnDestroy releases the reference and marks the proxy disposed, after which
 * LoadFrom does nothing.
 */
using UnityEngine;
using LuaInterface;
using ME.Utils;
using System;

namespace ME.Assets.Proxy
{
    [LuaBind]
    public class AssetProxy : MonoBehaviour, ILoadEntry
    {
        protected Asset _asset;
        public event EventHandler AssetInstanced;
        private bool _isDisposed = false;

        #region ILoadEntry
        /// <summary>
        /// After disposal this returns an empty string instead of reading name from a destroyed
        /// component.
        /// </summary>
        string ILoadEntry.name
        {
            get { return _isDisposed ? string.Empty : this.name; }
        }

        /// <summary>
        /// Reports 1 when no asset is assigned, so a loader treats an empty proxy as finished.
        /// </summary>
        float ILoadEntry.progress
        {
            get
            {
                return _asset != null ? _asset.progress : 1f;
            }
        }

        void ILoadEntry.Begin()
        {
        }

        /// <summary>
        /// Keeps the entry running while an assigned asset is still loading and this component is alive.
        /// </summary>
        bool ILoadEntry.Update(float deltaTime)
        {
            return !_isDisposed && _asset != null && !isAssetCompleted;
        }

        void ILoadEntry.End()
        {
        }
        #endregion

        public bool isAssetCompleted
        {
            get
            {
                return _asset != null && _asset.isDone;
            }
        }

        public bool isAssetAssigned
        {
            get
            {
                return _asset != null;
            }
        }

        public string url
        {
            get
            {
                return _asset != null ? _asset.url : string.Empty;
            }
        }

        public Asset asset
        {
            get
            {
                return _asset;
            }
        }

        public bool isDisposed
        {
            get { return _isDisposed; }
        }

        public UnityEngine.Object prefab
        {
            get
            {
                return _asset != null ? _asset.GetObject() : null;
            }
        }

        public int layer
        {
            get { return gameObject.layer;}
            set { gameObject.SetLayer(value); }
        }

        public string layerName
        {
            get { return LayerMask.LayerToName(gameObject.layer);}
            set { gameObject.SetLayer(LayerMask.NameToLayer(value)); }
        }

        /// <summary>
        /// Uses priority 1000 and no phantom.
        /// </summary>
        [NoToLua]
        public void LoadFrom<T>(string pathAndName) where T: UnityEngine.Object
        {
            LoadFrom<T>(pathAndName, 1000, false);
        }
        /// <summary>
        /// Does nothing after disposal or when the same url is already held. The new asset is
        /// requested first; the old one then loses this handler and its reference, so a late event
        /// from it cannot rebuild the instance.
        /// </summary>
        [NoToLua]
        public void LoadFrom<T>(string pathAndName, int priority, bool hasPhantom) where T : UnityEngine.Object
        {
            if (_isDisposed)
                return;

            if (_asset != null && _asset.url == pathAndName)
                return;

            Asset mainAsset = RequestActivity.CreateAsset<T>(pathAndName, priority, hasPhantom);

            if (_asset != null)
            {
                _asset.Loaded -= this.cacheAsset_OnAssetLoaded;
                _asset.RemoveReference();
            }

            _asset = mainAsset;

            if (_asset != null)
            {
                _asset.Loaded += this.cacheAsset_OnAssetLoaded;
            }
            else
            {
                // When CreateAsset returns null, the handler runs at once with null, so subclasses
                // still get their instancing steps and can fall back to a placeholder.
                cacheAsset_OnAssetLoaded(_asset);
            }
        }

        /// <summary>
        /// A finished asset with no object only draws a warning, and only in debug builds; the
        /// instancing steps run anyway.
        /// </summary>
        private void cacheAsset_OnAssetLoaded(Asset asset)
        {
            if (asset != null && asset.GetObject() == null)
            {
                if (Debug.isDebugBuild)
                    Debug.LogWarningFormat("fail load: {0}", asset.url);
            }
            OnAssetLoaded();
        }

        protected virtual void OnAssetLoaded()
        {
            OnPreviousInstance();
            OnAssetInstancing();
            OnAssetInstanced();
        }

        protected virtual void OnPreviousInstance()
        {
        }

        /// <summary>
        /// Detaching here means each subscription leads to at most one instancing pass.
        /// </summary>
        protected virtual void OnAssetInstancing()
        {
            if (_asset != null)
                _asset.Loaded -= this.cacheAsset_OnAssetLoaded;
        }

        protected virtual void OnAssetInstanced()
        {
            if (AssetInstanced != null)
                AssetInstanced(this, EventArgs.Empty);
        }

        /// <summary>
        /// Setting the flag first makes ILoadEntry.Update return false and name return empty from
        /// here on.
        /// </summary>
        protected virtual void OnDestroy()
        {
            this._isDisposed = true;
            if (_asset != null)
            {
                _asset.Loaded -= cacheAsset_OnAssetLoaded;
                _asset.RemoveReference();
                _asset = null;
            }
        }
    }
}
