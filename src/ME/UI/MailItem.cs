/*
 * Binds a mail to its list row. Time, sender and content are set once. Reward slots and the claim
 * button are redrawn by UpdateInfo, which runs immediately and again each time the mail raises
 * onChange. The row holds one subscription at a time and drops it on destroy, and the claim button
 * forwards to the bound mail.
 */
using UnityEngine;
using UnityEngine.UI;
using ME;
using ME.Entity;
using ME.Localization;

namespace ME.UI
{
    public class MailItem : MonoBehaviour
    {
        public Text mailTime;

        public Text sender;

        public Text content;

        public Image[] rewardsIcon;

        public Image[] rewardsBg;

        public Text[] rewardsCount;

        public GameObject getButton;

        public Text getState;

        private Mail _mail;

        public void SetMailInfo(Mail mail)
        {
            if (_mail != null)
            {
                _mail.onChange -= UpdateInfo;
            }
            _mail = mail;
            // creatTime holds seconds and is turned into a game time for display.
            mailTime.text = GameTime.FromSeconds(mail.creatTime).ToString();
            // The localized sender template takes the sender name as {0}.
            sender.text = string.Format(StringProvider.LoadString("ui", "邮箱", "@发件人"), mail.sender);
            content.text = mail.content;

            // Unsubscribed in OnDestroy; if SetMailInfo is called again on this item, the earlier
            // mail's handler is removed first.
            _mail.onChange += UpdateInfo;

            UpdateInfo(mail, null);
        }

        void OnDestroy()
        {
            if (_mail != null)
            {
                _mail.onChange -= UpdateInfo;
            }
        }

        private void UpdateInfo(object ob, System.EventArgs ar)
        {
            // The event sender is expected to be the mail itself; anything else is ignored.
            var mail = ob as Mail;
            if (mail == null)
            {
                return;
            }
            // The length of rewardsIcon sets the slot count, so rewardsBg and rewardsCount need at
            // least as many entries. Rewards beyond the slot count are not shown.
            for (int i = 0, max = rewardsIcon.Length; i < max; i++)
            {
                // Both objects are re-enabled first because an earlier redraw may have hidden this
                // slot.
                rewardsIcon[i].gameObject.SetActive(true);
                rewardsCount[i].gameObject.SetActive(true);
                if (mail.haveGot)
                {
                    // Claimed rewards get a tint; unclaimed ones are reset to white.
                    rewardsIcon[i].color = new Color32(0, 255, 255, 255);
                }
                else
                {
                    rewardsIcon[i].color = Color.white;
                }

                if (i < mail.rewards.Count)
                {
                    // Reward ids that have item data use the item's icon; any other id falls back
                    // to the resource sprite for that id.
                    ItemBaseData itemData = GameData.LoadItemBaseData(mail.rewards[i].id);
                    if (itemData != null)
                    {
                        rewardsIcon[i].sprite = AtlasFinder.LoadSprite(itemData.icon);
                    }
                    else
                    {
                        rewardsIcon[i].sprite = UIUtils.GetResourceSprite(mail.rewards[i].id);
                    }
                    rewardsCount[i].text = "x" + mail.rewards[i].count.ToString();
                    rewardsBg[i].sprite = AtlasFinder.LoadSprite("材料通用底板");
                }
                else
                {
                    // Unused slots hide the icon and count and switch the background to the
                    // empty-slot sprite; for example, two rewards in four slots leave slots 2 and
                    // 3 empty.
                    rewardsIcon[i].gameObject.SetActive(false);
                    rewardsCount[i].gameObject.SetActive(false);
                    rewardsBg[i].sprite = AtlasFinder.LoadSprite("附件栏为空");
                }
            }
            // With attachments and unclaimed mail, the button shows and getState is cleared.
            if (mail.rewards.Count == 0)
            {
                getButton.SetActive(false);
                getState.text = StringProvider.LoadString("ui", "邮箱", "@无附件");
            }
            else if (mail.haveGot)
            {
                getButton.SetActive(false);
                getState.text = StringProvider.LoadString("ui", "邮箱", "@附件已领取");
            }
            else
            {
                getButton.SetActive(true);
                getState.text = string.Empty;
            }
        }

        public void GetReward()
        {
            // Needs a prior SetMailInfo call so that _mail is set.
            _mail.GetReward();
        }
    }
}
