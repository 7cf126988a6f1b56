/*
 * Base component exposing a scale for IScalable. isDisposed relies on Unity's overloaded null
 * check, so a destroyed component reports true.
 */
using UnityEngine;

namespace ME.Media {
    public abstract class ScalableMonoBehaviour : MonoBehaviour, IScalable  {

        public abstract float scale {
            get;
            set;
        }

        public virtual bool isDisposed {
            get {
                return this == null;
            }
        }

        GameObject IScalable.gameObject {
            get {
                return this.gameObject;
            }
        }
    }
}
