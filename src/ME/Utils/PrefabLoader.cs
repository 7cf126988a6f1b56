/*
 * On Awake, instantiates the assigned prefab under parent, or under this object's transform when
 * parent is null. It then applies the local position, Euler rotation and scale, and gives the copy
 * its new parent's layer. With no prefab the component destroys itself and nothing is created.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ME.Utils
{
    public class PrefabLoader : MonoBehaviour
    {
        public GameObject prefab;
        public Transform parent;
        public Vector3 position = Vector3.zero;
        public Vector3 rotation = Vector3.zero;
        public Vector3 scale = Vector3.one;

        private void Awake()
        {
            if (prefab == null)
            {
                Destroy(this);
                return;
            }

            GameObject go = GameObject.Instantiate(prefab);
            go.transform.SetParent(parent ?? transform);
            go.transform.localPosition = position;
            go.transform.localRotation = Quaternion.Euler(rotation);
            go.transform.localScale = scale;

            go.SetLayer(go.transform.parent.gameObject.layer);
        }

    }
}
