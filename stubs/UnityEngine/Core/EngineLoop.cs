// Stand-in for Unity's player loop: the host calls EngineLoop.Step once a frame; it runs Start, Update,
// coroutines, Invoke, LateUpdate, OnGUI (one repaint pass), end-of-frame coroutines and pending Destroys,
// and keeps the scene's objects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Repeat;
        }

        private class PendingDestroy
        {
            public Object Target;
            public float Due;
        }

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();
        private static readonly List<PendingDestroy> _destroys = new List<PendingDestroy>();
        private static bool _inEndOfFrame;
        private static bool _inFixed;
        private static bool _quitSent;

        // Set by Application.Quit; the host stops stepping.
        public static bool QuitRequested { get; internal set; }

        public static int ObjectCount { get { return _objects.Count; } }

        // One frame of deltaTime seconds (unscaled).
        public static void Step(float deltaTime)
        {
            Time._unscaledDeltaTime = deltaTime;
            // Time.deltaTime is not capped in this stub, so a long Step gives a larger delta than
            // Unity would, which limits it to Time.maximumDeltaTime.
            Time._deltaTime = deltaTime * Time.timeScale;
            Time._unscaledTime += deltaTime;
            Time._time += Time._deltaTime;
            Time._frameCount++;
            Input.BeginFrame();

            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._started || !mb.isActiveAndEnabled || !mb._awoken) continue;
                mb._started = true;
                Messages.Call(mb, "Start");
            }
            // FixedUpdate runs exactly once per Step here, with the frame's own delta. Unity runs
            // it zero or more times a frame, on fixedDeltaTime steps. So fixed-rate code sees a
            // different rate here, and WaitForFixedUpdate resumes at most once a frame.
            CallAll("FixedUpdate");
            _inFixed = true;
            RunCoroutines();
            _inFixed = false;
            CallAll("Update");
            RunCoroutines();
            RunInvokes();
            CallAll("LateUpdate");
            GUI.BeginPass();
            CallAll("OnGUI");
            GUI.EndPass();
            _inEndOfFrame = true;
            RunCoroutines();
            _inEndOfFrame = false;
            RunDestroys();
            if (QuitRequested && !_quitSent)
            {
                // Application.Quit: every script hears OnApplicationQuit at the end of the frame.
                _quitSent = true;
                // Only OnApplicationQuit is sent and the scene stays in place; Unity goes on to
                // tear the scene down, which calls OnDisable and OnDestroy on the scripts.
                foreach (MonoBehaviour mb in _behaviours.ToArray())
                    if (!mb._destroyed && mb._awoken) Messages.Call(mb, "OnApplicationQuit");
            }
        }

        // Clears the scene: every object is destroyed now, timers and clock start again.
        public static void Reset()
        {
            foreach (GameObject go in _objects.ToArray())
                if (!go._destroyed && go._transform._parent == null) DestroyGameObject(go);
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroys.Clear();
            QuitRequested = false;
            _quitSent = false;
            Time.Reset();
            Input.Reset();
        }

        internal static IEnumerable<GameObject> AllGameObjects() { return _objects.ToArray(); }

        internal static int RootIndex(Transform t)
        {
            int i = 0;
            foreach (GameObject go in _objects)
            {
                if (go._transform == t) return i;
                if (go._transform._parent == null) i++;
            }
            return 0;
        }

        internal static void Register(GameObject go) { _objects.Add(go); }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (!mb._started || !mb.isActiveAndEnabled) continue;
                if (Messages.Has(mb, message)) Messages.Call(mb, message);
            }
        }

        // A component just added: Awake and OnEnable now when its object is active.
        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            Track(mb);
            if (c.gameObject.activeInHierarchy) Activate(mb);
        }

        // Scripts are called in the order they were added, after those of a lower DefaultExecutionOrder.
        private static void Track(MonoBehaviour mb)
        {
            mb._registered = true;
            int i = _behaviours.Count, order = Order(mb);
            while (i > 0 && Order(_behaviours[i - 1]) > order) i--;
            _behaviours.Insert(i, mb);
        }

        private static int Order(MonoBehaviour mb)
        {
            var a = (DefaultExecutionOrder)Attribute.GetCustomAttribute(mb.GetType(), typeof(DefaultExecutionOrder));
            return a == null ? 0 : a.order;
        }

        private static void Activate(MonoBehaviour mb)
        {
            if (mb._destroyed) return;
            if (!mb._awoken)
            {
                mb._awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.enabled && !mb._enableCalled && !mb._destroyed && mb.gameObject.activeInHierarchy)
            {
                mb._enableCalled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            if (mb._enableCalled)
            {
                mb._enableCalled = false;
                Messages.Call(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || mb._gameObject == null || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Activate(mb);
            else Deactivate(mb);
        }

        // An object's activeInHierarchy changed: its subtree (down to children inactive by themselves) follows.
        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go._components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb._destroyed) continue;
                if (!mb._registered) continue;
                if (active)
                {
                    if (go.activeInHierarchy) Activate(mb);
                }
                else
                {
                    Deactivate(mb);
                    StopCoroutines(mb, co => true);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
                if (child.gameObject._activeSelf) ActiveChanged(child.gameObject, active);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            foreach (PendingDestroy p in _destroys)
                if (ReferenceEquals(p.Target, obj)) return;
            _destroys.Add(new PendingDestroy { Target = obj, Due = Time.time + delay });
        }

        private static void RunDestroys()
        {
            foreach (PendingDestroy p in _destroys.ToArray())
            {
                if (p.Due > Time.time) continue;
                _destroys.Remove(p);
                if (!p.Target._destroyed) p.Target.DestroyNow();
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go._destroyed) return;
            if (go.activeInHierarchy)
            {
                go._activeSelf = false;
                ActiveChanged(go, false);
            }
            Transform t = go._transform;
            if (t._parent != null) t._parent._children.Remove(t);
            t._parent = null;
            DestroyTree(go);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go._transform._children.ToArray())
                DestroyTree(child.gameObject);
            foreach (Component c in go._components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null) DestroyBehaviour(mb);
                c._destroyed = true;
            }
            go._destroyed = true;
            _objects.Remove(go);
        }

        private static void DestroyBehaviour(MonoBehaviour mb)
        {
            if (mb._destroyed) return;
            Deactivate(mb);
            StopCoroutines(mb, co => true);
            CancelInvoke(mb, null);
            if (mb._awoken) Messages.Call(mb, "OnDestroy");
            _behaviours.Remove(mb);
            mb._registered = false;
            mb._destroyed = true;
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            var mb = c as MonoBehaviour;
            if (mb != null) DestroyBehaviour(mb);
            if (c._gameObject != null) c._gameObject._components.Remove(c);
            c._destroyed = true;
        }

        // Coroutines: run to the first yield now, then resumed each frame when what they wait for is done.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner._gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { _owner = owner, _routine = routine, _methodName = methodName };
            co._stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (!co._done)
            {
                IEnumerator top = co._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co._done) return;
                if (!moved)
                {
                    co._stack.Pop();
                    if (co._stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    co._stack.Push((IEnumerator)y);
                    continue;
                }
                co._waitFor = y;
                co._yieldFrame = Time.frameCount;
                var wait = y as WaitForSeconds;
                if (wait != null) co._resumeAt = Time.time + wait._seconds;
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co._done = true;
            co._stack.Clear();
            _coroutines.Remove(co);
        }

        private static bool CanResume(Coroutine co)
        {
            object w = co._waitFor;
            if (w is WaitForEndOfFrame) return _inEndOfFrame;
            if (_inEndOfFrame) return false;
            if (w is WaitForFixedUpdate) return _inFixed && co._yieldFrame < Time.frameCount;
            if (_inFixed) return false;
            if (co._yieldFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= co._resumeAt;
            var other = w as Coroutine;
            if (other != null) return other._done;
            var op = w as AsyncOperation;
            if (op != null) return op.isDone;
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co._done || !CanResume(co)) continue;
                Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in _coroutines.ToArray())
                if (co._owner == (object)owner && match(co)) Finish(co);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            _invokes.Add(new Invocation { Owner = owner, Method = method, Due = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return _invokes.Exists(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        private static void RunInvokes()
        {
            foreach (Invocation inv in _invokes.ToArray())
            {
                if (inv.Due > Time.time || !_invokes.Contains(inv)) continue;
                if (inv.Owner._destroyed)
                {
                    _invokes.Remove(inv);
                    continue;
                }
                if (inv.Repeat > 0f) inv.Due += inv.Repeat;
                else _invokes.Remove(inv);
                var m = Messages.Find(inv.Owner.GetType(), inv.Method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called.");
                else Messages.Invoke(inv.Owner, m, null);
            }
        }

        // Objects made inactive-first by the cloner or the prefab loader are brought to life here.
        internal static void Awaken(GameObject root)
        {
            var list = new List<GameObject>();
            Collect(root, list);
            foreach (GameObject go in list)
                foreach (Component c in go._components)
                    if (c is MonoBehaviour && !((MonoBehaviour)c)._registered) Track((MonoBehaviour)c);
            if (root.activeInHierarchy) ActiveChanged(root, true);
        }

        private static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go._transform._children) Collect(child.gameObject, list);
        }
    }
}
