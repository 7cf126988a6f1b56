/*
 * Fills one reusable row of the friend UI, used for the friend list, friend applications and
 * search results. ScrollCellIndex reads the current tab from FriendUI, takes the entry at the
 * given index from the matching PlayerManager list and fills the row. It keeps the character id
 * for the button handlers. Accept, reject and send call PlayerManager, then register a handler on
 * the returned session id. The accept and send handlers map specific error codes to notice windows
 * and otherwise update local lists and redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ME.Utils;
using pelvavio;
using ME.Entity;
using ME.Localization;

namespace ME.UI
{
    public class FriendItem : MonoBehaviour
    {
        public Text roleName;
        public Text guildName;
        public Text levelText;
        public Text timeStampText;
        public Image professionIcon;
        public Image roleHeadPortrait;
        public Image cupRankSprite;
        public Text cupText;

        public GameObject onlineState;
        public Image onlineStateImage;
        public Text onlineStateText;
        public Image roleStateSprite;

        public GameObject applyBtnList;
        public GameObject friendBtnList;
        public GameObject addFriendBtnList;
        public Image addFriendBtnImage;

        public GameObject interactBtnRoot;
        public GameObject meObj;

        private enum FriendItemType
        {
            FriendList,
            AddFriend,
            FriendApply,
        }

        protected int curItemID;
        public int friendItemID
        {
            get { return curItemID; }
        }
        private FriendUI.ToggleType curItemType;

        private FriendUI _attachedUI;

        /// <summary>
        /// Looks up the parent UI by name and caches it. If the lookup is not a FriendUI the cache
        /// stays null and the lookup repeats on the next access.
        /// </summary>
        private FriendUI attachedUI
        {
            get
            {
                if (_attachedUI == null)
                {
                    object ui = UIManager.Find("好友界面");
                    FriendUI fui = ui as FriendUI;
                    _attachedUI = fui;
                }
                return _attachedUI;
            }
        }


        void ScrollCellIndex(int index)
        {
            // curItemType must be set before SetSocialCharInfo, which reads it to choose the row's
            // layout.
            curItemType = attachedUI.curToggle;

            ClientSocialCharInfo info = null;
            switch (curItemType)
            {
                case FriendUI.ToggleType.FriendList:
                    info = ME.Entity.PlayerManager.friendList[index].info;
                    SetSocialCharInfo(info);

                    break;
                case FriendUI.ToggleType.FriendApply:
                    var friendInfo = ME.Entity.PlayerManager.friendRequireList[index];
                    info = friendInfo.info;
                    SetSocialCharInfo(info);
                    // Shows the time since the request as the current game seconds minus
                    // requiretime, followed by a localised suffix.
                    timeStampText.text = GameTime.TimeToString(GameTime.seconds - friendInfo.requiretime) + StringProvider.LoadString("ui", "@ago");

                    break;
                case FriendUI.ToggleType.AddFriend:
                    info = ME.Entity.PlayerManager.searchFriendList[index];
                    SetSocialCharInfo(info);
                    break;
            }
            // Falls back to -1 when no tab case matched and info stayed null.
            curItemID = info != null ? info.charid : -1;
        }



        public void SetSocialCharInfo(ClientSocialCharInfo info)
        {
            curItemID = info.charid;
            roleName.text = info.name;
            levelText.text = UIUtils.FormatLevel(info.level);
            professionIcon.sprite = UIUtils.GetProfessionSprite(info.profession);

            // Exactly one of the three button groups below is shown, matching the tab.
            bool isFriendList = curItemType == FriendUI.ToggleType.FriendList;
            bool isApply = curItemType == FriendUI.ToggleType.FriendApply;
            bool isAddFriend = curItemType == FriendUI.ToggleType.AddFriend;

            timeStampText.gameObject.SetActive(isApply);
            // Application rows show the timestamp in place of the online indicator.
            onlineState.gameObject.SetActive(!isApply);
            if (!isApply)
            {
                bool online = info.online == 1;
                string spriteName = online ? "好友界面_在线" : "好友界面_离线";
                onlineStateImage.sprite = AtlasFinder.LoadSprite(spriteName);
                string onlineString = online ? "@在线" : "@离线";
                onlineStateText.text = StringProvider.LoadString("ui", "好友界面", onlineString);
            }


            friendBtnList.SetActive(isFriendList);
            applyBtnList.SetActive(isApply);
            addFriendBtnList.SetActive(isAddFriend);

            if (isAddFriend)
            {
                // self here is true when the row is someone other than the main player. The add
                // button is enabled only for another player who is not already a friend. On the
                // player's own row the button shows the already-friend sprite, is disabled, and
                // meObj is shown.
                bool self = curItemID != ME.Entity.PlayerManager.mainPlayer.guid;
                bool isAlreadyFriend = ME.Entity.PlayerManager.FindFriend(curItemID);
                bool enable = self && !isAlreadyFriend;
                string addBtn = enable ? "好友界面_添加好友" : "好友界面_已是好友";
                addFriendBtnImage.sprite = AtlasFinder.LoadSprite(addBtn);

                // Resized to the sprite because the enabled and disabled sprites can differ in
                // size.
                addFriendBtnImage.SetNativeSize();
                addFriendBtnImage.GetComponent<Button>().interactable = enable;
                bool isMe = (curItemID == ME.Entity.PlayerManager.mainPlayer.guid);
                meObj.SetActive(isMe);
            }
            else
            {
                meObj.SetActive(false);
            }

            cupText.text = info.cup.ToString();
        }

        public void AcceptFriendRequire()
        {
            int sessionID = ME.Entity.PlayerManager.ProcessFriendRequire(curItemID, true);
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionID, (object msg) =>
            {
                MessageResponse resp = msg as MessageResponse;

                // Two specific error codes open friend-limit notices. Any other response counts as
                // success: the request is removed, a message is shown, and the friend list is
                // requested again so the UI redraws once it arrives.
                if (resp.error_code == System.Convert.ToInt64("80021018", 16))
                {
                    attachedUI.OpenNoticeWindow(FriendUI.NotifyWindowType.TargetFriendFull);
                }
                else if (resp.error_code == System.Convert.ToInt64("80021019", 16))
                {
                    attachedUI.OpenNoticeWindow(FriendUI.NotifyWindowType.FriendFull);
                }
                else
                {

                    ME.Entity.PlayerManager.RemoveFriendRequire(curItemID);
                    Messages.Show(StringProvider.LoadString("ui", "好友界面", "@已经添加好友"));
                    int sid = GameConnection.Send(new pelvavio.game.MessageReqFriendList());
                    GameConnection.RegisterWithSessionID<MessageResponse>(sid, (object msg2) =>
                    {
                        attachedUI.ReDraw();
                    }, true);
                }

            }, true);
        }

        public void RejectFriendRequire()
        {
            // The rejection is treated as done whatever the response holds. The request is removed
            // and the UI redrawn.
            int sessionID = ME.Entity.PlayerManager.ProcessFriendRequire(curItemID, false);
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionID, (object msg) =>
            {
                ME.Entity.PlayerManager.RemoveFriendRequire(curItemID);
                Messages.Show(StringProvider.LoadString("ui", "好友界面", "@已经拒绝好友"));
                attachedUI.ReDraw();

            }, true);
        }

        public void SendFriendRequire()
        {
            int sessionID = ME.Entity.PlayerManager.SendFriendRequire(curItemID);
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionID, (object msg) =>
            {
                MessageResponse resp = msg as MessageResponse;
                // Four specific error codes each open their own notice window. Anything else
                // removes the row from the search results and redraws.
                if (resp.error_code == System.Convert.ToInt64("80021018", 16))
                {
                    attachedUI.OpenNoticeWindow(FriendUI.NotifyWindowType.TargetFriendFull);
                }
                else if (resp.error_code == System.Convert.ToInt64("80021019", 16))
                {
                    attachedUI.OpenNoticeWindow(FriendUI.NotifyWindowType.FriendFull);
                }
                else if (resp.error_code == System.Convert.ToInt64("80021017", 16))
                {
                    attachedUI.OpenNoticeWindow(FriendUI.NotifyWindowType.InRequestList);
                }
                else if (resp.error_code == System.Convert.ToInt64("8002101A", 16))
                {
                    attachedUI.OpenNoticeWindow(FriendUI.NotifyWindowType.TargetRequestFull);
                }
                else
                {
                    ME.Entity.PlayerManager.RemoveSearchResult(curItemID);

                    Messages.Show(StringProvider.LoadString("ui", "好友界面", "@邀请已经提交"));
                    attachedUI.ReDraw();
                }
            }, true);
        }

        public void ClickFriendItem()
        {
            // Passes this row to the parent UI, which handles what a click on a friend row does.
            attachedUI.ClickFriendListItem(this);
        }
    }
}
