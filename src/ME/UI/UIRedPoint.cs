/*
 * Base for red-point indicators: subclasses set _showRedPoint in UpdateRedPointState, and
 * RefreshRedPoint shows redPoint only when that state is true and no forced clear is in effect.
 * ClearRedPoint keeps it hidden until Init resets the flag, while GetShowRedPoint still reports
 * the computed state.
 */
using UnityEngine;
namespace ME.UI
{
    public abstract class UIRedPoint : MonoBehaviour
    {
        public GameObject redPoint;

        protected bool forceClearFlag;

        protected bool _showRedPoint;


        protected abstract void UpdateRedPointState();

        public void Init()
        {
            forceClearFlag = false;
            RefreshRedPoint();
        }

        public void RefreshRedPoint()
        {
            // Each refresh recomputes the state first, so callers never call UpdateRedPointState
            // themselves.
            UpdateRedPointState();
            redPoint.SetActive(_showRedPoint && !forceClearFlag);
        }

        public void ClearRedPoint()
        {
            forceClearFlag = true;
            RefreshRedPoint();
        }

        public bool GetShowRedPoint()
        {
            return _showRedPoint;
        }

    }
}
