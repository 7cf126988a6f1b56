/*
 * Shows the initiator's view of one EVP boss fight: boss HP, portrait, a status hint, reward
 * icons, participant slots and a claim button. Start subscribes to PlayerManager.EVPRefreshEvent
 * and draws once. Every refresh loads the player's own EVP for PlayerManager.curEVPMissionID and
 * passes it to SetInfo, which redraws the screen. Reward amounts come from the mission data for
 * EVP_type, and evpInfo.result decides which set is shown. Each slot is filled through
 * EVPInitiatorUIParticipant.SetInfo, and ClaimReward uses the id kept in _info.
 */
using System.Collections.Generic;
using ME.Entity;
using ME.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class EVPInitiatorUI : Frame
    {
        public Slider bossHPSlider;
        public Text bossHPText;
        public Image bossPortraitImage;
        public Text hintText;
        public List<EVPInitiatorUIParticipant> participants;
        public List<Image> bonusImages;
        public List<Text> bonusTexts;
        public Button claimButton;
        public Image claimButtonImage;
        public Outline claimButtonOutline;

        /// <summary>
        /// Last EVP accepted by SetInfo. ClaimReward sends its id, so it stays null until a
        /// non-null info has been drawn.
        /// </summary>
        private pelvavio.battle.BasicEVPInfo _info;

        // Overrides
        #region Unity
        protected override void Start()
        {
            base.Start();
            PlayerManager.EVPRefreshEvent += OnEVPInfoRefresh;
            // Drawing once here shows the current state without waiting for the first refresh
            // event.
            OnEVPInfoRefresh();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            PlayerManager.EVPRefreshEvent -= OnEVPInfoRefresh;
        }
        #endregion

        /// <summary>
        /// A null info leaves the frame unchanged. If the mission data can't be loaded, only the HP
        /// slider and text are updated.
        /// </summary>
        public void SetInfo(pelvavio.battle.BasicEVPInfo evpInfo)
        {
            if (evpInfo == null)
            {
                return;
            }
            _info = evpInfo;

            bossHPSlider.value = PlayerManager.curEVPBossHPProcess;
            // The progress is a 0–1 fraction, so 0.35 shows as 35%.
            bossHPText.text = PlayerManager.curEVPBossHPProcess * 100f + "%";

            EVPMissionData evpMissionData = GameData.LoadEVPMissionData(evpInfo.EVP_type);
            if (evpMissionData == null)
            {
                return;
            }
            SoldierData bossData = GameData.LoadSoldierData(evpMissionData.bossID);
            if (bossData != null)
            {
                bossPortraitImage.sprite = AtlasFinder.LoadSprite(bossData.icon);
            }

            // Base and extra initiator rewards merged by resource key. This set is shown while the
            // fight runs and on victory.
            Dictionary<int, int> bonusDic = new Dictionary<int, int>();

            // EVP发起者奖励
            foreach (var reward in evpMissionData.initiatorRewardDic)
            {
                bonusDic[reward.Key] = reward.Value;
            }

            // EVP发起者额外奖励
            foreach (var reward in evpMissionData.initiatorExtraRewardDic)
            {
                // A key present in both lists adds up: base 100 and extra 50 of the same resource
                // show as x150.
                if (bonusDic.ContainsKey(reward.Key))
                {
                    bonusDic[reward.Key] += reward.Value;
                }
                else
                {
                    bonusDic[reward.Key] = reward.Value;
                }
            }

            switch (evpInfo.result)
            {
                // -1 means the fight is still running. The hint shows the seconds left, start_time
                // + battleTime - now; for example 1000 + 600 - 1300 = 300.
                case -1:
                    int now = GameTime.seconds;
                    hintText.text = string.Format(StringProvider.LoadString("ui", "EVP发起者界面", "@战斗进行中"), UIUtils.GetWrapedTime(evpInfo.start_time + evpMissionData.battleTime - now));
                    int index = 0;
                    foreach (var bonus in bonusDic)
                    {
                        bonusImages[index].gameObject.SetActive(true);
                        bonusImages[index].sprite = UIUtils.GetResourceSprite(bonus.Key);
                        bonusTexts[index].text = "x" + bonus.Value;
                        index++;
                    }
                    break;
                // 0 is a failure. Only the base initiator rewards are shown, scaled by the
                // players' combined percent.
                case 0:
                    hintText.text = StringProvider.LoadString("ui", "EVP发起者界面", "@失败");
                    // Percents are hundredths of a percent, so 10000 covers the whole boss.
                    int totalPercent = 0;
                    for (int j = 0, jmax = evpInfo.players.Count; j < jmax; j++)
                    {
                        totalPercent += evpInfo.players[j].percent;
                    }
                    int index2 = 0;
                    foreach (var reward in evpMissionData.initiatorRewardDic)
                    {
                        bonusImages[index2].gameObject.SetActive(true);
                        bonusImages[index2].sprite = UIUtils.GetResourceSprite(reward.Key);
                        // The scaled amount is floored: 300 with a combined 4500 gives 300 * 4500
                        // / 10000 = 135.
                        bonusTexts[index2].text = "x" + Mathf.FloorToInt((float)reward.Value * totalPercent / 1e4f);
                        index2++;
                    }
                    // The loop hides any slots past the base rewards, so icons from an earlier
                    // draw are not left showing.
                    for (; index2 < bonusImages.Count; index2++)
                    {
                        bonusImages[index2].gameObject.SetActive(false);
                    }
                    break;
                case 1:
                    hintText.text = StringProvider.LoadString("ui", "EVP发起者界面", "@胜利");
                    int index3 = 0;
                    foreach (var bonus in bonusDic)
                    {
                        bonusImages[index3].gameObject.SetActive(true);
                        bonusImages[index3].sprite = UIUtils.GetResourceSprite(bonus.Key);
                        bonusTexts[index3].text = "x" + bonus.Value;
                        index3++;
                    }
                    break;
            }

            // Slots beyond the player count get null, which puts them into their invite state.
            for (int i = 0, imax = participants.Count; i < imax; i++)
            {
                if (i < evpInfo.players.Count)
                {
                    participants[i].SetInfo(evpInfo.players[i]);
                }
                else
                {
                    participants[i].SetInfo(null);
                }
            }

            // Claiming is allowed only when the fight has a result (0 or 1) and getaward is 0.
            claimButton.interactable = _info.result >= 0 && evpInfo.getaward == 0;
            // The image and outline colors follow interactable, the same way ClaimReward sets
            // them.
            claimButtonImage.color = claimButton.interactable ? Color.white : Color.black;
            claimButtonOutline.effectColor = claimButton.interactable ? new Color32(195, 128, 0, 255) : new Color32(26, 26, 26, 255);
        }

        #region Button Events
        // 刷新数据
        private void OnEVPInfoRefresh()
        {
            // 获取我启动的EVP
            SetInfo(PlayerManager.GetSelfEVPInfo(PlayerManager.curEVPMissionID));
        }

        // 邀请好友
        public void Invite(EVPInitiatorUIParticipant participant)
        {
            // Opens the invite screen by its proxy name. The pressed participant slot isn't used.
            UIManager.LoadProxy("EVP邀请好友界面");
        }

        // 领取报酬
        public void ClaimReward()
        {
            // The button is disabled and greyed right after the request, without waiting for a
            // refresh.
            PlayerManager.TakeEVPReward(_info.id);
            claimButton.interactable = false;
            claimButtonImage.color = claimButton.interactable ? Color.white : Color.black;
            claimButtonOutline.effectColor = claimButton.interactable ? new Color32(195, 128, 0, 255) : new Color32(26, 26, 26, 255);
        }
        #endregion
    }
}
