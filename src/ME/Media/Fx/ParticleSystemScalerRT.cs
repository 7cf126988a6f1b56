/*
 * Keeps a particle system's start speed, start size, gravity modifier and particle cap at a
 * multiple of the values read in Awake, so the scale can change at run time without drift. Setting
 * scale always multiplies the stored base values, not the current ones. The static helpers find or
 * add the component on a particle system's object, or on each object in a hierarchy that has a
 * particle system, and set its scale.
 */
using UnityEngine;

namespace ME.Media.Fx {
    public class ParticleSystemScalerRT : MonoBehaviour, IScalable {

        /// <summary>
        /// Compares with Unity's overloaded null, so it reports true once the component has been
        /// destroyed.
        /// </summary>
        public bool isDisposed { get { return this == null; } }
        
        private float _startSpeed;
        private float _startSize;
        private float _gravityModifier;
        private float _maxParticles;
        private ParticleSystem _ps;
        /// <summary>
        /// Starts at 1, so the base values read in Awake count as unscaled.
        /// </summary>
        private float _scale = 1f;

        public float scale {
            get {
                return this._scale;
            }
            set {
                // Equal values and zero are ignored. Setting 2 and then 0.5 gives a start size of
                // base times 0.5, not base times 2 times 0.5.
                if (this._scale != value && value != 0) {
                    this._scale = value;
                    if (this._ps != null) {
                        this._ps.startSpeed = this._startSpeed * this._scale;
                        this._ps.startSize = this._startSize * this._scale;
                        this._ps.gravityModifier = this._gravityModifier * this._scale;
                        // The cap is truncated and kept at 1 or more; e.g. a base of 10 with scale
                        // 0.05 gives 0, which is raised to 1.
                        this._ps.maxParticles = Mathf.Max(1, (int)(this._maxParticles * this._scale));
                    }
                }
            }
        }

        void Awake() {
            this._ps = this.GetComponent<ParticleSystem>();
            if (this._ps != null) {
                this._maxParticles = this._ps.maxParticles;
                this._startSpeed = this._ps.startSpeed;
                this._startSize = this._ps.startSize;
                this._gravityModifier = this._ps.gravityModifier;
            }
        }

        public static ParticleSystemScalerRT Get(GameObject go) {

            var ps = go.GetComponent<ParticleSystemScalerRT>();
            return ps != null ? ps : go.AddComponent<ParticleSystemScalerRT>();

        }

        public static void Setup(ParticleSystem ps, float scale) {

            if (ps != null) {
                var go = ps.gameObject;
                if (go != null) {
                    var ps2 = go.GetComponent<ParticleSystemScalerRT>();
                    if (ps2 == null) ps2 = go.AddComponent<ParticleSystemScalerRT>();
                    ps2.scale = scale;
                }
            }
            
        }

        /// <summary>
        /// Each active particle system in go and its descendants gets its own scaler, set to the
        /// same scale.
        /// </summary>
        public static void Setup(GameObject go, float scale) {
            ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>();
            for (int j = 0, pssLength = pss.Length; j < pssLength; j++) {
                ParticleSystemScalerRT.Get(pss[j].gameObject).scale = scale;
            }
        }
        
        /// <summary>
        /// Explicit IScalable member that returns the component's own GameObject.
        /// </summary>
        GameObject IScalable.gameObject {
            get {
                return base.gameObject;
            }
        }

    }

}
