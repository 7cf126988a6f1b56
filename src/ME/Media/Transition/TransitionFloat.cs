/*
 * Base for float values that ease toward a target and hand each step to a subclass through
 * OnUpdate. Setting value starts the transition, Update closes 20 percent of the remaining gap per
 * call until it is within 0.005, and Flush jumps to the target at once.
 */
using UnityEngine;

namespace ME.Media.Transition {
    public abstract class TransitionFloat : ITransitionValue<float>, IUpdateable {

        private string _name;
        private bool _enabled;
        protected float _current;
        protected float _value;

        public TransitionFloat(string name, float init) {
            this._name = name;
            this._value = this._current = init;
        }

        public float value {
            get {
                return this._value;
            }
            set {
                this._value = value;
                // Re-enables even when the new target equals the current value; the next Update
                // then snaps and stops.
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
            if (this._enabled == true) {
                this._current = this._value;
                this._enabled = false;
                this.OnDisable();
                this.OnUpdate();
            }
        }

        public bool Update(float deltaTime) {
            // The step is per call and ignores deltaTime. Example: moving from 0 toward 1 leaves a
            // gap of 0.8 to the power n, which first drops below 0.005 at n = 24, when the value
            // snaps to exactly 1.
            if (this._enabled == true) {
                this._current = Mathf.Lerp(this._current, this._value, 0.2f);
                if (Mathf.Abs(this._current - this._value) < 0.005f) {
                    this._current = this._value;
                    this._enabled = false;
                    this.OnDisable();
                }
                this.OnUpdate();
            }
            // Returns whether another Update call is still needed.
            return this._enabled;
        }

    }
}
