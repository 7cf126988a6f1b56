/*
 * Shows an upgrade prompt over the boss NPC when the player could start a boss task.
 * RegisterEvents subscribes to the roster's boss events, resource changes, the player's upgrade
 * events and UI close events. Each handler calls RefreshBubble, whose NeedShow runs
 * UpdateBubbleState to recompute curState and, in the upgrade case, the bubble's art and text.
 * OnDestroy removes the same subscriptions, so the two lists must change together.
 */
using System;

using UnityEngine;
using ME.UI;
using LuaInterface;
using ME.Utils;
using System.Collections.Generic;
using ME.Localization;
using ME.Assets;

namespace ME.Entity
{
    // 养成boss可解锁的气泡 升级气泡跟解锁气泡 盖气泡不同
    public class PlanetSoldierBubbleBoss : PlanetSoldierBubble
    {

        public PlanetSoldierBubbleBoss() { }

        // 玩家当前气泡状态
        public enum BossState
        {
            NothingReport,
            CanUpgrade,
            CanUnlock
        }

        /// <summary>
        /// Recomputed on every NeedShow call; any value other than NothingReport makes the bubble
        /// show.
        /// </summary>
        private BossState curState = BossState.NothingReport;

        private bool bossCooling = false;
        private bool canUpgrade = false;
        private bool canUnlock = false;

        protected override void RegisterEvents()
        {            
            // Set to true once, so whether the bubble shows depends only on the soldier's state
            // and on NeedShow.
            available = true;
            
            var player = PlayerManager.mainPlayer;
            player.roster.bossUpgardeStartHandler += HanleOnBossEvent;
            player.roster.bossFinishedHandler += HanleOnBossEvent;
            player.roster.bossUpgradeEndHandler += HanleOnBossEvent;
            player.ResourceChanged += BossAsset_ValueChanged;
            player.Register1("UpgradeBegin", HandleOnBossUpgradeEnd);
            player.Register1("UpgradeEnd", HandleOnBossUpgradeEnd);
            UIManager.RegisterEvt("OnClose", HandleOnBossUIClosed);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            var player = PlayerManager.mainPlayer;
            player.roster.bossUpgardeStartHandler -= HanleOnBossEvent;
            player.roster.bossFinishedHandler -= HanleOnBossEvent;
            player.roster.bossUpgradeEndHandler -= HanleOnBossEvent;
            player.ResourceChanged -= BossAsset_ValueChanged;
            player.Unregister1("UpgradeBegin", HandleOnBossUpgradeEnd);
            player.Unregister1("UpgradeEnd", HandleOnBossUpgradeEnd);
            UIManager.UnregisterEvt("OnClose", HandleOnBossUIClosed);
        }

        /// <summary>
        /// Reports every tap as handled and does nothing with it.
        /// </summary>
        public override bool DoAction()
        {
            return true;
        }

        protected override void OnAssetInstanced()
        {
            base.OnAssetInstanced();

            // Recolors the first Text in the instance, then refreshes so that NeedShow applies to
            // the new instance.
            var text = _instTransform.GetComponentInChildren<UnityEngine.UI.Text>();
            if(text != null)
            {
                text.color = new Color32(0xff, 0xd9, 0x05, 0xff);
            }

            RefreshBubble();
        }

        protected override bool NeedShow()
        {
            UpdateBubbleState();
            return curState != BossState.NothingReport;
        }

        protected void UpdateBubbleState()
        {
            // Counts a null _who as having no pending task.
            bool isTasking = _who == null ? false : PlayerManager.HasTask(_who.id);
            if (!isTasking)
            {
                bool canAffordTask = false;
                var _roster = PlayerManager.mainPlayer.roster;
                // Without an empty roster slot, the state falls through to NothingReport.
                if (_roster.haveEmptySlot())
                {
                    List<int> _bossTaskIdList = new List<int>();
                    _roster = PlayerManager.mainPlayer.roster;
                    // First collects each boss task that is not already in progress and whose show
                    // condition holds, then reloads each one by id.
                    GameData.ForEachBossTaskData((BossTaskData data) =>
                    {
                        if (!_roster.IsTaskDoing((uint)data.id) && _roster.IsTaskShow(data.condition, data.boss))
                        {
                            _bossTaskIdList.Add(data.id);
                        }
                    });
                    for (int i = 0, iMax = _bossTaskIdList.Count;i < iMax; ++i)
                    {
                        var bossTask = GameData.LoadBossTaskData(_bossTaskIdList[i]);
                        if (bossTask == null) continue;
                        bool isCostFit = true;
                        // A task fits only if the player holds at least the required amount of
                        // every resource in costDic. For example, costs {1:100, 2:50} against
                        // holdings of 120 and 40 fail on the second resource.
                        foreach (KeyValuePair<int, int> kvp in bossTask.costDic)
                        {
                            int playerHas = PlayerManager.mainPlayer.GetResource(kvp.Key);
                            if (playerHas < kvp.Value)
                            {
                                isCostFit = false;
                            }
                        }
                        if (isCostFit)
                        {
                            canAffordTask = true;
                            // One affordable task is enough.
                            break;
                        }
                    }
                    // Even with an affordable task, this unlock check must also pass.
                    canAffordTask &= RedPointUtils.SystemUnlock(90000005); //BOSS养成系统开启
                    if (canAffordTask)
                    {
                        curState = BossState.CanUpgrade;
                        bubbleName = "气泡4";
                        spriteName = string.Empty;
                        bubbleText = StringProvider.LoadString("ui", "@升级");
                        return;
                    }
                }
            }
            // Reached when a task is pending, when no slot is free, or when nothing is both
            // affordable and unlocked.
            curState = BossState.NothingReport;
        }

        private void CheckBossCooling(PlayerCoolingObject coolingObj)
        {
            if (coolingObj as PlayerBossCoolingUpgrade != null)
            {
                bossCooling = true;
            }
        }

        private void CheckUpgrade(PlayerBoss boss)
        {
            if (boss.IsUpgradeable())
            {
                canUpgrade = true;
            }
        }

        /// <summary>
        /// Subscribed to both UpgradeBegin and UpgradeEnd; only a payload of type
        /// PlayerBossCoolingUpgrade causes a refresh.
        /// </summary>
        private void HandleOnBossUpgradeEnd(object co)
        {
            PlayerBossCoolingUpgrade cool = co as PlayerBossCoolingUpgrade;
            if (cool != null)
            {
                RefreshBubble();
            }
        }

        private void BossAsset_ValueChanged(int type, int form, int after)
        {
            // The six numbered menu variables are folded into BossUpgradeMenu, so any of them, or
            // BossUpgradeMenu itself, triggers a refresh; all other resource types are ignored.
            switch (type)
            {
                case (int)PlayerVariableType.BossUpgradeMenu1:
                case (int)PlayerVariableType.BossUpgradeMenu2:
                case (int)PlayerVariableType.BossUpgradeMenu3:
                case (int)PlayerVariableType.BossUpgradeMenu4:
                case (int)PlayerVariableType.BossUpgradeMenu5:
                case (int)PlayerVariableType.BossUpgradeMenu6:
                    type = (int)PlayerVariableType.BossUpgradeMenu;
                    break;
            }

            if (type == (int)PlayerVariableType.BossUpgradeMenu)
            {
                RefreshBubble();
            }
        }

        private void HandleOnBossUIClosed(object name, object frame)
        {
            string uiName = name as string;
            // Only closing the UI with exactly this name refreshes the bubble.
            if (uiName == "养成Boss界面")
            {
                RefreshBubble();
            }
        }

        private void HanleOnBossEvent(object sender, EventArgs e)
        {
            RefreshBubble();
        }
    }

}
