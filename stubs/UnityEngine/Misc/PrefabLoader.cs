// Stand-in for Unity's prefabs: a *.prefab file is JSON naming the root's components and children:
//   { "name": "Root", "active": true, "layer": 0 (or a layer name), "tag": "Untagged", "rect": false,
//     "position": [0,0,0], "rotation": [0,0,0], "scale": [1,1,1],
//     "anchorMin": [0.5,0.5], "anchorMax": [0.5,0.5], "pivot": [0.5,0.5], "sizeDelta": [100,100], "anchoredPosition": [0,0],
//     (sizeDelta is 0 along an axis the anchors stretch unless given: the node fills its parent there)
//     "components": [ { "type": "ME.UI.BagUI", "enabled": true, "fields": { "count": 3, "title": "Panel/Title" } } ],
//     "children": [ { "name": "Panel", ... } ] }
// Field values: numbers, strings, enums by name, vectors/colours as arrays, references to objects of the prefab
// as paths from its root ("" is the root), assets by resource path, arrays as arrays, serializable classes as objects.
// Any other serialized Component or GameObject field gets a blank placeholder child (named after the field).
// A UnityEvent field (by its property or serialized name: onClick or m_OnClick), EventTrigger's
// "triggers": [ { "eventID": "PointerClick", "callback": [...] } ] and an NGUI List<EventDelegate> take persistent calls:
//   "onClick": [ { "target": "Panel/Close", "type": "ME.UI.MainUI", "method": "OnClickShopButton" },
//                { "target": "", "type": "UnityEngine.GameObject", "method": "SetActive", "bool": false } ]
// target: a path in the prefab; type: a component's full name on it (or UnityEngine.GameObject); method: an instance
// method or property setter (set_x) of it. Its argument: none, or one of "int", "float", "string", "bool",
// "object": "path" (the GameObject, or its component of the parameter's type); with no argument key and no method
// without parameters, the event's own values are passed. Unity calls them first, then the runtime listeners.
// A screen's prefab root carries its UI name (frames register and are found by it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        private class PendingRef
        {
            public object Target;
            public FieldInfo Field;
            public string Path;
            public int Index = -1;
            public Action<GameObject> Later;
        }

        public static GameObject Load(string file)
        {
            return Parse(System.IO.File.ReadAllText(file), file);
        }

        public static GameObject Parse(string json, string source)
        {
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            }
            catch (JsonException e)
            {
                Debug.LogError("Prefab " + source + ": " + e.Message);
                return null;
            }
            using (doc)
            {
                var refs = new List<PendingRef>();
                var made = new List<Component>();
                GameObject root = Build(doc.RootElement, null, refs, made);
                foreach (PendingRef r in refs) Resolve(root, r);
                foreach (Component c in made) FillPlaceholders(c, 0);
                return root;
            }
        }

        private static GameObject Build(JsonElement e, Transform parent, List<PendingRef> refs, List<Component> made)
        {
            bool rect = Bool(e, "rect", false) || Has(e, "anchorMin") || Has(e, "sizeDelta") || Has(e, "anchoredPosition");
            var t = (Transform)Activator.CreateInstance(rect ? typeof(RectTransform) : typeof(Transform), true);
            var go = new GameObject(Str(e, "name", "GameObject"), t, false);
            go._activeSelf = Bool(e, "active", true);
            go.layer = Str(e, "layer", null) != null ? LayerMask.NameToLayer(Str(e, "layer", null)) : (int)Num(e, "layer", 0);
            go.tag = Str(e, "tag", "Untagged");
            if (parent != null)
            {
                t._parent = parent;
                parent._children.Add(t);
            }
            JsonElement v;
            if (e.TryGetProperty("position", out v)) t.SetLocalPosition((Vector3)ToValue(v, typeof(Vector3), null, null, refs));
            if (e.TryGetProperty("rotation", out v)) t._localRotation = Quaternion.Euler((Vector3)ToValue(v, typeof(Vector3), null, null, refs));
            if (e.TryGetProperty("scale", out v)) t._localScale = (Vector3)ToValue(v, typeof(Vector3), null, null, refs);
            var rt = t as RectTransform;
            if (rt != null)
            {
                if (e.TryGetProperty("anchorMin", out v)) rt.anchorMin = (Vector2)ToValue(v, typeof(Vector2), null, null, refs);
                if (e.TryGetProperty("anchorMax", out v)) rt.anchorMax = (Vector2)ToValue(v, typeof(Vector2), null, null, refs);
                if (e.TryGetProperty("pivot", out v)) rt.pivot = (Vector2)ToValue(v, typeof(Vector2), null, null, refs);
                if (e.TryGetProperty("sizeDelta", out v)) rt.sizeDelta = (Vector2)ToValue(v, typeof(Vector2), null, null, refs);
                else rt.sizeDelta = new Vector2(rt.anchorMin.x != rt.anchorMax.x ? 0f : 100f, rt.anchorMin.y != rt.anchorMax.y ? 0f : 100f);
                if (e.TryGetProperty("anchoredPosition", out v)) rt.anchoredPosition = (Vector2)ToValue(v, typeof(Vector2), null, null, refs);
            }
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    string typeName = ce.ValueKind == JsonValueKind.String ? ce.GetString() : Str(ce, "type", null);
                    Type type = FindType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogError("Prefab: no component type " + typeName);
                        continue;
                    }
                    Component c = AddComponent(go, type, made);
                    if (ce.ValueKind != JsonValueKind.Object) continue;
                    var b = c as Behaviour;
                    if (b != null && ce.TryGetProperty("enabled", out JsonElement en)) b.enabled = en.GetBoolean();
                    if (ce.TryGetProperty("fields", out JsonElement fields))
                        ApplyFields(c, fields, refs);
                }
            }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement ch in v.EnumerateArray()) Build(ch, t, refs, made);
            return go;
        }

        // Adds without waking: a prefab is an asset, its scripts run in its instances.
        private static Component AddComponent(GameObject go, Type type, List<Component> made)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && !r.IsAbstract && go.GetComponent(r) == null && !typeof(Transform).IsAssignableFrom(r)) AddComponent(go, r, made);
            Component existing = typeof(Transform).IsAssignableFrom(type) ? go.transform : null;
            if (existing != null) return existing;
            var c = (Component)Activator.CreateInstance(type, true);
            go.AttachComponent(c);
            made.Add(c);
            return c;
        }

        // The loaded assemblies, those of this stand-in's own load context first (a host may load the game afresh
        // beside another copy, as the editor reloads it before each play).
        internal static Assembly[] Assemblies()
        {
            var own = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(PrefabLoader).Assembly);
            var list = new List<Assembly>(own.Assemblies);
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                if (!list.Contains(asm)) list.Add(asm);
            return list.ToArray();
        }

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (_types)
            {
                Type found;
                if (_types.TryGetValue(name, out found)) return found;
                foreach (Assembly asm in Assemblies())
                {
                    found = asm.GetType(name);
                    if (found != null) break;
                }
                if (found == null)
                {
                    foreach (Assembly asm in Assemblies())
                    {
                        Type[] types;
                        try { types = asm.GetTypes(); }
                        catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                        foreach (Type t in types)
                            if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
                        if (found != null) break;
                    }
                }
                _types[name] = found;
                return found;
            }
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Flags);
                if (f != null) return f;
            }
            return null;
        }

        private static void ApplyFields(object target, JsonElement fields, List<PendingRef> refs)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                FieldInfo f = FindField(target.GetType(), p.Name);
                if (f != null)
                {
                    f.SetValue(target, ToValue(p.Value, f.FieldType, target, f, refs));
                    continue;
                }
                // Unity's serializer writes fields only. This stub also sets a writable property
                // of that name, public or not, when no field matches.
                PropertyInfo prop = target.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (prop != null && prop.CanWrite)
                    prop.SetValue(target, ToValue(p.Value, prop.PropertyType, null, null, refs));
                else
                    Debug.LogError("Prefab: " + target.GetType().Name + " has no field " + p.Name);
            }
        }

        private static bool Has(JsonElement e, string name) { return e.TryGetProperty(name, out _); }

        private static bool Bool(JsonElement e, string name, bool fallback)
        {
            JsonElement v;
            return e.TryGetProperty(name, out v) && (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) ? v.GetBoolean() : fallback;
        }

        private static double Num(JsonElement e, string name, double fallback)
        {
            JsonElement v;
            return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.Number ? v.GetDouble() : fallback;
        }

        private static string Str(JsonElement e, string name, string fallback)
        {
            JsonElement v;
            return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : fallback;
        }

        private static float F(JsonElement a, int i) { return i < a.GetArrayLength() ? a[i].GetSingle() : 0f; }

        private static object ToValue(JsonElement v, Type type, object owner, FieldInfo field, List<PendingRef> refs)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector2)) return new Vector2(F(v, 0), F(v, 1));
            if (type == typeof(Vector3)) return new Vector3(F(v, 0), F(v, 1), F(v, 2));
            if (type == typeof(Vector4)) return new Vector4(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
            if (type == typeof(Quaternion)) return v.GetArrayLength() == 4 ? new Quaternion(F(v, 0), F(v, 1), F(v, 2), F(v, 3)) : Quaternion.Euler(F(v, 0), F(v, 1), F(v, 2));
            if (type == typeof(Color)) return new Color(F(v, 0), F(v, 1), F(v, 2), v.GetArrayLength() > 3 ? F(v, 3) : 1f);
            if (type == typeof(Color32)) return new Color32((byte)F(v, 0), (byte)F(v, 1), (byte)F(v, 2), v.GetArrayLength() > 3 ? (byte)F(v, 3) : (byte)255);
            if (type == typeof(Rect)) return new Rect(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
            if (typeof(UnityEventBase).IsAssignableFrom(type) && v.ValueKind == JsonValueKind.Array)
            {
                var ev = (UnityEventBase)Activator.CreateInstance(type, true);
                foreach (JsonElement c in v.EnumerateArray()) ev.m_PersistentCalls.Add(ToCall(c, ev.EventTypes(), refs));
                return ev;
            }
            // A type built from one persistent call (NGUI's EventDelegate).
            ConstructorInfo fromCall = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(PersistentCall) }, null);
            if (fromCall != null) return fromCall.Invoke(new object[] { ToCall(v, Type.EmptyTypes, refs) });
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                if (owner != null) refs.Add(new PendingRef { Target = owner, Field = field, Path = v.GetString() });
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string path = v.GetString();
                Object asset = Resources.Load(path, type);
                // Where no asset loads, this stub puts in whatever Resources.Placeholder gives,
                // named after the path's last part, where Unity leaves a reference to a missing
                // asset null.
                if (asset == null)
                {
                    asset = Resources.Placeholder(type);
                    if (asset != null) asset.name = System.IO.Path.GetFileName(path);
                }
                return asset;
            }
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                Array arr = Array.CreateInstance(et, v.GetArrayLength());
                for (int i = 0; i < arr.Length; i++)
                {
                    if (typeof(Component).IsAssignableFrom(et) || et == typeof(GameObject))
                    {
                        refs.Add(new PendingRef { Target = arr, Path = v[i].GetString(), Index = i });
                        continue;
                    }
                    arr.SetValue(ToValue(v[i], et, null, null, refs), i);
                }
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                {
                    if (typeof(Component).IsAssignableFrom(et) || et == typeof(GameObject))
                    {
                        list.Add(null);
                        refs.Add(new PendingRef { Target = list, Path = item.GetString(), Index = i++ });
                        continue;
                    }
                    list.Add(ToValue(item, et, null, null, refs));
                    i++;
                }
                return list;
            }
            object obj = Activator.CreateInstance(type, true);
            ApplyFields(obj, v, refs);
            return obj;
        }

        private static PersistentCall ToCall(JsonElement v, Type[] eventTypes, List<PendingRef> refs)
        {
            var call = new PersistentCall { methodName = Str(v, "method", null) };
            JsonElement a;
            if (v.TryGetProperty("int", out a)) { call.mode = PersistentListenerMode.Int; call.intArgument = a.GetInt32(); }
            else if (v.TryGetProperty("float", out a)) { call.mode = PersistentListenerMode.Float; call.floatArgument = a.GetSingle(); }
            else if (v.TryGetProperty("string", out a)) { call.mode = PersistentListenerMode.String; call.stringArgument = a.GetString(); }
            else if (v.TryGetProperty("bool", out a)) { call.mode = PersistentListenerMode.Bool; call.boolArgument = a.GetBoolean(); }
            else if (v.TryGetProperty("object", out a)) call.mode = PersistentListenerMode.Object;
            string path = Str(v, "target", ""), typeName = Str(v, "type", null), argPath = Str(v, "object", null);
            refs.Add(new PendingRef { Later = root => BindCall(root, call, path, typeName, argPath, eventTypes) });
            return call;
        }

        // Once the prefab's objects stand: the call's target, its object argument, and the mode its method takes.
        private static void BindCall(GameObject root, PersistentCall call, string path, string typeName, string argPath, Type[] eventTypes)
        {
            Transform t = At(root, path);
            Type type = FindType(typeName);
            if (t != null) call.target = type == typeof(GameObject) ? t.gameObject : type != null && typeof(Component).IsAssignableFrom(type) ? t.gameObject.GetComponent(type) : null;
            if (call.target == null)
            {
                Debug.LogError("Prefab " + root.name + ": no " + typeName + " at " + path);
                return;
            }
            if (call.mode == PersistentListenerMode.Void && call.Find(eventTypes) == null) call.mode = PersistentListenerMode.EventDefined;
            MethodInfo m = call.Find(eventTypes);
            if (m == null)
            {
                Debug.LogError("Prefab " + root.name + ": " + typeName + " has no method " + call.methodName + " for its event");
                return;
            }
            if (argPath == null) return;
            Transform arg = At(root, argPath);
            if (arg == null)
            {
                Debug.LogError("Prefab " + root.name + ": no object at " + argPath);
                return;
            }
            Type pt = m.GetParameters()[0].ParameterType;
            call.objectArgument = pt == typeof(GameObject) ? arg.gameObject : typeof(Component).IsAssignableFrom(pt) ? arg.gameObject.GetComponent(pt) : null;
        }

        private static Transform At(GameObject root, string path)
        {
            return string.IsNullOrEmpty(path) || path == "." ? root.transform : root.transform.Find(path);
        }

        private static void Resolve(GameObject root, PendingRef r)
        {
            if (r.Later != null)
            {
                r.Later(root);
                return;
            }
            Transform t = At(root, r.Path);
            Type type = r.Field != null ? r.Field.FieldType
                : r.Target is Array ? r.Target.GetType().GetElementType() : r.Target.GetType().GetGenericArguments()[0];
            if (t == null)
            {
                Debug.LogError("Prefab " + root.name + ": no object at " + r.Path);
                return;
            }
            object value = type == typeof(GameObject) ? (object)t.gameObject : t.gameObject.GetComponent(type);
            if (value == null)
            {
                Debug.LogError("Prefab " + root.name + ": no " + type.Name + " at " + r.Path);
                return;
            }
            if (r.Field != null) r.Field.SetValue(r.Target, value);
            else if (r.Target is Array) ((Array)r.Target).SetValue(value, r.Index);
            else ((IList)r.Target)[r.Index] = value;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        // As Unity leaves them after loading: no serialized string, array, list or serializable class is null,
        // and each missing Component or GameObject reference gets a blank placeholder child.
        private static void FillPlaceholders(Component c, int depth)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly) return;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    // A toggle's group is none unless the prefab names one: a group of its own would keep it on.
                    if (ft.FullName == "UnityEngine.UI.ToggleGroup") continue;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if ((ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)) && depth < 3)
                    {
                        if (ft.IsAbstract || ft.IsInterface) continue;
                        var child = new GameObject(f.Name, (Transform)Activator.CreateInstance(typeof(RectTransform).IsAssignableFrom(ft) || c.transform is RectTransform ? typeof(RectTransform) : typeof(Transform), true), false);
                        child.transform._parent = c.transform;
                        c.transform._children.Add(child.transform);
                        // Blank: it takes no room on the screen, so it catches no tap meant for what lies under it.
                        if (child.transform is RectTransform) ((RectTransform)child.transform).sizeDelta = Vector2.zero;
                        if (ft == typeof(GameObject))
                        {
                            f.SetValue(c, child);
                            continue;
                        }
                        var made = new List<Component>();
                        Component placeholder = typeof(Transform).IsAssignableFrom(ft) ? child.transform : AddComponent(child, ft, made);
                        f.SetValue(c, placeholder);
                        foreach (Component m in made) FillPlaceholders(m, depth + 1);
                    }
                    else if (!ft.IsAbstract && !ft.IsInterface && ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft))
                    {
                        try { f.SetValue(c, Activator.CreateInstance(ft, true)); }
                        catch (MissingMethodException) { }
                    }
                }
            }
        }
    }
}
