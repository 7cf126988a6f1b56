/*
 * Tooltip showing one resource's held amount, storage limit, production rate and protected amount.
 * SetResourceInfo fills it for an id on each call. Which title rows apply depends on the id, so
 * ShowAllGos makes every title visible again before the id-specific switch hides some. OnEnable
 * reloads the localized titles each time the bubble is shown.
 */
namespace ME.UI
{
    using ME;
    using ME.Entity;
    using ME.Localization;
    using pelvavio.game;
    using UnityEngine;
    using UnityEngine.UI;

    public class OwnResourceBubble : MonoBehaviour
    {
        public Text nameText;
        public Text allText;
        public Text stroageText;
        public Text speedText;
        public Text protectText;
        public Text allTitleText;
        public Text stroageTitleText;
        public Text speedTitleText;
        public Text protectTitleText;
        public GameObject speedUpGo;

        private void OnEnable()
        {
            this.allTitleText.text = StringProvider.LoadString("ui", "主界面", "@所有量:");
            this.stroageTitleText.text = StringProvider.LoadString("ui", "主界面", "@生产库量:");
            this.speedTitleText.text = StringProvider.LoadString("ui", "主界面", "@生产库速:");
            this.protectTitleText.text = StringProvider.LoadString("ui", "主界面", "@保险库量:");
        }

        public void SetResourceInfo(int id)
        {
            Player mainPlayer = PlayerManager.mainPlayer;
            this.nameText.text = StringProvider.LoadString("ui", UIUtils.GetResourceName(id));
            this.allText.text = mainPlayer.GetResource(id).ToString();
            this.protectText.text = mainPlayer.GetSafeResource(id).ToString();
            int speed = 0;
            PlayerStar star = null;
            this.ShowAllGos();
            // Only the values that MainUISystemUnlock names GoldResource, EquipMaterResourec and
            // BossAssetClass read a rate from the player's star of that type; every other id shows
            // "0/h". The BossAssetClass value also hides the amount, storage and protected titles.
            // The values 0x1005 to 0x100A hide only the rate title.
            switch (id)
            {
                case 0x12d:
                    star = mainPlayer.GetStarByType(id);
                    if (star != null)
                    {
                        speed = star.GetProduceSpeed();
                    }
                    break;

                case 0x131:
                    star = mainPlayer.GetStarByType(id);
                    if (star != null)
                    {
                        speed = star.GetProduceSpeed();
                    }
                    break;

                case 0x1004:
                    star = mainPlayer.GetStarByType(id);
                    if (star != null)
                    {
                        speed = star.GetProduceSpeed();
                    }
                    this.allTitleText.gameObject.SetActive(false);
                    this.stroageTitleText.gameObject.SetActive(false);
                    this.protectTitleText.gameObject.SetActive(false);
                    break;

                case 0x1005:
                case 0x1006:
                case 0x1007:
                case 0x1008:
                case 0x1009:
                case 0x100a:
                    this.speedTitleText.gameObject.SetActive(false);
                    break;
            }
            int resourceToplimit = PlayerManager.mainPlayer.GetResourceToplimit(id);
            this.stroageText.text = resourceToplimit.ToString();
            this.speedText.text = speed.ToString() + "/h";
            // A missing star counts as normal. Any other star status uses the first color for the
            // rate and shows speedUpGo.
            bool flag = (star == null) || (star.status == ClientProduceStatus.enmClientProduceStatus_Normal);
            this.speedText.color = !flag ? ((Color) new Color32(80, 150, 15, 0xff)) : ((Color) new Color32(60, 0x7d, 160, 0xff));
            this.speedUpGo.SetActive(!flag);
        }

        private void ShowAllGos()
        {
            this.allTitleText.gameObject.SetActive(true);
            this.stroageTitleText.gameObject.SetActive(true);
            this.speedTitleText.gameObject.SetActive(true);
            this.protectTitleText.gameObject.SetActive(true);
        }
    }
}
