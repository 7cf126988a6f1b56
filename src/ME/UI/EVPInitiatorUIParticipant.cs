/*
 * Draws one participant slot of the initiator screen. An empty slot becomes an invite button. A
 * filled slot shows the player's name and either their damage share or a localized status.
 */
using ME.Entity;
using ME.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class EVPInitiatorUIParticipant : Frame
    {
        public Button button;
        public GameObject initiatorGo;
        public GameObject inviteGo;
        public Image[] backgroundImages;
        public Text nameText;
        public Text percentText;

        /// <summary>
        /// Null means this slot has no player. The slot is then greyed, and it stays clickable for
        /// inviting only until the fight is over.
        /// </summary>
        public void SetInfo(pelvavio.battle.EVPPlayerInfo info)
        {
            inviteGo.SetActive(info == null);

            if (info == null)
            {
                for (int i = 0, imax = backgroundImages.Length; i < imax; i++)
                {
                    backgroundImages[i].color = Color.gray;
                }
                button.interactable = !IsEnd();
                return;
            }

            // Marks the local player's own slot, compared by guid.
            bool isInitiator = info.id == PlayerManager.mainPlayer.guid;
            initiatorGo.SetActive(isInitiator);
            button.interactable = false;

            nameText.text = info.name;

            // A negative profession is treated as not ready, so a localized status replaces the
            // percentage.
            if (info.profession >= 0)
            {
                for (int i = 0, imax = backgroundImages.Length; i < imax; i++)
                {
                    backgroundImages[i].color = new Color32(253, 201, 51, 255);
                }
                // percent is in hundredths of a percent: 2550 shows as 25.5%.
                percentText.text = (info.percent / 100f) + "%";
            }
            else
            {
                for (int i = 0, imax = backgroundImages.Length; i < imax; i++)
                {
                    backgroundImages[i].color = Color.white;
                }
                percentText.text = StringProvider.LoadString("ui", "EVP发起者界面", "@准备中");
            }
        }

        /// <summary>
        /// Reads the current EVP from PlayerManager, not the info passed to SetInfo. Returns false
        /// when there is none.
        /// </summary>
        private bool IsEnd()
        {
            pelvavio.battle.BasicEVPInfo info = PlayerManager.GetCurrentEVPInfo();
            if (info == null)
            {
                return false;
            }
            int totalPercent = 0;
            for (int i = 0, imax = info.players.Count; i < imax; i++)
            {
                totalPercent += info.players[i].percent;
            }
            // The fight counts as over when the shares add up to 10000, the whole boss.
            return totalPercent >= 10000;
        }
    }
}
