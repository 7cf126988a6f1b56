/*
 * Turns a horizontal drag into a single DragHandler call with true when the pointer ended to the
 * right of where it began, ignoring drags of interval pixels or less.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ME.UI
{
	public class WalkerDragHandler : MonoBehaviour,IDragHandler,IBeginDragHandler,IEndDragHandler
	{
		public System.Action<bool> DragHandler;

		private float _begin;
		private float _end;
		public float  interval = 30f;

		public void OnBeginDrag (PointerEventData eventData)
		{
			_begin = eventData.position.x;
		}

		public void OnDrag (PointerEventData eventData)
		{
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			_end = eventData.position.x;

			// Example: with interval 30, a drag from x=100 to x=140 passes true, while one ending
			// at x=120 does nothing.
			if(Mathf.Abs(_end - _begin) > interval && DragHandler != null)
			{
				DragHandler(_end - _begin > 0 ? true : false);
			}
		}
	}
}
