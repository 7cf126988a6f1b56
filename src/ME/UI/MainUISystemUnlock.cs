/*
 * Shows or hides the main screen's system buttons according to unlock progress, and hands out the
 * images that unlock animations fly toward. Awake calls SetUIElements, which runs four passes in
 * order: it hides everything GetLockedSystems reports for categories 2 and 3, shows each unlocked
 * system, then hides each entry still in the unlock queue. Because the queue pass runs last, a
 * system that is both unlocked and queued stays hidden until DisplaySystemBtn is called for it, as
 * StepwiseUnlockUI does.
 */
namespace ME.UI
{
    using ME;
    using ME.Entity;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class MainUISystemUnlock : MonoBehaviour
    {
        private const int ColonySystem = 90000010;
        private const int CupResource = 0x193;
        private const int SnorchResource = 0x130;
        private const int GoldResource = 0x12d;
        private const int EquipMaterResourec = 0x131;
        private const int BossAssetClass = 0x1004;
        public GameObject colonyBtn;
        public Image colonyImage;
        public GameObject snorchObj;
        public Image snorchImage;
        public GameObject cupObj;
        public Image cupImage;
        public Image resourceRootImage;

        private void Awake()
        {
            this.SetUIElements();
        }

        /// <summary>
        /// Only the colony, cup and snorch ids map to objects. Any other id, including the
        /// remaining resource ids, is ignored.
        /// </summary>
        public void DisplaySystemBtn(int id, bool activeFlag)
        {
            GameObject btn = null;
            switch (id)
            {
                case 90000010:
                    btn = this.colonyBtn;
                    break;

                case 0x193:
                    btn = this.cupObj;
                    break;

                case 0x130:
                    btn = this.snorchObj;
                    break;
            }
            if (btn != null)
            {
                btn.gameObject.SetActive(activeFlag);
            }
        }

        /// <summary>
        /// The three resource ids that have no button of their own share resourceRootImage. An id
        /// not listed here returns null.
        /// </summary>
        public Image GetSystemImage(int id)
        {
            Image colonyImage = null;
            switch (id)
            {
                case 90000010:
                    colonyImage = this.colonyImage;
                    break;

                case 0x130:
                    colonyImage = this.snorchImage;
                    break;

                case 0x193:
                    colonyImage = this.cupImage;
                    break;

                case 0x12d:
                    colonyImage = this.resourceRootImage;
                    break;

                case 0x131:
                    colonyImage = this.resourceRootImage;
                    break;

                case 0x1004:
                    colonyImage = this.resourceRootImage;
                    break;
            }
            return colonyImage;
        }

        public void SetUIElements()
        {
            int i;
            List<StepwiseUnlockData> lockedSystems = PlayerManager.GetLockedSystems(2);
            List<StepwiseUnlockData> lockedResources = PlayerManager.GetLockedSystems(3);
            int count = lockedSystems.Count;
            for (i = 0; i < count; i++)
            {
                this.DisplaySystemBtn(lockedSystems[i].system, false);
            }
            count = lockedResources.Count;
            for (i = 0; i < count; i++)
            {
                this.DisplaySystemBtn(lockedResources[i].system, false);
            }
            List<int> systemUnlockIDs = PlayerManager.systemUnlockIDs;
            StepwiseUnlockData data = null;
            count = systemUnlockIDs.Count;
            for (i = 0; i < count; i++)
            {
                // Unlocked and queued entries hold config ids, so each one is resolved to its data
                // record to get the system id that the buttons are keyed by.
                data = GameData.LoadStepwiseUnlockData(systemUnlockIDs[i]);
                this.DisplaySystemBtn(data.system, true);
            }
            List<int> unlockQueue = PlayerManager.unlockQueue;
            count = unlockQueue.Count;
            for (i = 0; i < count; i++)
            {
                data = GameData.LoadStepwiseUnlockData(unlockQueue[i]);
                this.DisplaySystemBtn(data.system, false);
            }
        }
    }
}
