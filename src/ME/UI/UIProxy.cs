/*
 * Hosts a UI frame as a component that loads a prefab through the AssetProxy base, instantiates it
 * as a child and reports the frame's lifecycle to UIManager. Awake, OnOpen, OnClose, OnEnable,
 * OnDisable and OnDestroy each notify UIManager, while Start marks the frame ready. Position,
 * rotation and scale are cached in fields and copied to the instance when it exists, so values set
 * before loading are applied once OnAssetInstancing creates it. Enabling and disabling the
 * component shows and hides the instance.
 */
using System;
using UnityEngine;
using ME.Assets.Proxy;
using ME.UI;
using ME.Utils;
using LuaInterface;

namespace ME.UI
{
    /// <summary>
    /// Subclasses override the virtual members; by default there is no click sound and Load refuses
    /// dynamic loading.
    /// </summary>
    [LuaBind]
    public class UIProxy : AssetProxy, IFrame, ME.Media.IScalable
    {
        public UIProxy(){}

        //  直接开启
        private bool _isOpen = false;
        public bool isOpen
        {
            get
            {
                return _isOpen;
            }
        }

        //  资源都准备就绪
        private bool _isReady = false;
        public bool isReady
        {
            get
            {
                return _isReady;
            }
        }

        //  关闭
        private bool _isClose = false;
        public bool isClose
        {
            get
            {
                return _isClose;
            }
        }

        //  UI 独有变量 & 方法
        #region ------------- Public Members --------------

        public virtual AudioClip GetClickSound()
        {
            return null;
        }

        protected virtual void Awake()
        {
            UIManager.OnAwake(this);
        }

        protected virtual void Start()
        {
            _isReady = true;
        }

        //   这里不缓存了，Frame回收后销毁
        public virtual Transform FindChild( string name )
        {
            // Splits a slash-separated path into segments and resolves it under this component's
            // own transform, not under the loaded instance.
            return transform.FindPath(0, name.Split('/'));
        }

        public virtual bool IsActived()
        {
            return this.gameObject.activeInHierarchy;
        }

        //about opening UI dynamically
        public virtual bool Load(string name)
        {
            return false;
        }

        /// <summary>
        /// OnOpen and OnClose only update flags and notify UIManager; they do not change enabled or
        /// the instance's active state.
        /// </summary>
        public virtual void OnOpen()
        {
            _isOpen = true;
            UIManager.OnOpen(this);
        }


        public virtual void OnClose()
        {
            _isOpen = false;
            _isClose = true;
            UIManager.OnClose(this);
        }

        //主动关闭
        public virtual void Close()
        {
            // Closing by call goes through OnClose, so overrides of OnClose also run for Close.
            OnClose();
        }
        
        #endregion

    #region --------- IFrame Implement Method ----------

        protected Transform _instTransform;

        /// <summary>
        /// True once OnAssetInstancing has created the instance or its placeholder, until
        /// OnPreviousInstance or OnDestroy destroys it.
        /// </summary>
        public bool isInstanced
        {
            get
            {
                return _instTransform != null;
            }
        }

        public Transform theTransform
        {
            get
            {
                return _instTransform;
            }
        }

        /// <summary>
        /// Setting visible toggles enabled, which runs OnEnable or OnDisable and so activates or
        /// deactivates the instance.
        /// </summary>
        public bool visible
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }

        // 偏移
        protected Vector3 _localPosition = Vector3.zero;
        public Vector3 localPosition
        {
            get
            {
                return _localPosition;
            }
            set
            {
                // Unchanged values are skipped. A changed value is stored even before loading and
                // pushed to the instance only when one exists.
                if (_localPosition != value)
                {
                    _localPosition = value;
                    if (_instTransform != null)
                    {
                        _instTransform.localPosition = _localPosition;
                    }
                }
            }
        }

        protected Quaternion _localRotation = Quaternion.identity;
        public Quaternion localRotation
        {
            get
            {
                return _localRotation;
            }
            set
            {
                if (_localRotation != value)
                {
                    _localRotation = value;
                    if (_instTransform != null)
                    {
                        _instTransform.localRotation = _localRotation;
                    }
                }
            }
        }

        protected float _scale = 1.0f;
        public virtual float scale
        {
            get
            {
                return _scale;
            }
            set
            {
                if (_scale != value)
                {
                    _scale = value;
                    // Routes through localScale so the change reaches the instance; for example,
                    // scale 2 gives (2, 2, 2).
                    localScale = new Vector3(value, value, value);
                }
            }
        }

        protected Vector3 _localScale = Vector3.one;
        public Vector3 localScale
        {
            get
            {
                return _localScale;
            }
            set
            {
                if (_localScale != value)
                {
                    _localScale = value;
                    if (_instTransform != null)
                    {
                        _instTransform.localScale = _localScale;
                    }
                }
            }
        }


    #endregion

        #region -------------- Operator ---------------

        public static UIProxy CreateUI(GameObject go,  string path, int priority)
        {
            UIProxy proxy = go.AddComponent<UIProxy>();
            // Starts loading the prefab at path with the given priority; the instance appears
            // later through OnAssetInstancing.
            proxy.LoadFrom<GameObject>( path, priority, false);
            return proxy;
        }

        public void SetTransform(Vector3 p, Quaternion r, Vector3 s)
		{
			localPosition	= p;
			localRotation	= r;
			localScale		= s;
		}
			
		public void SetParent(GameObject parent)
		{
			Transform thisTrans = this.transform;
			// Moves this component's own object under the parent on the parent's layer and resets
			// its local transform; the cached instance offsets are left unchanged.
			ME.Utils.GameObjectEx.SetLayerNoOverride(gameObject, parent.layer);
			thisTrans.SetParent(parent.transform);
			thisTrans.localPosition = Vector3.zero;
			thisTrans.localRotation = Quaternion.identity;
			thisTrans.localScale = Vector3.one;
		}

		public void SetTransform(int layer, Transform parent)
		{
			Transform thisTrans = this.transform;
            ME.Utils.GameObjectEx.SetLayerNoOverride(gameObject, layer);
			thisTrans.SetParent(parent);
			thisTrans.localPosition = Vector3.zero;
			thisTrans.localRotation = Quaternion.identity;
			thisTrans.localScale = Vector3.one;
		}

        protected virtual void OnEnable()
        {
            // Covers an asset that finished loading while the component was disabled.
            // OnAssetLoaded skips the base call when the component is not enabled, so the load is
            // resumed here.
            if (!isInstanced && isAssetCompleted)
            {
                OnAssetLoaded();
            }

            if (_instTransform != null)
            {
                _instTransform.gameObject.SetActive(true);
            }

            UIManager.OnEnable( this );
        }

        protected virtual void OnDisable()
        {
            UIManager.OnDisable( this );
            if (_instTransform != null)
            {
                _instTransform.gameObject.SetActive(false);
            }
        }

        protected override void OnAssetLoaded()
        {
            // A destroyed Unity object compares equal to null, so this check drops callbacks that
            // arrive after destruction or while disabled.
            if (this != null && enabled)
            {
                base.OnAssetLoaded();
            }
        }

        protected override void OnPreviousInstance()
        {
            // Destroys the current instance and clears the field, so the next OnAssetInstancing
            // creates a new instance instead of reusing the old one.
            if (_instTransform != null)
            {
                GameObject.Destroy( _instTransform.gameObject );
                _instTransform = null;
            }
        }
            
        protected override void OnAssetInstancing()
        {
            base.OnAssetInstancing();

            if (_instTransform == null)
            {
                if (asset != null && asset.GetObject() != null)
                {
                    if(asset.GetObject() is GameObject)
                    {
                        GameObject instance = GameObject.Instantiate( asset.GetObject() ) as GameObject;
                        instance.SetActive( true );
                        // Instantiate appends "(Clone)" to the name; copying the source name keeps
                        // the asset's own name.
                        instance.name = asset.GetObject().name;
                        
                        _instTransform = instance.transform;
                       
                    }else
                    {
                        Debug.LogError("资源类型错误: " + asset.GetObject(), asset.GetObject());
                    }
                }

                if (_instTransform == null)
                {
                    // Any failure leaves a placeholder named "Invalid Asset", so _instTransform is
                    // not null after this point.
                    _instTransform = ME.Utils.GameObjectEx.Create("Invalid Asset").transform;
                }
            }
            // Passing false keeps the instance's local values rather than its world pose. The
            // cached position, rotation and scale and this object's layer are then applied.
            _instTransform.SetParent( transform, false );

            _instTransform.localPosition = _localPosition;
            _instTransform.localRotation = _localRotation;
            _instTransform.localScale = _localScale;
            ME.Utils.GameObjectEx.SetLayerNoOverride( _instTransform.gameObject, this.gameObject.layer);
        }

        protected override void OnDestroy()
        {
            // UIManager is told first, then the instance is destroyed, then the base cleanup runs.
            UIManager.OnDestroy( this );
            if ( _instTransform != null)
            {
                GameObject.Destroy( _instTransform.gameObject );
                _instTransform = null;
            }

            base.OnDestroy();
        }
    #region -------------- IFrame ---------------
        bool ME.Media.IScalable.isDisposed
        {
            get
            {
                // These explicit members forward IScalable and IFrame to the inherited Unity
                // members.
                return this.isDisposed;
            }
        }

        GameObject ME.Media.IScalable.gameObject
        {
            get
            {
                return this.gameObject;
            }
        }
        #endregion
    #endregion
    #region -------------- IFrame ---------------
        void IFrame.SendMessage(string method, SendMessageOptions opt)
        {
            this.SendMessage(method, opt);
        }

        string IFrame.name
        {
            get
            {
                return this.name;
            }
        }

        GameObject IFrame.gameObject
        {
            get
            {
                return gameObject;
            }
        }

        bool IFrame.enabled
        {
            get
            {
                return enabled;
            }
        }
    #endregion
    }

}
