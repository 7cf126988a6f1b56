// Stands in for UnityEngine.EventSystems.EventSystem and its input modules (Unity UI): each frame the
// current event system reads Input's finger, raycasts the UI graphics under it and sends the pointer,
// drag and selection events through ExecuteEvents, as the StandaloneInputModule does (the pointer data
// is the left mouse button's, or the right's while Input reports that one; like a finger, it hovers only
// while pressed). The host's gestures (SimulateClick, Drag, Tap, Swipe, Type) queue a finger's frames in Input.
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    // Runs before the scripts, so a frame's clicks and drag ends are handled before a script reads that frame's
    // release (EventFallback sends a release nothing handled on to the scene as ClickUI).
    [DefaultExecutionOrder(-1000)]
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        private const float ClickInterval = 0.3f;
        private const int MoveSteps = 5;

        private GameObject _currentSelected;
        private PointerEventData _pointer;

        public int pixelDragThreshold = 10;

        public static EventSystem current
        {
            get { return _systems.Count > 0 ? _systems[0] : null; }
            set
            {
                int index = _systems.IndexOf(value);
                if (index >= 0)
                {
                    _systems.RemoveAt(index);
                    _systems.Insert(0, value);
                }
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return _currentSelected; }
        }

        public bool alreadySelecting { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            // Unity logs an error when a selection starts during another one; here the nested call
            // returns silently.
            if (alreadySelecting || selected == _currentSelected)
                return;
            alreadySelecting = true;
            var data = new BaseEventData(this);
            if (_currentSelected != null)
            {
                // Handlers come straight from GetComponents, so disabled components are told too
                // and an exception is not caught, unlike Unity, which sends these events through
                // ExecuteEvents.
                foreach (var h in _currentSelected.GetComponents<IDeselectHandler>())
                    h.OnDeselect(data);
            }
            _currentSelected = selected;
            if (_currentSelected != null)
            {
                foreach (var h in _currentSelected.GetComponents<ISelectHandler>())
                    h.OnSelect(data);
            }
            alreadySelecting = false;
        }

        public bool IsPointerOverGameObject()
        {
            var results = new List<RaycastResult>();
            // This runs a fresh raycast at Input.mousePosition whether or not anything is pressed;
            // Unity instead asks the input module whether its last pointer data entered an object.
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, results);
            return results.Count > 0;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            // The pointerId is ignored here; Unity checks that pointer's own data.
            return IsPointerOverGameObject();
        }

        // A press on target (at its screen centre), released the next frame.
        public static void SimulateClick(GameObject target)
        {
            Vector2 p = ScreenCentre(target);
            Input.Queue(p, true, target, null);
            Input.Queue(p, false, target, null);
        }

        // A press on target, moved by delta in a few frames, then released.
        public static void SimulateDrag(GameObject target, Vector2 delta)
        {
            Vector2 p = ScreenCentre(target);
            Move(p, p + delta, target);
        }

        // A press and release at the point, on whatever the UI has there.
        public static void SimulateTap(Vector2 screenPosition)
        {
            Input.Queue(screenPosition, true, null, null);
            Input.Queue(screenPosition, false, null, null);
        }

        public static void SimulateSwipe(Vector2 from, Vector2 to)
        {
            Move(from, to, null);
        }

        // A click that selects target's input field, then the text typed and Return, which ends the edit.
        public static void SimulateType(GameObject target, string text)
        {
            SimulateClick(target);
            Input.Queue(ScreenCentre(target), false, target, text + "\n");
        }

        private static void Move(Vector2 from, Vector2 to, GameObject target)
        {
            Input.Queue(from, true, target, null);
            for (int i = 1; i <= MoveSteps; i++)
                Input.Queue(Vector2.Lerp(from, to, (float)i / MoveSteps), true, target, null);
            Input.Queue(to, false, target, null);
        }

        // Where target shows: its rect's centre on a canvas, its position through the main camera, or
        // the screen's centre.
        private static Vector2 ScreenCentre(GameObject target)
        {
            var rt = target == null ? null : target.transform as RectTransform;
            Canvas canvas = rt == null ? null : target.GetComponentInParent<Canvas>();
            if (canvas != null)
            {
                var corners = new Vector2[4];
                ScreenCorners(rt, canvas.rootCanvas, corners);
                return (corners[0] + corners[2]) * 0.5f;
            }
            Camera cam = Camera.main;
            if (target != null && cam != null)
            {
                Vector3 p = cam.WorldToScreenPoint(target.transform.position);
                if (p.z > 0f)
                    return p;
            }
            return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        }

        // A rect's corners on the screen: a screen-space canvas fills the screen whatever its own
        // transform; a world-space one is seen through its camera.
        private static void ScreenCorners(RectTransform rt, Canvas root, Vector2[] corners)
        {
            var world = new Vector3[4];
            rt.GetWorldCorners(world);
            var rootRt = root.transform as RectTransform;
            Camera cam = root.worldCamera != null ? root.worldCamera : Camera.main;
            for (int i = 0; i < 4; i++)
            {
                if (root.renderMode == RenderMode.WorldSpace)
                    corners[i] = cam != null ? (Vector2)cam.WorldToScreenPoint(world[i]) : (Vector2)world[i];
                else if (rootRt == null)
                    corners[i] = world[i];
                else
                {
                    Vector3 local = rootRt.InverseTransformPoint(world[i]);
                    Rect r = rootRt.rect;
                    corners[i] = new Vector2((local.x - r.xMin) / r.width * Screen.width, (local.y - r.yMin) / r.height * Screen.height);
                }
            }
        }

        // Inside the quad a-b-c-d (either winding), which must have an area.
        private static bool Inside(Vector2[] q, Vector2 p)
        {
            float area = 0f;
            int sign = 0;
            for (int i = 0; i < 4; i++)
            {
                Vector2 a = q[i], b = q[(i + 1) % 4];
                area += a.x * b.y - b.x * a.y;
                float cross = (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
                int s = cross > 0f ? 1 : cross < 0f ? -1 : 0;
                if (s == 0)
                    continue;
                if (sign != 0 && s != sign)
                    return false;
                sign = s;
            }
            return area != 0f;
        }

        /// <summary>
        /// The raycast-target graphics under the pointer on enabled canvases, top-most first: a higher
        /// canvas sorting order, then drawn later (later in hierarchy order).
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            int order = 0;
            // Only the active scene is searched and no raycaster component is needed, unlike
            // Unity, which asks every enabled raycaster, so graphics in other loaded scenes and
            // physics objects are never hit.
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                Collect(root.transform, null, 0, eventData.position, raycastResults, ref order);
            // Unity also orders by camera depth, sorting layer and distance; here only the canvas
            // sorting order decides, then the running traversal count across all canvases.
            raycastResults.Sort((a, b) => a.sortingOrder != b.sortingOrder ? b.sortingOrder.CompareTo(a.sortingOrder) : b.depth.CompareTo(a.depth));
            for (int i = 0; i < raycastResults.Count; i++)
            {
                RaycastResult r = raycastResults[i];
                r.index = i;
                raycastResults[i] = r;
            }
        }

        private static void Collect(Transform t, Canvas canvas, int sortingOrder, Vector2 sp, List<RaycastResult> results, ref int order)
        {
            if (!t.gameObject.activeSelf)
                return;
            var c = t.GetComponent<Canvas>();
            if (c != null)
            {
                if (!c.enabled)
                    return;
                if (canvas == null || c.overrideSorting)
                    sortingOrder = c.sortingOrder;
                canvas = c;
            }
            var g = canvas == null ? null : t.GetComponent<Graphic>();
            if (g != null)
            {
                order++;
                Canvas root = canvas.rootCanvas;
                var corners = new Vector2[4];
                ScreenCorners(g.rectTransform, root, corners);
                Camera cam = root.renderMode == RenderMode.ScreenSpaceOverlay ? null : root.worldCamera;
                if (Inside(corners, sp) && g.Raycast(sp, cam))
                    results.Add(new RaycastResult { gameObject = g.gameObject, depth = order, sortingOrder = sortingOrder, screenPosition = sp });
            }
            for (int i = 0; i < t.childCount; i++)
                Collect(t.GetChild(i), canvas, sortingOrder, sp, results, ref order);
        }

        // One frame of the input module: the selected object's update, then the finger's press, move,
        // drag and release.
        protected virtual void Update()
        {
            if (current != this)
                return;
            if (_currentSelected != null)
                ExecuteEvents.Execute(_currentSelected, new BaseEventData(this), ExecuteEvents.updateSelectedHandler);
            // One pointer data object serves both buttons and is rewritten each frame, where Unity
            // keeps one per button; the middle button is never read, and no scroll, move or submit
            // event is sent, unlike StandaloneInputModule.
            int button = Input.GetMouseButton(1) || Input.GetMouseButtonUp(1) ? 1 : 0;
            bool pressed = Input.GetMouseButtonDown(button), released = Input.GetMouseButtonUp(button);
            if (!pressed && !released && !Input.GetMouseButton(button))
                return;

            if (_pointer == null)
                _pointer = new PointerEventData(this) { pointerId = PointerInputModule.kMouseLeftId };
            PointerEventData data = _pointer;
            data.Reset();
            Vector2 position = Input.mousePosition;
            data.delta = pressed ? Vector2.zero : position - data.position;
            data.position = position;
            data.pointerId = button == 1 ? PointerInputModule.kMouseRightId : PointerInputModule.kMouseLeftId;
            data.button = (PointerEventData.InputButton)button;
            GameObject routed = Input.routedTarget;
            // A target that Input routes is taken as hit without a raycast; Unity has no such
            // routing.
            if (routed != null)
                data.pointerCurrentRaycast = new RaycastResult { gameObject = routed, screenPosition = position };
            else
            {
                var results = new List<RaycastResult>();
                RaycastAll(data, results);
                data.pointerCurrentRaycast = results.Count > 0 ? results[0] : new RaycastResult();
            }
            GameObject over = data.pointerCurrentRaycast.gameObject;

            if (pressed)
                Press(data, over);
            if (released)
                Release(data, over);
            else
            {
                HandlePointerExitAndEnter(data, over);
                Drag(data);
            }
        }

        private void Press(PointerEventData data, GameObject over)
        {
            data.eligibleForClick = true;
            data.dragging = false;
            data.useDragThreshold = true;
            data.pressPosition = data.position;
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != _currentSelected)
                SetSelectedGameObject(null);
            HandlePointerExitAndEnter(data, over);

            GameObject pressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            float time = Time.unscaledTime;
            if (pressed == data.lastPress && time - data.clickTime < ClickInterval)
                ++data.clickCount;
            else
                data.clickCount = 1;
            data.clickTime = time;
            data.pointerPress = pressed;
            data.rawPointerPress = over;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            if (data.pointerDrag != null)
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
        }

        private void Release(PointerEventData data, GameObject over)
        {
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (data.pointerPress == clickHandler && data.eligibleForClick)
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            // When a drag ends without a click, Unity sends a drop event up the hierarchy under
            // the pointer; this stub sends none.
            if (data.pointerDrag != null && data.dragging)
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            data.pointerDrag = null;
            // The finger leaves the screen.
            HandlePointerExitAndEnter(data, null);
        }

        private void Drag(PointerEventData data)
        {
            // Unity also skips dragging while the cursor is locked; the lock is ignored here.
            if (!data.IsPointerMoving() || data.pointerDrag == null)
                return;
            if (!data.dragging && (!data.useDragThreshold || (data.pressPosition - data.position).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold))
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (!data.dragging)
                return;
            if (data.pointerPress != data.pointerDrag)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                data.eligibleForClick = false;
                data.pointerPress = null;
                data.rawPointerPress = null;
            }
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }

        // Exit for what the pointer left, enter for what it came to, below the two's common parent.
        private static void HandlePointerExitAndEnter(PointerEventData data, GameObject target)
        {
            if (target == null || data.pointerEnter == null)
            {
                foreach (GameObject h in data.hovered.ToArray())
                    ExecuteEvents.Execute(h, data, ExecuteEvents.pointerExitHandler);
                data.hovered.Clear();
                if (target == null)
                {
                    data.pointerEnter = null;
                    return;
                }
            }
            if (data.pointerEnter == target)
                return;
            Transform common = null;
            for (Transform a = data.pointerEnter == null ? null : data.pointerEnter.transform; a != null && common == null; a = a.parent)
                for (Transform b = target.transform; b != null; b = b.parent)
                    if (a == b)
                    {
                        common = a;
                        break;
                    }
            for (Transform t = data.pointerEnter == null ? null : data.pointerEnter.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                data.hovered.Remove(t.gameObject);
            }
            data.pointerEnter = target;
            for (Transform t = target.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                data.hovered.Add(t.gameObject);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _systems.Add(this);
        }

        protected override void OnDisable()
        {
            _systems.Remove(this);
            base.OnDisable();
        }
    }

    /// <summary>
    /// Unlike Unity's module, this one does no processing of its own; EventSystem.Update does that
    /// work.
    /// </summary>
    public abstract class BaseInputModule : UIBehaviour
    {
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;
        public const int kMouseRightId = -2;
        public const int kMouseMiddleId = -3;
        public const int kFakeTouchesId = -4;
    }
}
