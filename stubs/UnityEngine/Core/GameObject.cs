// Stand-in for Unity's UnityEngine.GameObject: the component list, active state, tags and layers, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal Transform _transform;
        [NonSerialized] internal bool _activeSelf = true;
        [NonSerialized] private string _tag = "Untagged";
        [NonSerialized] private int _layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type transformType = typeof(Transform);
            if (components != null)
                foreach (Type t in components)
                    if (typeof(Transform).IsAssignableFrom(t)) transformType = t;
            _transform = (Transform)Activator.CreateInstance(transformType, true);
            _transform._gameObject = this;
            _components.Add(_transform);
            EngineLoop.Register(this);
            if (components != null)
                foreach (Type t in components)
                    if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        // Made by the cloner and the prefab loader: not yet registered or awake.
        internal GameObject(string name, Transform transform, bool register)
        {
            this.name = name;
            _transform = transform;
            _transform._gameObject = this;
            _components.Add(_transform);
            if (register) EngineLoop.Register(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }

        public int layer
        {
            get { return _layer; }
            // Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for
            // other values.
            set { _layer = value; }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is taken as a tag here, and null becomes Untagged; Unity raises an error
            // for a tag that is not defined in its Tag Manager.
            set { _tag = value ?? "Untagged"; }
        }

        public bool isStatic { get; set; }

        /// <summary>
        /// An undefined tag simply compares false here, whereas Unity logs an error for it.
        /// </summary>
        public bool CompareTag(string tag) { return _tag == tag; }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf) return false;
                Transform p = _transform._parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now) EngineLoop.ActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (_destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
                return ReplaceTransform(componentType);
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
        }

        // A RectTransform added to a GameObject takes the place of its Transform.
        private Component ReplaceTransform(Type type)
        {
            if (type.IsInstanceOfType(_transform)) return _transform;
            Transform old = _transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t._gameObject = this;
            t._localRotation = old._localRotation;
            t._localScale = old._localScale;
            t._parent = old._parent;
            t.SetLocalPosition(old._localPosition);
            t._children.AddRange(old._children);
            foreach (Transform child in t._children) child._parent = t;
            if (old._parent != null)
            {
                int i = old._parent._children.IndexOf(old);
                old._parent._children[i] = t;
            }
            _components[_components.IndexOf(old)] = t;
            _transform = t;
            old._destroyed = true;
            return t;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (type.IsInstanceOfType(c) && !c._destroyed) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in _components)
                if ((c.GetType().Name == type || c.GetType().FullName == type) && !c._destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() { return ComponentSearch.Cast<T>(GetComponents(typeof(T))); }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in _components)
                if (type.IsInstanceOfType(c) && !c._destroyed) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            ComponentSearch.InChildren(this, type, includeInactive, list, true);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return ComponentSearch.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            ComponentSearch.InChildren(this, type, includeInactive, list, false);
            return list.ToArray();
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component GetComponentInParent(Type type)
        {
            var list = new List<Component>();
            ComponentSearch.InParent(this, type, false, list, true);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<Component>();
            ComponentSearch.InParent(this, typeof(T), includeInactive, list, false);
            return ComponentSearch.Cast<T>(list.ToArray());
        }

        public void SendMessage(string methodName) { SendMessage(methodName, Messages.NoValue, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, Messages.NoValue, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(this, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        private static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            if (!go.activeInHierarchy) return false;
            bool received = Messages.Send(go, methodName, parameter);
            foreach (Transform child in go._transform._children.ToArray())
                received |= Broadcast(child.gameObject, methodName, parameter);
            return received;
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = _transform; t != null; t = t._parent)
                received |= Messages.Send(t.gameObject, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        // Find: an active object by name, or by path ("a/b", "/root/child").
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in EngineLoop.AllGameObjects())
                    if (go.name == name && go.activeInHierarchy) return go;
                return null;
            }
            bool rootOnly = name[0] == '/';
            string path = rootOnly ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (go.name != first) continue;
                if (rootOnly && go._transform._parent != null) continue;
                Transform t = rest == null ? go._transform : go._transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.AllGameObjects())
                if (go._tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// Likewise an undefined tag gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in EngineLoop.AllGameObjects())
                if (go._tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Only a MeshFilter and a MeshRenderer are added, and no mesh is assigned; Unity's
            // primitives also get their mesh and a matching collider.
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }

        internal override void DestroyNow() { EngineLoop.DestroyGameObject(this); }
    }

    public enum PrimitiveType
    {
        Sphere, Capsule, Cylinder, Cube, Plane, Quad
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    internal static class ComponentSearch
    {
        public static T[] Cast<T>(Component[] components)
        {
            var result = new T[components.Length];
            for (int i = 0; i < components.Length; i++) result[i] = (T)(object)components[i];
            return result;
        }

        // Depth first, the object itself first; inactive objects are skipped unless asked for.
        public static bool InChildren(GameObject go, Type type, bool includeInactive, List<Component> list, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy) return false;
            foreach (Component c in go._components)
            {
                if (c._destroyed || !type.IsInstanceOfType(c)) continue;
                list.Add(c);
                if (firstOnly) return true;
            }
            foreach (Transform child in go._transform._children)
                if (InChildren(child.gameObject, type, includeInactive, list, firstOnly) && firstOnly) return true;
            return false;
        }

        public static void InParent(GameObject go, Type type, bool includeInactive, List<Component> list, bool firstOnly)
        {
            for (Transform t = go._transform; t != null; t = t._parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject._components)
                {
                    if (c._destroyed || !type.IsInstanceOfType(c)) continue;
                    list.Add(c);
                    if (firstOnly) return;
                }
            }
        }
    }
}
