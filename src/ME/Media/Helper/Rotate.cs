using UnityEngine;

namespace ME.Media.Helper {
    /// <summary>
    /// Turns the object's local euler angles from fromRotation to toRotation; speed is the share
    /// of the turn per second (0.04 takes 25 seconds). With loop it starts over at the end.
    /// </summary>
    public class Rotate : MonoBehaviour {

        public Vector3 fromRotation;
        public Vector3 toRotation;
        public float speed = 1f;
        public bool loop;

        private float _t;

        void Update() {
            _t += Time.deltaTime * speed;
            if (_t >= 1f) {
                if (loop) {
                    _t -= Mathf.Floor(_t);
                }
                else {
                    _t = 1f;
                    enabled = false;
                }
            }
            transform.localEulerAngles = Vector3.Lerp(fromRotation, toRotation, _t);
        }
    }
}
