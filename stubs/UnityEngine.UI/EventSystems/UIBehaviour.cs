// Stands in for UnityEngine.EventSystems.UIBehaviour (Unity UI): the base of every UI component.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }

        protected virtual void OnEnable() { }

        protected virtual void Start() { }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy() { }

        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }

        protected virtual void OnRectTransformDimensionsChange() { }

        protected virtual void OnTransformParentChanged() { }

        protected virtual void OnValidate() { }

        protected virtual void Reset() { }

        public bool IsDestroyed()
        {
            return this == null;
        }
    }
}
