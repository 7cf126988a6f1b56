using UnityEngine;

namespace ME.Media {
    /// <summary>
    /// Copies the source's scale to the target every frame and removes itself once either side is
    /// null or disposed.
    /// </summary>
    public class SynchronizedScaler : MonoBehaviour {

        public IScalable source;
        public IScalable target;

        public SynchronizedScaler() {}

        /// <summary>
        /// Adds the scaler only when goSource has a ScalableMonoBehaviour; a second call adds a
        /// second scaler.
        /// </summary>
        public static void Setup(GameObject goSource, IScalable target) {
            if (goSource != null && target != null) {
                var scaler = goSource.GetComponent<ScalableMonoBehaviour>();
                if (scaler != null) {
                    var go = target.gameObject.AddComponent<SynchronizedScaler>();
                    go.source = scaler;
                    go.target = target;
                }
            }
        }

        void Update() {
            if (this.source != null && !this.source.isDisposed && this.target != null && !this.target.isDisposed) {
                this.target.scale = this.source.scale;
            } else {
                Destroy(this);
            }
        }
    }
}
