/*
 * One row of the friend invite list, filled from PlayerManager.friendList by index. It shows the
 * friend's level, profession, online state and cups. The toggle state has two sources: friends
 * already in the current EVP are locked on, and the rest mirror the selection kept in
 * EVPInviteFriendUI.
 */
using ME.Entity;
using ME.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class EVPInviteFriendItem : MonoBehaviour
    {
        public EVPInviteFriendUI evpInviteFriendUI;
        public Image professionImage;
        public Text levelText;
        public Text nameText;
        public Image onlineStateImage;
        public Text onlineStateText;
        public Text cupText;
        public Toggle toggle;
        public GameObject chosenGo;

        /// <summary>
        /// Id of the friend this row currently shows.
        /// </summary>
        public int charID
        {
            get;
            private set;
        }

        private void ScrollCellIndex(int index)
        {
            // Filling the row first updates charID, which both checks below use.
            SetSocialCharInfo(PlayerManager.friendList[index].info);
            // Friends who are already among the EVP players can't be picked or unpicked.
            if (IsInvited(charID))
            {
                toggle.isOn = true;
                toggle.interactable = false;
                chosenGo.SetActive(true);
            }
            else
            {
                // EVPInviteFriendUI holds the selection, not the row. The toggle is rebuilt from
                // it every time the row is filled.
                toggle.isOn = evpInviteFriendUI.IsSelected(charID);
                toggle.interactable = true;
                chosenGo.SetActive(false);
            }
        }

        public void SetSocialCharInfo(pelvavio.ClientSocialCharInfo info)
        {
            charID = info.charid;
            nameText.text = info.name;
            levelText.text = UIUtils.FormatLevel(info.level);
            professionImage.sprite = UIUtils.GetProfessionSprite(info.profession);

            // 在线状态
            bool isOnline = info.online == 1;
            // Only online == 1 counts as online. Any other value shows the offline sprite and
            // text.
            string spriteName = isOnline ? "好友界面_在线" : "好友界面_离线";
            onlineStateImage.sprite = AtlasFinder.LoadSprite(spriteName);
            string stringKey = isOnline ? "@在线" : "@离线";
            onlineStateText.text = StringProvider.LoadString("ui", "好友界面", stringKey);

            cupText.text = info.cup.ToString();
        }

        /// <summary>
        /// Scans the current EVP's players one by one. Returns false when there is no current EVP.
        /// </summary>
        private bool IsInvited(int charID)
        {
            pelvavio.battle.BasicEVPInfo info = PlayerManager.GetCurrentEVPInfo();
            if (info == null)
            {
                return false;
            }
            for (int i = 0, imax = info.players.Count; i < imax; i++)
            {
                if (info.players[i].id == charID)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
