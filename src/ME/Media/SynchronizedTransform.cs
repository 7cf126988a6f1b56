/*
 * Makes its host follow a bind point every frame, copying world position and rotation from the
 * bind point's Transform, or from bindRoot when that is unset. Setup attaches or reuses the
 * component and snaps the host into place at once. When bindRoot is null and there is nothing to
 * copy, the whole host GameObject is destroyed immediately, not just this component.
 */
using UnityEngine;
using ME.Media.Model;

namespace ME.Media {
    public class SynchronizedTransform : MonoBehaviour {

        private Transform _transform;
        public Transform bindRoot;
        public BindPoint bindPoint;

        public SynchronizedTransform() {}

        /// <summary>
        /// Caches the transform that Update writes to; while it is null, Update copies nothing.
        /// </summary>
        void Awake() {
            this._transform = this.transform;
        }

        public static SynchronizedTransform Setup(GameObject host, Transform bindRoot, BindPoint bindPoint) {
            var go = host.GetComponent<SynchronizedTransform>();
            if (go == null) go = host.AddComponent<SynchronizedTransform>();
            // Without a bindRoot the component starts disabled, so Unity never calls Update and
            // only the immediate call below runs.
            go.enabled = bindRoot != null;
            go.bindRoot = bindRoot;
            go.bindPoint = bindPoint;
            go.Update();
            return go;
        }


        public static void Clear(GameObject host) {
            var comp = host.GetComponent<SynchronizedTransform>();
            if (comp != null) {
                Destroy(comp);
            }
        }

        void Update() {
            if (this.bindPoint != null) {
                var trans = this.bindPoint.transform != null ? this.bindPoint.transform : this.bindRoot;
                if (trans != null && this._transform != null) {
                    this._transform.position = trans.position;
                    this._transform.rotation = trans.rotation;
                } else {
                    if (this.bindRoot == null) {
                        DestroyImmediate(this.gameObject);
                    }
                }
            } else {
                if (this.bindRoot == null) {
                    DestroyImmediate(this.gameObject);
                }
            }
        }
    }
}
