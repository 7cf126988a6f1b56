/*
 * Catches pointer events that reach this object and forwards them by SendMessage to the static
 * fallback object as OnClick, OnDoubleClick, OnDragStart, OnDrag and OnDragEnd, unless touch is
 * frozen. Update forwards a left mouse-up as ClickUI when no click or drag end was forwarded since
 * the last mouse-up. Freezing is a counter. UIManager's OnReady and OnDestroy events raise and
 * lower it for frames outside a fixed list, and a visible Console also freezes touch.
 */
using ME;

using UnityEngine;
using UnityEngine.EventSystems;


namespace ME.UI {
  public class EventFallback : MonoBehaviour, IPointerClickHandler, IDragHandler,
  IBeginDragHandler, IEndDragHandler {
    /// <summary>
    /// Receiver of every forwarded message; when it is null, each handler and Update return without
    /// doing anything.
    /// </summary>
    public static GameObject fallback;
    public static EventFallback instance { get; private set; }

    public static bool touchFrozen{
      get { return _freezeCount > 0 ||Console.isVisible; }
    }

    static int _freezeCount = 0;

    /// <summary>
    /// Set when a click or drag end was forwarded, so the next mouse-up in Update does not also
    /// send ClickUI. It is cleared on each mouse-up.
    /// </summary>
    bool _isClicked;

    /// <summary>
    /// Each call must be matched by one UnfreezeTouch; touch stays frozen while the count is above
    /// zero.
    /// </summary>
    public static void FreezeTouch() {
      _freezeCount++;
    }

    public static void UnfreezeTouch() {
      _freezeCount--;
    }

    void Awake() {
      instance = this;
      UIManager.RegisterEvt ("OnReady", OnUIOpen);
      UIManager.RegisterEvt ("OnDestroy", OnUIClose);
    }

    void OnDestroy() {
      UIManager.UnregisterEvt ("OnReady", OnUIOpen);
      UIManager.UnregisterEvt ("OnDestroy", OnUIClose);
    }

    void Update() {
      if (touchFrozen) {
        return;
      }
      if (fallback == null) {
        return;
      }
      if (Input.GetMouseButtonUp (0)) {
        if (!_isClicked) {
          fallback.SendMessage ("ClickUI", SendMessageOptions.DontRequireReceiver);
        }
        _isClicked = false;
      }
    }

    void OnUIOpen(object name, object frame) {
      if (frame is UIProxy) {//UIProxy的打开不冻结事件
        return;
      }
      // The nine frames named here leave the count unchanged. OnUIClose checks the same list,
      // which keeps each freeze matched by an unfreeze.
      if (object.Equals (name, "主界面") ||
          object.Equals (name, "战斗界面") ||
          object.Equals (name, "引导界面") ||
          object.Equals (name, "建筑编辑界面") ||
          object.Equals (name, "战报回放界面") ||
          object.Equals (name, "布置Boss界面") ||
          object.Equals (name, "好友领地Boss界面") ||
        object.Equals(name,"副星地形界面")||
         object.Equals (name, "公告界面"))
        return;
      FreezeTouch ();
    }

    void OnUIClose(object name, object frame) {
      if (frame is UIProxy) {//UIProxy的打开不冻结事件
        return;
      }
      if (object.Equals (name, "主界面") ||
          object.Equals (name, "战斗界面") ||
          object.Equals (name, "引导界面") ||
          object.Equals (name, "建筑编辑界面") ||
          object.Equals (name, "战报回放界面") ||
          object.Equals (name, "布置Boss界面") ||
          object.Equals (name, "好友领地Boss界面") ||
        object.Equals(name,"副星地形界面") ||
         object.Equals (name, "公告界面")
        )
        return;
      UnfreezeTouch ();
    }

    #region 实现接口

    public void OnDrag(PointerEventData eventData) {
      if (touchFrozen) {
        return;
      }
      if (fallback == null) {
        return;
      }
      fallback.SendMessage ("OnDrag", eventData, SendMessageOptions.DontRequireReceiver);
    }

    public void OnPointerClick(PointerEventData eventData) {
      if (touchFrozen) {
        return;
      }
      if (fallback == null) {
        return;
      }
      // A press that moved more than 50 units between press and release is not forwarded as a
      // click.
      if (Vector2.Distance (eventData.pressPosition, eventData.position) > 50) {
        return;
      }
      if (2 == eventData.clickCount) {
        fallback.SendMessage ("OnDoubleClick", eventData, SendMessageOptions.DontRequireReceiver);
      } else {
        fallback.SendMessage ("OnClick", eventData, SendMessageOptions.DontRequireReceiver);
      }
      _isClicked = true;
    }

    public void OnBeginDrag(PointerEventData eventData) {
      if (touchFrozen) {
        return;
      }
      if (fallback == null) {
        return;
      }
      fallback.SendMessage ("OnDragStart", eventData, SendMessageOptions.DontRequireReceiver);
    }

    public void OnEndDrag(PointerEventData eventData) {
      if (touchFrozen) {
        return;
      }
      if (fallback == null) {
        return;
      }
      fallback.SendMessage ("OnDragEnd", eventData, SendMessageOptions.DontRequireReceiver);
      _isClicked = true;
    }
    #endregion
  }
}
