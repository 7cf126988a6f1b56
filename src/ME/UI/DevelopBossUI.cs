/*
 * Builds a boss development screen with one list item per boss in game data, and lets the player
 * pick one, view it as a 3D actor, and open it, upgrade it or pay to finish an upgrade early.
 * Start creates the items, sorts them and selects one automatically. A click runs ClickItem, then
 * SetBossInfo, then UpdataBossInfo, which fills the cost rows and sets the shared flags
 * canUpgrade, needResourceOverflow and source that the button handlers later read. When a flag
 * blocks the action, the handlers load a proxy screen and fill its RichUI, wiring its confirm back
 * to ConfirmDevelopBoss or ConfirmOpenBoss. Roster, boss and player events re-run the refresh and
 * re-sort the list so it follows later changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ME.Entity;
using ME.Media.Actor;
using ME.Media.Fx;

namespace ME.UI
{

    public class DevelopBossUI : Frame
    {
        /// <summary>
        /// Template item that is cloned once per boss; each clone is placed under
        /// developBossParent.
        /// </summary>
        public DevelopBossItem developBossItem;
        public Transform developBossParent;
        public Transform actorParent;
		public Text title;
		public Text needTime;
        public Text remainTime;
        /// <summary>
        /// costGo, costType, costValue and costEffect are parallel arrays indexed by cost row;
        /// UpdataBossInfo writes row i from the i-th entry of the level's material list without a
        /// bounds check, so each array must be at least as long as the longest material list.
        /// </summary>
        public GameObject[] costGo;
        public Image[] costType;
        public Text[] costValue;
        public GameObject[] costEffect;
        public GameObject noOpenButtonGo;
        public GameObject upgradeButtonGo;
        public GameObject richButtonGo;
        public GameObject maxLevelGo;
        public Text upgradeText;
        public Text openText;
        public Text richText;
        public GameObject openEffect;
        public GameObject levelupEffect;
        public GameObject upingEffect;

        /// <summary>
        /// Counter animators; boss1Changer to boss6Changer are driven by resource types 4101 to
        /// 4106 in boss1_ValueChanged, and gemChanger by the integer property read in Start.
        /// </summary>
        public ResourceChanger boss1Changer;
        public ResourceChanger boss2Changer;
        public ResourceChanger boss3Changer;
        public ResourceChanger boss4Changer;
        public ResourceChanger boss5Changer;
        public ResourceChanger boss6Changer;
        public ResourceChanger gemChanger;
        public Text boss1Text;
        public Text boss2Text;
        public Text boss3Text;
        public Text boss4Text;
        public Text boss5Text;
        public Text boss6Text;
        public Text gemText;

        /// <summary>
        /// Shortfall list rebuilt by UpdataBossInfo, with one entry per missing material holding
        /// its key and how many more are needed; the RichUI setup callbacks pass it on.
        /// </summary>
        private List<pelvavio.ClientKeyValue> source = new List<pelvavio.ClientKeyValue>();

        /// <summary>
        /// Animation played on the actor after a level change and when an upgrade is confirmed.
        /// </summary>
        private string levelupAnimation = "levelup";

        private PlayerRoster playerRoster;
        private ActorProxy actorProxy;

        /// <summary>
        /// lastSelect is the highlighted list item, and lastBoss is the player's boss for that
        /// item, null while it is not opened; the Changed and UpgradeBegin subscriptions follow
        /// lastBoss.
        /// </summary>
        private DevelopBossItem lastSelect;
        private PlayerBoss lastBoss;

        /// <summary>
        /// canUpgrade is true only when every material of the current level is held in full;
        /// needResourceOverflow is true when some required amount exceeds the player's cap for that
        /// resource; canClearCD is refreshed once a second by updateTime.
        /// </summary>
        private bool canUpgrade;
        private bool needResourceOverflow;
        private bool canClearCD;

        private Outline upgradeOutline;
        private Outline openOutline;

        /// <summary>
        /// Filled by CheckBossUpgradeCooling during OnUpgradeBossClick; coolingFull is set by any
        /// boss upgrade cooling, not only one for the selected boss.
        /// </summary>
        private bool coolingFull;
        private int coolingTime;
        private int coolingBossId;

        /// <summary>
        /// Items in GameData index order, not display order, so SelectRigthBoss can use the same
        /// index i as GameData.GetBossAt(i).
        /// </summary>
        private List<DevelopBossItem> _item;

        /// <summary>
        /// Last known gem count, kept so gemChanger receives both the old and new value.
        /// </summary>
        private int _originalGem;

        /// <summary>
        /// Pairs an item's current sibling position (OrderBefore) with its target position
        /// (OrderAfter) for SortingBossOrder.
        /// </summary>
        private struct OrderItem
        {
            public int OrderBefore;
            public int OrderAfter;

            public OrderItem(int before,int after)
            {
                OrderAfter = after;
                OrderBefore = before;
            }
        }

        /// <summary>
        /// curSortingOrder holds boss ids and curBossObjs holds item objects at the same display
        /// positions; SortingBossOrder must keep the two aligned.
        /// </summary>
        private List<int> curSortingOrder = new List<int>(); // 记录当前的顺序
        private List<GameObject> curBossObjs = new List<GameObject>(); // 记录排序前的实例

        /// <summary>
        /// The outlines and playerRoster are set before InstanceAllBossItem because the automatic
        /// selection reaches UpdataBossInfo, which writes outline colors, and SelectRigthBoss calls
        /// playerRoster.GetBoss.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            this.upgradeOutline = this.upgradeText.GetComponent<Outline>();
            this.openOutline = this.openText.GetComponent<Outline>();

            // OnUIClose moves the actor back after the detail screen, which pushed it away, is
            // closed.
            UIManager.RegisterEvt("OnClose", OnUIClose, false);

            this.playerRoster = PlayerManager.mainPlayer.roster;
            if (this.playerRoster != null)
            {
                this.playerRoster.bossHandler += this.BossOpen;
            }

            InstanceAllBossItem();

            // Counters start from the current values, so later change events animate from a known
            // starting point.
            this._originalGem = PlayerManager.mainPlayer.GetInteger("钻石数量");
            this.gemText.text = this._originalGem.ToString();
            this.boss1Text.text = PlayerManager.mainPlayer.GetResource(4101).ToString();
            this.boss2Text.text = PlayerManager.mainPlayer.GetResource(4102).ToString();
            this.boss3Text.text = PlayerManager.mainPlayer.GetResource(4103).ToString();
            this.boss4Text.text = PlayerManager.mainPlayer.GetResource(4104).ToString();
            this.boss5Text.text = PlayerManager.mainPlayer.GetResource(4105).ToString();
            this.boss6Text.text = PlayerManager.mainPlayer.GetResource(4106).ToString();
            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged += this.gem_ValueChanged;

            // A single handler receives every resource change and filters by type.
            PlayerManager.mainPlayer.ResourceChanged += this.boss1_ValueChanged;
            
        }

        /// <summary>
        /// Removes the subscriptions made in Start and the UpgradeBegin handler of the last
        /// selected boss; the Changed handler is removed in Close.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            UIManager.UnregisterEvt("OnClose", OnUIClose);

            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged -= this.gem_ValueChanged;
            PlayerManager.mainPlayer.ResourceChanged -= this.boss1_ValueChanged;

            if (this.playerRoster != null)
            {
                this.playerRoster.bossHandler -= this.BossOpen;
            }

            if (this.lastBoss != null)
            {
                this.lastBoss.Unregister0("UpgradeBegin", this._BeginUpgrade);
            }
        }

        private void OnUIClose(object name,object frame)
        {
            // SetBossDetailInfo moved actorParent to z 100; closing that named screen restores z
            // -1.
            var frameName = name as string;
            if (frameName == "信息Boss界面")
            {
                actorParent.localPosition = new Vector3(0, 0, -1);
            }
        }

        /// <summary>
        /// SetParent in the loop makes the sibling order match the index order, so curSortingOrder
        /// and curBossObjs start aligned; the list is sorted afterwards and a boss is selected.
        /// </summary>
        private void InstanceAllBossItem()
        {
            _item = new List<DevelopBossItem>();
            int count = GameData.GetBossCount();
            for (int j = 0; j < count; j++)
            {
                DevelopBossItem ag = GameObject.Instantiate(developBossItem);
                ag.transform.SetParent(developBossParent);
                ag.transform.localScale = Vector3.one;
                ag.gameObject.SetActive(true);
                ag.SetBossInfo(GameData.GetBossAt(j).id);
                ag.clickHandle += this.ClickItem;
                _item.Add(ag);

                this.curSortingOrder.Add(GameData.GetBossAt(j).id);
                this.curBossObjs.Add(ag.gameObject);

                var dItem = ag.GetComponent<DevelopBossItemRedPoint>();
                if (dItem != null)
                {
                    dItem.InitRedPoint(GameData.GetBossAt(j).id);
                }
            }

            SortingBossOrder();

            SelectRigthBoss();
        }

        // 选择需要快速升级或者已经进行升级的那个Boss
        private void SelectRigthBoss()
        {
            int bossId = -1; // 正在进行升级的Boss
            // Every cooling object is visited, so if several boss upgrades were cooling, the last
            // one visited sets bossId.
            PlayerManager.mainPlayer.ForeachCoolingObject((PlayerCoolingObject boss) =>
            {
                PlayerBossCoolingUpgrade tmpBoss = boss as PlayerBossCoolingUpgrade;
                if (tmpBoss != null)
                {
                    bossId = tmpBoss.who.id;
                }
            });

            // First pass selects the boss whose upgrade is running, if any.
            for (int i = 0; i < GameData.GetBossCount(); i++)
            {
                SoldierData val = GameData.GetBossAt(i);
                int valId = val.id;
                if (bossId == valId) // 如果正在升级则优先
                {
                    this._item[i].ClickItem();
                    return;
                }
            }

            // Second pass takes the first boss the player does not own yet whose level-0 materials
            // are all held; a null material list counts as affordable. For example, with A owned,
            // B unowned needing 10 of a resource the player has 5 of, and C unowned with no
            // materials, C is selected.
            for (int i = 0; i < GameData.GetBossCount(); i++)
            {
                bool canLvup = true;
                SoldierData val = GameData.GetBossAt(i);
                int valId = val.id;
                PlayerBoss pBoss = playerRoster.GetBoss(valId);
                if (pBoss != null)
                {
                    continue;
                }

                SoldierLevelData lvData = val.GetLevelData(0);
                if (lvData.upMaterialList != null)
                {
                    foreach (var item in lvData.upMaterialList)
                    {
                        int resource = PlayerManager.mainPlayer.GetResource(item.Key);
                        if (resource < item.Value)
                        {
                            canLvup = false;
                            break;
                        }
                    }
                }
 
                if (canLvup) // 如果资源足够则选中
                {
                    this._item[i].ClickItem();
                    return;
                }
            }

            // Fallback when no rule matched: the first item in index order.
            if (this._item.Count > 0)
            {
                this._item[0].ClickItem();
            }
        }

        /// <summary>
        /// Clicking the item that is already selected does nothing. The previous boss's handlers
        /// are detached before SetBossInfo replaces lastBoss and attaches handlers to the new one.
        /// </summary>
        private void ClickItem(object ob, System.EventArgs ar)
        {
            DevelopBossItem item = ob as DevelopBossItem;
            if(item == null)
            {
                return;
            }
            if(item == this.lastSelect)
            {
                return;
            }
            if(lastBoss != null)
            {
                this.lastBoss.Changed -= this.BossLvChange;
                this.lastBoss.Unregister0("UpgradeBegin", this._BeginUpgrade);
            }
            if (this.lastSelect != null)
            {
                this.lastSelect.SetSelectGoActive(false);
            }
            this.lastSelect = item;
            this.lastSelect.SetSelectGoActive(true);
            
            this.SetBossInfo();
            // An item without a boss is shown with its level-0 actor.
            SetMonsterActor(this.lastSelect.bossId, this.lastSelect.boss == null ? 0 : this.lastSelect.boss.level);
        }

        /// <summary>
        /// For an unowned boss, only the open button stays visible. UpdataBossInfo then fills the
        /// costs, and _BeginUpgrade checks for a running upgrade.
        /// </summary>
        private void SetBossInfo()
        {
            this.title.text = Strings.GetSoldierVars(this.lastSelect.bossId, "text");
            this.lastBoss = PlayerManager.mainPlayer.roster.GetBoss(this.lastSelect.bossId);
            if(this.lastBoss != null)
            {
                this.noOpenButtonGo.SetActive(false);
                this.lastBoss.Changed += this.BossLvChange;
                this.lastBoss.Register0("UpgradeBegin", this._BeginUpgrade, false);
            }
            else
            {
                this.noOpenButtonGo.SetActive(true);
                this.upgradeButtonGo.SetActive(false);
                this.richButtonGo.SetActive(false);
                this.maxLevelGo.SetActive(false);
            }
            this.UpdataBossInfo();
            this._BeginUpgrade();

        }

        /// <summary>
        /// Also serves as the boss's UpgradeBegin handler. Stopping by name first keeps a single
        /// countdown running; this works because the coroutine is always started by name.
        /// </summary>
        private void _BeginUpgrade()
        {
            this.StopCoroutine("updateTime");
            this.upingEffect.SetActive(false);
            var cooling = PlayerManager.mainPlayer.FindBossCoolingUpgrade(this.lastBoss);
            if(cooling != null)
            {
                this.upgradeButtonGo.SetActive(false);
                this.richButtonGo.SetActive(true);
                // Swaps the upgrade button for the rich button and starts the countdown one second
                // below the cooling's remaining time.
                this.StartCoroutine ("updateTime", cooling.remain - 1);
                this.upingEffect.SetActive(true);
            }
        }

        /// <summary>
        /// The gem count is read once, so canClearCD compares against the gems held when the
        /// countdown started. Starting at 3, the texts show 3, 2 and 1 a second apart, and then the
        /// loop ends.
        /// </summary>
        private System.Collections.IEnumerator updateTime(int leftTime)
        {
            int gem = PlayerManager.mainPlayer.GetInteger("钻石数量");
            while (leftTime > 0 )
            {
				this.remainTime.text = ME.Localization.StringProvider.LoadString("ui", "养成Boss界面", "@剩余时间:") + GameTime.TimeToString(leftTime);
                int need = GameTime.TimeToGem(leftTime);
                this.richText.text = need.ToString();
                canClearCD = gem >= need;
                --leftTime;
                yield return new WaitForSeconds (1);
            }
        }

        /// <summary>
        /// Roster handler: refreshes the panel and restarts the open effect, since turning it off
        /// and on replays an effect that is already active. It re-sorts because ownership changes
        /// the order.
        /// </summary>
        private void BossOpen(object ob, System.EventArgs ar)
        {
            this.UpdataBossInfo();
            this.openEffect.SetActive(false);
            this.openEffect.SetActive(true);
            SetMonsterActor(this.lastSelect.bossId, this.lastSelect.boss == null ? 0 : this.lastSelect.boss.level);
            
            SortingBossOrder();
        }

        /// <summary>
        /// Refreshes after the boss changes, hides the in-progress effect, plays the level-up
        /// animation and re-sorts because levels drive the order.
        /// </summary>
        private void BossLvChange(object ob, System.EventArgs ar)
        {
            this.UpdataBossInfo();
            this.levelupEffect.SetActive(false);
            this.levelupEffect.SetActive(true);
            this.upingEffect.SetActive(false);
            if(this.actorProxy != null)
            {
                this.actorProxy.CrossFade(this.levelupAnimation);
            }

            #region 排序
            SortingBossOrder();
            #endregion
        }

        /// <summary>
        /// Re-reads the boss from the roster each time. Removing a handler before adding it keeps
        /// exactly one Changed and one UpgradeBegin subscription, however often this runs.
        /// </summary>
        private void UpdataBossInfo()
        {
            var boss = PlayerManager.mainPlayer.roster.GetBoss(this.lastSelect.bossId);
            if (boss != null)
            {
                SetMonsterActor(boss.id, boss.level);
            }

            this.lastBoss = boss;
            int level = (this.lastBoss == null) ? 0 : this.lastBoss.level;

            if (this.lastBoss != null)
            {
                this.lastBoss.Changed -= this.BossLvChange;
                this.lastBoss.Changed += this.BossLvChange;
                this.lastBoss.Unregister0("UpgradeBegin", this._BeginUpgrade);
                this.lastBoss.Register0("UpgradeBegin", this._BeginUpgrade, false);

                // Refreshes only the list item that matches the boss.
                for (int i = 0,imax = _item.Count; i < imax; ++i)
                {
                    if (_item[i].bossId == lastBoss.id)
                    {
                        _item[i].SetBossInfo(lastBoss.id);
                        break;
                    }
                }
            }

            SoldierData val = GameData.LoadSoldierData(this.lastSelect.bossId);
            if(val == null)
            {
                return;
            }

            // An unowned boss uses level 0; the level data for the current level supplies the time
            // and materials shown.
            SoldierLevelData levelData = val.GetLevelData(level);
            if (levelData == null)
            {
                return;
            }
            this.needTime.text = ME.Localization.StringProvider.LoadString("ui", "养成Boss界面", "@所需时间:") + GameTime.TimeToString(val.GetLevelData(level).upTime);


            if (this.lastBoss != null)
            {
                
                // At max level, all buttons and cost rows are hidden and the method returns before
                // the cost flags are computed.
                if (level >= val.GetMaxLevel())
                {
					this.upgradeButtonGo.SetActive(false);
                    this.richButtonGo.SetActive(false);
                    this.noOpenButtonGo.SetActive(false);
                    this.maxLevelGo.SetActive(true);
                    for (int i = 0,imax = costGo.Length; i < imax; i++)
                    {
                        costGo[i].SetActive(false);
                    }

                   return;
                }
                else
                {
                    this.upgradeButtonGo.SetActive(true);
                    this.richButtonGo.SetActive(false);
                    this.noOpenButtonGo.SetActive(false);
                    this.maxLevelGo.SetActive(false);
                }
            }

            
            // The flags and the shortfall list are reset here, then rebuilt from each material
            // below.
            this.canUpgrade = true;
            this.source.Clear();
            this.needResourceOverflow = false;


            int index1 = 0;
            if (levelData.upMaterialList != null)
            {
                foreach (KeyValuePair<int, int> kv in levelData.upMaterialList)
                {
                    this.costGo[index1].SetActive(true);
                    this.costType[index1].sprite = UIUtils.GetResourceSprite(kv.Key);
                    int value = PlayerManager.mainPlayer.GetResource(kv.Key);
                    // Needing 50 while holding 30 adds (key, 20) to source, shows 50 in red and
                    // clears canUpgrade; if the cap for that key is 40, needResourceOverflow also
                    // becomes true. The cap is checked only until the first overflow is found.
                    if (value < kv.Value)
                    {
                        if (!this.needResourceOverflow)
                        {
                            this.needResourceOverflow = PlayerManager.mainPlayer.GetResourceToplimit(kv.Key) < kv.Value;
                        }
                              
                        this.source.Add(new pelvavio.ClientKeyValue{key = kv.Key, value = kv.Value - value});
                        this.costValue[index1].text = "<color=#FF280A>" + kv.Value + "</color>";
                        this.canUpgrade = false;
                    }
                    else
                    {
                        this.costValue[index1].text = kv.Value.ToString();
                    }
                    index1++;
                }
            }
            // Hides the rows beyond the ones the material list filled.
            for (int i = index1,imax = costGo.Length; i < imax; i++)
            {
                costGo[i].SetActive(false);
            }



            // Both button labels share one color pair, so the open and upgrade buttons look the
            // same for a given shortfall.
            if (!this.canUpgrade)
            {
                this.upgradeText.color = this.openText.color = UIUtils.LackTextColor;
                this.upgradeOutline.effectColor = this.openOutline.effectColor = UIUtils.LackEffectColor;
            }
            else
            {
                this.upgradeText.color = this.openText.color = UIUtils.EnoughTextColor;
                this.upgradeOutline.effectColor = this.openOutline.effectColor = UIUtils.EnoughEffectColor;
            }
        }

        /// <summary>
        /// The old actor is always destroyed first, so a failed lookup leaves no actor. The shader
        /// filter depends on lastBoss, so callers must set lastBoss before calling this.
        /// </summary>
        private void SetMonsterActor(int id, int level)
        {
            this.DestroyActorProxy();

            SoldierData data = GameData.LoadSoldierData(id);
            if (data == null)
            {
                return;
            }

            ActorData ad = data.GetActorData(level);
            if (ad == null)
            {
                return;
            }

            this.actorProxy = ActorProxyUtils.Create(ad);
            if (this.actorProxy == null)
            {
                return;
            }

            this.actorProxy.gameObject.layer = this.actorParent.gameObject.layer;
            ActorHelper.CombineDefault(this.actorProxy);
            Transform tf = this.actorProxy.transform;
            tf.parent = this.actorParent;
            tf.localScale = new Vector3(200, 200, 1);
            tf.localPosition = new Vector3(0, -62, -2);

            this.actorProxy.localPosition = ad.positionOffset;
            this.actorProxy.localRotation = Quaternion.Euler(0, 154, 0);
            // A scale2d of 0 means the default scale of 1.
            this.actorProxy.scale = ad.scale2d != 0 ? ad.scale2d : 1;
            this.actorProxy.enabled = true;
            this.actorProxy.CrossFade("ready");

            // An unowned boss is shown half-blended through a transparent shader; an owned boss
            // gets the no-fog entity shader.
            if (this.lastBoss == null)
            {
                BlendShaderReplacement bsr = new BlendShaderReplacement(ShaderProg.Entity, Shader.Find("ME/Transparent/Blend +1"));
                bsr.SetShaderBlend(0.5f);

                this.actorProxy.AddFilter(bsr);
            }
            else
            {
                this.actorProxy.AddFilter(new ShaderReplacement(ShaderProg.Entity, ShaderProg.EntityNoFog));
            }
            this.actorProxy.ApplyFilter();
        }

        /// <summary>
        /// DestroyImmediate removes the old actor at once, so it never exists alongside the new one
        /// in the same frame.
        /// </summary>
        private void DestroyActorProxy()
        {
            if (this.actorProxy != null)
            {
                GameObject.DestroyImmediate(this.actorProxy.gameObject);
                this.actorProxy = null;
            }
        }

        /// <summary>
        /// Checks run in this order: resource cap, ownership, then boss level below player level.
        /// For example, a level 5 boss with a level 5 player is refused.
        /// </summary>
        public void OnUpgradeBossClick()
        {
            if (this.lastSelect == null)
            {
                return;
            }

            if (this.needResourceOverflow)
            {
                Messages.Show(ME.Localization.StringProvider.LoadString("ui","@秒资源容量超限"));
                return;
            }

            var boss = PlayerManager.mainPlayer.roster.GetBoss(this.lastSelect.bossId);
			if(boss == null)
			{
				return;
			}
			int mainLevel = PlayerManager.mainPlayer.level;
			int bossLevel = boss.level;
			if(bossLevel >= mainLevel)
			{
				Messages.Show(ME.Localization.StringProvider.LoadString("ui","@等级不能超过主角"));
				return;
			}

            // Reset before the scan, so these values only describe the cooling objects present
            // now.
            coolingFull = false;
            coolingTime = 0;
            //获取冷却集合内容
            PlayerManager.mainPlayer.ForeachCoolingObject(CheckBossUpgradeCooling);
            // Four outcomes: a running cooling plus a shortfall opens the time-and-resource
            // dialog, a cooling alone opens the time dialog, a shortfall alone opens the resource
            // dialog, and otherwise the upgrade runs directly. Each dialog's confirm calls
            // ConfirmDevelopBoss.
            if (this.coolingFull && !this.canUpgrade)
            {
                UIProxy ui = UIManager.LoadProxy("秒钻界面");
                // The proxy may not be built yet; in that case setup waits for its AssetInstanced
                // event.
                if (ui.isInstanced)
                {
                    this.SetRichUITimeAndResourceInfo(ui, System.EventArgs.Empty);
                }
                else
                {
                    ui.AssetInstanced += this.SetRichUITimeAndResourceInfo;
                }
            }
            else if (this.coolingFull)
            {
                UIProxy ui = UIManager.LoadProxy("秒钻界面");
                if (ui.isInstanced)
                {
                    this.SetRichUITimeInfo(ui, System.EventArgs.Empty);
                }
                else
                {
                    ui.AssetInstanced += this.SetRichUITimeInfo;
                }
            }
            else if (!this.canUpgrade)
            {
                UIProxy ui = UIManager.LoadProxy("秒钻界面");
                if (ui.isInstanced)
                {
                    this.SetRichUIInfo(ui, System.EventArgs.Empty);
                }
                else
                {
                    ui.AssetInstanced += this.SetRichUIInfo;
                }
            }
            else
            {
                this.ConfirmDevelopBoss(null, null);
            }      
        }

        /// <summary>
        /// Looks the boss up again by the selected id instead of trusting lastBoss. The cost
        /// effects restart only when an actor is shown.
        /// </summary>
        private void ConfirmDevelopBoss(object ob, System.EventArgs ar)
        {
            var boss = PlayerManager.mainPlayer.roster.GetBoss(this.lastSelect.bossId);
            if (boss == null)
            {
                return;
            }

            boss.Upgrade();
            if (this.actorProxy != null)
            {
                this.actorProxy.CrossFade(this.levelupAnimation);                
                for (int i = 0,imax = this.costEffect.Length; i < imax; ++i)
                {
                    this.costEffect[i].SetActive(false);
                    this.costEffect[i].SetActive(true);
                }
            }
        }

        /// <summary>
        /// When several boss upgrades are cooling, the last one visited decides coolingTime and
        /// coolingBossId.
        /// </summary>
        private void CheckBossUpgradeCooling(PlayerCoolingObject cooling)
        {
            PlayerBossCoolingUpgrade u = cooling as PlayerBossCoolingUpgrade;
            if (u != null)
            {
                coolingFull = true;
                coolingTime = u.remain;
                coolingBossId = u.who.id;
            }
        }

        /// <summary>
        /// Relies on the flags and shortfall list that UpdataBossInfo computed from the level-0
        /// data of the selected unowned boss.
        /// </summary>
        public void OnOpenBossClick()
        {
            if (this.needResourceOverflow)
            {
                Messages.Show(ME.Localization.StringProvider.LoadString("ui", "@秒资源容量超限"));
                return;
            }

            if (!this.canUpgrade)
            {
                UIProxy ui = UIManager.LoadProxy("秒钻界面");
                if (ui.isInstanced)
                {
                    this.SetRichUIOpenInfo(ui, System.EventArgs.Empty);
                }
                else
                {
                    ui.AssetInstanced += this.SetRichUIOpenInfo;
                }
            }
            else
            {
                this.ConfirmOpenBoss(null, null);
            }


        }

        /// <summary>
        /// Sends the open request for the selected boss through the roster.
        /// </summary>
        private void ConfirmOpenBoss(object ob, System.EventArgs ar)
        {
            if (this.playerRoster != null)
            {
                this.playerRoster.SC_OpenBoss(this.lastSelect.bossId);
            }
        }

        /// <summary>
        /// canClearCD stays false until updateTime has run at least once for the selected boss.
        /// </summary>
        public void OnRichClick()
        {
            if (this.lastSelect == null)
            {
                return;
            }

            // The message is shown when the gems read at countdown start are fewer than the time
            // cost.
            if(!this.canClearCD)
            {
                Messages.Show(ME.Localization.StringProvider.LoadString("ui", "@资源不足"));
                return;
            }
            PlayerBoss boss = PlayerManager.mainPlayer.roster.GetBoss(this.lastSelect.bossId);
            if (boss == null)
            {
                return;
            }

            boss.ClearCD();
        }

        

        /// <summary>
        /// All four RichUI setup callbacks find the RichUI under the proxy, pass the shortfall
        /// list, the cooling time or both, set the text and attach a confirm handler. This one
        /// names the boss whose cooling is running.
        /// </summary>
        private void SetRichUITimeAndResourceInfo(object ob, System.EventArgs ar)
        {
            UIProxy hero = ob as UIProxy;
            if (hero == null)
            {
                return;
            }

            RichUI rich = hero.gameObject.GetComponentInChildren<RichUI>();

            

            if (rich != null)
            {
                rich.SetLackSourceInfo(this.source);
                rich.SetLackTimeInfo(this.coolingTime);
                rich._content = string.Format(ME.Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒boss时间和资源"), Strings.GetSoldierVars(coolingBossId, "text"));
                rich.ConfirmHandle += this.ConfirmDevelopBoss;
            }
        }

        /// <summary>
        /// Resource-only variant; its confirm upgrades the selected boss.
        /// </summary>
        private void SetRichUIInfo(object ob, System.EventArgs ar)
        {
            UIProxy hero = ob as UIProxy;
            if (hero == null)
            {
                return;
            }

            RichUI rich = hero.gameObject.GetComponentInChildren<RichUI>();
            if (rich != null)
            {
                rich.SetLackSourceInfo(this.source);
                rich._content = ME.Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒boss资源");
                rich.ConfirmHandle += this.ConfirmDevelopBoss;
            }
        }

        /// <summary>
        /// Time-only variant; its text names the boss whose cooling was found, which may differ
        /// from the selected boss.
        /// </summary>
        private void SetRichUITimeInfo(object ob, System.EventArgs ar)
        {
            UIProxy hero = ob as UIProxy;
            if (hero == null)
            {
                return;
            }

            RichUI rich = hero.gameObject.GetComponentInChildren<RichUI>();
            if (rich != null)
            {
                rich.SetLackTimeInfo(this.coolingTime);
                rich._content = string.Format(ME.Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒boss时间"), Strings.GetSoldierVars(coolingBossId, "text"));
                rich.ConfirmHandle += this.ConfirmDevelopBoss;
            }
        }

        /// <summary>
        /// Resource variant used for opening; its confirm calls ConfirmOpenBoss instead of
        /// ConfirmDevelopBoss.
        /// </summary>
        private void SetRichUIOpenInfo(object ob, System.EventArgs ar)
        {
            UIProxy hero = ob as UIProxy;
            if (hero == null)
            {
                return;
            }

            RichUI rich = hero.gameObject.GetComponentInChildren<RichUI>();
            if (rich != null)
            {
                rich.SetLackSourceInfo(this.source);
                rich._content = ME.Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒boss资源");
                rich.ConfirmHandle += this.ConfirmOpenBoss;
            }
        }

        /// <summary>
        /// Loads the detail screen and fills it now, or once its asset exists.
        /// </summary>
        public void OnBossDetailClick() 
        {
            if(this.lastSelect == null)
            {
                return;
            }
            UIProxy ui = UIManager.LoadProxy("信息Boss界面");
            if (ui.isInstanced)
            {
                this.SetBossDetailInfo(ui, System.EventArgs.Empty);
            }
            else
            {
                ui.AssetInstanced += this.SetBossDetailInfo;
            }
        }

        //设置详情界面显示内容
        private void SetBossDetailInfo(object ob, System.EventArgs ar)
        {
            UIProxy ui = ob as UIProxy;
            if (ui == null)
            {
                return;
            }
            // Pushes the actor back to z 100 while the detail screen is shown; OnUIClose restores
            // it.
            actorParent.localPosition = new Vector3(0, 0, 100);
            BossInformationUI bui = ui.gameObject.GetComponentInChildren<BossInformationUI>();
            if (bui != null)
            {
                bui.SetBossInfo(this.lastSelect.bossId);
            }

        }

        /// <summary>
        /// Every item must carry a DevelopBossItemRedPoint, because the lookup result is not
        /// null-checked. The closing code destroys the enclosing UIProxy object when one exists,
        /// and otherwise this object.
        /// </summary>
        public override void Close()
        {
            for (int i = 0,imax = _item.Count; i < imax; ++i)
            {
                var iBossRedPoint = _item[i].GetComponent<DevelopBossItemRedPoint>();
                if (iBossRedPoint.GetShowRedPoint())
                {
                    iBossRedPoint.SaveRedPoint();
                }
            }

            base.Close();
            if (this.lastBoss != null)
            {
                this.lastBoss.Changed -= this.BossLvChange;
            }

            UIProxy ui = this.gameObject.GetComponentInParent<UIProxy>();
            if (ui != null)
            {
                GameObject.DestroyImmediate(ui.gameObject);
            }
            else
            {

                GameObject.DestroyImmediate(this.gameObject);
            }
        }


        /// <summary>
        /// The sender must be an IntegerRef. The counter animates from the stored gem count to the
        /// new one, then stores the new count for the next change.
        /// </summary>
        private void gem_ValueChanged(object sender, System.EventArgs e)
        {
            var refProperty = sender as ME.Utils.RefProperties.IntegerRef;
            if (refProperty == null)
            {
                return;
            }
            int value = refProperty.value;
            this.gemChanger.ResourceChange(this._originalGem, value);
            this._originalGem = value;
        }

        /// <summary>
        /// Maps resource types 4101 to 4106 to the six changers; any other type is ignored.
        /// </summary>
        private void boss1_ValueChanged(int type ,int form,int after)
        {
            if (type == 4101)
                this.boss1Changer.ResourceChange(form, after);
            if (type == 4102)
                this.boss2Changer.ResourceChange(form, after);
            if (type == 4103)
                this.boss3Changer.ResourceChange(form, after);
            if (type == 4104)
                this.boss4Changer.ResourceChange(form, after);
            if (type == 4105)
                this.boss5Changer.ResourceChange(form, after);
            if (type == 4106)
                this.boss6Changer.ResourceChange(form, after);
        }

        /// <summary>
        /// Orders moves by target index, so SetSiblingIndex is applied from position 0 upward.
        /// </summary>
        private static System.Comparison<OrderItem> compare_func = 
            new System.Comparison<OrderItem>(delegate(OrderItem item1, OrderItem item2)
            {
                return item1.OrderAfter.CompareTo(item2.OrderAfter);
            });

        /// <summary>
        /// Sort order: owned bosses first, higher level first among owned, then smaller id. For
        /// example, ids 1 (level 3), 2 (unowned) and 3 (level 5) give [3, 1, 2].
        /// </summary>
        private void SortingBossOrder()
        {
            List<OrderItem> orderList = new List<OrderItem>();
            var newOrderList = new List<int>(this.curSortingOrder);

            PlayerBoss boss1 = null, boss2 = null;
            int ownBoss1 = 0, ownBoss2 = 0;

            System.Comparison<int> compare_func_id = new System.Comparison<int>(delegate (int id1, int id2)
            {
                boss1 = PlayerManager.mainPlayer.roster.GetBoss(id1);
                boss2 = PlayerManager.mainPlayer.roster.GetBoss(id2);

                ownBoss1 = (boss1 != null) ? 0 : 1;
                ownBoss2 = (boss2 != null) ? 0 : 1;

                if (ownBoss1 - ownBoss2 != 0)
                {
                    return ownBoss1 - ownBoss2;
                }
                if (ownBoss1 == 0 && boss1.level - boss2.level != 0)
                {
                    return -(boss1.level - boss2.level);
                }

                return (id1 - id2);
            });
            newOrderList.Sort(compare_func_id);

            // Continuing the example with an old order of [1, 2, 3]: the pairs (0,1), (1,2) and
            // (2,0), sorted by target, move old index 2 to 0, then old 0 to 1, then old 1 to 2.
            for (int i = 0, imax = newOrderList.Count; i < imax; ++i)
            {
                orderList.Add(new OrderItem(i, newOrderList.IndexOf(this.curSortingOrder[i])));
            }
            orderList.Sort(compare_func);

            for (int i = 0, imax = curBossObjs.Count; i < imax; ++i)
            {
                var curObjIndex = orderList[i].OrderBefore;
                var newObjIndex = orderList[i].OrderAfter;

                Transform cTransformObj = curBossObjs[curObjIndex].transform;
                cTransformObj.SetSiblingIndex(newObjIndex);
            }

            // curBossObjs is rebuilt from the real child order, so developBossParent must hold
            // only the list items for it to stay aligned with curSortingOrder.
            this.curSortingOrder = newOrderList;

            this.curBossObjs.Clear();
            for (int i = 0, imax = this.developBossParent.childCount; i < imax; ++i)
            {
                this.curBossObjs.Add(this.developBossParent.GetChild(i).gameObject);
            }
        }
    }
}
