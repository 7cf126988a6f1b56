/*
 * Fills the resource-reward tip each time it is enabled, using the reward ID that RankingUI stores
 * in the static rewardId just before it activates the tip.
 */
namespace ME.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using ME;
    using Entity;
    using ME.Data;

    public class ResourceTips : MonoBehaviour
    {
        public Image icon;
        public Text reward;
        public Text des;
        public Text require;
        /// <summary>
        /// Shared by every instance; it must be set before the tip's GameObject is enabled, because
        /// OnEnable reads it.
        /// </summary>
        public static int rewardId;

        void Start()
        {

        }

        void OnEnable()
        {
            var rewardData = GameData.LoadRankRewardData(rewardId);
            if (rewardData == null)
                return;
            int tempID = 0;
            int rewardCount = 0;
            // Keeps only the last openReward entry; an empty table leaves the ID and the count at
            // 0.
            foreach (var p in rewardData.openReward)
            {
                tempID = p.Key;
                rewardCount = p.Value;
            }
            string word = UIUtils.GetResourceName(tempID);
            // Builds the key the same way as the ranking screen: the text after the first
            // underscore, prefixed with @, with a 充值界面 fallback when the first lookup is empty.
            word = "@" + word.Substring(word.IndexOf("_") + 1);
            string LocalizeName = Localization.StringProvider.LoadString("ui", word);
            if (LocalizeName == string.Empty)
            {
                LocalizeName = Localization.StringProvider.LoadString("ui", "充值界面", word);
            }
            des.text = Localization.StringProvider.LoadString("ui", "排行界面", "奖励:") + LocalizeName + " x" + rewardCount.ToString();
            reward.text = rewardCount.ToString() + " " + LocalizeName;
            require.text = rewardData.rankRequirement.ToString();
            icon.sprite = UIUtils.GetResourceSprite(tempID);
            int requit_count = ME.Entity.PlayerManager.mainPlayer.GetInteger("杯数");
            // The requirement turns red when the player's 杯数 value is below it.
            if (requit_count < rewardData.rankRequirement)
            {
                require.color = UnityEngine.Color.red;
            }
            else
            {
                require.color = UnityEngine.Color.white;
            }
        }
    }
}
