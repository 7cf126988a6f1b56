/*
 * Bubble for a camp building. It shows only while the building has no guard, and tapping it opens
 * the camp UI and hands this soldier to that UI's BuildingUI.
 */
using System;
using LuaInterface;
using ME.UI;
using UnityEngine;

namespace ME.Entity
{
    
    public class PlanetSoldierBubbleCamp : PlanetSoldierBubble
    {
        public PlanetSoldierBubbleCamp() { }

        protected override void RegisterEvents()
        {            
            available = true;
            spriteName = "建筑建造提示";

            // The final value is true only when GetGuardId returns 0.
            available = _who.prototype.GetGuardId() == 0;
        }

        public override bool DoAction()
        {
            OnClickButton();
            return true;
        }

        private void OnClickButton()
        {
            UIProxy  campUiProxy = UIManager.LoadProxy("营地驻扎界面");
            // If the UI is already instanced, the building info is set at once; otherwise it is
            // set from AssetInstanced, whose sender is the proxy.
            if (campUiProxy.isInstanced)
            {
                SetBuildingUIInfo(campUiProxy, EventArgs.Empty);
            }
            else
            {
                campUiProxy.AssetInstanced += SetBuildingUIInfo;
            }
        }

        private void SetBuildingUIInfo(object sender, EventArgs args)
        {
            UIProxy uiProxy = sender as UIProxy;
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
