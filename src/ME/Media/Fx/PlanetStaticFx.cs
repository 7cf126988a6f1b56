/*
 * Adds effect-runtime behaviour to a planet effect. SetSoldier subscribes to the soldier's
 * Position2dChanged and Destroy events, so the effect moves with the soldier and stops following
 * when the soldier goes. Destroy, or Unity destroying the object, unsubscribes and then removes
 * the effect from its container, which is set by whoever adds it.
 */
using UnityEngine;
using ME.Entity;
using ME.Scene;
using ME.Utils;

namespace ME.Media.Fx
{
    /// <summary>
    /// A planet effect that can follow a soldier's 2D position and runs as an effect runtime.
    /// </summary>
    public class PlanetStaticFx : PlanetFx, IEffectRuntime
    {
        private PlanetSoldier _who;
        private float _timeScale = 1f;
        private IEffectRuntimeContainer _container;

        public PlanetSoldier who { get { return _who; } }

        public float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value; }
        }

        public static PlanetStaticFx CreateStaticFx(PlanetScene scene, string path)
        {
            if (scene == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            GameObject go = GameObjectEx.Create("sfx", scene.sfxRoot);
            PlanetStaticFx fx = go.AddComponent<PlanetStaticFx>();
            fx._represent = scene.represent;
            fx.LoadFrom<GameObject>(path);
            return fx;
        }

        /// <summary>
        /// The effect container this runtime belongs to; it is told when the effect goes away.
        /// </summary>
        public IEffectRuntimeContainer container
        {
            get { return _container; }
            set { _container = value; }
        }

        /// <summary>
        /// Follows the soldier until it is destroyed or another (or null) is set.
        /// </summary>
        public void SetSoldier(PlanetSoldier who)
        {
            // Setting the same soldier again does nothing; a new soldier is followed at once from
            // its current 2D position.
            if (_who != who)
            {
                if (_who != null)
                {
                    _who.Unregister0("Position2dChanged", _who_Position2dChanged);
                    _who.Unregister0("Destroy", _who_Destroy);
                }
                _who = who;
                if (_who != null)
                {
                    _who.Register0("Position2dChanged", _who_Position2dChanged, false);
                    _who.Register0("Destroy", _who_Destroy, false);
                    SetPosition2d(_who.position2d);
                }
            }
        }

        private void _who_Position2dChanged()
        {
            if (_who != null)
            {
                SetPosition2d(_who.position2d);
            }
        }

        private void _who_Destroy()
        {
            // This only stops the following; the effect stays where the soldier last stood.
            SetSoldier(null);
        }

        public void Destroy()
        {
            SetSoldier(null);
            // The Unity null check skips destroying the object when this component has already
            // been destroyed.
            if (this != null)
            {
                Destroy(gameObject);
            }
        }

        protected override void OnDestroy()
        {
            SetSoldier(null);
            base.OnDestroy();
            if (_container != null)
            {
                // The field is cleared before Remove, so the container is told only once.
                var container = _container;
                _container = null;
                container.Remove(this);
            }
        }
    }
}
