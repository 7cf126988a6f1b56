/*
 * Panel that refreshes all enemies for a resource cost that depends on the player's level. Start
 * loads the cost into _costs, shows it, and subscribes to nebula state changes and resource
 * changes; OnDestroy removes both. ReplaceAllEnemies opens a confirmation dialog whose confirm
 * runs a resource check. The check either shows an error, refreshes at once, or opens a diamond
 * dialog listing the shortfall, and that dialog's confirm performs the refresh. The panel closes
 * itself when the nebula switch moves to the planet state.
 */
namespace ME.UI
{
    using ME;
    using ME.Entity;
    using ME.Localization;
    using ME.Scene;
    using System;
    using System.Collections.Generic;
    using pelvavio;
    using UnityEngine;
    using UnityEngine.UI;

    public class NebulaeUI : Frame
    {
        public Image costImage;
        public Text costText;
        private NebulaeSwitch _nebulaeSwitch;
        private List<ClientKeyValue> _costs = new List<ClientKeyValue>();

        /// <summary>
        /// If Start never added these handlers, for example because no cost data was found,
        /// removing them leaves the events unchanged.
        /// </summary>
        protected override void OnDestroy()
        {
            if (this._nebulaeSwitch != null)
            {
                this._nebulaeSwitch.StateChangeHandler -= new Action<SwitchBase.EState, float>(this.OnNebulaeStateChange);
            }
            PlayerManager.mainPlayer.ResourceChanged -= new Player.ResourceChangeHandler(this.OnResourceChange);
        }

        private void OnNebulaeStateChange(SwitchBase.EState state, float progress)
        {
            SwitchBase.EState state2 = state;
            if (state2 == SwitchBase.EState.ToPlanet)
            {
                base.DestoryUI();
            }
        }

        /// <summary>
        /// Recolors the cost text against the current holding of each cost resource. The type and
        /// amounts passed in are not read, so every resource change triggers a full recheck.
        /// </summary>
        private void OnResourceChange(int type, int before, int after)
        {
            int count = this._costs.Count;
            for (int i = 0; i < count; i++)
            {
                ClientKeyValue cost = this._costs[i];
                this.costText.color = cost.value <= PlayerManager.mainPlayer.GetResource((int) cost.key) ? UIUtils.EnoughTextColor : UIUtils.LackTextColor;
            }
        }

        /// <summary>
        /// The dialog may still be loading. In that case setup waits for AssetInstanced, which
        /// passes the proxy as the sender.
        /// </summary>
        public void ReplaceAllEnemies()
        {
            UIProxy proxy = UIManager.LoadProxy("二级确认界面");
            if (proxy.isInstanced)
            {
                this.SetTwoConfirmUIInfo(proxy, EventArgs.Empty);
            }
            else
            {
                proxy.AssetInstanced += new EventHandler(this.SetTwoConfirmUIInfo);
            }
        }

        /// <summary>
        /// Scans the costs in order and stops at the first failing one, testing the storage cap
        /// before the current amount for each cost. For example, a cost of 500 with a cap of 400
        /// shows the capacity error. A cost of 300 with a cap of 400 and 200 held opens the diamond
        /// dialog, and with 300 held the refresh runs directly.
        /// </summary>
        private void ConfirmReplaceAllEnemies(object ob, EventArgs ar)
        {
            bool flag = false;
            bool flag2 = true;
            int count = this._costs.Count;
            for (int i = 0; i < count; i++)
            {
                ClientKeyValue cost = this._costs[i];
                if (cost.value > PlayerManager.mainPlayer.GetResourceToplimit((int) cost.key))
                {
                    flag = true;
                    break;
                }
                if (cost.value > PlayerManager.mainPlayer.GetResource((int) cost.key))
                {
                    flag2 = false;
                    break;
                }
            }
            if (flag)
            {
                Messages.ShowError(StringProvider.LoadString("error", "所需资源超出存储上限"));
            }
            else if (flag2)
            {
                this.ConfirmUseDiamondReplaceAllEnemies(null, null);
            }
            else
            {
                UIProxy proxy = UIManager.LoadProxy("秒钻界面");
                if (proxy.isInstanced)
                {
                    this.SetRichUIInfo(proxy, EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += new EventHandler(this.SetRichUIInfo);
                }
            }
        }

        private void ConfirmUseDiamondReplaceAllEnemies(object ob, EventArgs ar)
        {
            PlayerManager.mainPlayer.skirmish.RefreshAllEnemies();
            GameAudio.PlayByName("星球爆炸");
        }

        /// <summary>
        /// Nothing is shown or subscribed when no data exists for the level. The cost image and
        /// text are single widgets, so with several entries they show the last pair enumerated,
        /// while _costs keeps them all.
        /// </summary>
        protected override void Start()
        {
            RefreshEnemyData data = GameData.LoadRefreshEnemyData(PlayerManager.mainPlayer.level);
            if (data != null)
            {
                foreach (KeyValuePair<int, int> pair in data.openMaterial)
                {
                    this._costs.Add(new ClientKeyValue { key = pair.Key, value = pair.Value });
                    this.costImage.sprite = UIUtils.GetResourceSprite(pair.Key);
                    this.costText.text = pair.Value.ToString();
                    this.costText.color = (pair.Value <= PlayerManager.mainPlayer.GetResource(pair.Key)) ? UIUtils.EnoughTextColor : UIUtils.LackTextColor;
                }
                this._nebulaeSwitch = Controller.nebulaeSwitch;
                if (this._nebulaeSwitch != null)
                {
                    this._nebulaeSwitch.StateChangeHandler += new Action<SwitchBase.EState, float>(this.OnNebulaeStateChange);
                }
                PlayerManager.mainPlayer.ResourceChanged += new Player.ResourceChangeHandler(this.OnResourceChange);
            }
        }

        /// <summary>
        /// Each need is the cost minus the current holding. For example, 300 needed with 200 held
        /// lists 100, and a cost that is already covered gives zero or less.
        /// </summary>
        private void SetRichUIInfo(object ob, EventArgs ar)
        {
            UIProxy proxy = ob as UIProxy;
            if (proxy != null)
            {
                RichUI componentInChildren = proxy.gameObject.GetComponentInChildren<RichUI>();
                if (componentInChildren != null)
                {
                    List<ClientKeyValue> needs = new List<ClientKeyValue>();
                    int count = this._costs.Count;
                    for (int i = 0; i < count; i++)
                    {
                        ClientKeyValue cost = this._costs[i];
                        needs.Add(new ClientKeyValue { key = cost.key, value = cost.value - PlayerManager.mainPlayer.GetResource((int) cost.key) });
                    }
                    componentInChildren.SetLackSourceInfo(needs);
                    componentInChildren._content = StringProvider.LoadString("ui", "秒钻界面", "@秒资源");
                    componentInChildren.ConfirmHandle += new EventHandler(this.ConfirmUseDiamondReplaceAllEnemies);
                }
            }
        }

        private void SetTwoConfirmUIInfo(object sender, EventArgs args)
        {
            TwoConfirmUI componentInChildren;
            UIProxy proxy = sender as UIProxy;
            if (proxy != null)
            {
                componentInChildren = proxy.gameObject.GetComponentInChildren<TwoConfirmUI>();
                if (componentInChildren != null)
                {
                    componentInChildren._title = StringProvider.LoadString("ui", "大星空界面", "@是否刷新所有敌人");
                    componentInChildren.ConfirmHandle += new EventHandler(this.ConfirmReplaceAllEnemies);
                }
            }
        }
    }
}
