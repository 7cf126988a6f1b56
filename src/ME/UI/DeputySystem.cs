/*
 * Draws and drives a screen that upgrades the science items of the player's stars.
 * DeputyStarScienceUI finds the star for the current scene and picks the tab that matches that
 * star's attrType. Each tab change rebuilds one DeputyStarScienceItem per entry of the star's
 * techList, adding one item every 0.1 s, and each item may carry a DeputyStarScienceItemRedPoint.
 * An item shows a max, lock or normal state, judged from its level data and the player level; the
 * normal state shows either the resource-301 cost or a countdown for a running cooling upgrade.
 * Items and the screen redraw on the "UpgradeBegin" and "UpgradeEnd" events, and Close saves
 * red-point levels before the frame is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using ME.Scene;
using ME.Entity;
using ME.Localization;
using static ME.Utils.RefProperties;

namespace ME.UI
{
    /// <summary>
    /// One row of the list for one science id of one star. SetScienceInfo must run before anything
    /// else, because Init and OnDestroy both read _star. Init rebuilds the whole row each time: on
    /// setup, when an upgrade begins and when an upgrade ends.
    /// </summary>
    public class DeputyStarScienceItem : MonoBehaviour
    {
        public UnityEngine.UI.Text titleText;
        public UnityEngine.UI.Image scienceImage;
        public UnityEngine.UI.Text scienceText;
        public UnityEngine.UI.Text nowLockLevelDesText;
        public UnityEngine.UI.Text nowMaxLevelDesText;
        public UnityEngine.UI.Text nowNormalLevelDesText;
        public UnityEngine.UI.Text nextLevelDesText;
        public UnityEngine.UI.Text nextLoclkDesText;
        public UnityEngine.UI.Text timeText;
        public UnityEngine.UI.Text costText;
        public UnityEngine.UI.Text lockedText;
        public UnityEngine.UI.Outline costOutline;
        public UnityEngine.UI.Text gemText;
        public UnityEngine.UI.Outline gemOutline;
        public GameObject maxGo;
        public GameObject normalGo;
        public GameObject upgradeTimeGo;
        public GameObject lockGo;
        public GameObject upgradeGo;
        public GameObject clearGo;
        public GameObject upgradingEffectGo;
        public GameObject levelupEffectGo;

        private PlayerStar _star;
        private int _id;

        /// <summary>
        /// Set only in the no-cooling branch of SetNormalState. OnUpgradeButton reads it to decide
        /// between upgrading at once and opening the popup.
        /// </summary>
        bool _canUpgrade;
        /// <summary>
        /// True when the resource-301 cap is below the upgrade cost. OnUpgradeButton checks this
        /// before anything else.
        /// </summary>
        bool needResourceOverflow;
        /// <summary>
        /// Written once per second by BeginUpgrading, so it stays false until a countdown has run
        /// at least once.
        /// </summary>
        bool _canClear;
        /// <summary>
        /// _fullCooling, _coolingTime and _coolingScienceId are filled by CheckBossUpgradeCooling
        /// from the player's cooling objects on each press of the upgrade button.
        /// </summary>
        bool _fullCooling;
        int _coolingTime;
        int _coolingScienceId;

        /// <summary>
        /// The shortfall list handed to RichUI. Init replaces it with a new empty list, and
        /// SetNormalState fills it only when resource 301 is short.
        /// </summary>
        List<pelvavio.ClientKeyValue> _source;

        /// <summary>
        /// Stores the star and the id, then subscribes to the star's upgrade events so the row
        /// redraws. OnDestroy removes the same two handlers, so it depends on this call having set
        /// _star.
        /// </summary>
        public void SetScienceInfo(PlayerStar star, int id)
        {
            _star = star;
            _id = id;
            _star.Register1("UpgradeBegin", UpdateUI);
            _star.Register1("UpgradeEnd", OnEndUpgrade);
            Init();
        }

        void OnDestroy()
        {
            _star.Unregister1("UpgradeBegin", UpdateUI);
            _star.Unregister1("UpgradeEnd", OnEndUpgrade);
        }

        private void UpdateUI(object ob)
        {
            Init();
        }

        /// <summary>
        /// Redraws first so the new level is shown. The effect is replayed only when the finished
        /// upgrade is for this row's id.
        /// </summary>
        private void OnEndUpgrade(object ob)
        {
            Init();

            PlayerStarScienceCoolingUpgrade tu = ob as PlayerStarScienceCoolingUpgrade;
            if (tu != null && tu.scienceId == _id)
            {
                // Turning the effect object off before turning it on makes it start again even if
                // it is still active from an earlier level-up. Setting an active object active
                // again does nothing.
                levelupEffectGo.gameObject.SetActive(false);
                levelupEffectGo.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Picks one of three states. If level &gt;= MaxScienceLevel, the row shows max. Otherwise
        /// the next level's needLevel is compared with the player level. For example, with level 3,
        /// max 10 and a next-level needLevel of 20, a player at level 15 gets the lock state and a
        /// player at level 20 gets the normal state.
        /// </summary>
        private void Init()
        {
            _source = new List<pelvavio.ClientKeyValue>();

            StarScienceData message = GameData.LoadStarScienceData(_id);
            // On missing data the row keeps whatever it showed before.
            if (message == null)
            {
                return;
            }

            scienceImage.sprite = UIUtils.GetStarScienceSprite(_id);
            scienceImage.SetNativeSize();
            int level = _star.GetScienceLevel(_id);
            int playerLevel = PlayerManager.mainPlayer.level;
            // Level rows are indexed from zero, so index level-1 is the current level and index
            // level is the next one.
            StarScienceLevelData curdata = message.GetStarScienceLevelData(level - 1);

            int MaxScienceLevel = message.MaxScienceLevel;
            if (level >= MaxScienceLevel)
            {
                SetMaxState(curdata);
            }
            else
            {
                StarScienceLevelData nextdata = message.GetStarScienceLevelData(level);
                int neetLevel = nextdata.needLevel;
                if (playerLevel >= neetLevel)
                {
                    SetNormalState(curdata, nextdata);
                }
                else
                {
                    SetLockState(curdata, nextdata);
                }
            }
        }
        /// <summary>
        /// Shows the upgrade-time area together with the lock overlay, but not the normal upgrade
        /// controls. Texts show the current value and the next value, with the gain in green.
        /// </summary>
        private void SetLockState(StarScienceLevelData data, StarScienceLevelData nextdata)
        {
            maxGo.SetActive(false);
            normalGo.SetActive(false);
            upgradeTimeGo.SetActive(true);
            lockGo.SetActive(true);
            upgradingEffectGo.SetActive(false);

            scienceText.text = string.Format(StringProvider.LoadString("ui", "副星科技界面", "@科技名称"), data.level, StringProvider.LoadString("star", "科技名字", _id.ToString()));
            titleText.text = StringProvider.LoadString("star", "科技名字", _id.ToString()) + "\n\r" + UIUtils.FormatLevel(data.level);

            nowLockLevelDesText.text = "<color=#DBD2BB>" + StringProvider.LoadString("star", "科技描述", _id.ToString()) + ":</color>";
            nextLoclkDesText.text = "<color=#DBD2BB>" + StringProvider.LoadString("ui", "副星科技界面", "@下一级") + ":</color>";

            // Each listed science id reads exactly one field of the level data, and several ids
            // can share a field. For example, goldProduce 100 now and 130 next renders as "100"
            // and "100+30", with "+30" coloured. An id not listed leaves only the label text.
            switch (_id)
            {
                case 80010001:
                    nowLockLevelDesText.text += data.goldProduce.ToString();
                    nextLoclkDesText.text += data.goldProduce + "<color=#84E903>+" + (nextdata.goldProduce - data.goldProduce) + "</color>";
                    break;
                case 80010004:
                    nowLockLevelDesText.text += data.goldStore.ToString();
                    nextLoclkDesText.text += data.goldStore + "<color=#84E903>+" + (nextdata.goldStore - data.goldStore) + "</color>";
                    break;
                case 80010003:
                    nowLockLevelDesText.text += data.equipmentMaterialProduce.ToString();
                    nextLoclkDesText.text += data.equipmentMaterialProduce + "<color=#84E903>+" + (nextdata.equipmentMaterialProduce - data.equipmentMaterialProduce) + "</color>";
                    break;
                case 80010006:
                    nowLockLevelDesText.text += data.equipmentMaterialStore.ToString();
                    nextLoclkDesText.text += data.equipmentMaterialStore + "<color=#84E903>+" + (nextdata.equipmentMaterialStore - data.equipmentMaterialStore) + "</color>";
                    break;
                case 80010002:
                    nowLockLevelDesText.text += data.bossMaterialProduce.ToString();
                    nextLoclkDesText.text += data.bossMaterialProduce + "<color=#84E903>+" + (nextdata.bossMaterialProduce - data.bossMaterialProduce) + "</color>";
                    break;
                case 80010005:
                    nowLockLevelDesText.text += data.bossMaterialStore.ToString();
                    nextLoclkDesText.text += data.bossMaterialStore + "<color=#84E903>+" + (nextdata.bossMaterialStore - data.bossMaterialStore) + "</color>";
                    break;
                case 80010007:
                case 80010008:
                case 80010009:
                    nowLockLevelDesText.text += data.soldierLevel.ToString();
                    nextLoclkDesText.text += data.soldierLevel + "<color=#84E903>+" + (nextdata.soldierLevel - data.soldierLevel) + "</color>";
                    break;
                case 80010010:
                case 80010011:
                case 80010012:
                    nowLockLevelDesText.text += data.bossSlot.ToString();
                    nextLoclkDesText.text += data.bossSlot + "<color=#84E903>+" + (nextdata.bossSlot - data.bossSlot) + "</color>";
                    break;
            }

            // The unlock hint is formatted with the needLevel of the next level, which is the
            // level the player must reach.
            lockedText.text = string.Format(StringProvider.LoadString("ui", "副星科技界面", "@解锁等级"), nextdata.needLevel);
        }

        /// <summary>
        /// At max level there is no next row, so only the current value is shown and the
        /// upgrade-time area is hidden.
        /// </summary>
        private void SetMaxState(StarScienceLevelData data)
        {
            maxGo.SetActive(true);
            normalGo.SetActive(false);
            upgradeTimeGo.SetActive(false);
            lockGo.SetActive(false);
            upgradingEffectGo.SetActive(false);

            titleText.text = StringProvider.LoadString("star", "科技名字", _id.ToString()) + "\n\r" + UIUtils.FormatLevel(data.level);
            scienceText.text = string.Format(StringProvider.LoadString("ui", "副星科技界面", "@科技名称"), data.level, StringProvider.LoadString("star", "科技名字", _id.ToString()));

            nowMaxLevelDesText.text = "<color=#DBD2BB>" + StringProvider.LoadString("star", "科技描述", _id.ToString()) + ":</color>";
            switch (_id)
            {
                case 80010001:
                    nowMaxLevelDesText.text += data.goldProduce.ToString();
                    break;
                case 80010004:
                    nowMaxLevelDesText.text += data.goldStore.ToString();
                    break;
                case 80010003:
                    nowMaxLevelDesText.text += data.equipmentMaterialProduce.ToString();
                    break;
                case 80010006:
                    nowMaxLevelDesText.text += data.equipmentMaterialStore.ToString();
                    break;
                case 80010002:
                    nowMaxLevelDesText.text += data.bossMaterialProduce.ToString();
                    break;
                case 80010005:
                    nowMaxLevelDesText.text += data.bossMaterialStore.ToString();
                    break;
                case 80010007:
                case 80010008:
                case 80010009:
                    nowMaxLevelDesText.text += data.soldierLevel.ToString();
                    break;
                case 80010010:
                case 80010011:
                case 80010012:
                    nowMaxLevelDesText.text += data.bossSlot.ToString();
                    break;
            }
        }

        /// <summary>
        /// The normal state applies when the player level meets the next level's needLevel. The row
        /// shows a cost and an upgrade button, or a countdown with a clear button if this science
        /// is already cooling.
        /// </summary>
        private void SetNormalState(StarScienceLevelData data, StarScienceLevelData nextdata)
        {
            maxGo.SetActive(false);
            normalGo.SetActive(true);
            upgradeTimeGo.SetActive(true);
            lockGo.SetActive(false);

            titleText.text = StringProvider.LoadString("star", "科技名字", _id.ToString()) + "\n\r" + UIUtils.FormatLevel(data.level);
            scienceText.text = string.Format(StringProvider.LoadString("ui", "副星科技界面", "@科技名称"), data.level, StringProvider.LoadString("star", "科技名字", _id.ToString()));
            nowNormalLevelDesText.text = "<color=#DBD2BB>" + StringProvider.LoadString("star", "科技描述", _id.ToString()) + ":</color>";
            nextLevelDesText.text = "<color=#DBD2BB>" + StringProvider.LoadString("ui", "副星科技界面", "@下一级") + ":</color>";

            switch (_id)
            {
                case 80010001:
                    nowNormalLevelDesText.text += data.goldProduce.ToString();
                    nextLevelDesText.text += data.goldProduce + "<color=#84E903>+" + (nextdata.goldProduce - data.goldProduce) + "</color>";
                    break;
                case 80010004:
                    nowNormalLevelDesText.text += data.goldStore.ToString();
                    nextLevelDesText.text += data.goldStore + "<color=#84E903>+" + (nextdata.goldStore - data.goldStore) + "</color>";
                    break;
                case 80010003:
                    nowNormalLevelDesText.text += data.equipmentMaterialProduce.ToString();
                    nextLevelDesText.text += data.equipmentMaterialProduce + "<color=#84E903>+" + (nextdata.equipmentMaterialProduce - data.equipmentMaterialProduce) + "</color>";
                    break;
                case 80010006:
                    nowNormalLevelDesText.text += data.equipmentMaterialStore.ToString();
                    nextLevelDesText.text += data.equipmentMaterialStore + "<color=#84E903>+" + (nextdata.equipmentMaterialStore - data.equipmentMaterialStore) + "</color>";
                    break;
                case 80010002:
                    nowNormalLevelDesText.text += data.bossMaterialProduce.ToString();
                    nextLevelDesText.text += data.bossMaterialProduce + "<color=#84E903>+" + (nextdata.bossMaterialProduce - data.bossMaterialProduce) + "</color>";
                    break;
                case 80010005:
                    nowNormalLevelDesText.text += data.bossMaterialStore.ToString();
                    nextLevelDesText.text += data.bossMaterialStore + "<color=#84E903>+" + (nextdata.bossMaterialStore - data.bossMaterialStore) + "</color>";
                    break;
                case 80010007:
                case 80010008:
                case 80010009:
                    nowNormalLevelDesText.text += data.soldierLevel.ToString();
                    nextLevelDesText.text += data.soldierLevel + "<color=#84E903>+" + (nextdata.soldierLevel - data.soldierLevel) + "</color>";
                    break;
                case 80010010:
                case 80010011:
                case 80010012:
                    nowNormalLevelDesText.text += data.bossSlot.ToString();
                    nextLevelDesText.text += data.bossSlot + "<color=#84E903>+" + (nextdata.bossSlot - data.bossSlot) + "</color>";
                    break;
            }

            // Looks for a running cooling upgrade for this star and this id only. Whether one
            // exists decides between the cost view and the countdown view.
            PlayerStarScienceCoolingUpgrade cooling = PlayerManager.mainPlayer.FindStarScienceCoolingUpgrade(_star, _id);

            if (cooling == null)
            {
                upgradeGo.SetActive(true);
                clearGo.SetActive(false);
                upgradingEffectGo.SetActive(false);
                // Stops a countdown left from an earlier state, so it cannot keep overwriting
                // timeText with the static level-up time.
                StopAllCoroutines();

                timeText.text = GameTime.TimeToString(data.levelUpTime);

                // Cost stays 0 when there is no cost dictionary or it has no 301 entry. In that
                // case costText is left unchanged when the dictionary is null.
                int cost = 0;
                if (data.levelUpCostDic != null)
                {
                    data.levelUpCostDic.TryGetValue(301, out cost);
                    costText.text = cost.ToString();
                }

                int existNum = PlayerManager.mainPlayer.GetResource(301);
                _canUpgrade = existNum >= cost;
                // Compares the storage cap, not the held amount. A cost above the cap can never be
                // paid by gathering resources.
                needResourceOverflow = PlayerManager.mainPlayer.GetResourceToplimit(301) < cost;

                // The shortfall is the cost minus the held amount. For example, holding 40 against
                // a cost of 100 adds key 301 with value 60.
                if (!_canUpgrade)
                {
                    _source.Clear();
                    _source.Add(new pelvavio.ClientKeyValue() { key = 301, value = cost - existNum });
                }

                costText.color = _canUpgrade ? UIUtils.EnoughTextColor : UIUtils.LackTextColor;
                costOutline.effectColor = _canUpgrade ? UIUtils.EnoughEffectColor : UIUtils.LackEffectColor;
            }
            else
            {
                upgradeGo.SetActive(false);
                clearGo.SetActive(true);
                upgradingEffectGo.SetActive(true);
                // Stopping all coroutines first keeps a single countdown running on this row, even
                // when the upgrade-begin event fires again.
                StopAllCoroutines();
                StartCoroutine(BeginUpgrading(cooling.remain));
            }
        }

        /// <summary>
        /// Counts down once per second from the remaining time and recomputes the gem price each
        /// tick. The price is compared with the gem count read once at start. With leftTime 3 the
        /// row shows 3, 2 and 1, and the loop ends without drawing 0.
        /// </summary>
        IEnumerator BeginUpgrading(int leftTime)
        {
            int gem = PlayerManager.mainPlayer.GetInteger("钻石数量");
            while (leftTime > 0)
            {
                timeText.text = GameTime.TimeToString(leftTime);

                int need = GameTime.TimeToGem(leftTime);
                gemText.text = need.ToString();
                _canClear = gem >= need;

                leftTime--;
                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>
        /// Checks run in a fixed order. First, an over-cap cost only shows a message. Next, any
        /// science cooling together with a lack of resource opens the popup for time and resources.
        /// Then cooling alone opens the time popup, and a lack alone opens the resource popup. Only
        /// when none of these apply does the upgrade go straight to the star.
        /// </summary>
        public void OnUpgradeButton()
        {
            _fullCooling = false;

            // _fullCooling is reset before the scan. The scan covers every cooling object of the
            // player, so a science cooling on another star also counts.
            PlayerManager.mainPlayer.ForeachCoolingObject(CheckBossUpgradeCooling);

            if (needResourceOverflow)
            {
                Messages.Show(StringProvider.LoadString("ui", "@秒资源容量超限"));
                return;
            }

            if (_fullCooling && !_canUpgrade)
            {
                // The popup may not be built yet. If it is already instanced it is filled at once;
                // otherwise the filler runs when AssetInstanced fires.
                UIProxy hud = UIManager.LoadProxy("秒钻界面");
                if (hud.isInstanced)
                {
                    SetRichUITimeAndResourceInfo(hud, EventArgs.Empty);
                }
                else
                {
                    hud.AssetInstanced += SetRichUITimeAndResourceInfo;
                }
                return;
            }

            if (_fullCooling)
            {
                UIProxy hud = UIManager.LoadProxy("秒钻界面");
                if (hud.isInstanced)
                {
                    SetRichUITimeInfo(hud, EventArgs.Empty);
                }
                else
                {
                    hud.AssetInstanced += SetRichUITimeInfo;
                }
                return;
            }

            if (!_canUpgrade)
            {
                UIProxy hud = UIManager.LoadProxy("秒钻界面");
                if (hud.isInstanced)
                {
                    SetRichUIInfo(hud, EventArgs.Empty);
                }
                else
                {
                    hud.AssetInstanced += SetRichUIInfo;
                }
                return;
            }

            ConfirmUpScience(null, null);
        }

        /// <summary>
        /// Has the event-handler signature so it can be attached to RichUI.ConfirmHandle.
        /// OnUpgradeButton also calls it directly with nulls.
        /// </summary>
        void ConfirmUpScience(object ob, EventArgs ar)
        {
            _star.SC_UpgradeScience(_id);
        }

        /// <summary>
        /// Fills the popup with both the resource shortfall and the remaining cooling time. The
        /// science name shown is that of the cooling science, which can differ from this row's id.
        /// </summary>
        void SetRichUITimeAndResourceInfo(object ob, EventArgs ar)
        {
            UIProxy hud = ob as UIProxy;
            if (hud == null)
            {
                return;
            }
            RichUI rich = hud.gameObject.GetComponentInChildren<RichUI>();
            if (rich != null)
            {
                rich.SetLackSourceInfo(_source);
                rich.SetLackTimeInfo(_coolingTime);
                rich._content = string.Format(StringProvider.LoadString("ui", "秒钻界面", "@秒副星科技时间和资源"), StringProvider.LoadString("star", "科技名字", _coolingScienceId.ToString()));
                rich.ConfirmHandle += ConfirmUpScience;
            }
        }

        /// <summary>
        /// Time-only variant, used when a science is cooling but the resource is enough.
        /// </summary>
        void SetRichUITimeInfo(object ob, EventArgs ar)
        {
            UIProxy hud = ob as UIProxy;
            if (hud == null)
            {
                return;
            }
            RichUI rich = hud.gameObject.GetComponentInChildren<RichUI>();
            if (rich != null)
            {
                rich.SetLackTimeInfo(_coolingTime);
                rich._content = string.Format(StringProvider.LoadString("ui", "秒钻界面", "@秒副星科技时间"), StringProvider.LoadString("star", "科技名字", _coolingScienceId.ToString()));
                rich.ConfirmHandle += ConfirmUpScience;
            }
        }

        /// <summary>
        /// Resource-only variant, used when nothing is cooling. Its text takes no science name.
        /// </summary>
        void SetRichUIInfo(object ob, EventArgs ar)
        {
            UIProxy hud = ob as UIProxy;
            if (hud == null)
            {
                return;
            }
            RichUI rich = hud.gameObject.GetComponentInChildren<RichUI>();
            if (rich != null)
            {
                rich.SetLackSourceInfo(_source);
                rich._content = StringProvider.LoadString("ui", "秒钻界面", "@秒副星科技资源");
                rich.ConfirmHandle += ConfirmUpScience;
            }
        }

        /// <summary>
        /// Called for each cooling object. If several science upgrades exist, the last one visited
        /// sets the time and the id.
        /// </summary>
        private void CheckBossUpgradeCooling(PlayerCoolingObject cooling)
        {
            PlayerStarScienceCoolingUpgrade tu = cooling as PlayerStarScienceCoolingUpgrade;
            if (tu != null)
            {
                _fullCooling = true;
                _coolingTime = tu.remain;
                _coolingScienceId = tu.scienceId;
            }
        }

        /// <summary>
        /// Relies on _canClear, which only the countdown sets, so pressing before the first tick
        /// shows the shortage message.
        /// </summary>
        public void OnClearButton()
        {
            if (!_canClear)
            {
                Messages.Show(StringProvider.LoadString("ui", "@资源不足"));
                return;
            }
            _star.SC_ClearUpgradeScience();
        }
    }

    /// <summary>
    /// The red point of one science row. It listens to the main player's upgrade events, not the
    /// star's, and compares the current level with the last level stored through RedPointUtils for
    /// this star and id.
    /// </summary>
    [RequireComponent(typeof(DeputyStarScienceItem))]
    public class DeputyStarScienceItemRedPoint : UIRedPoint
    {
        private int scienceID;
        private PlayerStar _star;

        private void Awake()
        {
            RegisterEvents();
        }

        private void OnDestroy()
        {
            UnRegisterEvents();
        }

        void Start()
        {
            RefreshRedPoint();
        }

        /// <summary>
        /// The screen calls this right after instantiating the row, within the same frame, so _star
        /// and scienceID are already set when Start refreshes the point.
        /// </summary>
        public void InitRedPoint(int id, PlayerStar _star)
        {
            this._star = _star;
            scienceID = id;
            Init();
        }

        private void RegisterEvents()
        {
            Player mainPlayer = PlayerManager.mainPlayer;
            mainPlayer.Register1("UpgradeBegin", HandleOnScienceUpgradeBeginEvent);
            mainPlayer.Register1("UpgradeEnd", HandleOnScienceUpgradeEvent);
        }

        private void UnRegisterEvents()
        {
            Player mainPlayer = PlayerManager.mainPlayer;
            mainPlayer.Unregister1("UpgradeBegin", HandleOnScienceUpgradeBeginEvent);
            mainPlayer.Unregister1("UpgradeEnd", HandleOnScienceUpgradeEvent);
        }

        /// <summary>
        /// Shows the point when the science is not at max, the player meets the needLevel of the
        /// row at index level (the next level, since rows are zero-based), and the level is above
        /// the stored one. For example, stored 2, level 3, max 10, need 15 and player 20 gives a
        /// visible point. A null star leaves the previous value unchanged.
        /// </summary>
        protected override void UpdateRedPointState()
        {
            if (_star != null)
            {
                int level = _star.GetScienceLevel(scienceID);
                StarScienceData starScienceData = GameData.LoadStarScienceData(scienceID);
                bool isMax = level == starScienceData.MaxScienceLevel;
                int playerLevel = PlayerManager.mainPlayer.level;
                StarScienceLevelData curstarScienceLevelData = starScienceData.GetStarScienceLevelData(level);
                bool canUp = playerLevel >= curstarScienceLevelData.needLevel;

                bool canShow = !isMax && canUp && level > RedPointUtils.GetNewScienceLevel(_star.id, scienceID);
                _showRedPoint = canShow;
            }
        }

        /// <summary>
        /// Starting an upgrade stores the current level as seen, so the point for this id goes off.
        /// The event is filtered to science cooling objects only.
        /// </summary>
        void HandleOnScienceUpgradeBeginEvent(object co)
        {
            PlayerStarScienceCoolingUpgrade cooling = co as PlayerStarScienceCoolingUpgrade;
            if (cooling != null)
            {
                int level = _star.GetScienceLevel(scienceID);
                RedPointUtils.SetNewScienceLevel(_star.id, scienceID, level);
                RefreshRedPoint();
            }
        }

        void HandleOnScienceUpgradeEvent(object co)
        {
            PlayerStarScienceCoolingUpgrade cooling = co as PlayerStarScienceCoolingUpgrade;
            if (cooling != null)
            {
                RefreshRedPoint();
            }
        }

        /// <summary>
        /// Called from the screen's Close. It stores the level only while the point is shown, so a
        /// hidden point keeps its older stored level.
        /// </summary>
        public void SaveRedPoint()
        {
            if (_showRedPoint)
            {
                int level = _star.GetScienceLevel(scienceID);
                RedPointUtils.SetNewScienceLevel(_star.id, scienceID, level);
            }
        }
    }

    /// <summary>
    /// The screen frame. It holds the selected star's item list, the resource-301 and gem counters,
    /// and a summary panel for a running science upgrade.
    /// </summary>
    public class DeputyStarScienceUI : Frame
    {
        public DeputyStarScienceItem item;
        public Transform itemParent;
        public List<UnityEngine.UI.Toggle> toggles;

        public ResourceChanger goldChanger;
        public ResourceChanger gemChanger;
        public UnityEngine.UI.Text goldText;
        public UnityEngine.UI.Text gemText;

        public GameObject haveUpgradingScienceGo;
        public GameObject noUpgradingScienceGo;
        public UnityEngine.UI.Text timeText;
        public UnityEngine.UI.Text needText;
        public UnityEngine.UI.Text scienceNameText;
        public UnityEngine.UI.Slider scienceSlider;

        /// <summary>
        /// _star is the star of the selected tab. _items are the rows built for it, and Close reads
        /// them to save red points.
        /// </summary>
        PlayerStar _star;
        List<DeputyStarScienceItem> _items;

        /// <summary>
        /// The last known gem value, used as the starting point of the counter animation.
        /// </summary>
        int _originalGem;
        /// <summary>
        /// The last tab that was accepted. It is used to ignore repeated events and to return to
        /// the previous tab when a star is not owned.
        /// </summary>
        UnityEngine.UI.Toggle _toggle;

        //正在升级的科技的星球
        private PlayerStar _upgradeingStar;
        /// <summary>
        /// Set each second by this screen's own countdown. It gates OnClearButton.
        /// </summary>
        bool _canClear;

        /// <summary>
        /// The full duration of the running upgrade, used as the slider's denominator.
        /// </summary>
        int _allTime;
        Coroutine _upgradingCoroutine;

        protected override void Awake()
        {
            base.Awake();

            // The star comes from the current scene. _items is created only in this branch.
            PlanetScene message = GameStory.GetScene();
            if (message != null)
            {
                _star = PlayerManager.mainPlayer.GetStarBySceneID(message.id);
                _items = new List<DeputyStarScienceItem>();
            }

            _originalGem = PlayerManager.mainPlayer.GetInteger("钻石数量");
            gemText.text = _originalGem.ToString();
            goldText.text = PlayerManager.mainPlayer.GetResource(301).ToString();

            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged += gem_ValueChanged;
            PlayerManager.mainPlayer.ResourceChanged += gold_ValueChanged;

            // Subscribes to every star, because the running upgrade shown in the summary may
            // belong to any of them.
            PlayerManager.mainPlayer.Foreach_Star(star =>
            {
                star.Register0("UpgradeBegin", UpdateUI);
                star.Register0("UpgradeEnd", UpdateUI);
            });

            UpdateUI();
        }

        /// <summary>
        /// The star listeners and the gem and resource handlers added in Awake are removed here.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged -= gem_ValueChanged;
            PlayerManager.mainPlayer.ResourceChanged -= gold_ValueChanged;
            PlayerManager.mainPlayer.Foreach_Star(star =>
            {
                star.Unregister0("UpgradeBegin", UpdateUI);
                star.Unregister0("UpgradeEnd", UpdateUI);
            });
        }

        /// <summary>
        /// Scans all cooling objects. For each science upgrade it stops the previous summary
        /// countdown and starts a new one, so the last one visited stays on screen. With none
        /// found, the panel switches to the no-upgrade view.
        /// </summary>
        private void UpdateUI()
        {
            bool haveCooling = false;
            PlayerManager.mainPlayer.ForeachCoolingObject(cooling =>
            {
                PlayerStarScienceCoolingUpgrade tu = cooling as PlayerStarScienceCoolingUpgrade;
                if (tu != null)
                {
                    if (_upgradingCoroutine != null)
                    {
                        StopCoroutine(_upgradingCoroutine);
                    }
                    haveUpgradingScienceGo.SetActive(true);
                    noUpgradingScienceGo.SetActive(false);
                    _canClear = false;
                    haveCooling = true;
                    scienceNameText.text = StringProvider.LoadString("star", "科技名字", tu.scienceId.ToString()) + ": ";

                    _upgradeingStar = tu.who;
                    int level = _upgradeingStar.GetScienceLevel(tu.scienceId);
                    StarScienceData starScienceData = GameData.LoadStarScienceData(tu.scienceId);
                    // As in the items, index level-1 is the current level's row, and its
                    // levelUpTime becomes the slider total. If the row is missing, the old
                    // _allTime is kept.
                    StarScienceLevelData starScienceLevelData = starScienceData.GetStarScienceLevelData(level - 1);
                    if (starScienceLevelData != null)
                    {
                        _allTime = starScienceLevelData.levelUpTime;
                    }


                    _upgradingCoroutine = StartCoroutine(BeginUpgrading(tu.remain));
                }
            });
            if (!haveCooling)
            {
                haveUpgradingScienceGo.SetActive(false);
                noUpgradingScienceGo.SetActive(true);
            }
        }

        /// <summary>
        /// Ticks like the item countdown and also moves the slider. With _allTime 100 and leftTime
        /// 40, the count drops to 39 and the slider becomes (100-39)/100 = 0.61.
        /// </summary>
        IEnumerator BeginUpgrading(int leftTime)
        {
            int gem = PlayerManager.mainPlayer.GetInteger("钻石数量");
            while (leftTime > 0)
            {
                timeText.text = GameTime.TimeToString(leftTime);

                int need = GameTime.TimeToGem(leftTime);
                needText.text = need.ToString();
                _canClear = gem >= need;

                leftTime--;

                scienceSlider.value = (float)(_allTime - leftTime) / (float)_allTime;

                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>
        /// Selects the tab for the scene star's attrType. Invoking the event covers a toggle that
        /// is already on, where setting isOn raises no event. A second call in the same step
        /// returns early at the _toggle check.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            if (_star != null)
            {
                switch (_star.data.attrType)
                {
                    case 301:
                        toggles[0].isOn = true;
                        toggles[0].onValueChanged.Invoke(true);
                        break;
                    case 305:
                        toggles[1].isOn = true;
                        toggles[1].onValueChanged.Invoke(true);
                        break;
                    case 4100:
                        toggles[2].isOn = true;
                        toggles[2].onValueChanged.Invoke(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Only handles a toggle turning on. The toggle's position in the list picks the star type:
        /// 0 is 301, 1 is 305 and 2 is 4100. The item list is then rebuilt, which SetScienceInfo
        /// skips when the star is null.
        /// </summary>
        public void OnToggleValueChange(UnityEngine.UI.Toggle toggle)
        {
            if (!toggle.isOn)
            {
                return;
            }

            if (_toggle == toggle)
            {
                return;
            }

            int index = toggles.IndexOf(toggle);
            if (index >= 0)
            {
                switch (index)
                {
                    case 0:
                        _star = PlayerManager.mainPlayer.GetStarByType(301);
                        break;
                    case 1:
                        _star = PlayerManager.mainPlayer.GetStarByType(305);
                        break;
                    case 2:
                        _star = PlayerManager.mainPlayer.GetStarByType(4100);
                        break;
                }
                SetScienceInfo();
            }

            // If the tab's star is not owned, the selection goes back to the previous tab (none
            // yet when the screen opened with no star).
            if (_star == null)
            {
                Messages.Show(StringProvider.LoadString("ui", "副星科技界面", "@解锁星球提示"));
                if (_toggle != null)
                {
                    // The handler invoked here returns at the _toggle check, so the earlier tab's
                    // rows are not rebuilt.
                    _toggle.isOn = true;
                    _toggle.onValueChanged.Invoke(true);
                }
            }
            else
            {
                _toggle = toggle;
            }
        }

        /// <summary>
        /// Clears the rows of the previous star, then restarts the builder. Both the stop and the
        /// start go by name, because StopCoroutine with a string only stops coroutines that were
        /// started with a string.
        /// </summary>
        private void SetScienceInfo()
        {
            if (_star == null)
            {
                return;
            }

            _items.Clear();
            NGUITools.DestroyChildren(itemParent);

            StopCoroutine("_InstanceItem");
            StartCoroutine("_InstanceItem");
        }

        /// <summary>
        /// Builds one row for each techList entry and waits 0.1 s between rows. A list of 6 ids
        /// therefore takes about half a second to fill.
        /// </summary>
        IEnumerator _InstanceItem()
        {
            int count = _star.data.techList.Length;
            for (int i = 0; i < count; i++)
            {
                DeputyStarScienceItem ds = Instantiate(item);
                ds.gameObject.SetActive(true);
                ds.transform.localPosition = Vector3.zero;
                ds.transform.localScale = Vector3.one;
                // The scale and position are set before reparenting, and SetParent keeps them as
                // local values under itemParent.
                ds.transform.SetParent(itemParent, false);
                // The row is set up after it is parented, and its red point, if present, is given
                // the same id and star.
                ds.SetScienceInfo(_star, _star.data.techList[i]);
                _items.Add(ds);

                DeputyStarScienceItemRedPoint redPoint = ds.GetComponent<DeputyStarScienceItemRedPoint>();
                if (redPoint != null)
                {
                    redPoint.InitRedPoint(_star.data.techList[i], _star);
                }

                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Animates the gem counter from the last known value to the new one, then stores the new
        /// value as the next starting point.
        /// </summary>
        private void gem_ValueChanged(object sender, EventArgs e)
        {
            IntegerRef value = sender as IntegerRef;
            if (value == null)
            {
                return;
            }

            int gem = value.value;
            gemChanger.ResourceChange(_originalGem, gem);
            _originalGem = gem;
        }

        /// <summary>
        /// Only resource type 301 drives the counter, from its old amount to its new amount.
        /// </summary>
        private void gold_ValueChanged(int type, int form, int after)
        {
            if (type == 301)
            {
                goldChanger.ResourceChange(form, after);
            }
        }

        /// <summary>
        /// Clears the upgrade on the star that owns the running upgrade, found by UpdateUI, not on
        /// the selected tab's star.
        /// </summary>
        public void OnClearButton()
        {
            if (!_canClear)
            {
                Messages.Show(StringProvider.LoadString("ui", "@资源不足"));
                return;
            }

            _upgradeingStar.SC_ClearUpgradeScience();
        }

        /// <summary>
        /// Saves each row's red-point level before the frame closes, so rows seen on this visit are
        /// not flagged again. It then destroys the wrapping UIProxy if there is one, otherwise only
        /// this object.
        /// </summary>
        public override void Close()
        {
            int cnt = _items.Count;
            for (int i = 0; i < cnt; i++)
            {
                DeputyStarScienceItemRedPoint scienceItemRedPoint = _items[i].GetComponent<DeputyStarScienceItemRedPoint>();
                if (scienceItemRedPoint != null)
                {
                    scienceItemRedPoint.SaveRedPoint();
                }
            }

            base.Close();

            UIProxy p = gameObject.GetComponentInParent<UIProxy>();
            if (p != null)
            {
                DestroyImmediate(p.gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }
    }
}
