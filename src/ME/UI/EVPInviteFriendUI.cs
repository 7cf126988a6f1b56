/*
 * Invite-friends screen for the current EVP. ReDraw sizes the looping scroll list to
 * PlayerManager.friendList and rebuilds its rows, on Start and on every EVP refresh. Rows call
 * Select when their toggle changes. Select keeps _selectedCharIDs within the mission's
 * cooperateAmount minus one, and Invite sends that list to PlayerManager.
 */
using System.Collections.Generic;
using ME.Entity;
using ME.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class EVPInviteFriendUI : Frame
    {
        public EVPInviteFriendItem friendItem;
        public LoopVerticalScrollRect friendListScroll;
        public Text selectedCountText;

        /// <summary>
        /// Chosen friend ids. They are kept across ReDraw, so rebuilt rows can read their state
        /// through IsSelected.
        /// </summary>
        private List<int> _selectedCharIDs = new List<int>();

        // Overrides
        protected override void Start()
        {
            base.Start();
            ReDraw();
            // Events
            PlayerManager.EVPRefreshEvent += ReDraw;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Events
            PlayerManager.EVPRefreshEvent -= ReDraw;
        }

        // Methods
        public void ReDraw()
        {
            // totalCount is set before the cells are cleared and refilled, so the list matches the
            // current friend count.
            friendListScroll.totalCount = PlayerManager.friendList.Count;
            friendListScroll.cacheExtendCount = 2;
            friendListScroll.ClearCells();
            friendListScroll.RefillCells();
        }

        public bool IsSelected(int charID)
        {
            return _selectedCharIDs.Contains(charID);
        }

        /// <summary>
        /// Does nothing when there is no current EVP or no mission data; the toggle then keeps the
        /// state it was given.
        /// </summary>
        public void Select(EVPInviteFriendItem item)
        {
            pelvavio.battle.BasicEVPInfo info = PlayerManager.GetCurrentEVPInfo();
            if (info == null)
            {
                return;
            }
            EVPMissionData data = GameData.LoadEVPMissionData(info.EVP_type);
            if (data == null)
            {
                return;
            }

            if (item.toggle.isOn)
            {
                // 如果选择人数超出EVP人数上限，则不能选择
                if (_selectedCharIDs.Count >= data.cooperateAmount - 1)
                {
                    // With cooperateAmount 4 the cap is 3. Turning on a fourth friend switches the
                    // toggle back off and leaves the count text unchanged.
                    item.toggle.isOn = false;
                    return;
                }
                // The Contains check stops an id from being added twice.
                if (!_selectedCharIDs.Contains(item.charID))
                {
                    _selectedCharIDs.Add(item.charID);
                }
            }
            else
            {
                _selectedCharIDs.Remove(item.charID);
            }
            // For example, this shows 2/3 after two picks when cooperateAmount is 4.
            selectedCountText.text = _selectedCharIDs.Count + "/" + (data.cooperateAmount - 1);
        }

        // button
        public void Invite()
        {
            PlayerManager.InviteToEVP(_selectedCharIDs);
        }
    }
}
