/*
 * Forwards each pointer click on this object to pointerClickEvent and does nothing when no handler
 * is assigned.
 */
using UnityEngine.EventSystems;

using System;
using UnityEngine;

namespace ME.UI {
  public class TipIcon : MonoBehaviour,IPointerClickHandler {
    
    public Action pointerClickEvent;

    #region 实现接口

    public void OnPointerClick(PointerEventData eventData) {
      if (pointerClickEvent != null) {
        pointerClickEvent();
      }
    }

    #endregion

  }

}
