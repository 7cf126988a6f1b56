// Stand-in for Unity's UnityEngine.RectTransform: anchors, pivot and size over a Transform, with the rect they make;
// its place follows from its parent's rect, as Unity lays it out.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keeps anchors, pivot, size and anchored position, and on every read works out the rect and
    /// local position from them and the parent's rect. A root screen-space canvas takes the screen
    /// size divided by its scale factor. The offset setters move anchoredPosition and sizeDelta
    /// together so the opposite edge stays put.
    /// </summary>
    public class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        [SerializeField] private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 _anchoredPosition;
        [SerializeField] private Vector2 _sizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 _pivot = new Vector2(0.5f, 0.5f);

        public RectTransform() { }

        private Rect ParentRect
        {
            get
            {
                var p = _parent as RectTransform;
                return p == null ? new Rect(0f, 0f, 0f, 0f) : p.rect;
            }
        }

        // The point in the parent that anchoredPosition is measured from.
        private Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                float ax = _anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x;
                float ay = _anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y;
                return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
            }
        }

        // The position is kept as anchoredPosition (and z), so it follows the parent's rect and the anchors; a
        // screen-space canvas at the root is the screen, its lower left corner at the origin.
        internal override Vector3 LocalPosition()
        {
            Vector2 p = ScreenCanvas != null ? Vector2.Scale(sizeDelta, _pivot) : _anchoredPosition + AnchorReference;
            return new Vector3(p.x, p.y, _localPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            Vector2 r = AnchorReference;
            _anchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
            _localPosition = new Vector3(0f, 0f, value.z);
        }

        public Vector2 anchoredPosition
        {
            get { return _anchoredPosition; }
            set { _anchoredPosition = value; hasChanged = true; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(_anchoredPosition.x, _anchoredPosition.y, _localPosition.z); }
            set
            {
                anchoredPosition = new Vector2(value.x, value.y);
                _localPosition.z = value.z;
            }
        }

        public Vector2 anchorMin
        {
            get { return _anchorMin; }
            set { _anchorMin = value; hasChanged = true; }
        }

        public Vector2 anchorMax
        {
            get { return _anchorMax; }
            set { _anchorMax = value; hasChanged = true; }
        }

        public Vector2 pivot
        {
            get { return _pivot; }
            set { _pivot = value; hasChanged = true; }
        }

        // A screen-space canvas at the root is as big as the screen (in canvas units).
        private Canvas ScreenCanvas
        {
            get
            {
                if (_parent is RectTransform || _gameObject == null) return null;
                var c = _gameObject.GetComponent<Canvas>();
                return c != null && c.renderMode != RenderMode.WorldSpace ? c : null;
            }
        }

        public Vector2 sizeDelta
        {
            get
            {
                Canvas c = ScreenCanvas;
                if (c == null) return _sizeDelta;
                float scale = c.scaleFactor > 0f ? c.scaleFactor : 1f;
                return new Vector2(Screen.width / scale, Screen.height / scale);
            }
            set { _sizeDelta = value; }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); }
            set
            {
                Vector2 change = value - offsetMin;
                _sizeDelta -= change;
                anchoredPosition += Vector2.Scale(change, Vector2.one - _pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); }
            set
            {
                Vector2 change = value - offsetMax;
                _sizeDelta += change;
                anchoredPosition += Vector2.Scale(change, _pivot);
            }
        }

        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 sd = sizeDelta;
                float w = pr.width * (_anchorMax.x - _anchorMin.x) + sd.x;
                float h = pr.height * (_anchorMax.y - _anchorMin.y) + sd.y;
                return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Rect pr = ParentRect;
            float parentSize = i == 0 ? pr.width : pr.height;
            Vector2 sd = _sizeDelta;
            sd[i] = size - parentSize * (_anchorMax[i] - _anchorMin[i]);
            _sizeDelta = sd;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            Vector2 a = anchoredPosition;
            Vector2 min = _anchorMin, max = _anchorMax, sd = _sizeDelta;
            min[axis] = anchor;
            max[axis] = anchor;
            sd[axis] = size;
            _anchorMin = min;
            _anchorMax = max;
            _sizeDelta = sd;
            a[axis] = end ? -inset - size * (1f - _pivot[axis]) : inset + size * _pivot[axis];
            anchoredPosition = a;
        }

        /// <summary>
        /// No null or length check here; Unity logs an error and returns for an array that is null
        /// or shorter than four.
        /// </summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            Matrix4x4 m = localToWorldMatrix;
            for (int i = 0; i < 4; i++) fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
        }

        /// <summary>
        /// Does nothing, since rect and position are computed from the fields on each read and
        /// there is nothing to refresh.
        /// </summary>
        public void ForceUpdateRectTransforms() { }
    }
}
