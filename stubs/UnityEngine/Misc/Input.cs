// Stand-in for Unity's Input: one finger (also reported as the left mouse button) that the host moves with
// SimulatePointer or the event system's gestures, and the keys it presses with SimulateKey; the frame's state and
// its edges are fixed at the frame's start.
using System.Collections.Generic;

// The event system (UnityEngine.UI) reads the routed target of a gesture's step.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("UnityEngine.UI")]

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Equals = 61,
        Minus = 45,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // One frame of the simulated finger: where it is, whether it presses, the object a gesture routes its
        // press to (null: whatever is under it) and the text typed that frame.
        private struct Step
        {
            public Vector2 Position;
            public bool Pressed;
            public GameObject Target;
            public string Text;
        }

        private static readonly Queue<Step> _steps = new Queue<Step>();
        private static Step _next;
        private static Step _now;
        private static bool _wasPressed;
        private static Vector2 _delta;
        private static readonly HashSet<KeyCode> _keysNext = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _keysNow = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _keysBefore = new HashSet<KeyCode>();

        // The state the next frame reports; it stays until set again, as a finger held still.
        public static void SimulatePointer(Vector2 position, bool pressed)
        {
            _next.Position = position;
            _next.Pressed = pressed;
        }

        // A key held (or released) from the next frame on, until set again.
        public static void SimulateKey(KeyCode key, bool pressed)
        {
            if (pressed) _keysNext.Add(key);
            else _keysNext.Remove(key);
        }

        // True while a queued gesture still has frames to play.
        public static bool simulationPending { get { return _steps.Count > 0; } }

        // A gesture's steps, played one a frame after those already queued.
        internal static void Queue(Vector2 position, bool pressed, GameObject target, string text)
        {
            _steps.Enqueue(new Step { Position = position, Pressed = pressed, Target = target, Text = text });
        }

        // The object the current frame's step routes the pointer to, or null.
        internal static GameObject routedTarget { get { return _now.Target; } }

        // The frame's edges, computed once at its start by the engine loop.
        internal static void BeginFrame()
        {
            _wasPressed = _now.Pressed;
            Vector2 last = _now.Position;
            if (_steps.Count > 0)
            {
                Step s = _steps.Dequeue();
                _next.Position = s.Position;
                _next.Pressed = s.Pressed;
                _now = s;
            }
            else
                _now = new Step { Position = _next.Position, Pressed = _next.Pressed };
            _delta = _now.Position - last;
            _keysBefore = _keysNow;
            _keysNow = new HashSet<KeyCode>(_keysNext);
        }

        internal static void Reset()
        {
            _steps.Clear();
            _next = _now = new Step();
            _wasPressed = false;
            _delta = Vector2.zero;
            _keysNext.Clear();
            _keysNow = new HashSet<KeyCode>();
            _keysBefore = new HashSet<KeyCode>();
        }

        // The finger is the left mouse button, or the right one while the host holds Mouse1.
        private static int fingerButton { get { return _keysNow.Contains(KeyCode.Mouse1) ? 1 : 0; } }
        private static bool down { get { return _now.Pressed && !_wasPressed; } }
        private static bool up { get { return !_now.Pressed && _wasPressed; } }

        public static Vector3 mousePosition { get { return _now.Position; } }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static int touchCount { get { return _now.Pressed || up ? 1 : 0; } }
        public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
        public static bool touchSupported { get { return false; } }
        public static bool multiTouchEnabled { get; set; }
        public static bool mousePresent { get { return true; } }
        public static bool anyKey { get { return _now.Pressed; } }
        public static bool anyKeyDown { get { return down; } }
        public static string inputString { get { return _now.Text ?? ""; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new System.ArgumentException("Index out of bounds.");
            TouchPhase phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : _delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch
            {
                fingerId = 0,
                position = _now.Position,
                deltaPosition = down ? Vector2.zero : _delta,
                deltaTime = Time.deltaTime,
                tapCount = 1,
                phase = phase
            };
        }

        public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? GetMouseButton(0) : _keysNow.Contains(key); }
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? GetMouseButtonDown(0) : _keysNow.Contains(key) && !_keysBefore.Contains(key); }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 ? GetMouseButtonUp(0) : _keysBefore.Contains(key) && !_keysNow.Contains(key); }
        public static bool GetKeyUp(string name) { return false; }
        public static bool GetMouseButton(int button) { return button == fingerButton && _now.Pressed; }
        public static bool GetMouseButtonDown(int button) { return button == fingerButton && down; }
        public static bool GetMouseButtonUp(int button) { return button == fingerButton && up; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static void ResetInputAxes() { }
    }
}
