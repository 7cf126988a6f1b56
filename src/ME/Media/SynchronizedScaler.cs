using UnityEngine;

namespace ME.Media {
    /// <summary>
    /// Copies the source's scale to the target every frame and removes itself once either side is
    /// null.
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
            if (IsAlive(this.source) && IsAlive(this.target)) {
                this.target.scale = this.source.scale;
            } else {
                Destroy(this);
            }
        }

        private static bool IsAlive(IScalable scalable) {
            var unityObject = scalable as UnityEngine.Object;
            return ReferenceEquals(unityObject, null) ? scalable != null : unityObject != null;
        }
    }
}
