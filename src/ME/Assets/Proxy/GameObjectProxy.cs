/*
 * Adds to AssetProxy a scene instance of the loaded GameObject, parented under the proxy's own
 * transform. Position, rotation, scale and active state live in fields, so they can be set before
 * the instance exists; OnAssetInstancing applies them when it places the instance. After
 * instancing, Retarget collects the instance's renderers and particle systems, and visibility
 * changes and filter passes walk those lists. An item is enabled only while the component is
 * enabled and the optional IRenderable gate allows it; registered IRendererFilter objects then
 * process it. ReplaceInstance and RestoreInstance swap an outside object in for the instance and
 * back.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using ME.Media;
using ME.Media.Fx;
using ME.Utils;
using UnityEngine;
using System.IO;
using UnityEngine.Profiling;

namespace ME.Assets.Proxy
{
    /// <summary>
    /// in most cases I never need to load prefab(gameobject with DestroyOnLoad)
    /// </summary>
    public class GameObjectProxy : AssetProxy, IRendererContext, IScalable
    {
        /// <summary>
        /// May hold the loaded clone, the invalid-asset placeholder or an object from
        /// ReplaceInstance; null before instancing.
        /// </summary>
        protected Transform _instTransform;

        // x,y,z
        protected Vector3 _localPosition = Vector3.zero;

        // x,y,z,w
        protected Quaternion _localRotation = Quaternion.identity;
        /// <summary>
        /// The stored values are the source of truth: they reach the instance when it exists and
        /// again each time it is placed or restored.
        /// </summary>
        protected Vector3 _localScale = Vector3.one;

        /// <summary>
        /// Records only the last value given through scale; setting localScale directly does not
        /// update it.
        /// </summary>
        protected float _scale = 1f;
        /// <summary>
        /// False by default, so each time scale is applied the instance gets a small random offset
        /// on every axis.
        /// </summary>
        private bool _bUniformScale = false;

        /// <summary>
        /// Rebuilt by Retarget and emptied by DropRenderers and OnDestroy; visibility changes and
        /// filters reach only what these lists hold.
        /// </summary>
        protected LinkedList<RendererSlot> _renderers = new LinkedList<RendererSlot>();
        protected LinkedList<ParticleSystem> _particleSystems = new LinkedList<ParticleSystem>();
        private bool _bActived = true;

        /// <summary>
        /// Created on the first AddFilter; null means no filters.
        /// </summary>
        protected LinkedList<IRendererFilter> _rFilters = null;
        /// <summary>
        /// Optional external gate; null counts as renderable.
        /// </summary>
        protected IRenderable _isRenderable;

        public bool isInstanced
        {
            get { return _instTransform != null; }
        }

        public Transform theTransform
        {
            get { return _instTransform; }
        }
        /// <summary>
        /// Toggling enabled makes Unity run OnEnable or OnDisable, which update renderer
        /// visibility.
        /// </summary>
        public bool visible
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        public int filters
        {
            get { return _rFilters != null ? _rFilters.Count : 0; }
        }

        public int particleSystems { get { return _particleSystems.Count; }}
        public int rendererSlots { get { return _renderers.Count; } }

        /// <summary>
        /// Writes through to the instance only when the value actually changes; localRotation works
        /// the same way.
        /// </summary>
        public Vector3 localPosition
        {
            get
            {
                return _localPosition;
            }
            set
            {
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

        /// <summary>
        /// Example: scale 2 sets localScale to (2,2,2), which in turn applies it to the instance.
        /// </summary>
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
                    localScale = new Vector3(value, value, value);
                }
            }
        }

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
                    _ApplyScale();
                }
            }
        }

        public bool isUniformScaled
        {
            get
            {
                return _bUniformScale;
            }
            set
            {
                if (_bUniformScale != value)
                {
                    _bUniformScale = value;
                    _ApplyScale();
                }
            }
        }

        public bool IsActived()
        {
            return _bActived;
        }

        /// <summary>
        /// Stored even with no instance, and applied to it in OnAssetInstancing and
        /// RestoreInstance.
        /// </summary>
        public void SetActive(bool isActived)
        {
            if (_bActived != isActived)
            {
                _bActived = isActived;
                if (_instTransform != null)
                {
                    _instTransform.gameObject.SetActive(_bActived);
                }
            }
        }

        /// <summary>
        /// With uniform scale off, each axis gets a fresh offset in [-0.001, 0.001]: localScale
        /// (1,1,1) becomes something like (1.0004, 0.9992, 1.0001), and the offset changes on every
        /// call.
        /// </summary>
        protected void _ApplyScale()
        {
            if (_instTransform != null)
            {
                if (_bUniformScale)
                {
                    _instTransform.localScale = _localScale;
                }
                else
                {
                    // 避免渲染异常
                    _instTransform.localScale = _localScale + new Vector3(
                        UnityEngine.Random.Range(-0.001f, 0.001f),
                        UnityEngine.Random.Range(-0.001f, 0.001f),
                        UnityEngine.Random.Range(-0.001f, 0.001f)
                        );
                }
            }
        }

        public static GameObjectProxy CreateGameObject(GameObject go, string path)
        {
            return CreateGameObject(go, path, 1000);
        }

        /// <summary>
        /// Adds a proxy to go and starts loading path as a GameObject without a phantom.
        /// </summary>
        public static GameObjectProxy CreateGameObject(GameObject go, string path, int priority)
        {
            GameObjectProxy proxy = go.AddComponent<GameObjectProxy>();
            proxy.LoadFrom<UnityEngine.GameObject>(path, priority, false);
            return proxy;
        }

        public void SetLocalTransform(Vector3 p, Quaternion r, Vector3 s)
        {
            this.localPosition = p;
            this.localRotation = r;
            this.localScale = s;
        }

        public void ForEachRendererSlot(Action<RendererSlot> callback)
        {
            for (LinkedListNode<RendererSlot> i = _renderers.First; i != null; i = i.Next)
            {
                var slot = i.Value;
                if (slot != null)
                {
                    callback(slot);
                }
            }
        }
        public void ForEachParticleSystem(Action<ParticleSystem> callback)
        {
            for (LinkedListNode<ParticleSystem> i = _particleSystems.First; i != null; i = i.Next)
            {
                var slot = i.Value;
                if (slot != null)
                {
                    callback(slot);
                }
            }
        }

        /// <summary>
        /// Computes one renderable flag, pushes it to every renderer slot and particle system, then
        /// raises VisibilityChanged; it runs no filters.
        /// </summary>
        void OnVisibilityChanged()
        {
            var  _renderable = ((_isRenderable == null || _isRenderable.isRenderable) && this.enabled);
            for (LinkedListNode<RendererSlot> i = _renderers.First; i != null; i = i.Next)
            {
                var slot = i.Value;
                if (slot != null)
                {
                    slot.enabled = _renderable;
                }
            }
            for (LinkedListNode<ParticleSystem> i = _particleSystems.First; i != null; i = i.Next)
            {
                var slot = i.Value;
                slot.SetRenderable(_renderable);
            }
            if(VisibilityChanged!=null)
                VisibilityChanged(this, EventArgs.Empty);
        }
        public event EventHandler VisibilityChanged;
        /// <summary>
        /// If the asset finished while the component was disabled, OnAssetLoaded did nothing then,
        /// so the instance is built here unless a replacement is in place. Visibility and filters
        /// are refreshed either way.
        /// </summary>
        protected virtual void OnEnable()
        {
            if ((!isInstanced) && isAssetCompleted && (!_isReplaced))
            {
                OnAssetLoaded();
            }
            OnVisibilityChanged();
            this.ApplyFilter();
        }

        protected virtual void OnDisable()
        {
            OnVisibilityChanged();
        }

        /// <summary>
        /// Instancing waits for an enabled component; OnEnable catches up once the asset is
        /// complete.
        /// </summary>
        protected override void OnAssetLoaded()
        {
            if (this.enabled)
            {
                base.OnAssetLoaded();
            }
        }

        protected bool _isReplaced = false;
        protected Transform _replaced;
        /// <summary>
        /// Puts newInst in place of the instance without destroying the old one, which is returned
        /// to the caller. The instancing steps then parent newInst under this transform, apply the
        /// stored transform, layer and active state, and rebuild the lists. A second call before
        /// RestoreInstance returns null and changes nothing; a null newInst leaves no instance.
        /// </summary>
        public Transform ReplaceInstance(GameObject newInst)
        {
            if (_isReplaced)
                return null;

            _isReplaced = true;
            _replaced = _instTransform;
            _instTransform = newInst != null ? newInst.transform : null;

            OnAssetInstancing();
            OnAssetInstanced();

            return _replaced;
        }

        /// <summary>
        /// Puts back the saved instance and reapplies parent, transform, active state and scale,
        /// then rebuilds the lists; the replacement object is not touched. If none was saved but
        /// the asset has an object, a fresh clone is made instead.
        /// </summary>
        public void RestoreInstance()
        {
            if (!_isReplaced)
                return;

            this._instTransform = this._replaced;
            _replaced = null;
            _isReplaced = false;

            if (_instTransform != null)
            {
                this._instTransform.gameObject.SetActive(_bActived);
                this._instTransform.SetParent(this.transform);
                this._instTransform.localPosition = this._localPosition;
                this._instTransform.localRotation = this._localRotation;

                _ApplyScale();
                this.Retarget(true);
            }
            else if (this.prefab != null)
            {
                OnAssetInstancing();
                OnAssetInstanced();
            }
        }
        /// <summary>
        /// Runs before each instancing pass, so a new load replaces the previous instance instead
        /// of adding a second one.
        /// </summary>
        protected override void OnPreviousInstance()
        {
            if (_instTransform != null)
            {
                Destroy(_instTransform.gameObject);
                _instTransform = null;
            }
        }
        protected override void OnAssetInstancing()
        {
            base.OnAssetInstancing();

            // A new object is made only when no replacement is in place and no instance exists, so
            // repeated passes reuse the current one.
            if (!this._isReplaced && _instTransform == null)
            {
                if (this.asset != null && this.asset.GetObject() != null)
                {
                    if (this.asset.GetObject() is GameObject)
                    {
                        // The clone starts inactive so it is parented and positioned before it
                        // runs. It takes the source name, which drops the "(Clone)" suffix Unity
                        // adds.
                        var inst = (GameObject)Instantiate(this.asset.GetObject());
                        inst.SetActive(false);
                        inst.name = this.asset.GetObject().name;
                        _instTransform = inst.transform;
                    }
                    else
                    {
                        Debug.LogError("资源类型错误: " + this.asset.GetObject(), this.asset.GetObject());
                    }
                }

                // A missing asset or a non-GameObject asset still yields a placeholder named
                // PackageConfig.InvalidAsset, so the later steps have a transform to work with.
                if (_instTransform == null)
                    _instTransform = GameObjectEx.Create(PackageConfig.InvalidAsset).transform;
            }

            if (_instTransform != null)
            {
                GameObject go = _instTransform.gameObject;
                _instTransform.SetParent(this.transform);
                _instTransform.localPosition = this._localPosition;
                _instTransform.localRotation = this._localRotation;

                _ApplyScale();

                go.SetLayerNoOverride(gameObject.layer);
                go.SetActive(_bActived);
            }
        }

        protected override void OnAssetInstanced()
        {
            base.OnAssetInstanced();

            this.Retarget(true);
        }

        /// <summary>
        /// Discards the old lists, collects renderers and particle systems under the instance,
        /// skipping renderers flagged HideAndDontSave, and runs each item through the filters. With
        /// exEnabled set, the enable or disable handler is replayed so visibility follows the new
        /// lists.
        /// </summary>
        public virtual void Retarget(bool exEnabled)
        {
            _renderers.Clear();
            _particleSystems.Clear();

            if (_instTransform != null)
            {
                Renderer[] renderers = _instTransform.GetComponentsInChildren<Renderer>();
                if (renderers != null)
                {
                    for (int i = renderers.Length, j = 0; j < i; j++)
                    {
                        Renderer r = renderers[j];
                        if (r.hideFlags != HideFlags.HideAndDontSave)
                        {
                            RendererSlot slotRenderer = new RendererSlot(r);
                            _renderers.AddLast(slotRenderer);

                            this.ApplyFilter(slotRenderer);
                        }
                    }
                }

                ParticleSystem[] ps1s = _instTransform.GetComponentsInChildren<ParticleSystem>();
                if (ps1s != null)
                {
                    for (int i = ps1s.Length, j = 0; j < i; j++)
                    {
                        var ps1 = ps1s[j];
                        _particleSystems.AddLast(ps1);

                        this.ApplyFilter(ps1);
                    }
                }
            }

            if (exEnabled)
            {
                if (this.enabled)
                    this.OnEnable();
                else
                    this.OnDisable();
            }
        }

        /// <summary>
        /// Forgets the collected items without changing them; visibility changes and filters no
        /// longer reach them until Retarget runs.
        /// </summary>
        public void DropRenderers()
        {
            _renderers.Clear();
            _particleSystems.Clear();
        }

        /// <summary>
        /// The instance is destroyed before the base class releases the asset reference.
        /// </summary>
        protected override void OnDestroy()
        {
            _renderers.Clear();
            _particleSystems.Clear();
            if (_instTransform != null)
            {
                Destroy(_instTransform.gameObject);
                _instTransform = null;
            }

            base.OnDestroy();
        }

        ///< additional functions
        ///< renderer filter for this proxy
        public void RemoveFilter(IRendererFilter filter)
        {
            // Removes the first matching entry only and does not undo what that filter already did
            // to renderers.
            if (_rFilters != null)
            {
                _rFilters.Remove(filter);
            }
        }

        /// <summary>
        /// Filters keep insertion order and may repeat. Adding one does not process existing items;
        /// call ApplyFilter afterwards.
        /// </summary>
        public void AddFilter(IRendererFilter filter)
        {
            if (this._rFilters == null)
            {
                _rFilters = new LinkedList<IRendererFilter>();
            }
            _rFilters.AddLast(filter);
        }

        /// <summary>
        /// Returns the first filter assignable to T, in insertion order, or default(T) when none
        /// matches.
        /// </summary>
        public T GetFilter<T>() where T : IRendererFilter
        {
            if (_rFilters != null)
            {
                for (LinkedListNode<IRendererFilter> i = _rFilters.First; i != null; i = i.Next)
                {
                    var filter = i.Value;
                    if (filter is T)
                    {
                        return (T) filter;
                    }
                }
            }
            return default(T);
        }

        public void ClearFilter()
        {
            if (_rFilters != null)
            {
                _rFilters.Clear();
            }
        }

        public void SetRenderable(IRenderable renderable)
        {
            this._isRenderable = renderable;
        }

        /// <summary>
        /// Runs one filter over the current lists. Each renderer slot's enabled flag is recomputed
        /// first and the filter sees only enabled slots, while every particle system is processed;
        /// the per-filter hook runs last.
        /// </summary>
        public void ApplyFilter(IRendererFilter filter)
        {
            if (filter != null)
            {
                if (_renderers != null)
                {
                    for (LinkedListNode<RendererSlot> i = _renderers.First; i != null; i = i.Next)
                    {
                        var slot = i.Value;
                        slot.enabled = ((_isRenderable == null || _isRenderable.isRenderable) && this.enabled);
                        if (slot.enabled)
                        {
                            filter.OnProcessRenderer(this, slot);
                        }
                    }
                }

                if (_particleSystems != null)
                {
                    for (LinkedListNode<ParticleSystem> i = _particleSystems.First; i != null; i = i.Next)
                    {
                        var slot = i.Value;
                        slot.SetRenderable((_isRenderable == null || _isRenderable.isRenderable) && this.enabled);
                        filter.OnProcessParticleSystem(this, slot);
                    }
                }

                this.OnApplyFilterAdditional(filter);
            }
        }

        protected virtual void OnApplyFilterAdditional() { }
        protected virtual void OnApplyFilterAdditional(IRendererFilter filter) { }

        /// <summary>
        /// Runs every item through all filters in order, then the parameterless hook; with no
        /// filters nothing happens, not even the enabled recompute.
        /// </summary>
        public void ApplyFilter()
        {
            if (_rFilters != null && _rFilters.Count > 0)
            {
                for (LinkedListNode<RendererSlot> i = _renderers.First; i != null; i = i.Next)
                {
                    this.ApplyFilter(i.Value);
                }
                for (LinkedListNode<ParticleSystem> i = _particleSystems.First; i != null; i = i.Next)
                {
                    this.ApplyFilter(i.Value);
                }

                this.OnApplyFilterAdditional();
            }
        }

        /// <summary>
        /// Disabled slots skip the filters entirely.
        /// </summary>
        public void ApplyFilter(RendererSlot slot)
        {
            slot.enabled = ((_isRenderable == null || _isRenderable.isRenderable) && this.enabled);
            if (slot.enabled && _rFilters != null)
            {
                for (LinkedListNode<IRendererFilter> i = _rFilters.First; i != null; i = i.Next)
                {
                    i.Value.OnProcessRenderer(this, slot);
                }
            }
        }
        
        /// <summary>
        /// Unlike renderer slots, particle systems go through the filters even when not renderable.
        /// </summary>
        public void ApplyFilter(ParticleSystem ps)
        {
            ps.SetRenderable((_isRenderable == null || _isRenderable.isRenderable) && this.enabled);
            if (_rFilters != null)
            {
                for (LinkedListNode<IRendererFilter> i = _rFilters.First; i != null; i = i.Next)
                {
                    i.Value.OnProcessParticleSystem(this, ps);
                }
            }
        }
		
        /// <summary>
        /// Runs the destroy teardown without destroying the component: the instance is destroyed,
        /// the asset released and the proxy marked disposed, so later LoadFrom calls do nothing.
        /// </summary>
        public void DestorySelf()
        {
            this.OnDestroy();
        }

        #region interface IScalable
        bool IScalable.isDisposed
        {
            get { return this.isDisposed; }
        }
        GameObject IScalable.gameObject
        {
            get { return this.gameObject; }
        }
        #endregion
    }
}
