/*
 * Base for color values that ease toward a target over repeated Update calls and pass each
 * intermediate color to a subclass through OnUpdate. Setting value starts the transition. Update
 * then moves a fixed fraction of the remaining distance per call and stops once all four channels
 * are close enough, while Flush jumps straight to the target.
 */
using UnityEngine;

namespace ME.Media.Transition {
    public abstract class TransitionColor : ITransitionValue<Color>, IUpdateable {

        private string _name;
        private bool _enabled;
        /// <summary>
        /// Fraction of the remaining gap covered per Update call: at 0.1, red moving from 0 to 1
        /// goes through 0.1, 0.19, 0.271 and so on.
        /// </summary>
        private float _speed = 0.1f;
        protected Color _current;
        protected Color _value;

        public TransitionColor(string name, Color init) {
            this._name = name;
            this._value = this._current = init;
        }

        public Color value {
            get {
                return this._value;
            }
            set {
                this._value = value;
                // Assigning any value, even the current one, re-enables the transition, and an
                // equal value then finishes on the next Update.
                this.enabled = true;
            }
        }

        public string name {
            get {
                return this._name;
            }
        }

        public float speed {
            get {
                return this._speed;
            }
            set {
                this._speed = value;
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
            // Does nothing, not even OnUpdate, when no transition is running.
            if (this._enabled == true) {
                this._current = this._value;
                this._enabled = false;
                this.OnDisable();
                this.OnUpdate();
            }
        }

        public bool Update(float deltaTime) {
            // deltaTime is unused, so the easing rate depends on how often Update is called. Going
            // from 0 to 1 at speed 0.1, the gap is 0.9 to the power n and first falls below 0.005
            // at n = 51.
            if (this._enabled == true) {
                this._current = Color.Lerp(this._current, this._value, this._speed);
                if (Mathf.Abs(this._current.r - this._value.r) < 0.005f &&
                    Mathf.Abs(this._current.g - this._value.g) < 0.005f &&
                    Mathf.Abs(this._current.b - this._value.b) < 0.005f &&
                    Mathf.Abs(this._current.a - this._value.a) < 0.005f) {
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
