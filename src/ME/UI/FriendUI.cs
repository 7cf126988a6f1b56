/*
 * Runs the friends window, which has three tabs: the friend list, adding friends by name search,
 * and incoming friend requests. Switching tabs shows the matching panel, clears the search
 * results, hides the popup and calls ReDraw. For the list and request tabs, ReDraw sends a
 * PlayerManager request and registers a callback on the returned session id; the callback stores
 * the reply, refills the loop scroll and fades the rows in. Clicking a row works out its visible
 * row index and moves the one shared popup under that row, filled with buttons and actions from
 * UIUtils. Event handlers hide the popup when a list is dragged, redraw when a friend is removed,
 * and close the window when the view switches to the galaxy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;
using pelvavio;
using pelvavio.game;
using ME.Localization;

namespace ME.UI
{
    public class FriendUI : Frame
    {

        /// <summary>
        /// These values match the indices of toggles and gameObjects; OnToggleValueChange casts a
        /// list index straight to this enum, so the order must stay aligned with the inspector
        /// lists.
        /// </summary>
        public enum ToggleType
        {
            FriendList = 0,
            AddFriend = 1,
            FriendApply = 2,
        }

        /// <summary>
        /// Chooses the message OpenNoticeWindow shows; every case uses the same title key.
        /// </summary>
        public enum NotifyWindowType
        {
            TargetFriendFull = 0,
            FriendFull = 1,
            InRequestList = 2,
            TargetRequestFull = 3,
        }

        //UI components
        public Toggle applyToggle;
        /// <summary>
        /// Prefab, please initialize in inspector
        /// </summary>
        public FriendItem friendItem;
        /// <summary>
        /// [0]: FriendList, [1]: AddFriend, [2]: FriendApply
        /// </summary>
        public List<Toggle> toggles;
        /// <summary>
        /// [0]: FriendList, [1]: AddFriend, [2]: FriendApply
        /// </summary>
        public List<GameObject> gameObjects;

        public Text myIdText;
        public Text searchResultText;
        public LoopVerticalScrollRect friendListScroll;
        public LoopVerticalScrollRect addFriendScroll;
        public LoopVerticalScrollRect friendApplyScroll;
        public InputField searchNameField;
        public GameObject noticeWindow;
        public Text noticeText;
        public Text noticeTitle;
        /// <summary>
        /// This is a template only: Awake instantiates a private copy into _popFriendList, and that
        /// copy is the one that gets shown and reparented.
        /// </summary>
        public PopInteractList popFriendList;

        /// <summary>
        /// The single popup shared by all three lists; ClickFriendListItem moves it under whichever
        /// row was clicked.
        /// </summary>
        PopInteractList _popFriendList;
        /// <summary>
        /// The content parents of the three scrolls; ClickFriendListItem reads their anchored
        /// position and GridLayoutGroup cell size and spacing to find the clicked row's index.
        /// </summary>
        public GameObject friendListGrid;
        public GameObject friendApplyGrid;
        public GameObject addFriendGrid;

        /// <summary>
        /// SetActive is called by RedrawRequestRedPoint whenever at least one request is pending.
        /// </summary>
        public GameObject requestFullRedPoint;

        /// <summary>
        /// The tab currently shown. Its default is FriendList (0), so when Start selects toggles[0]
        /// no redraw is triggered there, and Start calls ReDraw itself.
        /// </summary>
        public ToggleType curToggle;

        protected override void Awake()
        {
            base.Awake();
            
            // Guards so the popup copy is created only once for this window.
            if (_popFriendList == null)
            {
                _popFriendList = UnityEngine.Object.Instantiate(popFriendList);
                // The copy is parented to the window so it goes away with it, and it stays hidden
                // until a row is clicked.
                _popFriendList.transform.SetParent(transform);
                _popFriendList.gameObject.SetActive(false);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // OnDestroy removes each of these subscriptions again.
            ME.Entity.PlayerManager.RemoveFriendEvent += HandleOnRemoveFriend;

            // Starting to drag any of the three lists hides the popup, because the popup is
            // attached to a row that moves with the scroll.
            friendListScroll.BeginDragEvent += HandleOnFriendListScroll;
            friendApplyScroll.BeginDragEvent += HandleOnFriendListScroll;
            addFriendScroll.BeginDragEvent += HandleOnFriendListScroll;

            // A switch to the galaxy view closes this window (see OnGalaxyStateChange).
            Controller.friendGalaxySwitch.StateChangeHandler += OnGalaxyStateChange;

            // Any UI raising OnReady hides the popup.
            UIManager.RegisterEvt("OnReady", HandleOnUIOpen);
        }

        protected override void Start()
        {
            base.Start();

            // Shows the first panel; curToggle already equals FriendList, so this call does not
            // redraw.
            OnToggleValueChange(toggles[0]);

            // The localized format string gets the main player's guid as its argument.
            myIdText.text =
                        string.Format(
                        StringProvider.LoadString("ui", "好友界面", "@我的ID"),
                        PlayerManager.mainPlayer.guid);

            ReDraw();

            // Base info carries the pending request count; the reply updates PlayerManager and
            // then the request tab label and red point.
            int sessionID = PlayerManager.SendFriendBaseInfoRequest();

            GameConnection.RegisterWithSessionID<MessagePushFriendBaseInfo>(sessionID, delegate (object msg)
            {
                MessagePushFriendBaseInfo response = msg as MessagePushFriendBaseInfo;

                if (response != null)
                {
                    PlayerManager.SC_GetBaseInfo(response);
                    RedrawRequestRedPoint();
                }
            });
        }

        public void OnToggleValueChange(Toggle toggle)
        {
            // A toggle switching off also raises this event; only the toggle turning on does
            // anything.
            if (!toggle.isOn)
            {
                return;
            }

            // If the toggle is not in toggles, the index is -1 and every panel is hidden.
            int tagetIndex = toggles.IndexOf(toggle);
            for (int i = 0, count = gameObjects.Count; i < count; i++)
            {
                gameObjects[i].SetActive(i == tagetIndex);
            }

            // Picking the already active tab only re-applies visibility. A real change clears the
            // old search results, hides the popup and loads the new tab's data.
            if ((int)curToggle != tagetIndex)
            {
                curToggle = (ToggleType)tagetIndex;
                PlayerManager.ClearSearchFriendsResult();
                _popFriendList.gameObject.SetActive(false);
                ReDraw();
            }
        }

        public override void Close()
        {
            base.Close();

            // When the window sits under a UIProxy, the whole proxy object is destroyed, not just
            // this window.
            var proxy = gameObject.GetComponentInParent<UIProxy>();
            if (proxy != null)
            {
                DestroyImmediate(proxy.gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }

        public void CloseNoticeWindow()
        {
            noticeWindow.gameObject.SetActive(false);
        }

        public void SearchRoles()
        {
            // Trimming means input made only of whitespace counts as empty.
            string content = searchNameField.text.Trim();

            if (!string.IsNullOrEmpty(content))
            {
                // The old result message is hidden while the search request is pending.
                int sessionID = PlayerManager.SearchRoleName(content);
                searchResultText.gameObject.SetActive(false);

                GameConnection.RegisterWithSessionID<MessageResponse>(sessionID, delegate (object rsp)
                {
                    // The add-friend list is rebuilt from the search results that PlayerManager
                    // holds once the reply arrives.
                    addFriendScroll.totalCount = PlayerManager.searchFriendList.Count;
                    addFriendScroll.cacheExtendCount = 2;
                    addFriendScroll.ClearCells();
                    addFriendScroll.RefillCells(0);

                    int searchFriendListCount = PlayerManager.searchFriendList.Count;
                    // An empty result plays the negative sound and shows the no-result text;
                    // otherwise the rows fade in one after another.
                    if (searchFriendListCount == 0)
                    {
                        GameAudio.PlayByName("负面反馈");
                        searchResultText.text = StringProvider.LoadString("ui", "好友界面", "@无搜索结果");
                        searchResultText.gameObject.SetActive(true);
                    }
                    else
                    {
                        GameAudio.PlayByName("点击按钮");
                        // Each row starts fully transparent and gets a delay of 0.05 per index, so
                        // the row with i = 3 starts after 0.15.
                        var tweens = addFriendScroll.GetComponentsInChildren<UguiTweenAlpha>();
                        for(int i = 0, count = tweens.Length; i < count; ++i)
                        {
                            tweens[i].GetComponent<CanvasGroup>().alpha = 0;
                            tweens[i].delay = i * 0.05f;
                            tweens[i].GetComponent<UIPlayTween>().Play(true);
                        }
                    }
                });
            }
            else
            {
                // An empty keyword clears the list and shows the empty-keyword message instead of
                // sending a request.
                addFriendScroll.ClearCells();
                GameAudio.PlayByName("负面反馈");
                searchResultText.text = StringProvider.LoadString("ui", "好友界面", "@关键字为空");
                searchResultText.gameObject.SetActive(true);
            }
        }

        public void ClickFriendListItem(FriendItem item)
        {
            GameObject currentGrid = null;
            LoopVerticalScrollRect currentScroll = null;

            // Picks the grid and scroll of the active tab, for the row-index math below.
            switch(curToggle)
            {
                case ToggleType.FriendList:
                    {
                        currentGrid = friendListGrid;
                        currentScroll = friendListScroll;
                    }
                    break;

                case ToggleType.FriendApply:
                    {
                        currentGrid = friendApplyGrid;
                        currentScroll = friendApplyScroll;
                    }
                    break;

                case ToggleType.AddFriend:
                    {
                        currentGrid = addFriendGrid;
                        currentScroll = addFriendScroll;
                    }
                    break;
            }

            // girdPosY is the content's scroll offset. It is subtracted so itemIndex counts rows
            // from the visible top of the list, not from the grid's first child.
            float girdPosY = currentGrid.GetComponent<RectTransform>().anchoredPosition.y;
            int childCount = currentGrid.transform.childCount;
            Transform child0 = currentGrid.transform.GetChild(0);
            float topItemPosY = child0.GetComponent<RectTransform>().anchoredPosition.y;
            float itemPosY = item.GetComponent<RectTransform>().anchoredPosition.y;
            // relativeY is the clicked row's offset from the first child; it is negative for rows
            // below it.
            float relativeY = -(topItemPosY - itemPosY);
            float itemHeight = currentGrid.GetComponent<GridLayoutGroup>().cellSize.y;
            float itemSpace = currentGrid.GetComponent<GridLayoutGroup>().spacing.y;
            // Example: grid at y 0, clicked row 200 below the top row, cell height 100, spacing
            // 20: ceil(200 / 120) = 2.
            int itemIndex = Mathf.CeilToInt(-(relativeY + (int)girdPosY) / (itemHeight + itemSpace));

            // Friend-list rows get the Friend source type and the other two tabs get Inspect; this
            // decides which buttons and actions UIUtils builds.
            var sourceType = RoleInfoUI.SourceType.Inspect;
            switch (curToggle)
            {
                case ToggleType.FriendList:
                    sourceType = RoleInfoUI.SourceType.Friend;
                    break;

                case ToggleType.AddFriend:
                case ToggleType.FriendApply:
                    sourceType = RoleInfoUI.SourceType.Inspect;
                    break;
            }

            // PopInteractList picks the action by the clicked button's index, so these two lists
            // are used in parallel by index.
            List<System.Action> todoFunctions = UIUtils.CreateActionList(sourceType, item.friendItemID);
            List<PopInteractList.ButtonType> btnTypes = UIUtils.CreateButtonList(sourceType, item.friendItemID);

            // Rows per page is the scroll height divided by the cell height, rounded up, plus one.
            // Height 500 with cells of 100 gives 6, and row index 2 gives offsetRate 2/6 ≈ 0.33,
            // which PopInteractList multiplies by the bubble's adaptHeight.
            int itemCountPerPage = Mathf.CeilToInt(currentScroll.GetComponent<RectTransform>().sizeDelta.y / currentGrid.GetComponent<GridLayoutGroup>().cellSize.y) + 1;
            Debug.Log("countPerPage" + itemCountPerPage);
            float offsetRate = (float)(itemIndex) / (float)(itemCountPerPage);

            // worldPositionStays is false, so the popup takes its local layout under the row's
            // interactBtnRoot.
            _popFriendList.transform.SetParent(item.interactBtnRoot.transform, false);

            // Init runs before activation, so the popup's buttons and position are set when it
            // appears.
            _popFriendList.Init(item.friendItemID, btnTypes, todoFunctions,offsetRate);
            _popFriendList.gameObject.SetActive(true);
        }

        public void ReDraw()
        {
            // The friend list and request tabs fetch data from the server; the add-friend tab only
            // redisplays the search results already cached, without a request.
            switch (curToggle)
            {
                case ToggleType.FriendList:
                    int friendListSessionID = PlayerManager.SendFriendListRequest();

                    GameConnection.RegisterWithSessionID<MessagePushFriendList>(friendListSessionID, delegate (object msg)
                    {
                        MessagePushFriendList response = msg as MessagePushFriendList;
                        PlayerManager.SC_GetFriendList(response);

                        friendListScroll.totalCount = PlayerManager.friendList.Count;
                        friendListScroll.cacheExtendCount = 2;
                        friendListScroll.ClearCells();
                        friendListScroll.RefillCells(0);

                        var tweens = friendListScroll.GetComponentsInChildren<UguiTweenAlpha>();
                        for (int i = 0, count = tweens.Length; i < count; ++i)
                        {
                            tweens[i].GetComponent<CanvasGroup>().alpha = 0;
                            tweens[i].delay = i * 0.05f;
                            tweens[i].GetComponent<UIPlayTween>().Play(true);
                        }

                        // The tab label becomes the localized title plus "(count/max)". With 12
                        // friends and a limit of 50 it reads "(12/50)"; the limit comes from a
                        // GameData int pref.
                        int frienMaxCount = GameData.GetIntPref("好友上限");
                        int friendCount = PlayerManager.friendList.Count;
                        toggles[(int)ToggleType.FriendList].GetComponent<ToggleText>().target.text =
                            StringProvider.LoadString("ui", "好友界面", "@好友列表") +
                            string.Format("({0}/{1})", friendCount, frienMaxCount);
                    });
                    break;

                case ToggleType.FriendApply:
                    int friendApplySessionID = PlayerManager.SendFriendRequstListRequest();

                    GameConnection.RegisterWithSessionID<MessagePushFriendRequireList>(friendApplySessionID, delegate (object msg)
                    {
                        MessagePushFriendRequireList response = msg as MessagePushFriendRequireList;
                        PlayerManager.SC_GetFriendRequireList(response);

                        friendApplyScroll.totalCount = PlayerManager.friendRequireList.Count;
                        friendApplyScroll.cacheExtendCount = 2;
                        friendApplyScroll.ClearCells();
                        friendApplyScroll.RefillCells(0);

                        var tweens = friendApplyScroll.GetComponentsInChildren<UguiTweenAlpha>();
                        for (int i = 0, count = tweens.Length; i < count; ++i)
                        {
                            tweens[i].GetComponent<CanvasGroup>().alpha = 0;
                            tweens[i].delay = i * 0.05f;
                            tweens[i].GetComponent<UIPlayTween>().Play(true);
                        }

                        // Once the request list is refreshed, the request tab label and red point
                        // are updated to match.
                        RedrawRequestRedPoint();
                    });
                    break;

                case ToggleType.AddFriend:
                    addFriendScroll.totalCount = PlayerManager.searchFriendList.Count;
                    addFriendScroll.cacheExtendCount = 2;
                    addFriendScroll.ClearCells();
                    addFriendScroll.RefillCells(0);
                    break;
            }
        }

        /// <summary>
        /// An unknown type leaves both strings empty but still opens the window.
        /// </summary>
        public void OpenNoticeWindow(NotifyWindowType type)
        {
            string titleStr = string.Empty;
            string noticeStr = string.Empty;
            switch (type)
            {
                case NotifyWindowType.FriendFull:
                    titleStr = StringProvider.LoadString("ui", "好友界面", "@好友列表");
                    noticeStr = StringProvider.LoadString("ui", "好友界面", "@自己好友已满");
                    break;

                case NotifyWindowType.TargetFriendFull:
                    titleStr = StringProvider.LoadString("ui", "好友界面", "@好友列表");
                    noticeStr = StringProvider.LoadString("ui", "好友界面", "@对方好友已满");
                    break;

                case NotifyWindowType.InRequestList:
                    titleStr = StringProvider.LoadString("ui", "好友界面", "@好友列表");
                    noticeStr = StringProvider.LoadString("ui", "好友界面", "@已申请好友");
                    break;

                case NotifyWindowType.TargetRequestFull:
                    titleStr = StringProvider.LoadString("ui", "好友界面", "@好友列表");
                    noticeStr = StringProvider.LoadString("ui", "好友界面", "@对话申请列表已满");
                    break;
            }

            noticeTitle.text = titleStr;
            noticeText.text = noticeStr;
            noticeWindow.SetActive(true);
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes exactly the subscriptions that OnEnable adds.
            ME.Entity.PlayerManager.RemoveFriendEvent -= HandleOnRemoveFriend;

            friendListScroll.BeginDragEvent -= HandleOnFriendListScroll;
            friendApplyScroll.BeginDragEvent -= HandleOnFriendListScroll;
            addFriendScroll.BeginDragEvent -= HandleOnFriendListScroll;

            Controller.friendGalaxySwitch.StateChangeHandler -= OnGalaxyStateChange;

            UIManager.UnregisterEvt("OnReady", HandleOnUIOpen);
        }


        /// <summary>
        /// Closes the window on a scene change event.
        /// </summary>
        void OnSceneChange(object ob, System.EventArgs ar)
        {
            Close();
        }

        void HandleOnRemoveFriend(int id)
        {
            // Any friend removal redraws the current tab, whichever one it is.
            ReDraw();
        }

        void HandleOnUIOpen()
        {
            _popFriendList.gameObject.SetActive(false);
        }

        void HandleOnFriendListScroll()
        {
            _popFriendList.gameObject.SetActive(false);
        }

        void OnGalaxyStateChange(SwitchBase.EState state, float progress)
        {
            // Only ToGalaxy acts on the window; ToPlanet only logs and InGalaxy does nothing.
            switch (state)
            {
                case SwitchBase.EState.ToGalaxy:
                    Debug.Log("ToGalaxy");
                    Close();
                    break;
                case SwitchBase.EState.ToPlanet:
                    Debug.Log("ToPlanet");
                    break;
                case SwitchBase.EState.InGalaxy: break;
            }
        }

        /// <summary>
        /// The label suffix depends on the request count: 0 gives no suffix, a count below the
        /// limit gives e.g. "(3)", and a count at or above the limit gives the localized full text
        /// in parentheses.
        /// </summary>
        void RedrawRequestRedPoint()
        {
            int requestCount = PlayerManager.requestCount;
            string colon = requestCount >= GameData.GetIntPref("好友请求上限") ? 
                StringProvider.LoadString("ui", "好友界面", "@满") : requestCount.ToString();
            string countText = requestCount > 0 ? string.Format("({0})", colon) : string.Empty;
            toggles[(int)ToggleType.FriendApply].GetComponent<ToggleText>().target.text =
                StringProvider.LoadString("ui", "好友界面", "@好友申请") + countText;
            requestFullRedPoint.SetActive(requestCount >= 1);
        }
    }
}
