/*
 * Turns a UI drag into horizontal steps. Each OnDrag reports, through DragEvent, the x distance
 * since the previous drag position and then moves the reference point, so listeners receive
 * increments rather than totals. Dragging from x 100 to 130 and then to 120 reports +30 and then
 * -10.
 */
namespace ME.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [RequireComponent(typeof(Image))]
    public class PanoplyDragRole : MonoBehaviour, IEventSystemHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        private Vector2 startPos;

        public event Action<float> DragEvent;

        public void OnBeginDrag(PointerEventData eventData)
        {
            this.startPos = eventData.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 position = eventData.position;
            float deltaX = (position - this.startPos).x;
            this.startPos = position;
            if (this.DragEvent != null)
            {
                this.DragEvent(deltaX);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            this.startPos = Vector2.zero;
        }
    }
}
