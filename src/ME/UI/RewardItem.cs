/*
 * Renders one row of the cup-reward list and reports clicks and claims upward. ScrollCellIndex
 * loads the reward at the cell's index and infers its type from which record exists for its reward
 * key. It then sets the text, the icons, the claimed styling and whether the claim button shows.
 * RankingUI subscribes to rewardClick and rewardClaim when cells are recycled, and each row
 * redraws itself whenever RankReward.addRewardEvent fires.
 */
namespace ME.UI
{
    using pelvavio;
    using UnityEngine;
    using UnityEngine.UI;
    using System;

    public class RewardItem : MonoBehaviour
    {
        /// <summary>
        /// 点击时发送 1.自身 2.奖励id 3.类型
        /// </summary>
        public Action<System.Object, int, RankReward.DataType> rewardClick;
        /// <summary>
        /// Raised after a claim is sent, with the reward ID and the detected type; RankingUI uses
        /// it to show the claimed banner.
        /// </summary>
        public Action<int, RankReward.DataType> rewardClaim;

        public GameObject claimButton;

        public Image completed;

        public Text requirement;
        public Text title;
        public Image bg;
        public Image overhead;

        public Image rewardIconBorder;
        public Image resourceRewardBG;

        /// <summary>
        /// 点击装备区域
        /// </summary>
        public Button rewardArea;
        public Text rewardName;
        public Image rewardIcon;
        public Text rewardRequirement;
        /// <summary>
        /// Set by ScrollCellIndex and passed along with clicks and claims.
        /// </summary>
        RankReward.DataType datatype;
        int curIndex;
        string rewardAmount;
        int currid;
        /// <summary>
        /// Records whether the claimed tint is applied, so the tint is set once while the row shows
        /// as claimed; the unclaimed branch resets it.
        /// </summary>
        bool changedColor = false;
        void ScrollCellIndex(int index)
        {
            // Stores the index first so RefreshItem can redraw this same cell later; a missing
            // reward leaves the previous contents in place.
            curIndex = index;
            var data = RankReward.GetReward(index);
            if (data == null)
                return;
            currid = data.id;
            int tempID = 0;
            int rewardCount = 0;
            // Keeps the last openReward entry; with an empty table, tempID and rewardCount stay 0.
            foreach (var p in data.openReward)
            {
                tempID = p.Key;
                rewardCount = p.Value;
            }
            //根据类型给与不同显示
            ME.Entity.EquipData equipRecord = GameData.LoadEquipData(tempID);
            // Equipment is tested first, then outfit; a key that matches neither record is treated
            // as a resource.
            if (equipRecord == null)
            {
                ME.Entity.PanoplyData panopleyData = GameData.LoadPanoplyData(tempID);
                if (panopleyData == null)
                {
                    datatype = RankReward.DataType.resource;
                    //显示资源
                    string word = UIUtils.GetResourceName(tempID);
                    word = "@" + word.Substring(word.IndexOf("_") + 1);
                    string LocalizeName = Localization.StringProvider.LoadString("ui", word);
                    if (LocalizeName == string.Empty)
                    {
                        LocalizeName = Localization.StringProvider.LoadString("ui", "充值界面", word);
                    }

                    rewardName.text = LocalizeName + " x" + rewardCount.ToString();
                    // Drops everything up to and including the first underscore in the combined
                    // label; with no underscore, the text is unchanged.
                    rewardName.text = rewardName.text.Substring(rewardName.text.IndexOf("_") + 1);
                    rewardRequirement.text = string.Empty;
                    rewardIcon.sprite = UIUtils.GetResourceSprite(tempID);
                    rewardIconBorder.sprite = AtlasFinder.LoadSprite("时装边框");
                }
                else
                {
                    datatype = RankReward.DataType.outfit;
                    rewardName.text = Strings.GetPanoplyName(panopleyData.name);
                    rewardRequirement.text = string.Empty;
                    rewardIcon.sprite = AtlasFinder.LoadSprite(panopleyData.icon);
                    rewardIconBorder.sprite = AtlasFinder.LoadSprite("时装边框");
                }
            }
            else
            {
                datatype = RankReward.DataType.equip;
                rewardName.text = Strings.GetEquipName(equipRecord, 1);
                rewardRequirement.text = Localization.StringProvider.LoadString("ui", "排行界面", "@穿戴等级") + " : " + UIUtils.FormatLevel(equipRecord.reqLevel);
                rewardIcon.sprite = AtlasFinder.LoadSprite(equipRecord.icon);
                rewardIconBorder.sprite = AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame(equipRecord.quality));
            }

            requirement.text = data.rankRequirement.ToString();
            title.text = Localization.StringProvider.LoadString("ui", "排行界面", data.name);
            // A claimed row shows the completed mark, hides the claim button and switches to the
            // muted background and colours.
            if (RankReward.claimedRewards.Contains(data.id))
            {
                completed.gameObject.SetActive(true);
                claimButton.SetActive(false);
                overhead.color = new Color32(213, 192, 143, 255);
                bg.sprite = AtlasFinder.LoadSprite("排行榜底板_2");
                title.color = new Color32(219, 210, 187, 255);
                rewardName.color = new Color32(219, 210, 187, 255);
                if (!changedColor)
                {
                    rewardIconBorder.color = new Color32(60, 255, 255, 255);
                    rewardIcon.color = new Color32(0, 255, 255, 255);
                    resourceRewardBG.color = new Color32(0, 255, 255, 255);
                    changedColor = true;
                }
            }
            else
            {
                completed.gameObject.SetActive(false);
                overhead.color = new Color32(230, 216, 181, 255);
                bg.sprite = AtlasFinder.LoadSprite("排行榜底板_1");
                title.color = new Color32(253, 201, 51, 255);
                rewardName.color = new Color32(253, 201, 51, 255);
                rewardIconBorder.color = Color.white;
                rewardIcon.color = Color.white;
                resourceRewardBG.color = Color.white;
                changedColor = false;
            }
            // The claim button appears only when the player's 杯数 value meets the requirement and
            // the row is not already marked completed.
            if (data.rankRequirement > ME.Entity.PlayerManager.mainPlayer.GetInteger("杯数"))
            {
                requirement.color = Color.red;
                claimButton.SetActive(false);
            }
            else
            {
                requirement.color = Color.white;
                if (!completed.gameObject.activeSelf)
                {
                    claimButton.SetActive(true);
                }
            }
        }

        public void OnClickClaim()
        {
            // A full bag stops the claim before RankReward is told, so neither the claim nor the
            // callback runs.
            if (ME.Entity.PlayerManager.mainPlayer.isBagFull)
            {
                Messages.Show(Localization.StringProvider.LoadString("ui", "@背包已满"));
                return;
            }
            RankReward.OnRewardClaim(currid);
            if (rewardClaim != null)
                rewardClaim(currid, datatype);
        }

        public void OnClickReward()
        {
            if (rewardClick != null)
                rewardClick(this, currid, datatype);
        }

        void Awake()
        {
            // Subscribing in Awake makes every instance redraw its current index whenever
            // RankReward raises addRewardEvent.
            RankReward.addRewardEvent += RefreshItem;
        }

        void RefreshItem()
        {
            ScrollCellIndex(curIndex);
        }

        void OnDestroy()
        {
            rewardClick = null;
            // Unhooks from the static RankReward event so that a destroyed row is no longer
            // redrawn.
            RankReward.addRewardEvent -= RefreshItem;
        }
    }
}
