/*
 * Scales trail widths. Setup puts one scaler on each object under the given object that has a
 * trail renderer, and the scale setter multiplies the widths recorded in Awake.
 */
using UnityEngine;

namespace ME.Media.Fx {
    /// <summary>
    /// Keeps a trail renderer's widths from Awake and rescales from them, so successive scales
    /// replace each other instead of compounding.
    /// </summary>
    public class TrailRendererScalerRT : MonoBehaviour, IScalable {

        /// <summary>
        /// Unity's overloaded equality makes this true once the component has been destroyed.
        /// </summary>
        public bool isDisposed { get { return this == null; } }

        private TrailRenderer _trail;
        private float _startWidth;
        private float _endWidth;
        private float _scale = 1f;

        public float scale {
            get { return _scale; }
            set {
                // Zero and unchanged values are ignored. With start width 0.4, scale 1.5 gives
                // 0.6, and a later scale of 0.5 gives 0.2, not 0.3.
                if (_scale != value && value != 0) {
                    _scale = value;
                    if (_trail != null) {
                        _trail.startWidth = _startWidth * _scale;
                        _trail.endWidth = _endWidth * _scale;
                    }
                }
            }
        }

        void Awake() {
            _trail = GetComponent<TrailRenderer>();
            if (_trail != null) {
                _startWidth = _trail.startWidth;
                _endWidth = _trail.endWidth;
            }
        }

        public static void Setup(GameObject go, float scale) {
            TrailRenderer[] trails = go.GetComponentsInChildren<TrailRenderer>();
            for (int i = 0; i < trails.Length; i++) {
                var host = trails[i].gameObject;
                var scaler = host.GetComponent<TrailRendererScalerRT>();
                if (scaler == null) scaler = host.AddComponent<TrailRendererScalerRT>();
                scaler.scale = scale;
            }
        }

        GameObject IScalable.gameObject {
            get { return base.gameObject; }
        }
    }
}
