using System.Collections;
using UnityEngine;

namespace ME.Media.Helper {
    /// <summary>
    /// Destroys a target object time seconds after Setup; the timer lives on the host.
    /// </summary>
    public class WaitForDestroy : MonoBehaviour {

        public float time;
        public GameObject target;

        private IEnumerator _Wait() {
            yield return new WaitForSeconds(time);
            if (target != null) {
                Destroy(target);
            }
        }

        public static WaitForDestroy Setup(float time, GameObject target) {
            return Setup(time, target, target);
        }

        /// <summary>
        /// A second call on the same host restarts the wait with the new time and target.
        /// </summary>
        public static WaitForDestroy Setup(float time, GameObject host, GameObject target) {
            if (host == null) {
                return null;
            }
            var wait = host.GetComponent<WaitForDestroy>();
            if (wait == null) wait = host.AddComponent<WaitForDestroy>();
            wait.time = time;
            wait.target = target;
            wait.StopCoroutine("_Wait");
            wait.StartCoroutine("_Wait");
            return wait;
        }
    }
}
