/*
 * Turns horizontal drags on a UI element into a smoothed Y-axis rotation of a character model.
 * Each drag adds the pointer's x movement to a running total, which becomes the new target of a
 * NumbersChangeUI. That component eases its current value toward the target, and its valueChange
 * event rebuilds the proxy's rotation every frame. Start picks the main soldier of either the
 * local player or the inspected player as the proxy.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ME.UI
{
    //拖动模型，实现旋转功能
    public class DragProxyUI : MonoBehaviour, IDragHandler
    {

        public NumbersChangeUI calculator;
        public DragProxyType curProxyType = DragProxyType.Player;
        private ME.Media.Actor.ActorProxy _proxy;
        private float _dragX = 0;
        public enum DragProxyType
        {
            Player = 0,
            OtherPlayer,
        }


        void OnEnable()
        {
            // Re-enabling zeroes the drag total and the easing values, so the next drag is
            // measured from 0 again.
            _dragX = 0;
            if (calculator != null)
            {
                calculator.Revert();
            }
        }
        void OnDisable()
        {
            if (calculator != null)
            {
                calculator.enabled = false;
            }
        }
        void Start()
        {
            if (calculator != null)
            {
                calculator.speed = 0.5f;
                calculator.onValueChange += valueChange;
            }
            ME.Media.Actor.ActorProxy _setProxy=null;
            switch (curProxyType)
            {
                case DragProxyType.Player:
                    _setProxy = ME.Entity.PlayerManager.mainSoldier.actorProxy;
                    break;
                case DragProxyType.OtherPlayer:
                    _setProxy = ME.Entity.PlayerManager.inspectedOtherPlayer.GetMainSoldier().actorProxy;
                    break;
                default:
                    break;
            }
            Setup(_setProxy);
        }
        void valueChange(object sender, System.EventArgs e)
        {
            NumbersChangeUI _sender = sender as NumbersChangeUI;

            // Keeps a fixed 15 degree tilt about X and applies the eased value as a negative Y
            // angle. For example, a total drag of 90 px ends at Euler(15,0,0) * Euler(0,-90,0).
            if (_proxy != null)
                _proxy.localRotation = Quaternion.Euler(15, 0, 0) * Quaternion.Euler(0, -_sender.current, 0);
        }

        public void Setup(ME.Media.Actor.ActorProxy proxy)
        {
            _proxy = proxy;
        }

        public void OnDrag(Vector2 delta)
        {

        }
        public void OnDrag(PointerEventData eventData)
        {
            _dragX += eventData.delta.x;
            if (calculator != null)
            {
                calculator.OnBegin(_dragX);
            }
        }
    }
}
