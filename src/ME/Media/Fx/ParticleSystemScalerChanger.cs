/*
 * Scales the particle system on the same object once, in Awake, by the scale field. Start speed,
 * start size and gravity modifier are multiplied, and the particle cap is multiplied and truncated
 * but kept at 1 or more.
 */
using UnityEngine;

namespace ME.Media.Fx {
    public class ParticleSystemScalerChanger : MonoBehaviour {

        private float _startSpeed;
        private float _startSize;
        private float _gravityModifier;
        private float _maxParticles;
        private ParticleSystem _ps;

        public float scale;

        void Awake() {
            this._ps = this.GetComponent<ParticleSystem>();
            if (this._ps != null) {
                this._maxParticles = this._ps.maxParticles;
                this._startSpeed = this._ps.startSpeed;
                this._startSize = this._ps.startSize;
                this._gravityModifier = this._ps.gravityModifier;
                this._ps.startSpeed = this._startSpeed * this.scale;
                this._ps.startSize = this._startSize * this.scale;
                this._ps.gravityModifier = this._gravityModifier * this.scale;
                // e.g. a cap of 1000 with scale 0.5 gives 500, while a scale of 0.0005 would give
                // 0 and is raised to 1.
                this._ps.maxParticles = Mathf.Max(1, (int)(this._maxParticles * this.scale));
            }
        }

    }

}
