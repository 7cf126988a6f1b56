/*
 * Shows one boss upgrade slot. SetUpgradeInfo picks a state from the roster: locked when the index
 * is at or past maxBossSlot, empty when no upgrade occupies the slot, or occupied. An occupied
 * slot shows either a running countdown or a finished state with its reward. The TimeFly coroutine
 * updates the countdown once per second and calls SetUpgradeInfo again at zero, so the slot
 * redraws itself. The clear and reward buttons raise clearHandler and rewardHandler with the
 * slot's mission info as sender, not the slot.
 */
using System;
using System.Collections;
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class BossTaskSlot : MonoBehaviour
    {
        public EventHandler clearHandler;
        public EventHandler rewardHandler;
        public GameObject upgradeNotEmptyGo;
        public Text upgradeTitleText;
        public Image upgradeIcon;
        public Text upgradeNameText;
        public Text upgradeLevelText;
        public Text taskTimeText;
        public Slider taskSlider;
        public Text taskClearText;
        public Text rewardText;
        public GameObject clearGo;
        public GameObject finishGo;
        public GameObject slotLockedGo;
        public GameObject slotOpenedGo;

        private PlayerRoster _roster;
        public uint taskId { get; set; }
        private pelvavio.game.ClientBossMissionInfo _upgradeInfo;
        /// <summary>
        /// Set on every countdown tick and read by OnClearButton; it stays false while no countdown
        /// has run.
        /// </summary>
        private bool _canSpeedUp;

        public void SetUpgradeInfo(int slotId)
        {
            _roster = PlayerManager.mainPlayer.roster;

            if (slotId >= _roster.maxBossSlot)
            {
                this.slotLockedGo.SetActive(true);
                this.slotOpenedGo.SetActive(false);
                return;
            }

            this.slotLockedGo.SetActive(false);
            this.slotOpenedGo.SetActive(true);

            _upgradeInfo = _roster.GetUpgradInfoBySlot(slotId);

            // Stops any countdown left from an earlier call before possibly starting a new one, so
            // repeated calls do not stack timers on this slot.
            this.StopAllCoroutines();

            if (_upgradeInfo != null)
            {
                upgradeNotEmptyGo.SetActive(true);
                var boss = _roster.GetBoss((int) _upgradeInfo.monstierid);
                // A boss missing from the roster is shown as level 1.
                this.upgradeLevelText.text = boss == null ? "1" : boss.level.ToString();

                var soldierData = GameData.LoadSoldierData((int) _upgradeInfo.monstierid);
                if (soldierData != null)
                {
                    this.upgradeIcon.sprite = AtlasFinder.LoadSprite(soldierData.icon);
                    this.upgradeNameText.text = Strings.GetSoldierVars(soldierData.id, "text");
                }

                // Remaining time decides the state. With endtime 1000 and current seconds 940, the
                // countdown starts at 60; at or past endtime the finished state shows instead.
                if (_upgradeInfo.endtime > GameTime.seconds)
                {
                    this.clearGo.SetActive(true);
                    this.finishGo.SetActive(false);

                    var taskData = GameData.LoadBossTaskData((int) _upgradeInfo.missionid);
                    if (taskData != null)
                    {
                        this.StartCoroutine(TimeFly((int) (_upgradeInfo.endtime - GameTime.seconds), taskData.time));
                    }

                    this.upgradeTitleText.text = Localization.StringProvider.LoadString("ui", "任务Boss界面", "@升级中");
                }
                else
                {
                    this.clearGo.SetActive(false);
                    this.finishGo.SetActive(true);

                    var taskData = GameData.LoadBossTaskData((int) _upgradeInfo.missionid);
                    if (taskData != null)
                    {
                        this.rewardText.text = string.Format("+{0}", taskData.reward);
                    }

                    this.upgradeTitleText.text = Localization.StringProvider.LoadString("ui", "任务Boss界面", "@已完成");
                }
            }
            else
            {
                upgradeNotEmptyGo.SetActive(false);
            }
        }

        /// <summary>
        /// The slider shows the elapsed fraction: allTime 100 and leftTime 25 give 0.75. The gem
        /// total is read once when the coroutine starts, and each tick compares it with the
        /// shrinking speed-up cost.
        /// </summary>
        private IEnumerator TimeFly(int leftTime, int allTime)
        {
            int gem = PlayerManager.mainPlayer.GetInteger("钻石数量");
            while (leftTime > 0)
            {
                this.taskTimeText.text = GameTime.TimeToString(leftTime);
                this.taskSlider.value = (allTime - leftTime)/(float) allTime;
                var need = GameTime.TimeToGem(leftTime);
                this.taskClearText.text = need.ToString();
                _canSpeedUp = gem >= need;
                --leftTime;

                yield return new WaitForSeconds(1f);
            }

            // When the count reaches zero, the slot redraws from roster data using the slot id
            // stored in the mission info.
            this.SetUpgradeInfo((int) _upgradeInfo.missionslotid);
        }

        public void OnClearButton()
        {
            if (!_canSpeedUp)
            {
                Messages.Show(Localization.StringProvider.LoadString("ui", "@资源不足"));
                return;
            }

            if (this.clearHandler != null)
            {
                // The mission info, not the slot, is the sender; BossTaskUI casts it back to
                // ClientBossMissionInfo.
                this.clearHandler(_upgradeInfo, EventArgs.Empty);
            }
        }

        public void OnRewardButton()
        {
            if (this.rewardHandler != null)
            {
                this.rewardHandler(_upgradeInfo, EventArgs.Empty);
            }
        }

        public void OnOpenButton()
        {
            Messages.Show(Localization.StringProvider.LoadString("ui", "任务Boss界面", "@开启提示"));
        }

    }
}
