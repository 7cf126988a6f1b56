/*
 * Waits 100 seconds after Start through Unity's Invoke, then runs GameConnection.Select and closes
 * this UI.
 */
using UnityEngine;

namespace ME.UI
{
    public class ReloadUI : Frame
    {
        protected override void Start()
        {
            base.Start();
            base.Invoke("Reload", 100);
        }

        private void Reload()
        {
            GameConnection.Select();
            // Cancels any other pending Invoke calls on this component before the UI is destroyed.
            base.CancelInvoke();
            base.DestoryUI();
        }
    }
}
