/*
 * Turns a transform toward a bind point every LateUpdate, or toward the bind root when the bind
 * point yields no transform, easing the rotation with Quaternion.Lerp. Setup reuses or adds the
 * component on the host, enables it only when a bind root is given, and applies one step at once.
 * Clear destroys it.
 */
using UnityEngine;
using ME.Media.Model;

namespace ME.Media.Fx {
    public class LookAtBindPoint : MonoBehaviour {
        private Transform _transform;

        public Transform bindRoot;
        public BindPoint bindPoint;

        void Awake() {
            _transform = transform;
        }

        public static LookAtBindPoint Setup(GameObject host, Transform bindRoot, BindPoint bindPoint) {
            var look = host.GetComponent<LookAtBindPoint>();
            if (look == null) look = host.AddComponent<LookAtBindPoint>();
            look.enabled = bindRoot != null;
            look.bindRoot = bindRoot;
            look.bindPoint = bindPoint;
            // Covers a component whose Awake has not run, as on an inactive host.
            if (look._transform == null) look._transform = host.transform;
            look.LateUpdate();
            return look;
        }

        /// <summary>
        /// This overload rotates the given target transform instead of the host's own.
        /// </summary>
        public static LookAtBindPoint Setup(GameObject host, Transform target, Transform bindRoot, BindPoint bindPoint) {
            var look = host.GetComponent<LookAtBindPoint>();
            if (look == null) look = host.AddComponent<LookAtBindPoint>();
            look.enabled = bindRoot != null;
            look.bindRoot = bindRoot;
            look.bindPoint = bindPoint;
            // Overwrites any earlier rotated transform, unlike the other overload.
            look._transform = target;
            look.LateUpdate();
            return look;
        }

        public static void Clear(GameObject host) {
            var look = host.GetComponent<LookAtBindPoint>();
            if (look != null) {
                Object.Destroy(look);
            }
        }

        void LateUpdate() {
            if(bindPoint != null) {
                Transform target = bindPoint.transform ?? bindRoot;

                if (target != null) {
                    Quaternion look = Quaternion.LookRotation(target.position - _transform.position);
                    // The blend factor is deltaTime * 50, about 0.83 at 60 fps. Quaternion.Lerp
                    // clamps it to 1 for frames longer than 0.02 s, where the rotation snaps
                    // straight to the bind point.
                    _transform.rotation = Quaternion.Lerp(_transform.rotation, look, Time.deltaTime * 50.0f);
                }
            }
        }
    }
}
