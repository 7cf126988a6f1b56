/*
 * Drives a two-tab leaderboard screen. One tab lists ranked players in a recycling scroll list.
 * The other lists cup-count rewards under a progress bar toward the reward at index 0. Toggle
 * callbacks set curToggle and curRankToggle, then Redraw shows one panel and rebuilds its list;
 * ranking data arrives through a session-ID callback before that list is refilled. Recycled cells
 * are rewired through the scrolls' ItemChange events, so a row click opens a shared interaction
 * popup and a reward click opens an equipment, resource or outfit tip. Claims reported by
 * RewardItem show a banner, and closing it refreshes the progress header.
 */
namespace ME.UI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using ME.Entity;
    using pelvavio;
    using pelvavio.game;
    using UnityEngine;
    using UnityEngine.UI;

    public class RankingUI : Frame
    {
        /// <summary>
        /// Page size for ranking requests; both RedrawRanking and PushNewRankItem ask for this many
        /// entries.
        /// </summary>
        const int perGetRankAmount = 50;
        public LoopVerticalScrollRect scroll;
        public LoopVerticalScrollRect rewardScroll;
        public GridLayoutGroup gridLayout;

        EquipTipsUI equipTips;
        PanoplyTipUI panoplyTips;

        public Text panoplyRequirement;
        public CupsItem cupsItem;
        public Image rankIcon;

        public Slider cupGoal;
        public Text myCupsNum;
        public Text goalTitle;
        public GameObject equipmentTip;
        public GameObject itemTips;
        public GameObject outfitTips;
        public PlayerInformationTemplate playerTemplate;
        public Text updataTime;
        public GameObject rankingObj;
        public GameObject cupRewardObj;

        public EquipCraftingItem claimedItem;
        public GameObject claimedRoot;
        public UIItemTemplate claimedResourceUI;
        public Text claimedEquipName;
        public PopInteractList popFriendList;
        /// <summary>
        /// Single popup instance created from the popFriendList prefab in Awake; it is reparented
        /// under whichever row was clicked and is hidden again on list drags and on the UI OnReady
        /// event.
        /// </summary>
        PopInteractList _popFriendList;

        public List<int> claimedRewards;

        public List<Toggle> typeToggle;  //以杯数为分界的标签
        public List<Toggle> rankTypeToggles;   //世界排行和本地排行两个标签
        /// <summary>
        /// Its numeric value doubles as the index into rankTypeToggles and as the ranking type
        /// passed to SC_GetRanking.
        /// </summary>
        RankToggleType curRankToggle;
        /// <summary>
        /// Defaults to Ranking (0), so Start draws the ranking tab first.
        /// </summary>
        ToggleType curToggle;

        enum RankToggleType
        {
            World = 0,
            Local = 1
        }

        enum ToggleType
        {
            Ranking = 0,
            CupReward = 1
        }

        PlayerInformationTemplate _playerTemplate;

        protected override void Awake()
        {
            base.Awake();
            // The null check prevents a second popup instance; it starts hidden and only becomes
            // visible in OnClickInfomation.
            if (_popFriendList == null)
            {
                _popFriendList = Instantiate(popFriendList);
                _popFriendList.transform.SetParent(transform);
                _popFriendList.gameObject.SetActive(false);
            }
        }

        protected override void Start()
        {
            base.Start();
            // Drops rankings cached before the screen opened so the first Redraw fetches fresh
            // entries.
            PlayerManager.ClearRanking();
            Redraw();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Each enable hooks the scroll events, so recycled ranking cells get rewired and a
            // drag on the list closes the popup.
            scroll.ItemChange += OnItemChange;
            scroll.BeginDragEvent += HandleOnFriendListScroll;

            rewardScroll.ItemChange += OnRewardItemChange;

            // Hides the popup whenever the UI manager raises OnReady.
            UIManager.RegisterEvt("OnReady", HandleOnUIOpen);
        }

        /// <summary>
        /// Toggle handler for the reward thresholds; the toggle argument is ignored and both the
        /// progress header and the reward list are rebuilt.
        /// </summary>
        public void SetCupsInfo(Toggle toggle)
        {
            refreshTop();
            RedrawReward();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            scroll.ItemChange -= OnItemChange;
            rewardScroll.ItemChange -= OnRewardItemChange;
            scroll.BeginDragEvent -= HandleOnFriendListScroll;

            UIManager.UnregisterEvt("OnReady", HandleOnUIOpen);
        }

        /// <summary>
        /// Creates a hidden, unit-scale copy of playerTemplate parented to this screen and stores
        /// it in _playerTemplate.
        /// </summary>
        void InstancePlayerTemplate()
        {
            _playerTemplate = Instantiate(playerTemplate) as PlayerInformationTemplate;
            _playerTemplate.gameObject.SetActive(false);
            _playerTemplate.transform.SetParent(transform);
            _playerTemplate.transform.localScale = Vector3.one;
        }

        public void SetToRanking(Toggle toggle)
        {
            // Unity toggle callbacks fire both when a toggle turns on and when it turns off;
            // returning on the off event stops one tab change from redrawing twice.
            if (!toggle.isOn)
                return;
            PlayerManager.ClearRanking();
            curToggle = ToggleType.Ranking;
            // Closes any open row popup before the ranking list is rebuilt.
            HandleOnFriendListScroll();
            Redraw();
        }

        public void SetToReward(Toggle toggle)
        {
            if (!toggle.isOn)
                return;
            curToggle = ToggleType.CupReward;
            Redraw();
        }

        public void SetRankInfo(Toggle toggle)
        {
            if (!toggle.isOn)
                return;
            // The toggle's position in rankTypeToggles becomes the ranking type, so that list must
            // be ordered like RankToggleType: World first, Local second.
            int toggle_index = rankTypeToggles.IndexOf(toggle);
            // Reselecting the current type does nothing; only a real change clears the cache,
            // resets the request start to 0 and refetches.
            if ((int)curRankToggle != toggle_index)
            {
                PlayerManager.ClearRanking();
                curRankToggle = (RankToggleType)toggle_index;
                PlayerManager.RankingRequestStartPos = 0;
                RedrawRanking();
            }
        }

        /// <summary>
        /// Shows exactly one of the two panels for curToggle. The reward panel is drawn
        /// immediately, while the ranking panel waits for a server reply.
        /// </summary>
        void Redraw()
        {
            switch (curToggle)
            {
                case ToggleType.Ranking:
                    rankingObj.gameObject.SetActive(true);
                    cupRewardObj.gameObject.SetActive(false);
                    RedrawRanking();
                    break;

                case ToggleType.CupReward:
                    rankingObj.gameObject.SetActive(false);
                    cupRewardObj.gameObject.SetActive(true);
                    refreshTop();
                    RedrawReward();
                    break;

                default:
                    break;
            }
        }

        void RedrawRanking()
        {
            // Requests the first 50 entries of the selected ranking; the returned session ID ties
            // the reply to the callback below.
            int sessionID = PlayerManager.SC_GetRanking((int)curRankToggle, 0, perGetRankAmount);

            GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(sessionID, (obj) =>
            {
                // The reply can arrive after the player has switched to the reward tab; in that
                // case the ranking list is left untouched.
                if (curToggle == ToggleType.Ranking)
                {
                    // The list length comes from the 排行榜上限 preference rather than from the reply,
                    // and ClearCells followed by RefillCells rebuilds the visible cells.
                    scroll.totalCount = GameData.GetIntPref("排行榜上限");
                    scroll.cacheExtendCount = 2;
                    scroll.ClearCells();
                    scroll.RefillCells();

                    // Each visible row fades in from alpha 0 with a 0.05 s stagger, so the fourth
                    // row (i = 3) starts after 0.15 s.
                    UguiTweenAlpha[] items = scroll.GetComponentsInChildren<UguiTweenAlpha>();
                    for (int i = 0, cnt = items.Length; i < cnt; ++i)
                    {
                        items[i].GetComponent<CanvasGroup>().alpha = 0;
                        items[i].delay = i * .05f;
                        items[i].GetComponent<UIPlayTween>().Play();
                    }
                }
            }, true);
        }

        void RedrawReward()
        {
            // The reward list has one cell per RankReward entry and needs no server round trip.
            rewardScroll.totalCount = RankReward.GetTotalRewardCount();
            rewardScroll.cacheExtendCount = 2;
            rewardScroll.ClearCells();
            rewardScroll.RefillCells();
        }

        /// <summary>
        /// Coroutine that rewrites the last-update label once a second, adding one to t on each
        /// tick; it loops until stopped or until its GameObject is deactivated.
        /// </summary>
        IEnumerator TimeFly(int t)
        {
            while (true)
            {
                updataTime.text = string.Format(Localization.StringProvider.LoadString("ui", "排行界面", "@最后更新"), GameTime.TimeToString(t));
                t++;
                yield return new WaitForSeconds(1);
            }
        }

        void OnItemChange(System.Object ob, EventArgs ev)
        {
            // The sender is the list of cells the scroll just recycled. Removing the handler
            // before adding it keeps a reused cell from calling OnClickInfomation more than once
            // per click.
            List<Transform> tList = ob as List<Transform>;
            for (int i = 0, cout = tList.Count; i < cout; i++)
            {
                RankingItem tRI = tList[i].GetComponent<RankingItem>();
                if (tRI != null)
                {
                    tRI.clickPlayer -= OnClickInfomation;
                    tRI.clickPlayer += OnClickInfomation;
                }
            }
        }

        void OnRewardItemChange(System.Object ob, EventArgs ev)
        {
            // Uses the same remove-then-add pattern, so each recycled reward cell holds one
            // subscription to each of its two events.
            List<Transform> tList = ob as List<Transform>;
            for (int i = 0, cout = tList.Count; i < cout; i++)
            {
                RewardItem tRI = tList[i].GetComponent<RewardItem>();
                if (tRI != null)
                {
                    tRI.rewardClick -= OnClickReward;
                    tRI.rewardClick += OnClickReward;
                    tRI.rewardClaim -= OnRewardClaim;
                    tRI.rewardClaim += OnRewardClaim;
                }
            }
        }

        void HandleOnUIOpen()
        {
            _popFriendList.gameObject.SetActive(false);
        }

        /// <summary>
        /// Anchors the shared popup to the clicked row and gives it a vertical pivot equal to the
        /// row's position within the visible window, so rows lower in the view get a larger pivot.
        /// </summary>
        void OnClickInfomation(System.Object ob, EventArgs ar)
        {
            RankingItem item = ob as RankingItem;
            var grid_layoutGroup = gridLayout.gameObject;

            float conentPos_y = grid_layoutGroup.GetComponent<RectTransform>().anchoredPosition.y;
            int m_constraintCount = grid_layoutGroup.transform.childCount;
            Transform parent = grid_layoutGroup.transform.GetChild(0);
            float parentY = parent.GetComponent<RectTransform>().anchoredPosition.y;

            float itemY = item.GetComponent<RectTransform>().anchoredPosition.y;
            // Equals itemY minus parentY, which is negative for a row below the first grid child;
            // the next lines add the content offset and negate it to get the distance below the
            // top of the view.
            var wholedis = -(parentY - itemY);
            float GridLayout_sizeY = grid_layoutGroup.GetComponent<GridLayoutGroup>().spacing.y;
            float cell_sizeY = grid_layoutGroup.GetComponent<GridLayoutGroup>().cellSize.y;
            // The step per line is the cell height plus the vertical spacing. With a 100-unit
            // cell, 20-unit spacing, a row 450 units below the first one, and the content at 0,
            // the result is ceil(450/120) = 4.
            int line_count = Mathf.CeilToInt(-(wholedis + (int)conentPos_y) / (GridLayout_sizeY + cell_sizeY));
            List<Action> delegateList = UIUtils.CreateActionList(RoleInfoUI.SourceType.Inspect, item.curItemID);
            List<PopInteractList.ButtonType> buttonList = UIUtils.CreateButtonList(RoleInfoUI.SourceType.Inspect, item.curItemID);
            int per_line_item = Mathf.CeilToInt(scroll.GetComponent<RectTransform>().sizeDelta.y / grid_layoutGroup.GetComponent<GridLayoutGroup>().cellSize.y) + 1;
            float pivot_y = ((float)line_count / (float)per_line_item);

            // Passing false keeps the popup's local layout values when it moves under the row's
            // player template parent.
            _popFriendList.transform.SetParent(item.playerTemplateParent.transform, false);
            _popFriendList.Init(item.curItemID, buttonList, delegateList, pivot_y);
            _popFriendList.gameObject.SetActive(true);
        }

        /// <summary>
        /// Opens the tip that matches the reward type. openReward is iterated and only the last key
        /// survives in tempID (0 when empty); that key selects the equipment or outfit record.
        /// </summary>
        public void OnClickReward(System.Object ob, int id, RankReward.DataType datatype)
        {
            var rewardData = GameData.LoadRankRewardData(id);
            if (rewardData == null)
                return;
            int tempID = 0;
            foreach (var p in rewardData.openReward)
            {
                tempID = p.Key;
            }
            if (datatype == RankReward.DataType.equip)
            {
                equipmentTip.SetActive(true);
                // The item ID is the reward ID, not tempID, and the item carries unique_id 0 and
                // count 1.
                var itemInfo = new ClientItemInfo();
                itemInfo.item_id = id;
                itemInfo.unique_id = 0;
                itemInfo.count = 1;
                // Random-part attributes are added before fixed ones, and each copies its property
                // rule's type, x1, x2 and id.
                var attrList = new List<ClientEquipInfo>();
                var equipGenData = GameData.LoadEquipGenData(tempID);
                int ruleLen = equipGenData.ruleIdIndex.Length;
                //先添加随机属性
                for (int i = 0; i < ruleLen; ++i)
                {
                    ME.Entity.PropertyRuleProto rule = GameData.FindPropertyRuleProto(equipGenData.ruleIdIndex[i]);

                    var attr = new ClientEquipInfo();
                    attr.part = ClientEquipAttrPart.enmClientEquipAttrPart_Random;
                    var attrInfo = new ClientAttrInfo();
                    attrInfo.attrtype = (int)rule.type;
                    attrInfo.value = rule.x1;
                    attrInfo.value2 = rule.x2;
                    attrInfo.attrid = rule.id;
                    attr.attr = attrInfo;
                    attrList.Add(attr);
                }
                //添加固定属性
                ruleLen = equipGenData.fixedRuleIdIndex.Length;
                for (int i = 0; i < ruleLen; ++i)
                {
                    ME.Entity.PropertyRuleProto rule = GameData.FindPropertyRuleProto(equipGenData.fixedRuleIdIndex[i]);

                    var attr = new ClientEquipInfo();
                    attr.part = ClientEquipAttrPart.enmClientEquipAttrPart_Nomarl;
                    var attrInfo = new ClientAttrInfo();
                    attrInfo.attrtype = (int)rule.type;
                    attrInfo.value = rule.x1;
                    attrInfo.value2 = rule.x2;
                    attrInfo.attrid = rule.id;
                    attr.attr = attrInfo;
                    attrList.Add(attr);
                }
                itemInfo.equipattr = attrList;
                //创建装备实例
                EquipData equipRecord = GameData.LoadEquipData(tempID);
                if (equipRecord == null)
                    return;

                ME.Entity.PlayerEquip equipItem = ME.Entity.PlayerEquip.Create(itemInfo, equipRecord);
                equipTips = equipmentTip.gameObject.GetComponentInChildren<EquipTipsUI>();
                equipTips.cupRequirement.text = rewardData.rankRequirement.ToString();
                equipTips.SetEquipInfo(equipItem, false);
                int requit_count = ME.Entity.PlayerManager.mainPlayer.GetInteger("杯数");
                // Red marks a requirement that the player's 杯数 value has not reached; an equal
                // count shows white.
                if (requit_count < rewardData.rankRequirement)
                {
                    equipTips.cupRequirement.color = UnityEngine.Color.red;
                }
                else
                {
                    equipTips.cupRequirement.color = UnityEngine.Color.white;
                }
            }
            else
            {
                if (datatype == RankReward.DataType.resource)
                {
                    // Static handoff: ResourceTips reads rewardId in its OnEnable, so the ID must
                    // be set before itemTips is activated.
                    ResourceTips.rewardId = id;
                    itemTips.SetActive(true);
                }
                else
                {
                    // Any datatype other than equip or resource is handled as an outfit.
                    panoplyTips = outfitTips.gameObject.GetComponentInChildren<PanoplyTipUI>();
                    panoplyTips.SetPanoplyInfo(GameData.LoadPanoplyData(tempID));
                    panoplyTips.sellprice.text = rewardData.rankRequirement.ToString();
                    panoplyRequirement.text = Localization.StringProvider.LoadString("ui", "排行界面", "@Claim Requires:");
                    panoplyTips.sourceObj.SetActive(true);
                    panoplyTips.sourceLabel.text = Localization.StringProvider.LoadString("ui", "时装Tip", "@Source:");
                    panoplyRequirement.gameObject.SetActive(true);
                    outfitTips.SetActive(true);
                    int requit_count = ME.Entity.PlayerManager.mainPlayer.GetInteger("杯数");
                    if (requit_count < rewardData.rankRequirement)
                    {
                        panoplyTips.sellprice.color = UnityEngine.Color.red;
                    }
                    else
                    {
                        panoplyTips.sellprice.color = UnityEngine.Color.white;
                    }
                }
            }
        }

        public void OnCloseTips()
        {
            itemTips.SetActive(false);
            equipmentTip.SetActive(false);
            outfitTips.SetActive(false);
        }

        /// <summary>
        /// Shows the claimed-reward banner after RewardItem has already passed the claim to
        /// RankReward.OnRewardClaim. Like OnClickReward it keeps only the last openReward entry,
        /// and here it also keeps that entry's value as the count.
        /// </summary>
        void OnRewardClaim(int id, RankReward.DataType datatype)
        {
            ME.Entity.PlayerEquip equipItem = null;
            var rewardData = GameData.LoadRankRewardData(id);
            if (rewardData == null)
                return;
            int tempID = 0;
            int rewardCount = 0;
            foreach (var p in rewardData.openReward)
            {
                tempID = p.Key;
                rewardCount = p.Value;
            }
            if (datatype == RankReward.DataType.equip)
            {
                EquipData equipRecord = GameData.LoadEquipData(tempID);
                // Builds the equipment from its record alone, without the attribute list that the
                // tip builds.
                equipItem = ME.Entity.PlayerEquip.Create(equipRecord);
                claimedRoot.gameObject.SetActive(true);
                claimedItem.SetCraftingItem(equipItem);
                string word = Strings.GetEquipName(equipItem.data, equipItem.prefix);
                claimedEquipName.text = word;
                claimedEquipName.color = UIUtils.GetColorByQuality(equipItem.data.quality);
                claimedItem.gameObject.SetActive(true);
                claimedResourceUI.gameObject.SetActive(false);
            }
            else
            {
                if (datatype == RankReward.DataType.resource)
                {
                    claimedRoot.gameObject.SetActive(true);
                    string word = UIUtils.GetResourceName(tempID);
                    // Keeps the text after the first underscore and prefixes it with @ to form a
                    // localization key, so a name "res_gold" becomes "@gold"; with no underscore,
                    // IndexOf returns -1 and the whole name is kept.
                    word = "@" + word.Substring(word.IndexOf("_") + 1);
                    // Looks the key up in the ui table first, then falls back to the 充值界面 section
                    // when the result is an empty string.
                    string LocalizeName = Localization.StringProvider.LoadString("ui", word);
                    if (LocalizeName == string.Empty)
                    {
                        LocalizeName = Localization.StringProvider.LoadString("ui", "充值界面", word);
                    }
                    claimedEquipName.text = LocalizeName;
                    claimedEquipName.color = UIUtils.GetColorByQuality(ME.Entity.EQuality.Legendary);
                    claimedResourceUI.count.text = rewardCount.ToString();
                    claimedResourceUI.count.gameObject.SetActive(true);
                    claimedResourceUI.qualityImage.sprite = AtlasFinder.LoadSprite("装备品质_橙");
                    claimedResourceUI.iconImage.sprite = UIUtils.GetResourceSprite(tempID);
                    claimedItem.gameObject.SetActive(false);
                    claimedResourceUI.gameObject.SetActive(true);
                }
                else
                {
                    //添加时装
                    PanoplyData record = GameData.LoadPanoplyData(tempID);
                    claimedRoot.gameObject.SetActive(true);
                    claimedEquipName.text = Strings.GetPanoplyName(record.name);
                    claimedEquipName.color = new Color32(255, 105, 15, 255);

                    // The outfit branch hides the count text. The resource branch shows it again.
                    claimedResourceUI.count.gameObject.SetActive(false);
                    claimedResourceUI.qualityImage.sprite = AtlasFinder.LoadSprite("时装边框");
                    claimedResourceUI.iconImage.sprite = AtlasFinder.LoadSprite(record.icon);
                    claimedItem.gameObject.SetActive(false);
                    claimedResourceUI.gameObject.SetActive(true);
                }
            }
            // The banner tween plays for all three reward types; OnCloseAni hides the banner
            // again.
            UIPlayTween goTween = claimedRoot.GetComponent<UIPlayTween>();
            goTween.Play();
        }

        /// <summary>
        /// Re-reads the goal and the cup count before hiding the banner, so the header reflects any
        /// state the claim changed.
        /// </summary>
        public void OnCloseAni()
        {
            refreshTop();
            claimedRoot.gameObject.SetActive(false);
        }

        void refreshTop()
        {
            // Uses the reward at index 0 as the goal; the header is left as it is when that reward
            // is missing.
            var goal = RankReward.GetReward(0);
            if (goal == null)
                return;
            int currect_count = ME.Entity.PlayerManager.mainPlayer.GetInteger("杯数");
            int goalnumber = goal.rankRequirement;
            // When the claimed count equals the total, the bar is full and only the raw count is
            // shown.
            if (RankReward.GetTotalRewardCount() == RankReward.claimedRewards.Count)
            {
                goalTitle.text = Localization.StringProvider.LoadString("ui", "排行界面", "@无敌");
                cupGoal.value = 1;
                myCupsNum.text = currect_count.ToString();
            }
            else
            {
                goalTitle.text = Localization.StringProvider.LoadString("ui", "排行界面", goal.name);
                // Progress is capped at 1: 300 of 500 gives 0.6, while 800 of 500 gives 1.
                cupGoal.value = Math.Min(1, (float)currect_count / (float)goalnumber);
                myCupsNum.text = currect_count.ToString() + "/" + goalnumber.ToString();
            }
            // Integer division picks the cup icon: a count of 1300 gives index 2, and any count of
            // 2400 or more gives the cap of 4.
            rankIcon.sprite = UIUtils.GetCupsSprite(Mathf.Min(currect_count / 600, 4));
        }

        public override void Close()
        {
            base.Close();
            // Destroys the enclosing UIProxy's object when there is one, so the proxy goes with
            // the screen; otherwise this object is destroyed directly.
            var proxy = gameObject.GetComponentInParent<UIProxy>();
            if (proxy != null)
                DestroyImmediate(proxy.gameObject);
            else
                DestroyImmediate(gameObject);
        }

        public void PushNewRankItem()
        {
            // Requests the next 50 entries starting at PlayerManager.RnakingCount; no reply
            // callback is registered here.
            PlayerManager.SC_GetRanking((int)curRankToggle, (int)PlayerManager.RnakingCount, perGetRankAmount);
        }

        void HandleOnFriendListScroll()
        {
            _popFriendList.gameObject.SetActive(false);
        }
    }
}
