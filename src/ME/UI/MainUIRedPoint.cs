/*
 * Keeps the main screen's notification badges in step with player state: character, shop, mail,
 * star, friend and chat. Awake subscribes refresh handlers to entity events, static PlayerManager
 * events and the UI manager's close event. OnDestroy removes the same handlers, so the two lists
 * must be edited together. Each Refresh method rebuilds its badge from RedPointUtils or
 * PlayerManager instead of tracking changes, so any of them can run at any time. OnEnable and
 * OnUIClose refresh every badge except chat, which is set once in Awake and afterwards only
 * through RedPointChangeHandler.
 */
namespace ME.UI
{
    using ME.Entity;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class MainUIRedPoint : MonoBehaviour
    {
        public GameObject characterRedpointGo;
        public Text characterCountText;
        public GameObject mailRedPointGo;
        public Text mailCountText;
        public GameObject shopRedpointGo;
        public Text shopCountText;
        public GameObject starRedPointGo;
        public GameObject friendRedPointGo;
        public GameObject chatRedPointGo;

        private void Awake()
        {
            PlayerManager.mainSoldier.Register0("Levelup", new Action(this.RefreshCharacterRedPoint), false);
            PlayerManager.mainPlayer.Register0("CoolingEnd", new Action(this.RefreshShopRedPoint), false);
            PlayerManager.mainPlayer.Register0("AddItem", new Action(this.RefreshCharacterRedPoint), false);
            GameInstance.RegisterEvt("AddPlayerSoldier", new Action(this.RefreshShopRedPoint), false);
            UIManager.RegisterEvt("OnClose", new Action(this.OnUIClose), false);
            PlayerManager.mailChange += new EventHandler(this.OnMailChange);
            PlayerManager.SkirmishReportsChanged += new EventHandler(this.OnReportChange);
            PlayerManager.RefreshFriendRequestEvent += new Action(this.OnFriendRequestChange);
            PlayerManager.RedPointChangeHandler += new Action(this.RefreshChatRedPoint);
            // Chat is set here because neither OnEnable nor OnUIClose refreshes it.
            this.RefreshChatRedPoint();
        }

        private void OnDestroy()
        {
            // Removal builds new delegate instances. For the C# events below this still removes
            // the handlers added in Awake, because delegate equality compares target and method.
            PlayerManager.mainSoldier.Unregister0("Levelup", new Action(this.RefreshCharacterRedPoint));
            PlayerManager.mainPlayer.Unregister0("CoolingEnd", new Action(this.RefreshShopRedPoint));
            PlayerManager.mainPlayer.Unregister0("AddItem", new Action(this.RefreshCharacterRedPoint));
            GameInstance.UnregisterEvt("AddPlayerSoldier", new Action(this.RefreshShopRedPoint));
            UIManager.UnregisterEvt("OnClose", new Action(this.OnUIClose));
            PlayerManager.mailChange -= new EventHandler(this.OnMailChange);
            PlayerManager.SkirmishReportsChanged -= new EventHandler(this.OnReportChange);
            PlayerManager.RefreshFriendRequestEvent -= new Action(this.OnFriendRequestChange);
            PlayerManager.RedPointChangeHandler -= new Action(this.RefreshChatRedPoint);
        }

        private void OnEnable()
        {
            this.RefreshCharacterRedPoint();
            this.RefreshShopRedPoint();
            this.RefreshMailBoxState();
            this.RefreshStarRedPoint();
            this.RefreshFriendRequestRedPoint();
        }

        /// <summary>
        /// Friend-request changes refresh the friend badge, and mail and report changes refresh
        /// the mail badge. All badges are also refreshed on enable or when a UI closes.
        /// </summary>
        private void OnFriendRequestChange()
        {
            this.RefreshFriendRequestRedPoint();
        }

        private void OnMailChange(object sender, EventArgs args)
        {
            this.RefreshMailBoxState();
        }

        private void OnReportChange(object sender, EventArgs args)
        {
            this.RefreshMailBoxState();
        }

        private void OnUIClose()
        {
            this.RefreshCharacterRedPoint();
            this.RefreshShopRedPoint();
            this.RefreshMailBoxState();
            this.RefreshStarRedPoint();
            this.RefreshFriendRequestRedPoint();
        }

        /// <summary>
        /// The badge count is the sum of three separate counts. For example, 2 better equipment
        /// pieces, 1 new skill and 0 new extra skills show the badge with "3". The text is written
        /// even when the total is 0 and the badge is hidden.
        /// </summary>
        private void RefreshCharacterRedPoint()
        {
            int totalEquipmentBetterCount = RedPointUtils.GetTotalEquipmentBetterCount();
            int totalSkillNewCount = RedPointUtils.GetTotalSkillNewCount();
            int totalExskillNewCount = RedPointUtils.GetTotalExskillNewCount();
            int total = (totalEquipmentBetterCount + totalSkillNewCount) + totalExskillNewCount;
            this.characterRedpointGo.SetActive(total > 0);
            this.characterCountText.text = total.ToString();
        }

        private void RefreshChatRedPoint()
        {
            bool flag = PlayerManager.GetRedPointCount(pelvavio.FuncAlert.enmFuncAlert_EVPinvite) > 0;
            this.chatRedPointGo.SetActive(flag);
        }

        /// <summary>
        /// This badge is only a yes/no flag with no count text, and any pending request shows it.
        /// </summary>
        private void RefreshFriendRequestRedPoint()
        {
            bool flag = PlayerManager.requestCount >= 1;
            this.friendRedPointGo.SetActive(flag);
        }

        /// <summary>
        /// Adds unread mail to the Defense skirmish reports that started after the timestamp saved
        /// under "KnownReport". The comparison is strict: with a saved stamp of 1000, reports
        /// starting at 900, 1000 and 1100 count as one new report.
        /// </summary>
        private void RefreshMailBoxState()
        {
            int newReportCount = 0;
            long saveTimeStamp = RedPointUtils.GetSaveTimeStamp("KnownReport");
            foreach (SkirmishReport report in PlayerManager.GetReports(ESkirmishCat.Defense, 0))
            {
                if (report.GetDigest().start_time > saveTimeStamp)
                {
                    newReportCount++;
                }
            }
            int total = PlayerManager.newMailCount + newReportCount;
            this.mailRedPointGo.SetActive(total > 0);
            this.mailCountText.text = total.ToString();
        }

        private void RefreshShopRedPoint()
        {
            int totalBuildingAvailableCount = RedPointUtils.GetTotalBuildingAvailableCount();
            this.shopRedpointGo.SetActive(totalBuildingAvailableCount > 0);
            this.shopCountText.text = totalBuildingAvailableCount.ToString();
        }

        /// <summary>
        /// The checks run in order and stop at the first true result. The badge therefore says only
        /// whether any source applies, not how many do.
        /// </summary>
        private void RefreshStarRedPoint()
        {
            bool flag = false;
            flag = RedPointUtils.AnyNewBossOrNewStarSlot();
            if (!flag)
            {
                flag = RedPointUtils.AnyUnlockableStar();
            }
            if (!flag)
            {
                flag = RedPointUtils.AnyPlanetNewScienceLevel();
            }
            if (!flag)
            {
                flag = RedPointUtils.AnyScienceCanUpgrade();
            }
            this.starRedPointGo.SetActive(flag);
        }
    }
}
