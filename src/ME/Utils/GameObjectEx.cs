/*
 * Creates GameObjects, adds components only when they are missing, and sets layers over a
 * hierarchy in three ways: on every descendant, only where the layer is still 0, or stopping at
 * descendants that carry a GameObjectProxy. Each layer method recurses through the children. In
 * the two limited forms, a child is reached only if its parent was changed.
 */
using ME.Assets.Proxy;
using UnityEngine;

namespace ME.Utils
{
    public static class GameObjectEx
    {
        public static bool _log = false;

        public static GameObject Create()
        {
            return new GameObject();
        }

        public static GameObject Create(string name)
        {
            return new GameObject(name);
        }

        public static GameObject Create(string name, HideFlags flags)
        {
            return new GameObject(name) { hideFlags = flags };
        }

        public static GameObject Create(string name, GameObject parent)
        {
            return Create(name, parent.transform);
        }

        public static GameObject Create(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            Transform transform = go.transform;
            // Setting parent keeps the world pose. The local position, rotation and scale are
            // therefore reset afterwards, placing the object at the parent's origin with no extra
            // rotation or scale.
            transform.parent = parent;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            return go;
        }

        /// <summary>
        /// Returns the existing T when there is one, so repeated calls never add a second copy.
        /// </summary>
        public static T AddComponentEx<T>(this GameObject self) where T : Component
        {
            T script = self.GetComponent<T>();
            if (script == null)
            {
                script = self.AddComponent<T>();
            }
            return script;
        }

        public static bool IsActive(GameObject obj)
        {
            return obj != null && obj.activeInHierarchy;
        }

        public static void SetLayer(this GameObject obj, string layer)
        {
            SetLayer(obj, LayerMask.NameToLayer(layer));
        }

        public static void SetLayer(this GameObject obj, int layer)
        {
            obj.layer = layer;
            var t = obj.transform;
            for (int i = 0, childCount = t.childCount; i < childCount; ++i)
            {
                SetLayer(t.GetChild(i).gameObject, layer);
            }
        }

        public static void SetLayerNoOverride(this GameObject obj, int layer)
        {
            // An object already on a non-zero layer is left unchanged, together with its whole
            // subtree.
            if (obj.layer == 0)
            {
                obj.layer = layer;
                var t = obj.transform;
                for (int i = 0, childCount = t.childCount; i < childCount; ++i)
                {
                    SetLayerNoOverride(t.GetChild(i).gameObject, layer);
                }
            }
        }

        public static void SetLayerNoProxy(GameObject root, GameObject obj, int layer)
        {
            // The root is changed even if it has a proxy. Any other object with a proxy keeps its
            // layer, and so does its whole subtree.
            if (obj != root && obj.GetComponent<GameObjectProxy>() != null)
            {
                return;
            }

            obj.layer = layer;
            var t = obj.transform;
            for (int i = 0, childCount = t.childCount; i < childCount; ++i)
            {
                SetLayerNoProxy(root, t.GetChild(i).gameObject, layer);
            }
        }
    }
}
