/*
 * Shows the upgrade confirmation for a building: the base panel plus the next level's number,
 * build time, gold price and green gains on the bars. It sends the upgrade request when the player
 * confirms. Init builds the base panel first, so the level data is cached before
 * SetBuildingUpgradeInfo reads nextLevelData. OnUpgradeButton checks the main-base level, the
 * storage limit, the upgrade slot and gold, in that order. When gold is short, it opens a gem
 * payment UI whose confirm calls ConfirmUpgrade.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ME.Entity;
using ME.Localization;
using pelvavio;
using ME.Media.Actor;
using ME.Media.Fx;

namespace ME.UI
{
    public class BuildingUpgradeUI : BuildingInfoUI
    {
        public  Text title;
        public  Text upgradeTime;
        public Text upgradeMoney;
        public Slider[] barNextSlider;
        public GameObject warningGo;
        public Image upgradeButton;
        public Image goldImage;

        private Outline upgradeMoneyOutline;
        private bool moneyEnough = false;
        /// <summary>
        /// canNeedMainLv is true when the Home building's level is below the next level's
        /// needMainLv. It disables the button and blocks the upgrade.
        /// </summary>
        private bool canNeedMainLv = false;
        /// <summary>
        /// True when the storage limit for resource 301 is below the upgrade price; OnUpgradeButton
        /// then refuses with a message.
        /// </summary>
        private bool needResourceOverflow = false;
        /// <summary>
        /// Lists the missing resources for the gem UI: one entry for resource 301 holding the
        /// shortfall.
        /// </summary>
        private List<ClientKeyValue> source = new List<ClientKeyValue>();

        public override void Init()
        {
            // base.Init must run first because it caches nextLevelData, which
            // SetBuildingUpgradeInfo reads.
            base.Init();
            upgradeMoneyOutline = upgradeMoney.GetComponent<Outline>();
            SetBuildingUpgradeInfo();
        }

        void SetBuildingUpgradeInfo()
        {
            // The model that base.Init built is destroyed and rebuilt with the same settings.
            if (_actorProxy != null)
            {
                GameObject.DestroyImmediate(_actorProxy.gameObject);
            }
            var data = soldier.data.GetActorData(soldier.level);
            _actorProxy = ActorProxyUtils.Create(data);
            ActorHelper.ReplaceShaders(_actorProxy);
            _actorProxy.AddFilter(new ParticleSystemFilter(50));
            _actorProxy.localPosition = data.positionOffset;
            _actorProxy.localRotation = Quaternion.Euler(new Vector3(-24, 0, 0));
            _actorProxy.layerName = "UI";
            _actorProxy.scale = data.scale2d != 0 ? data.scale2d : 1f;
            Transform _actorTransform = _actorProxy.transform;
            _actorTransform.parent = actorParent;
            _actorTransform.localScale = new Vector3(50, 50, 0.5f);
            _actorTransform.localPosition = new Vector3(0, -56, -3);
            _actorProxy.enabled = true;
            title.text = string.Format(StringProvider.LoadString("ui", "家园.建筑", "@suretoupgrade"), (soldier.level + 1).ToString());
            canNeedMainLv = PlayerManager.mainPlayer.FindSoldierByKind(ESoldierKind.Home).level < nextLevelData.needMainLv;
            warningGo.SetActive(canNeedMainLv);
            // A blocked upgrade gets a tinted button and gold icon, a non-interactable Button and
            // grey price text.
            if (canNeedMainLv)
            {
                upgradeButton.color = new Color32(0, 255, 255, 255);
                upgradeButton.GetComponent<Button>().interactable = false;
                upgradeMoneyOutline.effectColor = new Color32(26, 26, 26, 255);
                goldImage.color = new Color32(0, 255, 255, 255);
                upgradeMoney.color = new Color32(213, 213, 213, 255);
                upgradeMoneyOutline.effectColor = new Color32(26, 26, 26, 255);
            }
            upgradeTime.text = GameTime.TimeToString(nextLevelData.upTime);
            moneyEnough = PlayerManager.mainPlayer.properties.GetInteger("金币数量") >= nextLevelData.upPrice;
            needResourceOverflow = PlayerManager.mainPlayer.GetResourceToplimit(301) < nextLevelData.upPrice;
            if (!moneyEnough)
            {
                // The list is cleared first, so a repeated Init does not add a second entry.
                source.Clear();
                // The shortfall is the price minus the gold held: a price of 5000 with 3200 gold
                // gives 1800.
                source.Add(new ClientKeyValue() { key = 301L, value = (nextLevelData.upPrice - PlayerManager.mainPlayer.properties.GetInteger("金币数量")) });
            }
            upgradeMoney.text = nextLevelData.upPrice.ToString();
            // Price colours are set only when the main-base check passed: white with a greenish
            // outline if gold suffices, red if not.
            if (!canNeedMainLv)
            {
                if (moneyEnough)
                {
                    upgradeMoney.color = new Color32(255, 255, 255, 255);
                    upgradeMoneyOutline.effectColor = new Color32(147, 157, 39, 255);
                }
                else
                {
                    upgradeMoney.color = new Color32(255, 40, 10, 255);
                    upgradeMoneyOutline.effectColor = new Color32(26, 26, 26, 255);
                }
            }
            // Fills barNextSlider with next-level values so the rows show the green gain.
            SetBarsInfo(barNextSlider, true);
        }

        public void OnUpgradeButton()
        {
            // Each check stops at its message, so the gem UI is offered only once the level,
            // storage and upgrade-slot checks all pass.
            if (canNeedMainLv)
            {
                Messages.Show(StringProvider.LoadString("ui", "家园.建筑", "@需求主基地等级提示"));
                return;
            }
            if (needResourceOverflow)
            {
                Messages.Show(StringProvider.LoadString("ui", "@秒资源容量超限"));
                return;
            }
            if (PlayerManager.mainPlayer.canUpgradeBuilding)
            {
                if (!moneyEnough)
                {
                    var proxy = UIManager.LoadProxy("秒钻界面");
                    // The gem UI may still be loading. SetRichUIInfo runs now if the UI is
                    // instanced, or otherwise when AssetInstanced fires.
                    if (proxy.isInstanced)
                    {
                        SetRichUIInfo(proxy, EventArgs.Empty);
                    }
                    else
                    {
                        proxy.AssetInstanced += SetRichUIInfo;
                    }
                    return;
                }
                // The popup closes only when TryBeginUpgrade returns true; otherwise it stays
                // open.
                if (soldier.prototype.TryBeginUpgrade())
                {
                    GameLog.Info(ELogCat.GUI, "升级请求已发送");
                    Close();
                }
            }
            else
            {
                Messages.Show(StringProvider.LoadString("ui", "家园.建筑", "@超过升级个数上限"));
            }
        }

        /// <summary>
        ///  资源不足设置秒钻界面
        /// </summary>
        private void SetRichUIInfo(object ob, EventArgs ar)
        {
            // Returns when the sender is not a UIProxy; the direct call passes the proxy as the
            // sender.
            UIProxy proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }
            RichUI item = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (item != null)
            {
                item.SetLackSourceInfo(source);
                // Paying the gems sends the upgrade; the server takes the missing gold's gems.
                item.ConfirmHandle += ConfirmUpgrade;
            }
        }

        /// <summary>
        /// Runs when the gem payment is confirmed, and closes the popup only if the upgrade request
        /// starts.
        /// </summary>
        void ConfirmUpgrade(object ob, EventArgs ar)
        {
            if (soldier.prototype.TryBeginUpgrade())
            {
                Close();
            }
        }
    }
}
