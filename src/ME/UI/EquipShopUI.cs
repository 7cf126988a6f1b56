/*
 * Drives the equipment merchant screen: it lists the current shop's goods, shows the crafter's
 * working or idle state, and turns button clicks into requests on the player's PlayerForge. Start
 * subscribes to forge and player events and then calls Init, which sends the list, producing-info
 * and CD requests; the forge events that follow rebuild the grid, the crafter panel and the
 * refresh button. One-second coroutines poll forge times, redraw countdowns and gem prices, and
 * send a new request when a countdown reaches zero. When resources are short, a gem purchase
 * window is loaded, and its confirm callback sends the same request the direct path would.
 * curShopID flips between shop 0 and shop 1 through disappear and appear tweens, and Init runs
 * again for the new shop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pelvavio;
using pelvavio.game;
using ME;
using ME.Entity;
using ME.Data;
using ME.Localization;
using System;
using UnityEngine.UI;

namespace ME.UI
{
    /// <summary>
    /// Screen component derived from Frame; it relies on Start having run, because _forge and every
    /// event subscription are set up there before any handler can fire.
    /// </summary>
    public class EquipShopUI : Frame
    {
        /// <summary>
        /// Per-slot view data that RefreshShopList builds from one ClientEquipmentShopInfo and
        /// hands to EquipShopItem.SetEquipShopItem.
        /// </summary>
        public class EquipShopItemData
        {
            /// <summary>
            /// Null when the server entry carries no equipment; such a slot is still added to the
            /// grid with its costs.
            /// </summary>
            public PlayerEquip equip;
            /// <summary>
            /// Taken as is from the entry's price list; each key is a resource type and each value
            /// an amount.
            /// </summary>
            public List<ClientKeyValue> costs;
            /// <summary>
            /// Set only when the entry has equipment, so it stays 0 for an empty slot.
            /// </summary>
            public int time;
        }

        // 装备材料资源类型
        private const int EquipMaterialResource = 305;
        // 钻石资源类型
        private const int GemResource = 303;

        /// <summary>
        /// Filled once in Start with the amount of resource type EquipMaterialResource; later
        /// changes go through equipChanger instead.
        /// </summary>
        public Text equipmaterialText;
        public Text gemText;
        /// <summary>
        /// Both changers receive (before, after) pairs from the value-changed handlers rather than
        /// being set directly.
        /// </summary>
        public ResourceChanger equipChanger;
        public ResourceChanger gemChanger;
        /// <summary>
        /// One detail panel shared by shop items and the crafting item; it is reparented under
        /// tipRoot each time it is filled.
        /// </summary>
        public EquipTipsUI tipsUI;
        /// <summary>
        /// Shows the player's equipped item for the same part; whether it is open is tracked only
        /// by compareShowFlag.
        /// </summary>
        public EquipTipsUI compareUI;
        public Transform scrollRoot;
        public Transform tipRoot;
        public Transform compareRoot;
        /// <summary>
        /// Slot template passed to UIUtils.ShowGrid; it is hidden in Start so that only grid copies
        /// appear.
        /// </summary>
        public EquipShopItem shopItem;

        /// <summary>
        /// Shows the equipment currently being crafted, or nothing when SetEquipCrafterState passes
        /// null.
        /// </summary>
        public EquipCraftingItem craftingItem;
        public GameObject crafterIdle;
        public GameObject crafterWorkRoot;
        public GameObject crafterWorking;
        public GameObject crafterWorkDone;
        public Text stateText;
        public Text nextBatchText;
        public Text npcDialogText;
        public Text shopTitleText;
        public GameObject actionBtn;
        public GameObject quickCraftBtn;
        public GameObject dialogRoot;
        public GameObject shopRoot;

        public GameObject craftDoneRoot;
        public EquipCraftingItem craftedItem;
        public Text craftedEquipName;
        public Transform cdEffectTransform;
        public Transform cdTopEffectTranform;
        public Slider craftingEffect1;
        public Slider craftingEffect2;
        public ParticleSystem effectParticleSystem;
        /// <summary>
        /// Slot objects kept by UIUtils.ShowGrid between calls to RefreshShopList.
        /// </summary>
        private List<GameObject> cachedObjs = new List<GameObject>();
        /// <summary>
        /// Every object handed to the createItem callback, used to set the selection highlight
        /// across all slots.
        /// </summary>
        private List<EquipShopItem> shopItems = new List<EquipShopItem>();
        /// <summary>
        /// Shown only while curShopID is 1.
        /// </summary>
        public GameObject extraShopAddItemRoot;

        public Image dialogPanel;
        public Image dialogArrow;
        public Image leftBtnImage;
        public Image rightBtnImage;
        public Image leftBtnArrow;
        public Image rightBtnArrow;
        public GameObject leftBtnObj;
        public GameObject rightBtnObj;

        /// <summary>
        /// Hidden whenever a tip is opened and shown again by CloseTipUI.
        /// </summary>
        public EquipTipHiddenFx tipHiddenFx;

        public Image animeIdle;
        /// <summary>
        /// Its imageName prefix is switched per shop in SetShopState.
        /// </summary>
        public ImageSequence animeWorking;
        public GameObject getEquipFx;
        /// <summary>
        /// Runtime copy of getEquipFx, created once in Start and parented under craftDoneRoot.
        /// </summary>
        private GameObject _getEquipFx;

        /// <summary>
        /// Selects which shop is shown: 0 or 1, read by SetShopState and flipped by ChangeShop.
        /// </summary>
        [HideInInspector]
        public int curShopID;
        // 原本持有钻石数量
        private int _originalGem;

        /// <summary>
        /// The main player's forge, cached in Start; every request and every timing value on this
        /// screen goes through it.
        /// </summary>
        PlayerForge _forge;
        /// <summary>
        /// The slot the player last clicked; it is cleared when the list is refreshed or the tip
        /// closes, and the craft and purchase paths read its costs and equipment.
        /// </summary>
        EquipShopItem curShopItem;

        /// <summary>
        /// Handle of the gem-cost countdown, kept so SetEquipCrafterState can stop the previous run
        /// before starting a new one.
        /// </summary>
        Coroutine updateQuickCraftCoroutine;
        /// <summary>
        /// Handle of the NPC dialog loop; only one runs at a time because SetEquipCrafterState
        /// stops the previous one first.
        /// </summary>
        Coroutine dialogCoroutine;

        /// <summary>
        /// Shortfall list shown by the gem purchase window; each amount is need minus have for one
        /// resource type.
        /// </summary>
        private List<ClientKeyValue> _lackedResource = new List<ClientKeyValue>();
        /// <summary>
        /// Mirrors compareUI's visibility so OnCompareEquip can act as a toggle.
        /// </summary>
        private bool compareShowFlag = false;

		/// <summary>
		/// Captures the forge and subscribes to every event before Init sends its requests, so the
		/// forge events those requests lead to reach this screen's handlers.
		/// </summary>
		protected override void Start()
		{
			base.Start();

            _forge = PlayerManager.mainPlayer.forge;

            // Baseline for gem_ValueChanged, which needs the previous count to report a
            // before/after pair.
            _originalGem = PlayerManager.mainPlayer.GetInteger("钻石数量");
            gemText.text = _originalGem.ToString();

            equipmaterialText.text = PlayerManager.mainPlayer.GetResource(EquipMaterialResource).ToString();

			// Gem count changes are observed through the 钻石数量 integer property, while material
			// changes arrive through the generic ResourceChanged event.
			PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged += gem_ValueChanged;
            PlayerManager.mainPlayer.ResourceChanged += equipmaterial_ValueChanged;

            // Each forge event maps to one redraw: list refresh, CD redraw, crafter redraw,
            // craft-finished re-query, and hiding the collect window.
            _forge.equipmentRefreshEvent += HandleOnEquipListRefresh;
            _forge.cdTimeRefreshEvent += HandleOnCDTimeRefresh;
            _forge.equipmentInfoRefreshEvent += HandleOnEquipInfoRefresh;
            _forge.equipmentCraftedEvent += HandleOnEquipCraftTimeEnd;
            _forge.getEquipmentEvent += HandleOnGetEquipment;

            tipsUI.closeEvent += HandleOnTipCloseEvent;
            craftingItem.ClickHander += CraftingEquipClickHandler;

            // 隐藏装备选项
            shopItem.gameObject.SetActive(false);
            tipsUI.gameObject.SetActive(false);

            // The effect is instantiated only once and placed at a fixed local offset under
            // craftDoneRoot.
            if(_getEquipFx == null)
            {
                _getEquipFx = GameObject.Instantiate(getEquipFx) as GameObject;
                _getEquipFx.transform.SetParent(craftDoneRoot.transform);
                _getEquipFx.transform.localPosition = new Vector3(0, -3, 24);
            }

            // The collect window and the NPC dialog stay hidden until the forge reports producing
            // info.
            this.craftDoneRoot.gameObject.SetActive(false);
            this.dialogRoot.gameObject.SetActive(false);

            // Runs last, after every handler is attached.
            this.Init();
		}

        /// <summary>
        /// Removes exactly the handlers added in Start, so the forge and player no longer call into
        /// this destroyed object.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Stops the countdown and dialog loops so they make no further forge requests after
            // the screen is gone.
            StopAllCoroutines();

            // 监听钻石数量改变事件
            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged -= gem_ValueChanged;
            PlayerManager.mainPlayer.ResourceChanged -= equipmaterial_ValueChanged;

            // 装备列表刷新
            _forge.equipmentRefreshEvent -= HandleOnEquipListRefresh;
            // 商品刷新cd刷新
            _forge.cdTimeRefreshEvent -= HandleOnCDTimeRefresh;
            // 装备信息获取事件
            _forge.equipmentInfoRefreshEvent -= HandleOnEquipInfoRefresh;
            // 装备制作完成
            _forge.equipmentCraftedEvent -= HandleOnEquipCraftTimeEnd;
            // 领取装备事件
            _forge.getEquipmentEvent -= HandleOnGetEquipment;

            // 界面关闭处理
            tipsUI.closeEvent -= HandleOnTipCloseEvent;
            craftingItem.ClickHander -= CraftingEquipClickHandler;
        }

        /// <summary>
        /// 初始化状态
        /// </summary>
        private void Init()
        {
            // The shop ID is handed to the forge before any request is sent, and SetShopState then
            // swaps sprites, colors and titles for that ID.
            _forge.SetCurShopID(curShopID);
            // 设置商店的状态            
            this.SetShopState();
            _forge.SC_GetEquipShopList();
            this.PlayNPCDialog();
            _forge.SC_GetShopRroducingInfo();
            _forge.SC_GetCDInfo();

            // Zero lifetime keeps the crafting particles invisible until updateQuickCraftCostGem
            // raises it in step with craft progress.
            effectParticleSystem.startLifetime = 0;
        }

        /// <summary>
        /// 物品数量改变时更新持有量
        /// </summary>
        private void gem_ValueChanged(object sender, EventArgs e)
        {
            // The sender must be the IntegerRef that raised the event; any other sender is
            // ignored.
            Utils.RefProperties.IntegerRef value = sender as Utils.RefProperties.IntegerRef;
			if(value == null)  {
				return;
			}
            int cur = value.value;

            // If the count moves from 120 to 100, gemChanger receives (120, 100), and 100 becomes
            // the baseline for the next change.
            gemChanger.ResourceChange(_originalGem, cur);
            _originalGem = cur;
        }

        /// <summary>
        /// Called for every resource type; only EquipMaterialResource is passed on, with form being
        /// the amount before the change.
        /// </summary>
        private void equipmaterial_ValueChanged(int type, int form, int after)
        {
            if(type == EquipMaterialResource)
            {
                equipChanger.ResourceChange(form, after);
            }
        }

        #region 状态控制
        /// <summary>
        /// Runs on each CD refresh event and restarts the batch countdown; both loops were started
        /// by name, so stopping them by name works.
        /// </summary>
        private void InitState()
        {
            this.StopCoroutine("updateNextBatchTime");
            this.StopCoroutine("updateRefreshCDTime");
            StartCoroutine("updateNextBatchTime");
            
            // Both sides are cast to int; once the reset time is at or before now, the refresh
            // cooldown is over.
            if ((int)_forge.refreshCDResetTime <= (int)GameTime.seconds)
            {
                EquipShopRefreshData datas = GameData.LoadEquipShopRefreshData(PlayerManager.mainPlayer.level);
                var dic = datas.refreshCostDic;
                var array = new List<int>(dic.Keys);

                // The cost shown is the first key in the dictionary's enumeration order, so the
                // dictionary must hold at least one entry.
                int key = array[0];
                int value = dic[key];
                actionBtn.GetComponent<MaterialItem>().SetNeedMaterialInfo(key, value, false);

                this.stateText.text = StringProvider.LoadString("ui", "装备商人界面", "@刷新");
            }
            else
            {
                // While the cooldown runs, the countdown coroutine redraws both the label and the
                // gem price each second.
                StartCoroutine("updateRefreshCDTime");
            }            
        }

        /// <summary>
        /// Called when producing info arrives; it rebuilds the crafter panel from
        /// _forge.curCraftingItem and _forge.isWoking.
        /// </summary>
        private void SetEquipCrafterState()
        {
            if (dialogCoroutine != null)
            {
                StopCoroutine(dialogCoroutine);
            }
            dialogCoroutine = StartCoroutine(updateDialogStr());

            var curCraft = _forge.curCraftingItem;

            // Stops any earlier gem-cost loop so that at most one updates the quick-craft button.
            if (updateQuickCraftCoroutine != null)
                StopCoroutine(updateQuickCraftCoroutine);

            PlayerEquip equip = null;

            if (curCraft != null)
            {
                var data = GameData.LoadItemBaseData(curCraft.equipment.item_id);
                EquipData equipData = data as EquipData;
                equip = PlayerEquip.Create(curCraft.equipment, equipData);

                // When the current time has reached the forge's end time, the collect window opens
                // at once instead of waiting for a countdown.
                int proudCDTime = GameTime.seconds;
                if (proudCDTime >= _forge.endtime)
                {                    
                    OpenCraftedDoneWindow();
                }
            }

            // Passing null clears the crafting slot when nothing is being crafted.
            craftingItem.SetCraftingItem(equip);

            // Working shows the hammering art and starts the gem price loop; idle shows the done
            // art, and no loop is running.
            if (_forge.isWoking)
            {
                crafterWorkDone.SetActive(false);
                crafterWorking.SetActive(true);

                updateQuickCraftCoroutine = StartCoroutine(updateQuickCraftCostGem());
            }
            else
            {
                crafterWorkDone.SetActive(true);
                crafterWorking.SetActive(false);
            }
        }

        /// <summary>
        /// Every second it prices the remaining craft time in gems and moves the progress visuals;
        /// it reads curCraftingItem.time, so a craft must be in progress.
        /// </summary>
        IEnumerator updateQuickCraftCostGem()
        {
            int left = _forge.craftEquipLeftTime;
            int max = _forge.curCraftingItem.time;
            MaterialItem item = quickCraftBtn.GetComponent<MaterialItem>();

            int costGem = 0;
            int gemKey = GemResource;

            // The loop still runs at left equal to 0, requesting producing info on each tick; it
            // ends once craftEquipLeftTime is negative.
            while (left >= 0)
            {
                costGem = GameTime.TimeToGem(left);
                item.SetMaterialInfo(gemKey, costGem, false, false);

                // With max 600 and left 150, process is 0.75; the top effect's y is -121 + 0.75 ×
                // 386.7 − 4 ≈ 165.0, and the particle lifetime becomes 7.5.
                float process = (max - left) / (float)max;
                cdTopEffectTranform.localPosition = new Vector3(154.1f, Mathf.Lerp(-121f, 265.7f, process) - 4, -15);

                craftingEffect1.value = process;
                craftingEffect2.value = process;
                effectParticleSystem.startLifetime = process * 10;

                if (left <= 0)
                {
                    _forge.SC_GetShopRroducingInfo();
                }

                yield return new WaitForSeconds(1f);
                // The value is read from the forge again after each wait, so server updates to the
                // end time show up on the next tick.
                left = _forge.craftEquipLeftTime;
            }
        }


        /// <summary>
        /// Counts down to the forge's next batch time, writing the localized label followed by the
        /// remaining time.
        /// </summary>
        IEnumerator updateNextBatchTime()
        {
            int time = _forge.nextBatchTime;            
            int leftTime = time - GameTime.seconds;

            string nextLabelStr = StringProvider.LoadString("ui", "装备商人界面", "@下一批次");
            nextBatchText.text = nextLabelStr + GameTime.TimeToString(leftTime);

            // If the forge's next batch time is not pushed forward, leftTime turns negative after
            // the zero tick and the loop exits.
            while (leftTime >= 0)
            {
                nextBatchText.text = nextLabelStr + GameTime.TimeToString(leftTime);
                // 下批倒计时完成
                if (leftTime <= 0)
                {
                    // At zero the shop list is requested again; the resulting refresh event
                    // rebuilds the grid.
                    _forge.SC_GetEquipShopList();
                }
                yield return new WaitForSeconds(1f);
                leftTime = _forge.nextBatchTime - GameTime.seconds;
            }
        }

        /// <summary>
        /// Shows the remaining refresh cooldown, or the refresh label at zero, and keeps the action
        /// button's gem price current.
        /// </summary>
        private IEnumerator updateRefreshCDTime()
        {
            int time = _forge.refreshCDResetTime;
            int leftTime = time - GameTime.seconds;

            string refreshStr = StringProvider.LoadString("ui", "@刷新");
            stateText.text = leftTime > 0 ? GameTime.TimeToString(leftTime) : refreshStr;

            while (leftTime >= 0)
            {
                // The price to skip the cooldown comes from TimeToGem on the remaining seconds, so
                // it drops as time passes.
                actionBtn.GetComponent<MaterialItem>().SetNeedMaterialInfo(GemResource, GameTime.TimeToGem(leftTime), false);
                stateText.text = leftTime > 0 ? GameTime.TimeToString(leftTime) : refreshStr;
                // 倒计时完成
                if (leftTime <= 0)
                {
                    _forge.SC_GetCDInfo();
                }
                yield return new WaitForSeconds(1f);
                leftTime = _forge.refreshCDResetTime - GameTime.seconds;
            }
        }


        private IEnumerator updateDialogStr()
        {
            bool workingFlag = _forge.isWoking;

            int index = 0;
            // npc对话持续10秒.
            float changeLoop = 10f;
            float curWaitSeconds = 0;

            int leftTime = 0;

            string prefixName = string.Empty;
            string dialogStr = string.Empty;

            while (true)
            {
                workingFlag = _forge.isWoking;
                prefixName = workingFlag ? "@工作对话_" : "@空闲对话_";
                prefixName += index;
                dialogStr = StringProvider.LoadString("ui", "装备商人界面", prefixName);

                if (workingFlag && index == 0)
                {
                    leftTime = _forge.craftEquipLeftTime;
                    dialogStr = string.Format(dialogStr, GameTime.TimeToString(leftTime));
                }

                npcDialogText.text = dialogStr;

                // 10 秒之后切换一次对话
                yield return new WaitForSeconds(1f);
                // One tick is counted per second; on the tenth tick the counter resets, the index
                // flips from 0 to 1 or back, and the dialog tween replays.
                ++curWaitSeconds;
                if (curWaitSeconds >= changeLoop)
                {
                    curWaitSeconds = 0;
                    // 0, 1切换
                    index = 1 - index;
                    PlayNPCDialog();
                }
            }
        }

        /// <summary>
        /// Turns _forge.shopList into slot data and fills the grid; when the list is null, the grid
        /// and selection are left as they are.
        /// </summary>
        private void RefreshShopList()
        {
            List<EquipShopItemData> equips = new List<EquipShopItemData>();
            List<ClientEquipmentShopInfo> list = _forge.shopList;
            if (list != null)
            {            
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    ClientEquipmentShopInfo info = list[i];
                    EquipShopItemData item = new EquipShopItemData();

                    // A slot with no equipment still carries its costs, so it is shown with a null
                    // equipment.
                    if (info.equipment != null)
                    {                        
                        ItemBaseData baseData = GameData.LoadItemBaseData(info.equipment.item_id);
                        EquipData data = baseData as EquipData;

                        PlayerEquip playerEquip = PlayerEquip.Create(info.equipment, data);

                        item.equip = playerEquip;
                        // 制作时间
                        item.time = info.time;
                    }
                    else
                    {
                        item.equip = null;
                    }

                    // 需要的材料
                    item.costs = info.price;
                    equips.Add(item);
                }

                int index = 0;
                // The counter restarts at 0 on each call, so new slots are named with the prefix
                // followed by 0, 1, 2 and so on, and each one gets the click handler.
                Action<GameObject> createItem = (GameObject go) => {
                    go.name = "装备商品项_" + index;
                    index++;
                    go.GetComponent<EquipShopItem>().clickItemHandler += HandleOnItemClicked;
                    shopItems.Add(go.GetComponent<EquipShopItem>());
                };

                Action<GameObject, EquipShopItemData> updateItem = (GameObject obj, EquipShopItemData equip) => {
                    EquipShopItem item = obj.GetComponent<EquipShopItem>();
                    item.SetEquipShopItem(equip.equip, equip.costs, equip.time);
                };
                // The existing slot objects in cachedObjs are handed to ShowGrid along with the
                // template, the data list and both callbacks.
                UIUtils.ShowGrid<EquipShopItemData>(equips, scrollRoot, cachedObjs, shopItem.gameObject, createItem, updateItem);

                // Restores the highlight on the slot matching curShopItem; after a list refresh
                // curShopItem is null, so every slot is cleared.
                for (int i = 0, max = shopItems.Count; i < max; i++)
                {
                    shopItems[i].SetSelectedState(shopItems[i] == curShopItem);
                }
            }
        }

        #endregion

        #region UI交互方法

        /// <summary>
        /// The screen is closed only through DestoryUI; the subscriptions are undone in OnDestroy.
        /// </summary>
        public void CloseUI()
        {
            DestoryUI();
        }

        /// <summary>
        /// 刷新，重制状态按钮
        /// </summary>
        public void OnClickActionBtn()
        {
            // The action button has two jobs: paid refresh once the cooldown is over, or paying
            // gems to clear the cooldown while it runs.
            EquipShopRefreshData refreshData = GameData.LoadEquipShopRefreshData(PlayerManager.mainPlayer.level);

            // The strict comparison means that when the reset time equals the current second, the
            // click falls into the gem branch with a leftTime of 0.
            if ((int)_forge.refreshCDResetTime < (int)GameTime.seconds)
            {
                var dic = refreshData.refreshCostDic;
                var array = new List<int>(dic.Keys);

                bool enough = false;
                bool foreverNotEnough = false;

                // Each entry overwrites enough, and a lacking entry clears _lackedResource before
                // adding itself, so after the loop they describe the last entry processed.
                foreach (var pair in dic)
                {
                    // 材料够了之后才可刷新瓶颈时间.    
                    int have = PlayerManager.mainPlayer.GetResource(pair.Key);

                    var need = pair.Value;
                    if (have >= need)
                    {
                        enough = true;
                    }
                    else
                    {
                        enough = false;
                        _lackedResource.Clear();
                        _lackedResource.Add(new ClientKeyValue() { key = pair.Key, value = (need - have) });
                    }

                    // Once any cost exceeds the player's cap for that resource, this stays true; a
                    // cap of 1000 against a need of 1200 can never be met, so the refresh is
                    // refused outright.
                    if(!foreverNotEnough)
                    {
                        foreverNotEnough = PlayerManager.mainPlayer.GetResourceToplimit(pair.Key) < need;
                    }
                }

                if(foreverNotEnough)
                {
                    Messages.Show(StringProvider.LoadString("ui", "@秒资源容量超限"));
                    GameAudio.PlayByName("负面反馈");
                    return;
                }

                // The shortfall goes to the gem purchase window; if the window is not built yet,
                // it is set up when its asset finishes instancing.
                if (!enough)
                {
                    // 不进制服秒钻材料.
                    UIProxy proxy = UIManager.LoadProxy("秒钻界面");
                    if (proxy.isInstanced)
                    {
                        SetRichUIResetRefreshCDInfo(proxy, EventArgs.Empty);
                    }
                    else
                    {
                        proxy.AssetInstanced += SetRichUIResetRefreshCDInfo;
                    }
                    return;
                }

                // Payment uses only the first cost entry, the same one InitState shows on the
                // button.
                int key = array[0];
                int value = dic[key];
                ClientKeyValue ckv = new ClientKeyValue();
                ckv.key = key;
                ckv.value = value;

                GameAudio.PlayByName("按键类/boss头像按键");
                _forge.SC_RefreshShop(ckv);
            }
            else
            {
                // A reset time 300 seconds ahead gives a leftTime of 300, priced by TimeToGem and
                // sent under GemResource.
                int leftTime = (int)(int)_forge.refreshCDResetTime - (int)GameTime.seconds;
                int value = (int)GameTime.TimeToGem(leftTime);

                ClientKeyValue ckv = new ClientKeyValue();
                ckv.key = GemResource;
                ckv.value = value;

                int gem = PlayerManager.mainPlayer.GetInteger("钻石数量");
                if (gem < value)
                {
                    Messages.Show(StringProvider.LoadString("ui", "@资源不足"));
                    GameAudio.PlayByName("负面反馈");
                    return;
                }

                GameAudio.PlayByName("按键/豆豆");
                // Clearing the cooldown only sends the request; the button is redrawn when the
                // resulting CD refresh event calls InitState.
                _forge.SC_ClearRefreshResetCD(ckv);
            }
        }

        /// <summary>
        /// Confirm target of the quick-finish window; it checks the gem count again, because time
        /// may have passed since the window opened.
        /// </summary>
        public void OnClickGemSaveCraftTime()
        {
            int gemCost = GameTime.TimeToGem(_forge.craftEquipLeftTime);            
            int gem = PlayerManager.mainPlayer.GetInteger("钻石数量");

            if (gem < gemCost)
            {
                Messages.Show(StringProvider.LoadString("ui", "@资源不足"));
                return;
            }

            StopCoroutine("updateQuickCraftCostGem");

            ClientKeyValue ckv = new ClientKeyValue();
            int leftTime = _forge.craftEquipLeftTime;
            ckv.key = GemResource;
            // The price is recomputed from the current remaining time rather than reusing gemCost.
            ckv.value = GameTime.TimeToGem(leftTime);
            _forge.SC_ClearProduceCD(ckv);
        }

        public void OnClickCraft()
        {
            // While a craft is running, the craft button becomes the gem quick-finish button and
            // opens a confirmation first.
            if (_forge.isWoking)
            {
				int gemCost = GameTime.TimeToGem(_forge.craftEquipLeftTime);
				int gem = PlayerManager.mainPlayer.GetInteger("钻石数量");
				if (gem < gemCost) {
					Messages.Show(StringProvider.LoadString("ui", "@资源不足"));
					return;
				}

                // Only the window is opened here; the request is sent later by
                // RichUIResetCraftHandle when the player confirms.
                OpenGemSaveCraftingTimeConfirm();
            }
            else
            {
                Player player = PlayerManager.mainPlayer;
                // Starting a craft needs one free bag slot: with 60 of 60 used, 61 > 60 and the
                // craft is refused.
                if (player.itemCount + 1 > player.maxItemCount)
                {
                    Messages.Show(StringProvider.LoadString("ui", "@背包已满"));
                    return;
                }
                if (curShopItem != null)
                {
                    List<ClientKeyValue> costs = curShopItem.costs;
					bool enough = true;
					bool foreverNotEnough = false;
					_lackedResource.Clear ();
                    for (int i = 0, max = costs.Count; i < max; i++)
                    {
                        int have = PlayerManager.mainPlayer.GetResource((int)costs[i].key);
                        int need = (int)costs[i].value;

						// 次数超过容量,也不足
						if(!foreverNotEnough){
							foreverNotEnough = PlayerManager.mainPlayer.GetResourceToplimit((int)costs[i].key) < need;
						}

                        // Unlike the refresh path, enough stays false once any cost is lacking.
                        // The window receives every lacking resource.
                        if (have < need)
                        {
							enough = false;
							_lackedResource.Add (new ClientKeyValue(){key = (int)costs[i].key, value = (need - have)});
                        }

                    }

					// A cost above a resource cap cannot be bought up to, so no purchase window is
					// offered.
					if(foreverNotEnough){
						Messages.Show (StringProvider.LoadString ("ui", "@秒资源容量超限"));
						return;
					}

					// The purchase window gets the full shortfall list, and confirming it runs
					// BuyResourceHandle.
					if (!enough) {
						//不足 跳秒钻资源界面
						UIProxy proxy = UIManager.LoadProxy("秒钻界面");
						if (proxy.isInstanced) {
							SetRichUIGemBuyResourceInfo (proxy, EventArgs.Empty);
						} else {
							proxy.AssetInstanced += SetRichUIGemBuyResourceInfo;
						}
						return;
					}

                    // The forge request is keyed by the selected slot's equipment guid, and the
                    // shop list is requested again right after.
                    long forgeID = curShopItem.playerEquip.guid;
                    _forge.SC_ProduceEquipment(forgeID);
                    _forge.SC_GetEquipShopList();
                }
            }
        }

        /// <summary>
        /// Claims the finished item and then requests producing info so the crafter panel returns
        /// to idle.
        /// </summary>
        public void OnClickGetItem()
        {
            _forge.SC_GetCraftedEquip();
            _forge.SC_GetShopRroducingInfo();
        }

        /// <summary>
        /// Configures the window now if it is already instanced, or once its asset finishes
        /// loading.
        /// </summary>
        private void OpenGemSaveCraftingTimeConfirm()
        {
            UIProxy proxy = UIManager.LoadProxy("秒钻界面");

            if (proxy.isInstanced)
            {
                SetRichUIGemSaveTimeInfo(proxy, EventArgs.Empty);
            }
            else
            {
                proxy.AssetInstanced += SetRichUIGemSaveTimeInfo;
            }
        }
        #endregion

        /// <summary>
        /// Selects a slot, fills the shared tip panel, and moves the highlight; a null item changes
        /// nothing.
        /// </summary>
        private void HandleOnItemClicked(EquipShopItem item)
        {
            if (item != null)
            {
                curShopItem = item;

                PlayerEquip equip = item.playerEquip;
                // Clicking an empty slot still becomes the selection but hides the tip.
                if (equip == null)
                {
                    tipsUI.OnHideClick();
                }
                else
                {
                    // 比较显示的状态需要关闭.
                    if(compareShowFlag)
                    {
                        // OnCompareEquip toggles, so calling it while the flag is set closes the
                        // compare panel before the new tip is shown.
                        OnCompareEquip();
                    }

                    tipHiddenFx.SetFxHidden(true);

                    tipsUI.transform.SetParent(tipRoot, false);
                    tipsUI.SetEquipInfo(equip, false);
                    // The item being crafted shows its craft time only; any other item shows its
                    // costs and craft time.
                    if (_forge.IsCurCraftEquip(equip.guid))
                    {
                        tipsUI.GetComponent<EquipTipCraft>().SetEquipTipCrafting(item.costTime);
                    }
                    else
                    {
                        tipsUI.GetComponent<EquipTipCraft>().SetEquipTipCraft(item.costs, item.costTime);
                    }
                }

                // Exactly the clicked slot is highlighted.
                for (int i = 0, max = shopItems.Count; i < max; i++)
                {
                    shopItems[i].SetSelectedState(shopItems[i] == item);
                }
            }
        }

        /// <summary>
        /// A new list invalidates the old selection, so the selection and the tip are cleared
        /// before rebuilding.
        /// </summary>
        private void HandleOnEquipListRefresh()
        {
            curShopItem = null;
            CloseTipUI();
            RefreshShopList();
        }

        /// <summary>
        /// The CD info changed, so both countdown loops are restarted with the new times.
        /// </summary>
        private void HandleOnCDTimeRefresh()
        {
            InitState();
        }

        /// <summary>
        /// Producing info arrived: the tip closes, the dialog becomes visible, and both the grid
        /// and the crafter panel are rebuilt.
        /// </summary>
        private void HandleOnEquipInfoRefresh()
        {
            CloseTipUI();
            this.dialogRoot.SetActive(true);
            RefreshShopList();
            SetEquipCrafterState();

        }

        /// <summary>
        /// The craft countdown ended, so producing info is requested again, which may open the
        /// collect window.
        /// </summary>
        private void HandleOnEquipCraftTimeEnd()
        {
            _forge.SC_GetShopRroducingInfo();
        }

        /// <summary>
        /// Hides the collect window after the forge reports that the item was claimed.
        /// </summary>
        private void HandleOnGetEquipment()
        {
            this.craftDoneRoot.gameObject.SetActive(false);
        }

        /// <summary>
        /// Closing the tip from its own button also drops the selection and clears every highlight.
        /// </summary>
        private void HandleOnTipCloseEvent()
        {
            curShopItem = null;
            for (int i = 0, max = shopItems.Count; i < max; i++)
            {
                shopItems[i].SetSelectedState(false);
            }

            CloseTipUI();
        }

        /// <summary>
        /// Hides the tip, shows the effect again, and closes the compare panel if it is open.
        /// </summary>
        private void CloseTipUI()
        {
            tipsUI.gameObject.SetActive(false);
            tipHiddenFx.SetFxHidden(false);
            
            // Goes through the toggle so that compareShowFlag stays in step with the panel.
            if(compareShowFlag)
            {
                OnCompareEquip();
            }
        }

        /// <summary>
        /// Toggles the compare panel; opening it requires curShopItem with a non-null equipment.
        /// </summary>
        public void OnCompareEquip()
        {
            if(!compareShowFlag)
            {
                // Looks up the player's equipped item for the same part as the selected equipment.
                PlayerEquip equip = curShopItem.playerEquip;
                PlayerEquip equiped = PlayerManager.mainPlayer.profession.GetEquipByPart(equip.part);
                compareUI.SetEquipInfo(equiped, false);
                compareUI.transform.SetParent(compareRoot, false);
                compareUI.gameObject.SetActive(true);
                compareShowFlag = true;
            }
            else
            {
                compareUI.gameObject.SetActive(false);
                compareShowFlag = false;
            }
        }
        /// <summary>
        /// Used in place of comparing when there is nothing to compare against.
        /// </summary>
        public void OnDisabledCompareEquip()
        {
            Messages.Show(StringProvider.LoadString("ui", "装备商人界面", "@无可对比装备"));
        }

        /// <summary>
        /// Shows the tip for the item being crafted, using the current craft's total time.
        /// </summary>
        private void CraftingEquipClickHandler(PlayerEquip equip)
        {
            if (equip == null)
            {
                tipsUI.OnHideClick();
                return;
            }

            tipHiddenFx.SetFxHidden(true);

            tipsUI.transform.SetParent(tipRoot, false);

            tipsUI.SetEquipInfo(equip, false);
			// Reads _forge.curCraftingItem, so it depends on a craft being in progress whenever
			// equip is non-null.
			tipsUI.GetComponent<EquipTipCraft>().SetEquipTipCrafting(_forge.curCraftingItem.time);
        }

        #region 动画播放

        /// <summary>
        /// 装备商人说话
        /// </summary>
        private void PlayNPCDialog()
        {
            // Replays the dialog root's tween from the start; updateDialogStr also calls this each
            // time the line switches.
            dialogRoot.GetComponent<UIPlayTween>().Play(true);
        }

        #endregion

        /// <summary>
        /// 重制刷新CD信息
        /// </summary>
        private void SetRichUIResetRefreshCDInfo(System.Object ob, System.EventArgs ar)
        {
            // The three window setup methods share this pattern: they take the loaded proxy, find
            // its RichUI, fill it in and attach a confirm handler.
            UIProxy proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }
            RichUI rich = proxy.gameObject.GetComponentInChildren<RichUI>();

            if (rich != null)
            {
                // Shows the refresh shortfall collected in OnClickActionBtn.
                rich.SetLackSourceInfo(_lackedResource);
                rich._content = StringProvider.LoadString("ui", "秒钻界面", "@秒装备商人刷新资源");
                // Each setup adds the handler again, on every call.
                rich.ConfirmHandle += RefreshHandle;
            }
        }

        /// <summary>
        /// 重制购买锻造道具信息
        /// </summary>
        private void SetRichUIGemBuyResourceInfo(System.Object ob, System.EventArgs ar)
        {
            UIProxy proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }
            RichUI rich = proxy.gameObject.GetComponentInChildren<RichUI>();

            if (rich != null)
            {
                // Shows the shortfall list built in OnClickCraft.
                rich.SetLackSourceInfo(_lackedResource);
                rich._content = StringProvider.LoadString("ui", "秒钻界面", "@秒装备锻造所需资源");
                rich.ConfirmHandle += BuyResourceHandle;
            }
        }

        /// <summary>
        /// 设置钻石立即完成信息
        /// </summary>
        private void SetRichUIGemSaveTimeInfo(System.Object ob, System.EventArgs ar)
        {
            UIProxy proxy = ob as UIProxy;
            if (proxy == null)
            {
                return;
            }
            RichUI rich = proxy.gameObject.GetComponentInChildren<RichUI>();

            if (rich != null)
            {
                // needGem holds the remaining craft seconds, and that value is what
                // SetLackTimeInfo receives.
                int needGem = _forge.craftEquipLeftTime;
                rich.SetLackTimeInfo(needGem);
                rich._title = StringProvider.LoadString("ui", "秒钻界面", "@秒装备锻造时间标题");
                rich._content = StringProvider.LoadString("ui", "秒钻界面", "@秒装备锻造时间");
                rich.ConfirmHandle += RichUIResetCraftHandle;
            }
        }

        /// <summary>
        /// Sends the craft request for the current selection after the purchase is confirmed;
        /// curShopItem must still be set.
        /// </summary>
        private void BuyResourceHandle(object obj, EventArgs args)
        {
            long forgeID = curShopItem.playerEquip.guid;
            _forge.SC_ProduceEquipment(forgeID);
            _forge.SC_GetEquipShopList();

        }

        /// <summary>
        /// Sends the same paid refresh as the direct path, using the first cost entry of the
        /// refresh data for the player's level.
        /// </summary>
        private void RefreshHandle(object obj, EventArgs args)
        {
            EquipShopRefreshData refreshData = GameData.LoadEquipShopRefreshData(PlayerManager.mainPlayer.level);          
            var dic = refreshData.refreshCostDic;
            var array = new List<int>(dic.Keys);

            // The refresh data is loaded again at confirm time, so a level change in between
            // changes the price used.
            int key = array[0];
            int value = dic[key];
            ClientKeyValue ckv = new ClientKeyValue();
            ckv.key = key;
            ckv.value = value;

            _forge.SC_RefreshShop(ckv);
        }

        /// <summary>
        /// 商店跳转
        /// </summary>
        public void ChangeShop()
        {
            // Leaving shop 0 plays tween group 5 and leaving shop 1 plays group 7; the ID is
            // flipped before the disappear tween starts.
            int curGroup = this.curShopID == 0 ? 5 : 7;
            // The flip maps 0 to 1 and 1 to 0, so only those two IDs are used.
            this.curShopID = 1 - this.curShopID;

            StartDisappearAnime(curGroup);
            // 角色和对话初始隐藏.作用于首次关闭时.
            this.dialogRoot.SetActive(false);
        }
        /// <summary>
        /// 开始消失动画
        /// </summary>
        public void StartDisappearAnime(int group)
        {
            UIUtils.PlayTween(shopRoot, group);
        }
        /// <summary>
        /// 消失动画完成回调
        /// </summary>
        public void DisppearDoneEvent()
        {
            // Callback after the disappear tween; curShopID already holds the new shop, so
            // entering shop 1 uses group 6 and entering shop 0 uses group 8.
            int curGroup = this.curShopID == 1 ? 6 : 8;
            this.StartAppearAnime(curGroup);
        }

        /// <summary>
        /// Runs Init before the appear tween, so the new shop's look and data requests are in place
        /// as it slides in.
        /// </summary>
        public void StartAppearAnime(int group)
        {
            this.Init();
            UIUtils.PlayTween(shopRoot, group);
        }

        /// <summary>
        /// 设置商店UI表现
        /// </summary>
        private void SetShopState()
        {

            // Every visual choice below is driven by this flag; only curShopID 1 counts as the
            // second shop.
            bool shopFlag = this.curShopID == 1;

            // 设置是否显示克里斯提的角色.
            this.extraShopAddItemRoot.SetActive(shopFlag);

            // 设置箭头和对白框图片.
            // 铁匠的都是橙色, 克里斯故是紫色.
            string dialogBgName = shopFlag ? "聊天底板_02" : "聊天底板_01";
            string arrowName = shopFlag ? "聊天箭头_02" : "聊天箭头_01";
            this.dialogArrow.sprite = AtlasFinder.LoadSprite(arrowName);
            this.dialogPanel.sprite = AtlasFinder.LoadSprite(dialogBgName);

            // 设置箭头朝向.
            this.dialogArrow.rectTransform.localEulerAngles = shopFlag ? new Vector3(0, 0, 270) : new Vector3(0, 0, 90);

            // 设置左右箭头按钮的状态.
            this.leftBtnImage.color = shopFlag ? new Color32(255, 255, 255, 255) : new Color32(140, 0, 00, 220);
            // The button pointing toward the current shop is dimmed red and the other stays white;
            // for shop 0 the left button is dimmed.
            this.rightBtnImage.color = shopFlag ? new Color32(140, 0, 0, 220) : new Color32(255, 255, 255, 255);
            this.leftBtnArrow.color = shopFlag ? new Color32(255, 255, 255, 255) : new Color32(80, 0, 0, 140);
            this.rightBtnArrow.color = shopFlag ? new Color32(80, 0, 0, 140) : new Color32(255, 255, 255, 255);

            string titleDesKey = shopFlag ? "@装备商人抬头1" : "@装备商人抬头0";

            this.shopTitleText.text = StringProvider.LoadString("ui", "装备商人界面", titleDesKey);

            // The navigation buttons appear only when the forge reports more than one shop.
            this.leftBtnObj.gameObject.SetActive(_forge.equipShopCount > 1);

            this.rightBtnObj.gameObject.SetActive(_forge.equipShopCount > 1);

            // 设置左右箭头的交互状态.
            this.leftBtnImage.gameObject.GetComponent<Button>().interactable = this.curShopID == 1;
            // Only the button leading to the other shop is clickable: left in shop 1, right in
            // shop 0.
            this.rightBtnImage.gameObject.GetComponent<Button>().interactable = this.curShopID == 0;
            // 炼器师的待机图片资源和工作中的图片资源路径各不相同.需要单独进行处理.
            string idleImageName = shopFlag ? "克里斯蒂待机" : "铁匠待机";
            this.animeIdle.sprite = AtlasFinder.LoadSprite(idleImageName);


            string workingImageName = shopFlag ? "克里斯蒂打铁动作_" : "铁匠打铁动作_";
            this.animeWorking.imageName = workingImageName;
            // The current frame index is kept so the animation keeps its phase across shops; index
            // 0 becomes 1, so with frame 4 the sprite is the new prefix plus 4.
            int nowIndex = this.animeWorking.GetNowIndex();

            if (nowIndex == 0)
            {
                nowIndex = 1;
            }
            string imageName = this.animeWorking.imageName + nowIndex;

            this.animeWorking.image.sprite = AtlasFinder.LoadSprite(imageName);
        }

        /// <summary>
        /// Confirm target of the quick-finish window; it forwards to OnClickGemSaveCraftTime, which
        /// checks the gems again.
        /// </summary>
        private void RichUIResetCraftHandle(object obj, EventArgs args)
        {
            OnClickGemSaveCraftTime();
        }

        /// <summary>
        /// Builds the finished item from _forge.curCraftingItem and shows it in the collect window;
        /// it is reached only when a craft exists and its end time has passed.
        /// </summary>
        private void OpenCraftedDoneWindow()
        {
            PlayerEquip equip = null;
            var curCraft = _forge.curCraftingItem;
            var data = GameData.LoadItemBaseData(curCraft.equipment.item_id);
            EquipData equipData = data as EquipData;
            equip = PlayerEquip.Create(curCraft.equipment, equipData);

            this.craftDoneRoot.gameObject.SetActive(true);
            this.craftedItem.SetCraftingItem(equip);

            // The shown name joins the base data with the item's prefix, and its color follows the
            // item's quality.
            string equipName = Strings.GetEquipName(equip.data, equip.prefix);
            craftedEquipName.text = equipName;
            craftedEquipName.color = UIUtils.GetColorByQuality(equip.data.quality);

            UIPlayTween tween = craftDoneRoot.GetComponent<UIPlayTween>();
            tween.Play(true);
        }
    }
}
