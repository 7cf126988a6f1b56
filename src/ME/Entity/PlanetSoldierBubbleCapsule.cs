/*
 * Bubble over the capsule building that shows an empty-queue prompt. _Change sets available from
 * whether the main player's queue is empty, and the available setter turns the component on or
 * off. Tapping opens the capsule UI and passes this soldier to its BuildingUI.
 */
using System;
using LuaInterface;
using ME.UI;
using ME.Localization;
using UnityEngine;

namespace ME.Entity
{
    public class PlanetSoldierBubbleCapsule : PlanetSoldierBubble
    {
        public PlanetSoldierBubbleCapsule() { }

        protected override void RegisterEvents()
        {
            available = true;
            bubbleName = "气泡3";
            spriteName = string.Empty;
            bubbleText = StringProvider.LoadString("ui", "@空");       

            PlayerManager.mainPlayer.queue.Changed += _Change;
            // Syncs once now, so available matches the queue before any Changed event arrives.
            _Change(null, null);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            PlayerManager.mainPlayer.queue.Changed -= _Change;
        }

        private void _Change(object ob,EventArgs ar)
        {
            // When the queue stops being empty, available becomes false, which disables the
            // component through _StateChanged.
            available = PlayerManager.mainPlayer.queue.IsEmpty();
        }

        public override bool DoAction()
        {
            OnClickButton();
            return true;
        }

        private void OnClickButton()
        {
            UIProxy capsuleUiProxy = UIManager.LoadProxy("胶囊界面");
            if (capsuleUiProxy.isInstanced)
            {
                SetBuildingUIInfo(capsuleUiProxy, EventArgs.Empty);
            }
            else
            {
                // The building info is applied now, or once the proxy finishes instancing, with
                // the proxy as sender.
                capsuleUiProxy.AssetInstanced += SetBuildingUIInfo;
            }
        }

        private void SetBuildingUIInfo(object ob, EventArgs ar)
        {
            UIProxy uiProxy = ob as UIProxy;
            if (uiProxy == null)
            {
                return;
            }
            BuildingUI ui = uiProxy.gameObject.GetComponentInChildren<BuildingUI>();
            if (ui != null)
            {
                ui.SetBuildingInfo(_who, null);
            }
        }
    }

}
