/*
 * Places an effect model on the planet surface at a 2D position. CreateFx makes it under the
 * scene's effect root and starts the load. SetPosition2d stores the position, subscribes to the
 * representation's Refreshed event and places the object, and each later refresh places it again.
 * The surface frame is combined with the effect's own rotation, the displayed scale is the effect
 * scale times sizeScale, and OnDestroy drops the event subscription.
 */
using System;
using UnityEngine;
using ME.Assets.Proxy;
using ME.Scene;
using ME.Utils;

namespace ME.Media.Fx
{
    /// <summary>
    /// An effect model standing on the planet at a 2D position. The instance is placed on the
    /// terrain surface each time the representation refreshes; localRotation and scale are the
    /// effect's own turn and size on top of the surface frame.
    /// </summary>
    public class PlanetFx : GameObjectProxy
    {
        protected PlanetRepresent _represent;
        protected Vector3 _pos2d;

        /// <summary>
        /// The representation whose Refreshed event is subscribed now; it is kept apart from
        /// _represent so _Listen can move the subscription when _represent changes.
        /// </summary>
        private PlanetRepresent _listened;
        private Quaternion _fxRotation = Quaternion.identity;
        private float _fxScale = 1f;
        private float _sizeScale = 1f;

        public Vector3 position2d { get { return _pos2d; } }

        /// <summary>
        /// Hides the base localRotation: reads return only the effect's own turn, while the
        /// rotation actually applied also holds the surface frame.
        /// </summary>
        public new Quaternion localRotation
        {
            get { return _fxRotation; }
            set
            {
                _fxRotation = value;
                _UpdatePlacement();
            }
        }

        public override float scale
        {
            get { return _fxScale; }
            set
            {
                _fxScale = value;
                // For example, scale 2 with sizeScale 0.5 gives a base scale of 1.
                base.scale = _fxScale * _sizeScale;
            }
        }

        /// <summary>
        /// Extra factor on scale, e.g. the caster's effect scale.
        /// </summary>
        public float sizeScale
        {
            get { return _sizeScale; }
            set
            {
                _sizeScale = value;
                base.scale = _fxScale * _sizeScale;
            }
        }

        public static PlanetFx CreateFx(PlanetScene scene, string path)
        {
            if (scene == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            GameObject go = GameObjectEx.Create("fx", scene.sfxRoot);
            PlanetFx fx = go.AddComponent<PlanetFx>();
            fx._represent = scene.represent;
            fx.LoadFrom<GameObject>(path);
            return fx;
        }

        public void SetPosition2d(Vector3 pos2d)
        {
            _pos2d = pos2d;
            _Listen();
            _UpdatePlacement();
        }

        private void _Listen()
        {
            if (_listened != _represent)
            {
                if (_listened != null)
                {
                    _listened.Refreshed -= _represent_Refreshed;
                }
                _listened = _represent;
                if (_listened != null)
                {
                    _listened.Refreshed += _represent_Refreshed;
                }
            }
        }

        private void _represent_Refreshed(object sender, EventArgs e)
        {
            _UpdatePlacement();
        }

        private void _UpdatePlacement()
        {
            Vector3 position = Vector3.zero;
            Quaternion rotation = Quaternion.identity;
            float height = 0f;
            // When the representation is missing, needs a full rebuild or cannot translate the
            // position, the object keeps its last position and only its own turn is applied until
            // a later Refreshed places it.
            if (_represent != null && !_represent.needRebuildAll && _represent.TranslatePositionExtra(_pos2d, ref position, ref rotation, ref height))
            {
                base.localPosition = position;
                base.localRotation = rotation * _fxRotation;
            }
            else
            {
                base.localRotation = _fxRotation;
            }
        }

        protected override void OnDestroy()
        {
            if (_listened != null)
            {
                _listened.Refreshed -= _represent_Refreshed;
                _listened = null;
            }
            base.OnDestroy();
        }
    }
}
