/*
 * Extension helpers for Unity transforms: resetting local position, rotation and scale, creating
 * and destroying children, searching a hierarchy by name or by a sequence of names, and yaw-only
 * facing and distance on the XZ plane. The GameObject Normalize overloads forward to the Transform
 * overload, which does the reset, and CreateChild repeats that reset after parenting. FindAny
 * builds on the recursive Find, while DeepFind relies on Unity's own Transform.Find. No state is
 * kept between calls.
 */
using UnityEngine;
using LuaInterface;
namespace ME.Utils
{
    [LuaBind]
    public static class TransformEx
    {
        public static GameObject Normalize(this GameObject go)
        {
            // A null GameObject gives null; otherwise the Transform result is turned back into its
            // GameObject.
            return (go != null) ? Normalize(go.transform, null).gameObject : null;
        }
        public static GameObject Normalize(this GameObject go, Transform p)
        {
            return (go != null) ? Normalize(go.transform, p).gameObject : null;
        }
        public static GameObject Normalize(this GameObject go, GameObject p)
        {
            // The implicit bool check treats a destroyed parent like null, so the object keeps its
            // current parent.
            return (go != null) ? Normalize(go.transform, (p && p != null) ? p.transform : null).gameObject : null;
        }
        public static Transform Normalize(this Transform t)
        {
            return Normalize(t, null);
        }
        public static Transform Normalize(this Transform t, Transform p)
        {
            if (t != null)
            {
                // A null parent keeps the existing parent. SetParent keeps world position by
                // default, which is why the local values are overwritten afterwards.
                if (p != null) t.SetParent(p);
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
            }
            return t;
        }
        public static void RandomScale(this Transform t)
        {
            // Each axis gets Random.value * 0.00001 - 0.000005, between -0.000005 and +0.000005;
            // Random.value 0.75 gives +0.0000025.
            const float HalfFloat = 0.000005f;
            t.localScale += new Vector3(
                Random.value * 0.00001f - HalfFloat,
                Random.value * 0.00001f - HalfFloat,
                Random.value * 0.00001f - HalfFloat);
            // Recurses over every descendant, each drawing its own offsets; t must not be null.
            int childCount = t.childCount;
            for (int i = 0; i < childCount; i++)
            {
                TransformEx.RandomScale(t.GetChild(i));
            }
        }
        public static Transform CreateChild(this Transform transform, string name)
        {
            // A null or empty name uses the parameterless create overload.
            GameObject go = string.IsNullOrEmpty(name) ? GameObjectEx.Create() : GameObjectEx.Create(name);
            Transform t = go.transform;
            // The child takes the parent's layer, then is parented and reset so it sits at the
            // parent's origin.
            go.layer = transform.gameObject.layer;
            t.SetParent(transform);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            return t;
        }
        public static Transform CreateChild(this Transform transform)
        {
            return TransformEx.CreateChild(transform, null);
        }
        public static void Destroy(this Transform transform)
        {
            if (transform != null)
            {
                // Destroys the whole GameObject with its children at once, not at the end of the
                // frame.
                Object.DestroyImmediate(transform.gameObject);
            }
        }
        public static void DestroyChildren(this Transform transform)
        {
            if (transform != null)
            {
                // Always takes index 0: DestroyImmediate removes the child at once, so the next
                // one shifts down, and stepping through indices would skip every other child.
                while (transform.childCount > 0)
                {
                    Object.DestroyImmediate(transform.GetChild(0).gameObject);
                }
            }
        }
        public static Transform DeepFind(this Transform transform, string name)
        {
            // A null or empty name returns the input unchanged, not null.
            if (string.IsNullOrEmpty(name) || transform == null)
            {
                return transform;
            }

            // The instance Transform.Find wins over this class's extension Find, so this checks
            // only direct children or a slash path.
            Transform valueTransform = transform.Find(name);
            if (valueTransform != null)
            {
                return valueTransform;
            }


            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                // Then each child's direct children, so matches deeper than grandchildren are not
                // found.
                valueTransform = transform.GetChild(i).Find(name);
                if (valueTransform != null)
                {
                    return valueTransform;
                }
            }
            return null;
        }
        public static Transform Find(this Transform transform, string name)
        {
            // The transform's own name counts as a match.
            if (string.IsNullOrEmpty(name) || transform == null || transform.name == name)
            {
                return transform;
            }

            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                // Depth-first: each child's name is checked before descending into it, and the
                // first match in child order wins.
                Transform t = transform.GetChild(i);
                if (t != null)
                {
                    if (t.name == name) return t;

                    Transform valueTransform = Find(t, name);
                    if (valueTransform != null)
                    {
                        return valueTransform;
                    }
                }
            }
            return null;
        }
        public static Transform FindAny(this Transform transform, string nodesString)
        {
            if (transform == null || string.IsNullOrEmpty(nodesString) || transform.name == nodesString)
            {
                return transform;
            }

            // Names are tried in listed order, each over the whole subtree, so for "a,b" a deep
            // "a" is returned before a direct child "b".
            string[] nameArray = nodesString.Split(','); // 用逗号分隔符

            if (nameArray.Length == 1) //特殊处理：属于最常见的情况，即找给定的节点名称一致的节点，没必要用数组层次方法遍历了
                return Find(transform, nodesString);

            int nameLen = nameArray.Length;
            for (int i = 0; i < nameLen; i++)
            {
                Transform findOne = Find(transform, nameArray[i]);
                if (findOne != null)
                {
                    return findOne;
                }
            }
            return null;
        }
        /// <summary>
        /// Matches names in order down one chain, allowing unmatched nodes in between; startIndex
        /// is the next name to match, and the starting transform itself is never compared with
        /// name[0].
        /// </summary>
        public static Transform FindPath(this Transform transform, int startIndex, params string[] name)
        {
            if (name.Length == 0 || transform == null)
            {
                return transform;
            }

            // All names consumed: this node was reached by matching the last name.
            if (name.Length == startIndex && transform.name == name[startIndex - 1])
            {
                return transform;
            }

            if (name.Length <= startIndex)
            {
                return null;
            }

            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Transform t = transform.GetChild(i);
                if (t != null)
                {
                    Transform valueTransform = null;
                    if (t.name == name[startIndex])
                    {
                        valueTransform = FindPath(t, startIndex + 1, name);
                    }
                    else
                    {
                        // A non-matching child is searched with the same index, so the chain can
                        // skip levels; for ("A","B"), root→X→A→Y→B returns B.
                        valueTransform = FindPath(t, startIndex, name);
                    }
                    if (valueTransform != null)
                        return valueTransform;
                }
            }

            return null;
        }
        public static Quaternion LookForwardXZ(Vector3 fwd)
        {
            fwd.y = 0;
            return Quaternion.LookRotation(fwd);
        }
        public static void LookAtXZ(this Transform self, Vector3 at)
        {
            Vector3 selfPos = self.position;
            // Only the horizontal offset is used, so the transform turns about world up and never
            // tilts.
            self.rotation = Quaternion.LookRotation(new Vector3(at.x - selfPos.x, 0, at.z - selfPos.z));
        }
        public static void LookAtXZ(this Transform self, Vector3 at, Quaternion offset)
        {
            Vector3 selfPos = self.position;
            // The offset is multiplied on the right, so it applies in the rotated local frame.
            self.rotation = Quaternion.LookRotation(new Vector3(at.x - selfPos.x, 0, at.z - selfPos.z)) * offset;
        }
        public static float DistanceXZ(Vector3 a, Vector3 b)
        {
            // For a=(0,5,0), b=(3,-2,4): v becomes (-3,0,-4), magnitude 5; the height difference
            // is ignored.
            Vector3 v = a - b;
            v.y = 0;
            return v.magnitude;
        }
    }
}
