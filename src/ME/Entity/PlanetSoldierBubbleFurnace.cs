/*
 * Furnace bubble that is available while the main player's furnace holds materials; tapping it
 * opens the equipment enhancement UI. _materialChange runs once in RegisterEvents, then again on
 * every materialChange event.
 */
using System;
using LuaInterface;
using ME.UI;
using UnityEngine;

namespace ME.Entity
{
    /// <summary>
    /// 锻造炉气泡触发
    /// </summary>
    public class PlanetSoldierBubbleFurnace : PlanetSoldierBubble
    {
        public PlanetSoldierBubbleFurnace() { }

        protected override void RegisterEvents()
        {
            available = true;
            bubbleName = "气泡1";
            spriteName = "气泡_素材";
            bubbleText = string.Empty;

            PlayerManager.mainPlayer.furnace.materialChange += _materialChange;
            _materialChange(null, null);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            PlayerManager.mainPlayer.furnace.materialChange -= _materialChange;
        }

        private void _materialChange(object ob, EventArgs ar)
        {
            // An empty material list sets available to false, which disables the component.
            available = PlayerManager.mainPlayer.furnace.materialList.Count > 0;
        }

        public override bool DoAction()
        {
            OnClickButton();
            return true;
        }

        private void OnClickButton()
        {
            // Opens the UI only; no soldier info is passed to it.
            UIManager.LoadProxy("装备增强界面");
        }
    }

}
