// Stand-in for Unity's Instantiate: a deep copy of a GameObject tree and its components' serialized fields,
// with references into the copied tree pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null)
            {
                Object copy = CloneAsset(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(source, map);
            CopyFields(map);
            clone.name = source.name + "(Clone)";
            Transform t = clone._transform;
            if (parent != null)
            {
                t._parent = parent;
                parent._children.Add(t);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent != null && worldSpace)
            {
                t.position = source._transform.position;
                t.rotation = source._transform.rotation;
            }
            EngineLoop.Awaken(clone);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var t = (Transform)Activator.CreateInstance(source._transform.GetType(), true);
            var go = new GameObject(source.name, t, true);
            go._activeSelf = source._activeSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            go.hideFlags = source.hideFlags;
            map[source] = go;
            map[source._transform] = t;
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in source._transform._children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy._transform._parent = t;
                t._children.Add(childCopy._transform);
            }
            return go;
        }

        private static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyObject(pair.Key, pair.Value, map, 0);
        }

        private static void CopyObject(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (!IsSerialized(f)) continue;
                    object value;
                    if (TryCloneValue(f.GetValue(from), f.FieldType, map, depth, out value))
                        f.SetValue(to, value);
                }
            }
        }

        // Unity's rules: public or [SerializeField] fields, not static, readonly or [NonSerialized];
        // the engine's own types keep all their state.
        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) return true;
            return IsEngineType(f.DeclaringType);
        }

        private static bool IsEngineType(Type t)
        {
            string asm = t.Assembly.GetName().Name;
            return asm == "UnityEngine" || asm.StartsWith("UnityEngine.", StringComparison.Ordinal);
        }

        private static bool TryCloneValue(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            // A null field stays null here, where Unity's serializer gives a field of a
            // [Serializable] class a new instance in place of null.
            if (value == null) return true;
            var obj = value as Object;
            if (obj != null || value is Object)
            {
                Object mapped;
                if (obj != null && map.TryGetValue(obj, out mapped)) result = mapped;
                return true;
            }
            Type vt = value.GetType();
            // Any struct is copied by value, even one Unity would not serialize because it is not
            // [Serializable], so such fields keep the source's values where Unity leaves them at
            // their defaults.
            if (vt.IsPrimitive || vt.IsEnum || value is string || vt.IsValueType) return true;
            if (depth > 10) return false;
            var array = value as Array;
            if (array != null)
            {
                Type et = vt.GetElementType();
                // A multidimensional array is kept as the same shared reference, where Unity does
                // not serialize such arrays at all.
                if (array.Rank != 1) return true;
                Array copy = Array.CreateInstance(et, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object e;
                    if (TryCloneValue(array.GetValue(i), et, map, depth + 1, out e)) copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value)
                {
                    object e;
                    copy.Add(TryCloneValue(item, et, map, depth + 1, out e) ? e : null);
                }
                result = copy;
                return true;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt))
            {
                // The copy takes the value's runtime type, so a derived instance stays derived,
                // where Unity serializes by the field's declared type and drops the derived part.
                object copy = New(vt);
                CopyObject(value, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }

        private static object New(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // A non-GameObject asset (material, scriptable object...): a field-by-field copy.
        private static Object CloneAsset(Object original)
        {
            var copy = (Object)New(original.GetType());
            var map = new Dictionary<Object, Object>();
            CopyObject(original, copy, map, 0);
            return copy;
        }
    }
}
