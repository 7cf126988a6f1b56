/*
 * Drives the boss task screen. Start fills the resource counters, builds the list of tasks the
 * player can take and initializes each upgrade slot. Later, resource and gem events animate the
 * counters, and a finished-task event rebuilds the list. Clicking a task item opens a detail panel
 * whose setup caches the shortfall list, an overflow flag, whether all costs are met and a total
 * gem price. The start and quick-finish buttons rely on those cached values. Starting a task may
 * first go through a confirmation dialog chosen by slot availability, missing resources and defend
 * status.
 */
using System;
using System.Collections.Generic;
using ME.Entity;
using pelvavio;
using pelvavio.game;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class BossTaskUI : Frame
    {
        public uint TASK_ID;
        public Color unClickColor;
        public List<BossTaskItem> bossTaskItems;
        public List<BossTaskSlot> bossTaskSlots;
        public GameObject bossDetailGo;
        public Text detailDecText;
        public Text detailRewardText;
        public Image detailIconImage;
        public Text detailNameText;
        public Transform detailCostParent;
        public MaterialItem materialItem;
        public Text detailTimeText;
        public Text detailGemText;
        public Image nextImage;
        public Image previousImage;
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
        /// Shortfalls for the selected task: each entry holds a resource id and how much more is
        /// needed. It is handed to the confirmation dialogs.
        /// </summary>
        private List<ClientKeyValue> _source = new List<ClientKeyValue>();

        private PlayerRoster _roster;
        /// <summary>
        /// Last known gem count. It is the starting value for the gem counter animation and the
        /// balance OnQuickTask checks against.
        /// </summary>
        private int _originalGem;
        private uint _taskId;
        /// <summary>
        /// Zero-based page of the task list currently shown.
        /// </summary>
        private int _nowPage;
        /// <summary>
        /// Ids of tasks that are not running and pass IsTaskShow, in data order, except that index
        /// 0 may be swapped with a randomly chosen affordable task.
        /// </summary>
        private List<int> _bossTaskIdList;

        private bool _canSpeedUp;
        /// <summary>
        /// True only when every cost of the selected task is already covered.
        /// </summary>
        private bool _canUpgrade;
        /// <summary>
        /// True when any single cost exceeds the value GetResourceToplimit returns for that
        /// resource. It blocks both starting and quick-finishing.
        /// </summary>
        private bool _needResourceOverflow;
        /// <summary>
        /// Gem price of the selected task: the gem value of all its costs plus its duration
        /// converted to gems.
        /// </summary>
        private int _detailGemValue;

        protected override void Start()
        {
            base.Start();
            this.SetResourceSlider();
            this.CheckAllTask();
            this.CheckAllSlot();

            for (int i = 0, iMax = this.bossTaskItems.Count; i < iMax; ++i)
            {
                this.bossTaskItems[i].clickHandler += this.OnBossTaskItemClick;
            }

            // _roster is assigned inside CheckAllTask, so this subscription must stay after that
            // call.
            this._roster.bossFinishedHandler += this.OnFinishedHandler;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Removes the item click, roster, gem and resource handlers added in Start and
            // SetResourceSlider.
            for (int i = 0, iMax = this.bossTaskItems.Count; i < iMax; ++i)
            {
                this.bossTaskItems[i].clickHandler -= this.OnBossTaskItemClick;
            }

            this._roster.bossFinishedHandler -= this.OnFinishedHandler;

            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged -= this.gem_ValueChanged;
            PlayerManager.mainPlayer.ResourceChanged -= this.boss1_ValueChanged;
        }

        /// <summary>
        /// Raised by the roster when a boss task finishes. It closes the detail panel and rebuilds
        /// the task list, which resets to the first page.
        /// </summary>
        private void OnFinishedHandler(object sender, EventArgs e)
        {
            this.OnCloseDetailInfo();
            this.CheckAllTask();
        }

        /// <summary>
        /// Shows the current gem count and resources 4101 through 4106 as plain text, then
        /// subscribes so that later changes animate through the matching ResourceChanger.
        /// </summary>
        private void SetResourceSlider()
        {
            this._originalGem = PlayerManager.mainPlayer.GetInteger("钻石数量");
            this.gemText.text = this._originalGem.ToString();
            this.boss1Text.text = PlayerManager.mainPlayer.GetResource(4101).ToString();
            this.boss2Text.text = PlayerManager.mainPlayer.GetResource(4102).ToString();
            this.boss3Text.text = PlayerManager.mainPlayer.GetResource(4103).ToString();
            this.boss4Text.text = PlayerManager.mainPlayer.GetResource(4104).ToString();
            this.boss5Text.text = PlayerManager.mainPlayer.GetResource(4105).ToString();
            this.boss6Text.text = PlayerManager.mainPlayer.GetResource(4106).ToString();

            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged += this.gem_ValueChanged;
            PlayerManager.mainPlayer.ResourceChanged += this.boss1_ValueChanged;
        }

        /// <summary>
        /// The sender is expected to be the gem IntegerRef. The counter animates from the stored
        /// value to the new one, and the new value becomes the baseline for the next change and for
        /// OnQuickTask.
        /// </summary>
        private void gem_ValueChanged(object sender, EventArgs e)
        {
            var r = sender as ME.Utils.RefProperties.IntegerRef;
            if (r == null)
            {
                return;
            }

            var after = r.value;
            this.gemChanger.ResourceChange(_originalGem, after);

            _originalGem = after;

        }

        /// <summary>
        /// Handles all six resource ids, sending each change to its own changer with the old and
        /// new amounts. Any other id is ignored.
        /// </summary>
        private void boss1_ValueChanged(int type, int form, int after)
        {
            if (type == 4101)
            {
                boss1Changer.ResourceChange(form, after);
            }
            if (type == 4102)
            {
                boss2Changer.ResourceChange(form, after);
            }
            if (type == 4103)
            {
                boss3Changer.ResourceChange(form, after);
            }
            if (type == 4104)
            {
                boss4Changer.ResourceChange(form, after);
            }
            if (type == 4105)
            {
                boss5Changer.ResourceChange(form, after);
            }
            if (type == 4106)
            {
                boss6Changer.ResourceChange(form, after);
            }
        }

        /// <summary>
        /// The sender is the BossTaskItem raising clickHandler. Its taskId selects the task whose
        /// details and cached cost state are then computed.
        /// </summary>
        private void OnBossTaskItemClick(object sender, EventArgs e)
        {
            var data = sender as BossTaskItem;
            if (data != null)
            {
                bossDetailGo.SetActive(true);
                this._taskId = data.taskId;
                this.SetBossDetailInfo();
            }
        }

        /// <summary>
        /// Collects tasks that are not running and pass IsTaskShow for their condition and boss,
        /// then finds which of them the player can afford right now.
        /// </summary>
        private void CheckAllTask()
        {
            _bossTaskIdList = new List<int>();
            _roster = PlayerManager.mainPlayer.roster;
            GameData.ForEachBossTaskData(
                data =>
                {
                    var taskId = (uint) data.id;
                    if (!_roster.IsTaskDoing(taskId) && _roster.IsTaskShow(data.condition, data.boss))
                    {
                        _bossTaskIdList.Add(data.id);
                    }
                });

            // Stores list positions, not task ids, so the swap below can use them directly.
            var resourceFulls = new List<int>();
            for (int i = 0, iMax = _bossTaskIdList.Count; i < iMax; ++i)
            {
                var taskId = _bossTaskIdList[i];

                var taskData = GameData.LoadBossTaskData(taskId);
                if (taskData == null)
                {
                    continue;
                }

                var isEnough = true;
                foreach (var p in taskData.costDic)
                {
                    var myResource = PlayerManager.mainPlayer.GetResource(p.Key);
                    if (myResource < p.Value)
                    {
                        isEnough = false;
                    }
                }

                 if (isEnough)
                 {
                    resourceFulls.Add(i);
                 }
            }

            // Moves one randomly picked affordable task to the front so it appears first on page
            // 0. Example: list [7, 9, 12] with affordable positions [1, 2]; picking 2 gives [12,
            // 9, 7]. With no affordable task, the order is kept.
            if (resourceFulls.Count > 0)
            {
                int randomFullIndex = UnityEngine.Random.Range(0, resourceFulls.Count);
                int randomIndex = resourceFulls[randomFullIndex];
                int temp = _bossTaskIdList[0];
                _bossTaskIdList[0] = _bossTaskIdList[randomIndex];
                _bossTaskIdList[randomIndex] = temp;
            }

            // Always returns to the first page after rebuilding.
            this.SetBossItemInfo(0);
        }

        private void CheckAllSlot()
        {
            // Slot i shows upgrade slot i, and both of its buttons are sent to the handlers here.
            for (int i = 0, iMax = this.bossTaskSlots.Count; i < iMax; ++i)
            {
                this.bossTaskSlots[i].SetUpgradeInfo(i);
                this.bossTaskSlots[i].clearHandler += this.OnClearTask;
                this.bossTaskSlots[i].rewardHandler += this.OnFinishTast;
            }
        }

        /// <summary>
        /// Items act as a fixed-size page window. With 3 items, page 1 shows list indices 3 to 5,
        /// and positions past the end of the list are hidden.
        /// </summary>
        private void SetBossItemInfo(int page)
        {
            this._nowPage = page;
            for (int i = 0, iMax = this.bossTaskItems.Count; i < iMax; ++i)
            {
                var index = iMax * page + i;
                var item = this.bossTaskItems[i];
                if (index < _bossTaskIdList.Count)
                {
                    item.gameObject.SetActive(true);
                    item.SetBossInfo((uint)_bossTaskIdList[index]);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }

            this.OnPageColorChange();
        }

        /// <summary>
        /// Rebuilds the detail panel and recomputes the cached state used by OnConfirmStartTast and
        /// OnQuickTask: shortfalls, overflow flag, affordability and gem price.
        /// </summary>
        private void SetBossDetailInfo()
        {
            var taskData = GameData.LoadBossTaskData((int) this._taskId);
            if (taskData != null)
            {
                var soldierData = GameData.LoadSoldierData(taskData.boss);
                if (soldierData != null)
                {

                    // Integer Random.Range excludes its upper bound, so names come from keys 1 to
                    // 20, opening sentences from 1 to 22 and closing sentences from 1 to 26. x and
                    // y can turn out to be the same name.
                    var x =
                        Localization.StringProvider.LoadString("mq_des", "名字", UnityEngine.Random.Range(1, 21).ToString());
                    var y =
                        Localization.StringProvider.LoadString("mq_des", "名字", UnityEngine.Random.Range(1, 21).ToString());
                    var z = Strings.GetSoldierVars(taskData.boss, "text");
                    var startString = Localization.StringProvider.LoadString("mq_des", "前句", UnityEngine.Random.Range(1, 23).ToString());
                    var endString = Localization.StringProvider.LoadString("mq_des", "后句", UnityEngine.Random.Range(1, 27).ToString());
                    detailDecText.text = _StringFormat(startString, x, y,z)+_StringFormat(endString, x, y, z);

                    var nameString = Strings.GetSoldierVars(soldierData.id, "text");
                    detailIconImage.sprite = AtlasFinder.LoadSprite(soldierData.icon);
                    detailNameText.text = nameString;

                    // Type 1 templates take only the boss name, and type 2 also takes the reward.
                    // Other types leave the previous reward text in place.
                    switch (taskData.type)
                    {
                        case 1:
                            detailRewardText.text = string.Format(Localization.StringProvider.LoadString("mq_des", "奖励", taskData.type.ToString()), nameString);
                            break;
                        case 2:
                            detailRewardText.text = string.Format(Localization.StringProvider.LoadString("mq_des", "奖励", taskData.type.ToString()), Strings.GetSoldierVars(taskData.boss, "text"), taskData.reward);
                            break;
                        default:
                            break;
                    }
                }

                detailTimeText.text = GameTime.TimeToString(taskData.time);

                // Clears the cost entries of a previously opened task before new ones are
                // instantiated; otherwise they would pile up.
                NGUITools.DestroyChildren(detailCostParent);

                // Reset before the loop, because inside it each cost can only clear _canUpgrade or
                // set _needResourceOverflow, never undo them.
                this._canUpgrade = true;
                this._source.Clear();
                this._needResourceOverflow = false;
                this._detailGemValue = 0;

                foreach (var p in taskData.costDic)
                {
                    var detailItem = Instantiate(materialItem);
                    detailItem.gameObject.SetActive(true);
                    detailItem.transform.SetParent(detailCostParent);
                    detailItem.transform.localScale = Vector3.one*0.9f;
                    detailItem.SetNeedMaterialInfo(p.Key, p.Value);

                    // Once any cost exceeds its limit, the flag stays true for the rest of the
                    // loop.
                    if (!_needResourceOverflow)
                    {
                        _needResourceOverflow = PlayerManager.mainPlayer.GetResourceToplimit(p.Key) < p.Value;
                    }


                    var existRes = PlayerManager.mainPlayer.GetResource(p.Key);
                    // Shortfall example: a cost of 500 with 320 owned adds an entry of 180 and
                    // marks the task as not affordable.
                    if (existRes < p.Value)
                    {
                        _source.Add(new ClientKeyValue{key = p.Key, value = p.Value-existRes});
                        this._canUpgrade = false;
                    }

                    // The gem price counts the full cost of each resource, not just the shortfall.
                    _detailGemValue += GameTransaction.GetGemForResource(p.Key, p.Value);
                }

                _detailGemValue += GameTime.TimeToGem(taskData.time);
                this.detailGemText.text = this._detailGemValue.ToString();
            }
        }

        /// <summary>
        /// Replaces the literal placeholders {x}, {y} and {z} as plain text; these are not
        /// string.Format indices.
        /// </summary>
        private string _StringFormat(string str, string x, string y, string z)
        {
            str = str.Replace("{x}", x);
            str = str.Replace("{y}", y);
            str = str.Replace("{z}", z);

            return str;
        }

        public void OnNextPageButton()
        {
            // Integer division gives the last page index: 7 tasks on 3 items give (7-1)/3 = 2, so
            // pages 0 to 2. With an empty list, -1/3 truncates to 0, so there is no next page.
            if ((this._bossTaskIdList.Count - 1)/this.bossTaskItems.Count > this._nowPage)
            {
                this.SetBossItemInfo(this._nowPage + 1);
            }
        }

        public void OnPreviousPageButton()
        {
            if (this._nowPage > 0)
            {
                this.SetBossItemInfo(this._nowPage - 1);
            }
        }

        /// <summary>
        /// Uses the same last-page test as the page buttons to grey out arrows that would do
        /// nothing.
        /// </summary>
        private void OnPageColorChange()
        {
            this.previousImage.color = this._nowPage > 0 ? Color.white : this.unClickColor;
            this.nextImage.color = (this._bossTaskIdList.Count - 1)/this.bossTaskItems.Count > this._nowPage ? Color.white : this.unClickColor;
        }

        public void OnCloseDetailInfo()
        {
            bossDetailGo.SetActive(false);
        }

        /// <summary>
        /// Three facts choose the path: idle (an empty slot exists), _canUpgrade (all costs met)
        /// and whether the task's boss is on defense. The branches go from most to fewest
        /// conflicts, so each combination reaches exactly one dialog, and with no conflict the task
        /// starts directly. For example, a free slot with missing resources and no defending boss
        /// lands in SetRichUIInfo.
        /// </summary>
        public void OnConfirmStartTast()
        {
            if (_needResourceOverflow)
            {
                Messages.Show(Localization.StringProvider.LoadString("ui", "@秒资源容量超限"));
                return;
            }

            var idle = this._roster.haveEmptySlot();
            var data = GameData.LoadBossTaskData((int)this._taskId);
            var hasBossOnDefend = this._roster.IsBossOnDefend(data.boss);

            if (!idle && !this._canUpgrade && hasBossOnDefend)
            {
                // If the dialog is already instanced, its setup runs at once; otherwise it runs
                // when AssetInstanced fires. The handler expects the proxy as sender.
                var timeAndResourceAndDefentProxy = UIManager.LoadProxy("秒钻界面");
                if (timeAndResourceAndDefentProxy.isInstanced)
                {
                    this.SetRichUITimeAndResourceAndDefentInfo(timeAndResourceAndDefentProxy, EventArgs.Empty);
                }
                else
                {
                    timeAndResourceAndDefentProxy.AssetInstanced += this.SetRichUITimeAndResourceAndDefentInfo;
                }
            }
            else if (!idle && hasBossOnDefend)
            {
                var timeAndDefentProxy = UIManager.LoadProxy("秒钻界面");
                if (timeAndDefentProxy.isInstanced)
                {
                    this.SetRichUITimeAndDefentInfo(timeAndDefentProxy, EventArgs.Empty);
                }
                else
                {
                    timeAndDefentProxy.AssetInstanced += this.SetRichUITimeAndDefentInfo;
                }
            }
            else if (!this._canUpgrade && hasBossOnDefend)
            {
                var resourceAndDefentProxy = UIManager.LoadProxy("秒钻界面");
                if (resourceAndDefentProxy.isInstanced)
                {
                    this.SetRichUIResourceAndDefentInfo(resourceAndDefentProxy, EventArgs.Empty);
                }
                else
                {
                    resourceAndDefentProxy.AssetInstanced += this.SetRichUIResourceAndDefentInfo;
                }
            }
            else if (!idle && !_canUpgrade)
            {
                var timeAndResourceProxy = UIManager.LoadProxy("秒钻界面");
                if (timeAndResourceProxy.isInstanced)
                {
                    this.SetRichUITimeAndResourceInfo(timeAndResourceProxy, EventArgs.Empty);
                }
                else
                {
                    timeAndResourceProxy.AssetInstanced += this.SetRichUITimeAndResourceInfo;
                }
            }
            else if (!idle)
            {
                var proxy = UIManager.LoadProxy("秒钻界面");
                if (proxy.isInstanced)
                {
                    this.SetRichUITimeInfo(proxy, EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += this.SetRichUITimeInfo;
                }

            }
            else if (!this._canUpgrade)
            {
                var proxy = UIManager.LoadProxy("秒钻界面");
                if (proxy.isInstanced)
                {
                    this.SetRichUIInfo(proxy, EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += this.SetRichUIInfo;
                }
            }
            else if (hasBossOnDefend)
            {
                // When only the defend conflict is left, a plain confirmation dialog is used
                // instead of the gem dialog.
                var proxy = UIManager.LoadProxy("二级确认界面");
                if (proxy.isInstanced)
                {
                    this.SetRichUIDefentInfo(proxy, EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += this.SetRichUIDefentInfo;
                }
            }
            else
            {
                this.ConfirmDevelopBoss(null, null);
            }
        }

        /// <summary>
        /// Called from a slot's clear button with the slot's mission info. It asks the roster to
        /// speed up that mission, then closes this UI.
        /// </summary>
        private void OnClearTask(object ob, EventArgs ar)
        {
            var missionInfo = ob as ClientBossMissionInfo;
            if (missionInfo != null)
            {
                _roster.SC_SpeedUpBossTask(missionInfo.missionid);
                DestoryUI();
            }
        }

        /// <summary>
        /// Called from a slot's reward button. It asks the roster to finish that mission, then
        /// closes this UI.
        /// </summary>
        private void OnFinishTast(object ob, EventArgs ar)
        {
            var missionInfo = ob as ClientBossMissionInfo;
            if (missionInfo != null)
            {
                _roster.SC_FinishBossTask(missionInfo.missionid);
                DestoryUI();
            }
        }

        public void OnQuickTask()
        {
            // Relies on the values cached by SetBossDetailInfo. The gem price is compared with the
            // latest gem count kept by gem_ValueChanged.
            if (_needResourceOverflow)
            {
                Messages.Show(Localization.StringProvider.LoadString("ui", "@秒资源容量超限"));
                return;
            }

            if (_detailGemValue > _originalGem)
            {
                Messages.Show(Localization.StringProvider.LoadString("ui", "@资源不足"));
                return;
            }

            this._roster.SC_QuickBossTask((int) this._taskId);
        }
        
        /// <summary>
        /// Each dialog setup gives the dialog what it needs: shortfalls from _source, the remaining
        /// time of the upgrade GetUpgradInfoByTime returns, and text naming that upgrade's boss and
        /// the task's boss. Each setup subscribes ConfirmDevelopBoss, so confirming starts the
        /// task.
        /// </summary>
        private void SetRichUITimeAndResourceAndDefentInfo(object ob, EventArgs ar)
        {
            var proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }

            var richUI = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (richUI != null)
            {
                richUI.SetLackSourceInfo(_source);
                ClientBossMissionInfo upgradeInfo = this._roster.GetUpgradInfoByTime();
                if (upgradeInfo != null)
                {
                    // Remaining seconds for the dialog: endtime 1200 at current seconds 1150 gives
                    // 50.
                    richUI.SetLackTimeInfo((int) (upgradeInfo.endtime - GameTime.seconds));
                }

                var data = GameData.LoadBossTaskData((int) this._taskId);
                richUI._content = string.Format(Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒boss时间和资源和卸下"), Strings.GetSoldierVars((int) upgradeInfo.monstierid, "text"), Strings.GetSoldierVars(data.boss, "text"));
                richUI.ConfirmHandle += this.ConfirmDevelopBoss;
            }
        }

        private void SetRichUITimeAndDefentInfo(object ob, EventArgs ar)
        {
            var proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }

            var richUI = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (richUI != null)
            {
                richUI.SetLackSourceInfo(_source);
                ClientBossMissionInfo upgradeInfo = this._roster.GetUpgradInfoByTime();
                if (upgradeInfo != null)
                {
                    richUI.SetLackTimeInfo((int)(upgradeInfo.endtime - GameTime.seconds));
                }

                var data = GameData.LoadBossTaskData((int)this._taskId);
                richUI._content = string.Format(Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒boss时间和卸下"), Strings.GetSoldierVars((int)upgradeInfo.monstierid, "text"), Strings.GetSoldierVars(data.boss, "text"));
                richUI.ConfirmHandle += this.ConfirmDevelopBoss;
            }
        }

        private void SetRichUIResourceAndDefentInfo(object ob, EventArgs ar)
        {
            var proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }

            var richUI = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (richUI != null)
            {
                richUI.SetLackSourceInfo(_source);

                var data = GameData.LoadBossTaskData((int)this._taskId);
                richUI._content = string.Format(Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒boss资源和卸下"), Strings.GetSoldierVars(data.boss, "text"));
                richUI.ConfirmHandle += this.ConfirmDevelopBoss ;
            }
        }

        private void SetRichUITimeAndResourceInfo(object ob, EventArgs ar)
        {
            var proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }

            var richUI = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (richUI != null)
            {
                richUI.SetLackSourceInfo(_source);
                ClientBossMissionInfo upgradeInfo = this._roster.GetUpgradInfoByTime();
                if (upgradeInfo != null)
                {
                    richUI.SetLackTimeInfo((int) (upgradeInfo.endtime - GameTime.seconds));
                }

                richUI._content = string.Format(Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒boss时间和资源"), Strings.GetSoldierVars((int) upgradeInfo.monstierid, "text"));
                richUI.ConfirmHandle += this.ConfirmDevelopBoss;
            }
        }

        private void SetRichUITimeInfo(object ob, EventArgs ar)
        {
            var proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }

            var richUI = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (richUI != null)
            {
                ClientBossMissionInfo upgradeInfo = this._roster.GetUpgradInfoByTime();
                if (upgradeInfo != null)
                {
                    richUI.SetLackTimeInfo((int)(upgradeInfo.endtime - GameTime.seconds));
                }

                richUI._content = string.Format(Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒boss时间"), Strings.GetSoldierVars((int) upgradeInfo.monstierid, "text"));
                richUI.ConfirmHandle += this.ConfirmDevelopBoss ;
            }
        }

        private void SetRichUIInfo(object ob, EventArgs ar)
        {
            var proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }

            var richUI = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (richUI != null)
            {
                // Only resources are missing here, so the dialog gets the shortfalls and a fixed
                // message with no time.
                richUI.SetLackSourceInfo(_source);

                richUI._content = Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒boss资源");
                richUI.ConfirmHandle += this.ConfirmDevelopBoss;
            }
        }

        /// <summary>
        /// Only the defend conflict applies: the confirmation title names the boss that will be
        /// taken off defense.
        /// </summary>
        private void SetRichUIDefentInfo(object ob, EventArgs ar)
        {
            var proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }

            var twoConfirmUI = proxy.gameObject.GetComponentInChildren<TwoConfirmUI>();
            if (twoConfirmUI != null)
            {
                var data = GameData.LoadBossTaskData((int)this._taskId);
                twoConfirmUI._title = string.Format(Localization.StringProvider.LoadString("ui", "秒钻界面", "@秒boss卸下"), Strings.GetSoldierVars(data.boss, "text"));

                twoConfirmUI.ConfirmHandle += this.ConfirmDevelopBoss ;
            }
        }

        /// <summary>
        /// Starts the task and closes this UI, then takes the task's boss off defense if it is
        /// still defending. It runs directly or from the confirm action of any dialog.
        /// </summary>
        private void ConfirmDevelopBoss(object ob, EventArgs ar)
        {
            this._roster.SC_StartBossTask(this._taskId);
            this.DestoryUI();

            var data = GameData.LoadBossTaskData((int)this._taskId);
            if (data!=null && this._roster.IsBossOnDefend(data.boss))
            {
                PlayerManager.mainPlayer.SC_UnEquipBoss(data.boss);
            }
        }
    }
}
