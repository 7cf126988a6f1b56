// Stands in for UnityEngine.UI.ScrollRect (Unity UI): drags move the content inside the viewport
// (clamped unless Unrestricted) and normalizedPosition reads and sets where the view sits in the
// content. Canvas units are taken as screen pixels.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Scroll Rect", 37)]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler,
        IEndDragHandler, IScrollHandler
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        /// <summary>
        /// elasticity is stored but never read here, and Clamp treats Elastic the same as Clamped.
        /// In Unity, Elastic lets the content overshoot the view during a drag and then springs it
        /// back over time.
        /// </summary>
        [SerializeField] private float m_Elasticity = 0.1f;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private float m_ScrollSensitivity = 1f;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 _pointerStartPosition;
        private Vector2 _contentStartPosition;
        private Vector2 _velocity;
        private bool _dragging;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public MovementType movementType
        {
            get { return m_MovementType; }
            set { m_MovementType = value; }
        }

        public float elasticity
        {
            get { return m_Elasticity; }
            set { m_Elasticity = value; }
        }

        public bool inertia
        {
            get { return m_Inertia; }
            set { m_Inertia = value; }
        }

        public float decelerationRate
        {
            get { return m_DecelerationRate; }
            set { m_DecelerationRate = value; }
        }

        public float scrollSensitivity
        {
            get { return m_ScrollSensitivity; }
            set { m_ScrollSensitivity = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public Vector2 velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        protected RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        private static float Axis(Vector2 v, int axis)
        {
            return axis == 0 ? v.x : v.y;
        }

        /// <summary>
        /// Lowest corner of the content in the parent's space, where the view rect is measured.
        /// </summary>
        private Vector2 ContentMin()
        {
            Vector3 p = m_Content.localPosition;
            Rect r = m_Content.rect;
            return new Vector2(p.x + r.xMin, p.y + r.yMin);
        }

        /// <summary>
        /// 0 when the view is at the content's left (bottom) edge, 1 at its right (top) edge.
        /// </summary>
        private float GetNormalizedPosition(int axis)
        {
            if (m_Content == null)
                return 0f;
            float contentSize = Axis(m_Content.rect.size, axis);
            float viewSize = Axis(viewRect.rect.size, axis);
            float viewMin = Axis(viewRect.rect.min, axis);
            float contentMin = Axis(ContentMin(), axis);
            if (contentSize <= viewSize)
                return (viewMin > contentMin) ? 1f : 0f;
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null)
                return;
            float contentSize = Axis(m_Content.rect.size, axis);
            float viewSize = Axis(viewRect.rect.size, axis);
            float viewMin = Axis(viewRect.rect.min, axis);
            float hidden = contentSize - viewSize;
            float newContentMin = viewMin - value * hidden;
            float offset = newContentMin - Axis(ContentMin(), axis);
            if (Mathf.Abs(offset) > 0.01f)
            {
                Vector2 pos = m_Content.anchoredPosition;
                if (axis == 0)
                    pos.x += offset;
                else
                    pos.y += offset;
                // Going through SetContentAnchoredPosition drops the move on a locked axis, and
                // the velocity is then cleared on both axes. Unity sets the content position
                // directly and zeroes only this axis's velocity.
                SetContentAnchoredPosition(pos);
            }
            _velocity = Vector2.zero;
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal)
                position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical)
                position.y = m_Content.anchoredPosition.y;
            if (position != m_Content.anchoredPosition)
            {
                m_Content.anchoredPosition = position;
                // The event fires at once, on every change made through this method. Unity raises
                // onValueChanged from LateUpdate, at most once per frame.
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        /// <summary>
        /// Keeps the content covering the view: positions past either end are pulled back.
        /// </summary>
        private Vector2 Clamp(Vector2 position)
        {
            if (m_MovementType == MovementType.Unrestricted)
                return position;
            Vector2 current = m_Content.anchoredPosition;
            Vector2 contentMin = ContentMin();
            Vector2 contentSize = m_Content.rect.size;
            Rect view = viewRect.rect;
            for (int axis = 0; axis < 2; axis++)
            {
                float shift = Axis(position, axis) - Axis(current, axis);
                float min = Axis(contentMin, axis) + shift;
                float size = Axis(contentSize, axis);
                float viewMin = Axis(view.min, axis);
                float viewSize = Axis(view.size, axis);
                float correction = 0f;
                if (size <= viewSize)
                    correction = viewMin + viewSize - size - min;
                else if (min > viewMin)
                    correction = viewMin - min;
                else if (min + size < viewMin + viewSize)
                    correction = viewMin + viewSize - (min + size);
                if (axis == 0)
                    position.x += correction;
                else
                    position.y += correction;
            }
            return position;
        }

        public virtual void StopMovement()
        {
            _velocity = Vector2.zero;
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null)
                return;
            Vector2 delta = data.scrollDelta;
            // Unlike Unity, a wheel delta on a disabled axis is not moved onto the enabled one, so
            // a vertical-only view ignores horizontal scrolling.
            delta.y *= -1;
            SetContentAnchoredPosition(Clamp(m_Content.anchoredPosition + delta * m_ScrollSensitivity));
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            _velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
                return;
            _pointerStartPosition = eventData.position;
            _contentStartPosition = m_Content.anchoredPosition;
            _dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            _dragging = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!_dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
                return;
            Vector2 pointerDelta = eventData.position - _pointerStartPosition;
            Vector2 position = Clamp(_contentStartPosition + pointerDelta);
            float dt = Time.unscaledDeltaTime;
            if (dt > 0f)
                _velocity = (position - m_Content.anchoredPosition) / dt;
            SetContentAnchoredPosition(position);
        }

        /// <summary>
        /// After a drag the content glides on with its velocity, slowing by decelerationRate per
        /// second.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (m_Content == null || _dragging || !m_Inertia || _velocity == Vector2.zero)
                return;
            float dt = Time.unscaledDeltaTime;
            _velocity *= Mathf.Pow(m_DecelerationRate, dt);
            // Both axes stop together only when both fall under 1, whereas Unity decays and zeroes
            // each axis on its own.
            if (Mathf.Abs(_velocity.x) < 1f && Mathf.Abs(_velocity.y) < 1f)
                _velocity = Vector2.zero;
            Vector2 position = Clamp(m_Content.anchoredPosition + _velocity * dt);
            if (position != m_Content.anchoredPosition + _velocity * dt)
                _velocity = Vector2.zero;
            SetContentAnchoredPosition(position);
        }

        protected override void OnDisable()
        {
            _dragging = false;
            _velocity = Vector2.zero;
            base.OnDisable();
        }
    }
}
