/*
 * Shows a red point on an interaction button, set by InitRedPoint; the state override computes
 * nothing.
 */
using UnityEngine;

namespace ME.UI
{
    [RequireComponent(typeof(InteractButtonItem))]
    public class InteractButtonItemRedPoint : UIRedPoint
    {

        public void InitRedPoint(bool showRedPoint)
        {
            this._showRedPoint = showRedPoint;
            this.Init();
        }

        protected override void UpdateRedPointState()
        {
        }
    }
}
