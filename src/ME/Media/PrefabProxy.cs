/*
 * Loads a prefab onto a GameObjectProxy added to an object and lets an effect container control
 * it: the visible scale is the effect's own scale times the container's size scale, and destroying
 * the object unregisters it from its container.
 */
using UnityEngine;
using ME.Assets.Proxy;
using ME.Media.Fx;

namespace ME.Media
{
    /// <summary>
    /// An effect prefab hung on a soldier or placed in the scene. As an effect runtime it scales
    /// with its container and tells the container when it is destroyed.
    /// </summary>
    public class PrefabProxy : GameObjectProxy, IEffectRuntime
    {
        private IEffectRuntimeContainer _container;
        private float _fxScale = 1f;
        private float _sizeScale = 1f;
        private float _timeScale = 1f;

        public IEffectRuntimeContainer container
        {
            get { return _container; }
            set { _container = value; }
        }

        public override float scale
        {
            get { return _fxScale; }
            set
            {
                _fxScale = value;
                // Both setters recompute the product, so the order they are set in doesn't matter;
                // scale 2 with size scale 0.5 gives 1.
                base.scale = _fxScale * _sizeScale;
            }
        }

        public float sizeScale
        {
            get { return _sizeScale; }
            set
            {
                _sizeScale = value;
                base.scale = _fxScale * _sizeScale;
            }
        }

        public float timeScale
        {
            get { return _timeScale; }
            // Only stored; nothing here applies it to the prefab.
            set { _timeScale = value; }
        }

        public static PrefabProxy Create(GameObject go, string path)
        {
            var proxy = go.AddComponent<PrefabProxy>();
            proxy.LoadFrom<GameObject>(path);
            return proxy;
        }

        public void Destroy()
        {
            if (this != null)
            {
                Destroy(gameObject);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_container != null)
            {
                var container = _container;
                // The field is cleared before Remove, so any re-entry during the container's
                // clean-up finds no container to notify.
                _container = null;
                container.Remove(this);
            }
        }
    }
}
