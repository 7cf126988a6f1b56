/*
 * Capsule building panel: a grid of monster items, sorted by required level, that the player
 * clicks to fill a fixed row of queue slots. There is one slot per queueItemParents entry, each
 * bound to the main player's queue slot of the same index. Slot counts drive the population and
 * cost totals, which UpdateUI redraws after every change and which are checked against the
 * building's food cap and the player's "原质数量" property. Awake must run before Init because it
 * sizes _queueItems, and Close writes the slot contents back through the player queue.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ME.Entity;
using pelvavio;

namespace ME.UI
{
    /// <summary>
    /// 胶囊界面
    /// </summary>
    public class CapsuleUI : BuildingUI
    {
        public CapsuleUIQueueItem queueItemTemplate;

        public RectTransform[] queueItemParents;

        public CapsuleUIItem itemTemplate;

        public RectTransform itemParent;

        public Text titleText;

        public Text populationText;
        public Slider populationSlider;
        public ResourceChanger populationChanger;

        public ResourceChanger costChanger;

        private List<CapsuleUIItem> _items = new List<CapsuleUIItem>();
        private CapsuleUIQueueItem[] _queueItems;
        /// <summary>
        /// Cost total from the previous UpdateUI, kept so costChanger can animate from the old
        /// value to the new one.
        /// </summary>
        private int _totalCost;

        protected override void Awake()
        {
            base.Awake();

            _queueItems = new CapsuleUIQueueItem[queueItemParents.Length];
        }

        public override void Init()
        {
            // 钢炮列表
            List<SoldierData> monsterList = new List<SoldierData>();
            for (int i = 0 ,imax = GameData.GetMonsterCount(); i < imax ; i ++)
            {
                monsterList.Add(GameData.GetMonsterAt(i));
            }
            // Ascending by level-0 needMainLv; ties have no guaranteed order because List.Sort is
            // not stable.
            monsterList.Sort((a, b) =>
            {
                if (a.GetLevelData(0).needMainLv > b.GetLevelData(0).needMainLv)
                {
                    return 1;
                }
                else if (a.GetLevelData(0).needMainLv < b.GetLevelData(0).needMainLv)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });

            // 钢炮信息显示
            for (int i = 0, imax = GameData.GetMonsterCount(); i < imax; i++)
            {
                SoldierData data = monsterList[i];
                if (data == null)
                {
                    continue;
                }

                // A null roster entry marks the monster as not yet owned; the item then shows it
                // locked and OnClickItem refuses it.
                PlayerMonster monster = PlayerManager.mainPlayer.roster.GetMonster(data.id);

                var item = Instantiate(itemTemplate);
                item.transform.SetParent(itemParent, false);
                item.SetData(data, monster);
                item.gameObject.SetActive(true);

                item.clickHandler += OnClickItem;

                _items.Add(item);
            }

            // 胶囊机队列初始化
            for (int i = 0, imax = _queueItems.Length; i < imax; i++)
            {
                var queueItem = Instantiate(queueItemTemplate);
                queueItem.transform.SetParent(queueItemParents[i], false);
                queueItem.transform.localPosition = Vector3.zero;
                // Slot i of the UI is paired with the player queue slot at the same index, which
                // is also the order Close saves in.
                queueItem.SetPlayerQueueSlot(PlayerManager.mainPlayer.queue.GetQueueSlot(i));

                queueItem.clickHandler += OnClickQueueItem;

                _queueItems[i] = queueItem;
            }

            // 标题
            titleText.text = UIUtils.FormatLevel(soldier.level) + " " + Strings.GetSoldierVars(soldier.data.id, "text");

            UpdateUI();
        }

        /// <summary>
        /// Checks run in order: ownership, the cap from GetResourceToplimit(302), the building's
        /// population cap, then the amount of "原质数量" held. The first that fails shows a message or
        /// opens the shortage panel and adds nothing.
        /// </summary>
        private void OnClickItem(CapsuleUIItem item)
        {
            // 判断小怪是否已经鉴定 没有的话弹出提示
            if (item.monster == null)
            {
                Messages.Show(string.Format(Localization.StringProvider.LoadString("ui", "@需要鉴定中心多少级"), item.data.GetLevelData(0).needMainLv));    // 需要鉴定中心达到多少级
                return;
            }

            if (GetTotalCost() + item.monster.levelData.emPrice > PlayerManager.mainPlayer.GetResourceToplimit(302))
            {
                Messages.Show(Localization.StringProvider.LoadString("ui", "@秒资源容量超限"));           // 秒资源容量超限
                return;
            }

            // 判断人口上限
            if ((GetCurrentPopulation() + item.monster.data.food > soldier.levelData.foodCap))
            {
                Messages.Show(Localization.StringProvider.LoadString("ui", "家园.胶囊", "@超出人口上限"));
                return;
            }

            // 判断原质数量
            if ((GetTotalCost() + item.monster.levelData.emPrice) > PlayerManager.mainPlayer.GetInteger("原质数量"))
            {
                // rs is a field so SetRichUIInfo can read it after the panel loads. Its single
                // entry is the shortfall under key 302: with 40 queued, price 15 and 50 held, 40 +
                // 15 - 50 = 5.
                rs.Clear();
                rs.Add(new pelvavio.ClientKeyValue { key = 302, value = GetTotalCost() + item.monster.levelData.emPrice - PlayerManager.mainPlayer.properties.GetInteger("原质数量") });

                var proxy = UIManager.LoadProxy("秒钻界面");
                // If the panel is already instanced it is filled at once; otherwise filling waits
                // for its AssetInstanced event.
                if(proxy.isInstanced)
                {
                    SetRichUIInfo(proxy, EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += SetRichUIInfo;
                }

                return;
            }


            // A slot whose monster is the same one gets its count raised instead of a new slot
            // being used.
            for (int i = 0, imax = _queueItems.Length; i < imax; i++)
            {
                var _queueItem = _queueItems[i];
                if (_queueItem == null)
                {
                    continue;
                }

                if (_queueItem.monster == item.monster)
                {
                    _queueItem.AddCount();
                    UpdateUI();
                    return;
                }
            }

            // Otherwise the first inactive slot counts as free and receives the monster with one
            // unit; with no free slot the queue-full message is shown.
            for (int i = 0, imax = _queueItems.Length; i < imax; i++)
            {
                var _queueItem = _queueItems[i];
                if (!_queueItem.gameObject.activeSelf)
                {
                    _queueItem.SetData(item.monster);
                    _queueItem.AddCount();
                    UpdateUI();
                    return;
                }
            }

            Messages.Show(Localization.StringProvider.LoadString("ui", "家园.胶囊", "@超过队列上限"));
        }

        List<ClientKeyValue> rs = new List<ClientKeyValue>();

        void SetRichUIInfo(object ob, EventArgs ar)
        {
            var proxy = ob as UIProxy;
            if(proxy == null)
            {
                return;
            }

            var ui = proxy.gameObject.GetComponentInChildren<RichUI>();
            if (ui != null)
            {
                ui.SetLackSourceInfo(rs);
            }
        }

        /// <summary>
        /// Sums food times count over active slots that hold a monster; for example food 2 × 3 and
        /// food 1 × 4 give 10.
        /// </summary>
        private int GetCurrentPopulation()
        {
            int totalCount = 0;
            for (int i = 0, imax = _queueItems.Length; i < imax; i++)
            {
                var _queueItem = _queueItems[i];
                if (_queueItem == null)
                {
                    continue;
                }

                if (!_queueItem.gameObject.activeSelf)
                {
                    continue;
                }

                if (_queueItem.monster == null)
                {
                    continue;
                }

                totalCount += (_queueItem.monster.data.food * _queueItem.count);
            }

            return totalCount;
        }

        /// <summary>
        /// Same filter as GetCurrentPopulation, summing count times the monster's current-level
        /// emPrice.
        /// </summary>
        private int GetTotalCost()
        {
            int totalCost = 0;
            for (int i = 0, imax = _queueItems.Length; i < imax; i++)
            {
                var _queueItem = _queueItems[i];
                if (_queueItem == null)
                {
                    continue;
                }
                if (!_queueItem.gameObject.activeSelf)
                {
                    continue;
                }
                if (_queueItem.monster == null)
                {
                    continue;
                }
                totalCost += (_queueItem.count * _queueItem.monster.levelData.emPrice);
            }
            return totalCost;
        }

        private void UpdateUI()
        {
            int currentPopulation = GetCurrentPopulation();
            // The old total is read before _totalCost is recomputed, so costChanger animates from
            // old to new only when the cost actually changed.
            int totalCost = _totalCost;
            _totalCost = GetTotalCost();
            int currentCost = PlayerManager.mainPlayer.GetInteger("原质数量");
            // What the player would hold after paying for the whole queue; each grid item colors
            // its price against it in SetLeftResource.
            int leftCost = currentCost - _totalCost;

            // 人口
            populationText.text = currentPopulation + "/" + soldier.levelData.foodCap;
            populationSlider.value = ((float)currentPopulation / (float)soldier.levelData.foodCap);
            if (currentPopulation > 0)
            {
                populationChanger.ResourceChange();
            }

            // 秒消耗
            if (_totalCost != totalCost)
            {
                costChanger.ResourceChange(totalCost, _totalCost);
            }

            // 钢炮信息显示
            for (int i = 0, imax = _items.Count; i < imax; i++)
            {
                _items[i].SetLeftResource(leftCost);
            }
        }

        /// <summary>
        /// Removes one unit per click; removing the last unit hides the slot, which frees it for
        /// OnClickItem and drops it from both totals.
        /// </summary>
        private void OnClickQueueItem(CapsuleUIQueueItem queueItem)
        {
            if (queueItem.count > 1)
            {
                queueItem.MinusCount();
            }
            else
            {
                queueItem.gameObject.SetActive(false);
            }
            UpdateUI();
        }

        public override void Close()
        {
            // One entry per slot in slot order; empty or hidden slots are written as key 0, value
            // 0 so positions stay aligned with the player queue.
            List<ClientKeyValue> list = new List<ClientKeyValue>();
            for (int i = 0, imax = _queueItems.Length; i < imax; i++)
            {
                CapsuleUIQueueItem _queueItem = _queueItems[i];
                if (_queueItem == null || !_queueItem.gameObject.activeSelf || _queueItem.monster == null)
                {
                    list.Add(new ClientKeyValue() { key = 0, value = 0 });
                }
                else
                {
                    list.Add(new ClientKeyValue() { key = _queueItem.monster.id, value = _queueItem.count });
                }
            }

            // Saved under the building prototype's guid before the base class closes the panel.
            PlayerManager.mainPlayer.queue.Save(soldier.prototype.guid, list);

            base.Close();
        }
    }
}
