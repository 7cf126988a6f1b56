// Stands in for UnityEngine.EventSystems.EventSystem and its input modules (Unity UI); no input
// reaches the stand-in, so events come only from the game's own calls.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        private GameObject _currentSelected;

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
            if (alreadySelecting || selected == _currentSelected)
                return;
            alreadySelecting = true;
            var data = new BaseEventData(this);
            if (_currentSelected != null)
            {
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
            return false;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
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
