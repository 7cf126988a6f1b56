/*
 * Shows one speaker in a scripted dialog: a name, stacked portrait images, focus dimming and a
 * continue arrow. The int overload of SetNPCID resolves a display name and passes it to the string
 * overload, which loads one sprite onto three portrait images.
 */
using UnityEngine;

using ME.Localization;
using ME.Utils;
using ME.Entity;
using UnityEngine.UI;

namespace ME.UI
{
    public class NPCScenarioItem : MonoBehaviour
    {
        private const string PLAYERPORTRAIT = "zhujue";
        private const string WHISPER = "eryujingling";
        private const int PLAYERID = -1;

        public Text npcName;
        public GameObject npcNameItem;
        public Image npcPortrait;
        public Image npcPortraitBG;
        public Image npcPortraitAbove;
        public Image npcPortraitAdditive;
        public GameObject dialogArrowObj;


        #region interface
        /// <summary>
        /// PLAYERID (-1) uses the main player's name, and any other id looks up the NPC's
        /// SoldierData.
        /// </summary>
        public void SetNPCID(int id, string portrait)
        {
            var npcNameStr = string.Empty;
            if (id != PLAYERID)
            {
                ME.Entity.SoldierData data = GameData.GetNPCDataByID(id);
                npcNameStr = Strings.GetSoldierVars(data, -1, "text");
            }
            else
            {
                npcNameStr = PlayerManager.mainPlayer.name;
            }
            SetNPCID(npcNameStr, portrait);
        }

        public void SetNPCID(string npcNameStr, string portrait)
        {
            // An empty or null portrait hides the panel. A null portrait stops here.
            gameObject.SetActive(!string.IsNullOrEmpty(portrait));
            if (npcPortraitAbove != null)
            {
                npcPortraitAbove.gameObject.SetActive(false);
            }
            if (portrait == null)
            {
                return;
            }

            // The player portrait key is swapped for the player's own portrait. A name containing
            // WHISPER shows that sprite on the above layer and uses a fixed sprite for the base
            // layers.
            if (portrait == PLAYERPORTRAIT)
            {
                portrait = PlayerManager.mainSoldier.GetPlayerPortrait();
            }
            else if (portrait.IndexOf(WHISPER) >= 0)
            {
                Sprite sp2 = AtlasFinder.LoadSprite(portrait);
                npcPortraitAbove.sprite = sp2;
                npcPortraitAbove.SetNativeSize();
                npcPortraitAbove.gameObject.SetActive(true);

                portrait = "eryujingling1";
            }
            Sprite sp = AtlasFinder.LoadSprite(portrait);
            npcPortrait.sprite = sp;
            npcPortraitBG.sprite = sp;
            npcPortraitAdditive.sprite = sp;
            npcPortrait.SetNativeSize();
            npcPortraitBG.SetNativeSize();
            npcPortraitAdditive.SetNativeSize();

            npcName.text = npcNameStr;
        }

        /// <summary>
        /// When unfocused, the portrait and the above layer are tinted black at 0.31 alpha, the
        /// additive layer is shown, and the name and arrow are hidden.
        /// </summary>
        public void SetFocusOnState(bool focusOnFlag)
        {
            npcPortraitAdditive.gameObject.SetActive(!focusOnFlag);
            npcPortrait.color = focusOnFlag ? new Color(1, 1, 1, 1) : new Color(0, 0, 0, 0.31f);
            npcPortraitAbove.color = focusOnFlag ? new Color(1, 1, 1, 1) : new Color(0, 0, 0, 0.31f);
            npcNameItem.gameObject.SetActive(focusOnFlag);
            SetDialogArrow(focusOnFlag);
        }

        public void SetDialogArrow(bool showDialogArrow)
        {
            dialogArrowObj.SetActive(showDialogArrow);
        }
        #endregion
    }
}
