using UnityEngine;

namespace ME.Media.Helper {
    /// <summary>
    /// Pulses the object's local scale between fromScale and toScale, one way per period
    /// seconds, while enabled.
    /// </summary>
    public class Scale : MonoBehaviour {

        public Vector3 fromScale = Vector3.one;
        public Vector3 toScale = new Vector3(1.1f, 1.1f, 1.1f);
        public float period = 0.5f;

        private float _t;

        void OnEnable() {
            _t = 0f;
        }

        void Update() {
            if (period <= 0f) {
                return;
            }
            _t += Time.deltaTime / period;
            // Ping-pong: 0..1 grows, 1..2 shrinks.
            float k = Mathf.PingPong(_t, 1f);
            transform.localScale = Vector3.Lerp(fromScale, toScale, k);
        }
    }
}
