/*
 * Base for the camera effects that turns a component on only when both isSupported and isEnabled
 * are true.
 */
using UnityEngine;

namespace ME.Media.Fx.Render {
	public abstract class ImageEffectBase : MonoBehaviour {

		/// <summary>
		/// The requested on or off state, kept apart from support so that restoring support brings
		/// it back.
		/// </summary>
		private bool _enabled;

        bool _support = true;
        public bool isSupported { get { return this._support; } set {
                if (this._support != value) {
                    this._support = value;
                    this.enabled = (this._support == true && this._enabled == true);
                }
            }
        }
	    public bool isEnabled
	    {
	        get { return this._enabled; }
	        set
	        {
	            // Unlike isSupported, this re-applies the state even when the value is unchanged;
	            // with support false the component stays off.
	            this._enabled = value;
                this.enabled = (this._support == true && this._enabled == true);
	        }
	    }

	}

}
