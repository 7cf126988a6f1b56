/*
 * Keeps an object's rotation equal to a camera's, so it faces the same way as the view, in edit
 * mode as well as at play time.
 */
using UnityEngine;

namespace ME.Media.Fx {
    [ExecuteInEditMode]
    public class Billboard : MonoBehaviour {
        private Transform _transform;
        private Transform _camera;

        void Awake() {
            _transform = transform;
        }

        /// <summary>
        /// Reuses an existing component on the object, so repeated calls add only one.
        /// </summary>
        public static Billboard Setup(GameObject go) {
            var billboard = go.GetComponent<Billboard>();
            return billboard != null ? billboard : go.AddComponent<Billboard>();
        }

        public void SetCamera(Transform cam) {
            _camera = cam;
        }

        private void OnEnable() {
            // With no camera given, the main camera is used. If there is none, Update does nothing
            // until SetCamera provides one.
            if (_camera == null) {
                var cam = Camera.main;
                if (cam == null) {
                    _camera = null;
                    return;
                } else {
                    _camera = cam.transform;
                    // A static object is aligned once and then disabled, so it stops following the
                    // camera afterwards.
                    if (gameObject.isStatic) {
                        Update();
                        enabled = false;
                    }
                }
            }
        }

        void Update() {
            if (_camera != null) {
                _transform.rotation = _camera.rotation;
            }
        }
    }
}
