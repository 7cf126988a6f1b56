using UnityEngine;

namespace ME.Media.Fx {
    /// <summary>
    /// Turns the object to face the target, or the main camera when no target is set. With
    /// fixedY only the turn about the vertical axis is applied.
    /// </summary>
    public class LookAt : MonoBehaviour {

        public Transform target;
        public bool fixedY;

        private Transform _transform;

        void Awake() {
            _transform = transform;
        }

        void LateUpdate() {
            Transform t = target;
            if (t == null) {
                var cam = Camera.main;
                if (cam == null) {
                    return;
                }
                t = cam.transform;
            }
            Vector3 dir = t.position - _transform.position;
            if (fixedY) {
                dir.y = 0f;
            }
            if (dir.sqrMagnitude > 0f) {
                _transform.rotation = Quaternion.LookRotation(dir);
            }
        }
    }
}
