/*
 * A component whose public method invokes the AnimationDoneEvent delegate when a handler is
 * attached and does nothing otherwise.
 */
using UnityEngine;
using System;

namespace ME.UI
{
    public class AnimationReceiver : MonoBehaviour {
        public System.Action AnimationDoneEvent;

        public void TriggerAnimationDoneEvent()
        {
            if (AnimationDoneEvent != null)
            {
                AnimationDoneEvent();
            }
        }
    }
}
