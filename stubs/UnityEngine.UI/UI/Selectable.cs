// Stands in for UnityEngine.UI.Selectable (Unity UI): the interactable base of the controls.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,
        IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        private static readonly List<Selectable> _selectables = new List<Selectable>();

        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        private bool _isPointerInside;
        private bool _isPointerDown;
        private bool _hasSelection;

        public static List<Selectable> allSelectables
        {
            get { return _selectables; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            // Setting this to false leaves the object selected, whereas Unity's setter also clears
            // the EventSystem selection when this object holds it.
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        /// <summary>
        /// Interactable itself and not blocked by a CanvasGroup above it.
        /// </summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
                return false;
            // Every CanvasGroup up to the root counts, even a disabled one or one above a group
            // that ignores parent groups. Unity stops at ignoreParentGroups and skips disabled
            // groups.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable)
                    return false;
            }
            return true;
        }

        protected bool IsHighlighted(BaseEventData eventData)
        {
            return IsActive() && IsInteractable() && (_isPointerInside || _hasSelection);
        }

        protected bool IsPressed()
        {
            return IsActive() && IsInteractable() && _isPointerInside && _isPointerDown;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _selectables.Add(this);
        }

        protected override void OnDisable()
        {
            _selectables.Remove(this);
            _isPointerInside = false;
            _isPointerDown = false;
            _hasSelection = false;
            base.OnDisable();
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
            _isPointerDown = true;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            _isPointerDown = false;
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            _isPointerInside = true;
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            _isPointerInside = false;
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            _hasSelection = true;
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            _hasSelection = false;
        }
    }
}
