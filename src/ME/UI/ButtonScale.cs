/*
 * Scales a Button's transform by pressedMultiplier while it is pressed, starting from the scale
 * captured in Awake, and restores that scale on release.
 */
using UnityEngine.EventSystems;

using UnityEngine;
using UnityEngine.UI;

namespace ME.UI {
  [RequireComponent(typeof(Button))]
  public class ButtonScale : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {

    public Button button;
    public float pressedMultiplier = 1f;

    Vector3 _originalScale;
    #region MonoBehaviour

    void Awake() {
      if (button == null) {
        button = GetComponent<Button>();
      }
      _originalScale = transform.localScale;
    }

    #endregion

    #region 实现接口

    public void OnPointerDown(PointerEventData eventData) {
      if (!button.interactable) {
        return;
      }

      // The scale changes only for an interactable button that is in the pointer's hovered list;
      // release restores it in every case.
      if (!eventData.hovered.Contains(gameObject)) {
        return;
      }
      transform.localScale = _originalScale * pressedMultiplier;
    }

    public void OnPointerUp(PointerEventData eventData) {
      transform.localScale = _originalScale;
    }
    #endregion
  }

}
