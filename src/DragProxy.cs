/*
 * Rotates the first child ActorProxy about its vertical axis as the pointer drags sideways. A drag
 * that ends less than interval pixels of horizontal travel from where it started is treated as a
 * click.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using ME.Media.Actor;

public class DragProxy : MonoBehaviour,IDragHandler, IBeginDragHandler, IEndDragHandler {

  public float interval = 30;
  public EventHandler clickHandler;

  float _begin;
  float _end;
  private ActorProxy _actorProxy;
  /// <summary>
  /// Cached on first use; while no child has one, dragging rotates nothing.
  /// </summary>
  ActorProxy actorProxy{
    get {
      if (_actorProxy == null) {
        _actorProxy = transform.GetComponentInChildren<ActorProxy> ();
      }
      return _actorProxy;
    }
  }

  #region IBeginDragHandler implementation

  public void OnBeginDrag(PointerEventData eventData) {
    _begin = eventData.position.x;
  }

  #endregion

  #region IDragHandler implementation

  public void OnDrag(PointerEventData eventData) {
    if (actorProxy != null) {
      actorProxy.localRotation *= Quaternion.Euler (0, -eventData.delta.x, 0);
    }
  }

  #endregion

  #region IEndDragHandler implementation

  public void OnEndDrag(PointerEventData eventData) {
    _end = eventData.position.x;
    // With interval 30, a drag from x=100 to x=120 fires clickHandler.
    if (Mathf.Abs (_end - _begin) < interval) {
      if (clickHandler != null) {
        clickHandler (null, null);
      }
    }
  }

  #endregion


}
