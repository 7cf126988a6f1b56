/*
 * Animates a GameObject's local scale from fromScale toward toScale with a damped spring, then
 * switches itself off once the motion settles. The static CreateSpring overloads attach or reuse
 * the component and set its constants. OnEnable restarts the motion from fromScale, Update steps
 * it each frame, and OnDisable snaps the scale to toScale.
 */
using UnityEngine;

namespace ME.Media.Helper {
    /// <summary>
    /// 弹簧缩放效果
    /// </summary>
    public class Spring : MonoBehaviour {
        private const float FIX_MOTION = 80f;

        private Vector3 _v;
        private Transform _transform;

        // spring property  
        public float motionK = 0.2f;
        public float damp = 0.8f;

        // target Vector3  
        public Vector3 fromScale = new Vector3(0.5f, 0.5f, 0.5f);
        public Vector3 toScale = Vector3.one;

        private void Awake() {
            _transform = this.transform;
        }

        /// <summary>
        /// A reused component is disabled and re-enabled so that OnDisable snaps to the old target
        /// and OnEnable restarts from fromScale. A new component instead takes the object's current
        /// scale as its target.
        /// </summary>
        public static Spring CreateSpring(GameObject go, float k, float d) {
            Spring s = go.GetComponent<Spring>();
            if (s != null) {
                s.enabled = false;
                s.motionK = k;
                s.damp = d;
                s.enabled = true;
            } else {

                Vector3 originalScale = go.transform.localScale;
                s = go.AddComponent<Spring>();
                s.motionK = k;
                s.damp = d;

                s.toScale = originalScale;
            }

            return s;
        }

        public static Spring CreateSpring(GameObject go, Vector3 from, Vector3 to, float k, float d) {
            Spring s = go.GetComponent<Spring>();
            if (s != null) {
                s.motionK = k;
                s.damp = d;
                s.fromScale = from;
                s.toScale = to;

                // Setting enabled to true on a component that is already enabled does not call
                // OnEnable, so the restart is invoked directly.
                if (s.enabled)
                    s.OnEnable();
                else
                    s.enabled = true;
            }
            else {
                s = go.AddComponent<Spring>();
                s.motionK = k;
                s.damp = d;
                s.fromScale = from;
                s.toScale = to;
                // On an active object, AddComponent already ran Awake and OnEnable with the
                // default fromScale, so OnEnable runs again to start from the given one.
                if (go.activeInHierarchy)
                    s.OnEnable();
            }          

            return s;
        }

        private void OnEnable() {
            _transform.localScale = fromScale;
            _v = Vector3.zero;
        }

        private void OnDisable() {
            _transform.localScale = toScale;
        }

        private void Update() {
            Vector3 p = _transform.localScale;
            float time = Time.deltaTime;
            // Long frames are split into fixed steps so one large deltaTime cannot overshoot. With
            // the defaults, each full step adds about 0.53 of the remaining gap to the velocity:
            // from 0.5 toward 1 that gives v≈0.27 and p≈0.77.
            while (time > 0.0333f) {
                Vector3 a = toScale - p;
                _v += a * motionK * FIX_MOTION * 0.0333f;
                p += _v;
                _v *= damp;
                time -= 0.0333f;
            }
            {
                Vector3 a = toScale - p;
                _v += a * motionK * FIX_MOTION * time;
                p += _v;
                _v *= damp;
            }

            // final, set to real scale  
            _transform.localScale = p;

            // Disabling the component also triggers OnDisable, which snaps the scale exactly to
            // toScale.
            if (_v.sqrMagnitude < 0.000000001f) {
                this.enabled = false;
                return;
            }
        }
    }
}
