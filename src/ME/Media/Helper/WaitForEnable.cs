/*
 * Switches a target Behaviour's enabled flag to a chosen value after a delay. Start runs as a
 * coroutine when Unity starts the component, and Setup adds the component to a host or reuses an
 * existing one and restarts its countdown.
 */
using System.Collections;
using UnityEngine;

namespace ME.Media.Helper {
    public class WaitForEnable : MonoBehaviour {

        public float time;
        public Behaviour target;
        public bool isEnabled;

        private IEnumerator Start() {

            yield return new WaitForSeconds(time);
            this.target.enabled = this.isEnabled;

        }

        public static WaitForEnable Setup(float time, bool isEnabled, GameObject host, Behaviour target) {

            var go = host.GetComponent<WaitForEnable>();
            if (go == null) {
                go = host.AddComponent<WaitForEnable>();
            } else {
                // The restarted coroutine halts at its first yield, so the fields assigned below
                // are in place before it reads them.
                go.StopCoroutine("Start");
                go.time = time;
                go.StartCoroutine("Start");
            }
            go.time = time;
            go.isEnabled = isEnabled;
            go.target = target;
            return go;

        }

    }
}
