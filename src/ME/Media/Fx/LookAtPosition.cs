/*
 * Rotates the object each frame toward a world position, optionally zeroing chosen axes of the
 * direction, then applies a fixed Euler offset. It runs in edit mode too.
 */
using UnityEngine;

namespace ME.Media.Fx {
    [ExecuteInEditMode]
    public class LookAtPosition : MonoBehaviour {
        public Vector3 targetPosition;
        public bool fixedX;
        public bool fixedY;
        public bool fixedZ;

        public Vector3 offset;
        private Quaternion _offsetRot;

        private Transform _thisTransform;

        private void Awake() {
            _thisTransform = transform;
        }

        private void OnEnable () {
            // The offset is converted only here, so edits to it take effect after the component is
            // re-enabled.
            _offsetRot = Quaternion.Euler(offset);
        }

        private void Update () {
            var dir = targetPosition - _thisTransform.position;

            if (fixedX) { dir.x = 0; }
            // For example, fixedY flattens the direction so the object turns only around the
            // vertical axis.
            if (fixedY) { dir.y = 0; }
            if (fixedZ) { dir.z = 0; }

            _thisTransform.rotation = Quaternion.LookRotation(dir) * _offsetRot;
        }
    }
}
