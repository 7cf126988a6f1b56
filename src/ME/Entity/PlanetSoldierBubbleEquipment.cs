/*
 * Bubble for the equipment shop NPCs. Setup creates the component and then calls SetShopID with 0
 * or 1, which selects the shop whose finished crafts are checked. Forge events, material resource
 * changes, the main soldier's level-up and closing the compose UI all call RefreshBubble. NeedShow
 * runs UpdateBubbleState, which shows a collect icon while the shop has a finished craft and no
 * task is pending for this NPC.
 */
using System;

using UnityEngine;
using ME.UI;
using LuaInterface;
using ME.Utils;

namespace ME.Entity
{
    // 装备NPC气泡
    // 事件：
    //		1. 材料数量增加(绿点) 重载:
    //												protected override void RegisterEvents()
    // 		2. 领取武器/材料(气泡切换, 绿点消失)
    //		3. 等级提升

    public class PlanetSoldierBubbleEquipment : PlanetSoldierBubble
    {
        public PlanetSoldierBubbleEquipment() { }

        /// <summary>
        /// The shop ID.
        /// </summary>
        public int shopID { get; protected set; }

        // 玩家当前气泡状态
        public enum EquipmentState
        {
            UnAvaliable,
            CanCraft,
            CraftDone,
            NewEquipGroup,
        }

        /// <summary>
        /// Recomputed on every NeedShow call; only UnAvaliable hides the bubble.
        /// </summary>
        EquipmentState curState = EquipmentState.UnAvaliable;

        protected override void RegisterEvents()
        {
            available = true;
            PlayerManager.mainPlayer.ResourceChanged += Equipmaterial_ValueChanged;
            
            // 装备合成UI
            PlayerManager.mainPlayer.forge.composeHandler += HandleOnEquipComposed;
            PlayerManager.mainPlayer.forge.equipmentCraftedEvent += RefreshBubble;
            PlayerManager.mainPlayer.forge.getEquipmentEvent += RefreshBubble;

            // Subscribes on the main soldier rather than on this NPC.
            PlayerManager.mainSoldier.Register0("Levelup", RefreshBubble);

            UIManager.RegisterEvt("OnClose", HandleOnEquipComposeUIClosed);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            PlayerManager.mainPlayer.ResourceChanged -= Equipmaterial_ValueChanged;

            // 装备合成UI
            PlayerManager.mainPlayer.forge.composeHandler -= HandleOnEquipComposed;
            PlayerManager.mainPlayer.forge.equipmentCraftedEvent -= RefreshBubble;
            PlayerManager.mainPlayer.forge.getEquipmentEvent -= RefreshBubble;

            PlayerManager.mainSoldier.Unregister0("Levelup", RefreshBubble);

            UIManager.UnregisterEvt("OnClose", HandleOnEquipComposeUIClosed);
        }

        /// <summary>
        /// Refreshes at once, because the bubble may have been evaluated against shop 0 before this
        /// call.
        /// </summary>
        public void SetShopID(int shopID)
        {
            this.shopID = shopID;
            RefreshBubble();
        }

        public override bool DoAction()
        {
            return true; 
        }

        protected override void OnAssetInstanced()
        { 
            base.OnAssetInstanced();

            var text = _instTransform.GetComponentInChildren<UnityEngine.UI.Text>();
            if (text != null)
            {
                // Recolors the first Text in the instance, then refreshes so that NeedShow applies
                // to the new instance.
                text.color = new Color32(0xff, 0xd9, 0x05, 0xff);
            }

            RefreshBubble();
        }

        protected override bool NeedShow()
        {
            UpdateBubbleState();
            return curState != EquipmentState.UnAvaliable;
        }

        protected void UpdateBubbleState()
        {
            // A pending task for this NPC hides the bubble before the forge is checked.
            if (_who != null && PlayerManager.HasTask(_who.id))
			{
				curState = EquipmentState.UnAvaliable;
				return;
			}

            // A finished craft in this shop switches the bubble to the collect art with no text.
            bool _hasCraftDone = PlayerManager.mainPlayer.forge.IsShopCraftDone(shopID);
            if (_hasCraftDone == true)
            {
                curState = EquipmentState.CraftDone;
                bubbleName = "气泡1";
                spriteName = "气泡_领取";
                bubbleText = string.Empty;
                return;
            }
            curState = EquipmentState.UnAvaliable;
        }

        private void Equipmaterial_ValueChanged(int type, int form, int after)
        {
            // Only this resource type triggers a refresh; all others are ignored.
            if (type == 305)
            {
                RefreshBubble();
            }
        }

        private void HandleOnEquipComposed(object sender, EventArgs e)
        {
            RefreshBubble();
        }

        private void HandleOnEquipComposeUIClosed(object name, object frame)
        {
            string uiName = name as string;
            // Only closing the UI with exactly this name refreshes the bubble.
            if (uiName == "装备合成界面")
            {
                RefreshBubble();
            }
        }
    }

}
