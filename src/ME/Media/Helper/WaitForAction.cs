using System;
using System.Collections;
using UnityEngine;

namespace ME.Media.Helper {
    /// <summary>
    /// Runs an action on a host object after a delay. Setup keeps one pending action per host
    /// (a new call replaces it); SetupNew adds another one beside the others.
    /// </summary>
    public class WaitForAction : MonoBehaviour {

        public float time;
        private Action<GameObject> _action;
        private bool _done;

        private IEnumerator _Wait() {
            if (time > 0f) {
                yield return new WaitForSeconds(time);
            }
            else {
                yield return null;
            }
            _done = true;
            var action = _action;
            _action = null;
            if (action != null) {
                action(gameObject);
            }
            Destroy(this);
        }

        private void _Start(float time, Action<GameObject> action) {
            this.time = time;
            _action = action;
            _done = false;
            StopCoroutine("_Wait");
            StartCoroutine("_Wait");
        }

        public static WaitForAction Setup(float time, GameObject host, Action<GameObject> action) {
            if (host == null) {
                return null;
            }
            var wait = host.GetComponent<WaitForAction>();
            if (wait == null || wait._done) {
                wait = host.AddComponent<WaitForAction>();
            }
            wait._Start(time, action);
            return wait;
        }

        public static WaitForAction SetupNew(float time, GameObject host, Action<GameObject> action) {
            if (host == null) {
                return null;
            }
            var wait = host.AddComponent<WaitForAction>();
            wait._Start(time, action);
            return wait;
        }

        /// <summary>
        /// Drops every pending action on the host without running it.
        /// </summary>
        public static void Unsetup(GameObject host) {
            if (host == null) {
                return;
            }
            var waits = host.GetComponents<WaitForAction>();
            for (int i = 0; i < waits.Length; i++) {
                waits[i]._action = null;
                waits[i].StopAllCoroutines();
                Destroy(waits[i]);
            }
        }
    }
}
