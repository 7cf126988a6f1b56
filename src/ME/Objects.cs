/*
 * MonoBehaviour that only holds a public, serialized array of Unity objects.
 */
using UnityEngine;

namespace ME {

    public class Objects : MonoBehaviour {

        public UnityEngine.Object[] all;

    }
}
