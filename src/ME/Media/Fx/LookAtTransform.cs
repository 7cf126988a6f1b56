/*
 * Turns a transform toward a target each LateUpdate, easing with Quaternion.Lerp. Setup reuses or
 * adds the component on the host, enables it only when a target is given, chooses which transform
 * to rotate and applies one step at once. Clear destroys the component.
 */
using UnityEngine;

namespace ME.Media.Fx {
    public class LookAtTransform : MonoBehaviour {
        private Transform _transform;
        public Transform target;

        private void Awake() {
            _transform = transform;
        }

        public static LookAtTransform Setup(GameObject host, Transform target) {
            var look = host.GetComponent<LookAtTransform>();
            if (look == null) look = host.AddComponent<LookAtTransform>();
            // With a null target the component is disabled, so Unity skips its LateUpdate.
            look.enabled = target != null;
            look.target = target;
            // Covers a component whose Awake has not run, as on an inactive host.
            if (look._transform == null) look._transform = host.transform;
            look.LateUpdate();
            return look;
        }

        public static LookAtTransform Setup(GameObject host, Transform who, Transform target) {
            var look = host.GetComponent<LookAtTransform>();
            if (look == null) look = host.AddComponent<LookAtTransform>();
            look.enabled = target != null;
            look.target = target;
            // Rotates who instead of the host's own transform.
            look._transform = who;
            look.LateUpdate();
            return look;
        }

        public static void Clear(GameObject host) {
            var look = host.GetComponent<LookAtTransform>();
            if (look != null) {
                Object.Destroy(look);
            }
        }

        private void LateUpdate() {
            if (target != null) {
                Quaternion look = Quaternion.LookRotation(target.position - _transform.position);
                // The blend factor is deltaTime * 30, 0.5 at 60 fps. It reaches 1 at frames of
                // 1/30 s or longer, where the rotation snaps to face the target.
                _transform.rotation = Quaternion.Lerp(_transform.rotation, look, Time.deltaTime * 30.0f);
            }
        }
    }
}
