/*
 * Two ILoadEntry adapters for a polled load: Begin starts the work, Update returns true while it
 * is still running, and End releases the held reference. AssetLoadProxy<T> requests one asset
 * through RequestActivity.CreateAsset. PackageLoadProxy follows a package Request, either created
 * from a path in Begin or passed in ready-made. Before Begin and after End, name is empty and
 * progress is 1.
 */
using System;
using UnityEngine;

namespace ME.Assets.Proxy
{
    public class AssetLoadProxy<T> : ILoadEntry where T : UnityEngine.Object
    {
        string _path;
        Asset _asset;

        public AssetLoadProxy(string path)
        {
            _path = path;
        }

        public string name
        {
            get
            {
                return _asset != null ? _asset.url : string.Empty;
            }
        }

        public float progress
        {
            get
            {
                return _asset != null ? _asset.progress : 1f;
            }
        }

        public bool Update(float deltaTime)
        {
            // Ends at once when Begin has not run or produced no asset.
            if (_asset == null)
                return false;

            // Waits until the asset's load is done; a failed load ends this entry without an
            // object.
            return !_asset.isDone;
        }

        public void Begin()
        {
            _asset = RequestActivity.CreateAsset<T>(_path, Asset.PriorityValue(false));
        }

        public void End()
        {
            if (_asset != null)
            {
                _asset.RemoveReference();
                _asset = null;
            }
        }
    }

    public class PackageLoadProxy : ILoadEntry
    {
        string _path;
        Request _request;

        public PackageLoadProxy(string path)
        {
            _path = path;
        }

        /// <summary>
        /// The request must not be null; Begin then creates nothing, and End calls RemoveReference
        /// on this request just as on one created here.
        /// </summary>
        public PackageLoadProxy(Request request)
        {
            this._request = request;
            _path = this._request.path;
        }

        public string name
        {
            get
            {
                return _request != null ? _request.url : string.Empty;
            }
        }

        public float progress
        {
            get
            {
                return _request != null ? _request.progress : 1f;
            }
        }

        public bool Update(float deltaTime)
        {
            // Ends at once when there is no request.
            if (_request == null)
                return false;

            ERequestState rstate = _request.state;
            // Complete, Fail and Dead end the entry; a request still created, ready or loading keeps
            // it running.
            return !(rstate == ERequestState.Complete || rstate == ERequestState.Fail || rstate == ERequestState.Dead);
        }

        public void Begin()
        {
            if (_request == null)
                _request = RequestActivity.CreateRequest(_path);
        }

        public void End()
        {
            if (_request != null)
            {
                _request.RemoveReference();
                _request = null;
            }
        }
    }
}
