/*
 * Base for Vector4 values that ease toward a target and pass each intermediate vector to a
 * subclass through OnUpdate. Setting value starts the transition, Update moves 10 percent of the
 * remaining gap per call, and Flush completes it at once.
 */
using UnityEngine;

namespace ME.Media.Transition {
    public abstract class TransitionVector4 : ITransitionValue<Vector4>, IUpdateable {

        private string _name;
        private bool _enabled;

        protected Vector4 _current;
        protected Vector4 _value;

        public TransitionVector4(string name, Vector4 init) {
            this._name = name;
            this._value = this._current = init;
        }

        public Vector4 value {
            get {
                return this._value;
            }
            set {
                this._value = value;
                // Assigning any value restarts the transition, including one equal to the current
                // vector.
                this.enabled = true;
            }
        }

        public string name {
            get {
                return this._name;
            }
        }

        public bool enabled {
            get {
                return this._enabled;
            }
            set {
                if (this._enabled != value) {
                    this._enabled = value;
                    if (value == true) {
                        this.OnEnable();
                    } else {
                        this.OnDisable();
                    }
                }
            }
        }

        public abstract void OnUpdate();

        protected virtual void OnEnable() {

        }

        protected virtual void OnDisable() {

        }

        public void Flush() {
            // Skips everything, OnUpdate included, when no transition is running.
            if (this._enabled == true) {
                this._current = this._value;
                this._enabled = false;
                this.OnDisable();
                this.OnUpdate();
            }
        }

        public bool Update(float deltaTime) {
            if (this._enabled == true) {
                // deltaTime is ignored and progress is per call. The stop tolerance of 0.05 per
                // component is absolute, so larger moves need more calls: 0 to 1 stops at n = 29,
                // since 0.9 to the 29th is about 0.047, while 0 to 10 needs 51.
                this._current = Vector4.Lerp(this._current, this._value, 0.1f);
                if (Mathf.Abs(this._current.x - this._value.x) < 0.05f && 
                    Mathf.Abs(this._current.y - this._value.y) < 0.05f && 
                    Mathf.Abs(this._current.z - this._value.z) < 0.05f && 
                    Mathf.Abs(this._current.w - this._value.w) < 0.05f) {
                    this._current = this._value;
                    this._enabled = false;
                    this.OnDisable();
                }
                this.OnUpdate();
            }
            return this._enabled;
        }

    }
}
