/*
 * Keeps the client's view of the logged-in player's social and progress data: chat, cooperative
 * EVP boss fights, friends, mail, quests, wardrobe outfits, surveys, rankings, red-point badges,
 * area rewards, settings, skirmish reports, stepwise system unlocks and the main Player object.
 * Most operations send a request with GameConnection.Send and register a callback under the
 * returned session id. That callback replaces a cached static list and then raises a static event
 * or handler for the UI. The recurring EVP windows and the limited-time mission window each hold a
 * tick-state object that flips between StartTick and EndTick, and each timer callback schedules a
 * fresh one-shot timer for the next boundary. Many members read mainPlayer, so CreateMainPlayer
 * must run before chat, EVP, search sorting, quest gating or unlock checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using pelvavio;
using pelvavio.battle;
using pelvavio.game;
using game = pelvavio.game;
using pelvavio.chat;
using ProtoBuf;
using ME.UI;
using ME.Net;
using ME.Scene;
using ME.Utils;
using ME.Localization;
using LuaInterface;

namespace ME.Entity
{
    [LuaBind]
    public static class PlayerManager
    {
        public static int ChatMaxCount = 10;
        /// <summary>
        /// Raised by SC_ReceiveChat with the newly received batch as the sender argument and null
        /// event args, after the batch is already in chatList.
        /// </summary>
        public static EventHandler chatHandler;

        /// <summary>
        /// Shared chat history in arrival order; it changes only through AddChat, RemoveChat and
        /// SC_ReceiveChat.
        /// </summary>
        private static List<ClientChatInfo> chatList = new List<ClientChatInfo>();

        public static int chatCount
        {
            get { return chatList.Count; }
        }

        public static void AddChat(ClientChatInfo c)
        {
            chatList.Add(c);
        }

        public static void RemoveChat(int index)
        {
            chatList.RemoveAt(index);
        }

        /// <summary>
        /// Returns null for an index at or past the end; a negative index is not guarded and throws
        /// from the List indexer.
        /// </summary>
        public static ClientChatInfo GetChatByIndex(int index)
        {
            if (index < chatCount)
            {
                return chatList[index];
            }
            return null;
        }

        //得到客户端聊天消息
        public static void SC_SendChat(string content)
        {
            // Builds a world-channel chat record stamped with the main player's guid, name, level,
            // behaviour colour and the current game seconds, so mainPlayer must be non-null. The
            // record is not appended to chatList here; the local history changes only through
            // SC_ReceiveChat or AddChat.
            ClientChatInfo chatInfo = new ClientChatInfo();
            chatInfo.charid = mainPlayer.guid;
            chatInfo.chatdetail = content;
            chatInfo.charname = mainPlayer.name;
            chatInfo.chatchannel = ClientChatChannel.enmClientChatChannel_World;
            chatInfo.level = mainPlayer.level;
            chatInfo.time = GameTime.seconds;
            chatInfo.behaviourtype = mainPlayer.GetBehaviorColor();

            // Fire-and-forget: no session callback is registered, so a failed send leaves no trace
            // in this class.
            GameConnection.Send(new pelvavio.chat.MessageChatReq() { chat = chatInfo });

        }

        //得到服务器聊天消息
        public static void SC_ReceiveChat(List<ClientChatInfo> chat)
        {
            // A null batch is ignored entirely and the handler is not called; otherwise the batch
            // is appended before the handler runs, so handlers can read it back through
            // GetChatByIndex.
            if (chat != null)
            {
                chatList.AddRange(chat);
                if (chatHandler != null)
                    chatHandler(chat, null);
            }
        }


        /// <summary>
        /// Lazily built lookup from EVPMissionData.id to its data, filled once from GameData on
        /// first access to evpMissionDic. A duplicate id in the data would make Dictionary.Add
        /// throw.
        /// </summary>
        private static Dictionary<int, EVPMissionData> _evpMissionDic;

        public static Dictionary<int, EVPMissionData> evpMissionDic
        {
            get
            {
                if (_evpMissionDic == null)
                {
                    _evpMissionDic = new Dictionary<int, EVPMissionData>();
                    GameData.ForEachEVPMissionData((EVPMissionData data) => { _evpMissionDic.Add(data.id, data); });
                }
                return _evpMissionDic;
            }
        }

        /// <summary>
        /// Both lists are replaced wholesale by each SC_GetEVPInfo response and stay null until the
        /// first one; selfEVPInfos holds fights the player started, cooperationEVPInfos those the
        /// player was invited to.
        /// </summary>
        public static List<BasicEVPInfo> selfEVPInfos;
        public static List<BasicEVPInfo> cooperationEVPInfos;


        /// <summary>
        /// Remaining boss HP as a fraction from 0 to 1. Each player's percent is in units of
        /// 1/10000 of the boss HP, and all of them are summed. Example: two players with 2500 and
        /// 1500 give 4000, so 1 - 4000/10000 = 0.6 remains. With no current EVP record it returns
        /// 1.
        /// </summary>
        public static float curEVPBossHPProcess
        {
            get
            {
                float pecentage = 0;
                BasicEVPInfo evpInfo = GetCurrentEVPInfo();
                if (evpInfo != null)
                {
                    for (int index = 0, count = evpInfo.players.Count; index < count; index++)
                    {
                        pecentage += evpInfo.players[index].percent;
                    }
                }
                return 1 - pecentage / 10000;
            }
        }




        /// <summary>
        /// isInitiator chooses how the current fight is found: as initiator by mission type through
        /// GetSelfEVPInfo(curEVPMissionID), otherwise by instance id through GetEVPInfo(curEVPID).
        /// All three values are set only by SetCurEVPMission.
        /// </summary>
        public static bool isInitiator { get; private set; }
        public static int curEVPMissionID { get; private set; }
        static int curEVPID { get; set; }

        public enum EVPState
        {
            Enable,
            Disable,
            Fail,
            Success,
            InProgress
        }

        /// <summary>
        /// Without an own record for this type, the state depends only on the timer table: Enable
        /// while the mission window is open (tick state EndTick), else Disable. With a record,
        /// result -1 maps to InProgress, 0 to Fail, 1 to Success and any other value to Disable.
        /// </summary>
        public static EVPState GetEVPState(int evpType)
        {
            BasicEVPInfo evpInfo = GetSelfEVPInfo(evpType);

            if (evpInfo == null)
            {
                // evpMissionTickStateDic is keyed by EVPMissionData.id, so evpType is used here
                // directly as that id.
                bool hasBegin = evpMissionTickStateDic.ContainsKey(evpType) ? evpMissionTickStateDic[evpType].tickState == TickState.EndTick : false;
                if (hasBegin) return EVPState.Enable;
                else return EVPState.Disable;
            }
            else
            {
                EVPState state = EVPState.Disable;
                switch (evpInfo.result)
                {
                    case -1:
                        state = EVPState.InProgress;
                        // While in progress, a negative profession on the main player's own entry
                        // turns InProgress into Enable, which StartEVP treats as "start the
                        // battle". The loop stops at the first entry with the main player's guid.
                        for (int index = 0, count = evpInfo.players.Count; index < count; index++)
                        {
                            if (evpInfo.players[index].id == PlayerManager.mainPlayer.guid)
                            {
                                if (evpInfo.players[index].profession < 0) state = EVPState.Enable;
                                break;
                            }
                        }
                        break;
                    case 0:
                        state = EVPState.Fail;
                        break;
                    case 1:
                        state = EVPState.Success;
                        break;
                }
                return state;
            }
        }

        /// <summary>
        /// Linear search returning the first own record whose EVP_type matches; null while the list
        /// has not been loaded.
        /// </summary>
        public static BasicEVPInfo GetSelfEVPInfo(int evpType)
        {
            if (selfEVPInfos == null) return null;
            for (int i = 0, count = selfEVPInfos.Count; i < count; i++)
            {
                if (selfEVPInfos[i].EVP_type == evpType) return selfEVPInfos[i];
            }
            return null;
        }

        /// <summary>
        /// Searches own fights before invited ones, so if an id appears in both lists the own
        /// record wins. Returns null when neither list is loaded or nothing matches.
        /// </summary>
        public static BasicEVPInfo GetEVPInfo(int evpID)
        {
            if (selfEVPInfos != null)
            {

                for (int i = 0, count = selfEVPInfos.Count; i < count; i++)
                {
                    if (selfEVPInfos[i].id == evpID) return selfEVPInfos[i];
                }
            }

            if (cooperationEVPInfos != null)
            {
                for (int i = 0, count = cooperationEVPInfos.Count; i < count; i++)
                {
                    if (cooperationEVPInfos[i].id == evpID) return cooperationEVPInfos[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves the fight chosen by SetCurEVPMission; callers such as curEVPBossHPProcess get
        /// null before that or before SC_GetEVPInfo has filled the lists.
        /// </summary>
        public static BasicEVPInfo GetCurrentEVPInfo()
        {
            if (isInitiator) return GetSelfEVPInfo(curEVPMissionID);
            else return GetEVPInfo(curEVPID);
        }


        /// <summary>
        /// Requests both EVP lists, replaces them and raises EVPRefreshEvent. Only on the first
        /// call (isFirstTime) it also adds EVP invite red points equal to the number of invited
        /// fights. The response and its info are assumed non-null.
        /// </summary>
        public static void SC_GetEVPInfo(bool isFirstTime)
        {
            int session = GameConnection.Send(new pelvavio.battle.MessageBattleGetSelfEVPInfo());
            GameConnection.RegisterWithSessionID<pelvavio.battle.MessageBattleRetSelfEVPInfo>(session, (object obj) => {
                pelvavio.battle.MessageBattleRetSelfEVPInfo rsp = obj as pelvavio.battle.MessageBattleRetSelfEVPInfo;
                selfEVPInfos = rsp.info.SelfInfo;
                cooperationEVPInfos = rsp.info.FriendInfo;
                if (EVPRefreshEvent != null) EVPRefreshEvent();
                if (isFirstTime && cooperationEVPInfos.Count > 0) NewRedPointPush(pelvavio.FuncAlert.enmFuncAlert_EVPinvite, cooperationEVPInfos.Count);
            });
        }

        /// <summary>
        /// The initiator starts a new fight by mission type; a joiner starts the friend's existing
        /// fight by instance id. SetCurEVPMission must have run first so these values are set.
        /// </summary>
        public static void SC_StartEVPBattle()
        {
            IExtensible msg = null;
            if (isInitiator) msg = new pelvavio.battle.MessageBattleReqStartNewEVP() { EVPtypeID = curEVPMissionID };
            else msg = new pelvavio.battle.MessageBattleReqStartFriEVP() { EVPID = curEVPID };

            int session = GameConnection.Send(msg);
            GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(session, (object obj) => {
                pelvavio.MessageResponse rsp = obj as pelvavio.MessageResponse;
                if (rsp == null) return;
                // error_code is widened to long so it can be compared with the Int64 parsed from
                // the base-16 string. That one code shows a dedicated localized message; any other
                // non-zero code shows a generic one, and neither path refreshes data or readies
                // the scene.
                if ((long)rsp.error_code == System.Convert.ToInt64("8007101D", 16))
                {
                    UI.Messages.Show(StringProvider.LoadString("ui", "EVP战斗", "@战斗未结束"));
                    return;
                }
                if (rsp.error_code != 0)
                {
                    ME.UI.Messages.Show(StringProvider.LoadString("ui", "EVP战斗", "@战斗错误"));
                    return;
                }
                // On success the EVP lists are reloaded (without new red points) and the current
                // story scene is told to get ready.
                SC_GetEVPInfo(false);
                GameStory.GetScene().Ready();
            });

        }


        /// <summary>
        /// progress is the boss HP fraction left after this battle. The damage dealt is the cached
        /// remaining fraction minus progress, sent in 1/10000 units rounded up. Example: 0.5
        /// remaining before and 0.25 after gives 0.25 × 10000 = 2500.
        /// </summary>
        public static void SC_EndEVPBattle(float progress)
        {
            IExtensible msg = null;
            // Read before sending, so the value still reflects the lists cached before this
            // battle; SC_GetEVPInfo only replaces them after the server answers.
            float myProgress = curEVPBossHPProcess;
            float reduceHPProgress = myProgress - progress;
            int percent = Mathf.CeilToInt(reduceHPProgress * 10000);
            if (isInitiator) msg = new pelvavio.battle.MessageBattleReqEndNewEVP() { Percent = percent };
            else msg = new pelvavio.battle.MessageBattleReqEndFriEVP() { EVPID = curEVPID, Percent = percent };

            int session = GameConnection.Send(msg);
            GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(session, (object obj) => {
                pelvavio.MessageResponse rsp = obj as pelvavio.MessageResponse;
                // A missing response or any non-zero error code skips the refresh and leaves the
                // cached lists unchanged.
                if (rsp == null || rsp.error_code != 0.0) return;
                SC_GetEVPInfo(false);
            });

        }

        /// <summary>
        /// Only for initiators: after a battle the initiator screen is reopened for Fail, Success
        /// and InProgress. Enable and Disable leave the UI as it is.
        /// </summary>
        public static void DestroyEVPBattle()
        {
            if (isInitiator)
            {
                var evpState = GetEVPState(curEVPMissionID);
                switch (evpState)
                {
                    case EVPState.Enable:
                        break;
                    case EVPState.Fail:
                    case EVPState.Success:
                    case EVPState.InProgress:
                        UIManager.LoadProxy("EVP发起者界面");
                        break;
                }
            }
        }


        /// <summary>
        /// curEVPID is stored before the lookup. When missionID is 0 and the instance is known, the
        /// mission type is taken from that instance. Example: JoinEVP(42) with fight 42 of EVP_type
        /// 3 sets curEVPMissionID to 3; if 42 is unknown, curEVPMissionID becomes 0.
        /// </summary>
        private static void SetCurEVPMission(bool initiator, int missionID, int evpID)
        {
            isInitiator = initiator;
            curEVPID = evpID;
            var evpInfo = GetEVPInfo(evpID);
            if (missionID == 0 && evpInfo != null)
            {
                curEVPMissionID = evpInfo.EVP_type;
            }
            else
            {
                curEVPMissionID = missionID;
            }
        }





        /// <summary>
        /// Only delegates; because OpenEVPMission returns early while the tick table has entries,
        /// repeated calls build the timers just once.
        /// </summary>
        public static void SetEVPMissionTickState()
        {
            OpenEVPMission();
        }


        public static event Action EvpMissionStartEvent;
        public static event Action EvpMissionCloseEvent;
        public static event Action EvpMissionCompleteEvent;
        public static event Action EVPRefreshEvent;


        private static void OnEVPMissionCompleted(int questID)
        {
            if (EvpMissionCompleteEvent != null)
                EvpMissionCompleteEvent();
        }



        /// <summary>
        /// One tick state per EVP mission, keyed by EVPMissionData.id. It is filled once by
        /// OpenEVPMission and then updated in place by _OnEVPCheckTimer.
        /// </summary>
        public static Dictionary<int, EVPMissionTickState> evpMissionTickStateDic = new Dictionary<int, EVPMissionTickState>();

        /// <summary>
        /// tickTime is the next boundary. tickState EndTick means the window is open and tickTime
        /// is its close; StartTick means it is closed and tickTime is the next opening. duration
        /// and loop are in seconds.
        /// </summary>
        public class EVPMissionTickState
        {
            public System.DateTime tickTime;
            public TickState tickState;
            public int duration;
            public int loop;
            public int evpMissionID;
            public EVPMissionTickState(System.DateTime tickTime, int duration, TickState state, int loop, int id)
            {
                this.tickState = state;
                this.tickTime = tickTime;
                this.duration = duration;
                this.loop = loop;
                this.evpMissionID = id;
            }
            public void Refresh(System.DateTime tickTime, TickState state)
            {
                this.tickState = state;
                this.tickTime = tickTime;
            }

        }



        /// <summary>
        /// All timers are anchored to the same "now", which is read once before the loop over the
        /// mission data.
        /// </summary>
        private static void OpenEVPMission()
        {
            if (evpMissionTickStateDic.Count > 0) return;

            var now = GameTime.now;
            evpMissionTickStateDic.Clear();
            GameData.ForEachEVPMissionData((EVPMissionData data) =>
            {
                Timer timer = null;

                if (data != null)
                {
                    // Anchor is today's midnight. activityType 1 repeats every day from midnight;
                    // 2 repeats weekly from the most recent Sunday, since DayOfWeek is 0 on
                    // Sunday; 3 uses a 30-day loop anchored at the first of the month. loop must
                    // end up non-zero, because the integer modulo below throws
                    // DivideByZeroException when it is 0.
                    var start = new System.DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
                    int loop = 0;
                    if (data.activityType == 1)
                    {
                        loop = 24 * 3600;
                    }
                    else if (data.activityType == 2)
                    {
                        loop = 7 * 24 * 3600;
                        start = start.AddDays(-(int)start.DayOfWeek);
                    }
                    else if (data.activityType == 3)
                    {
                        loop = 30 * 24 * 3600;
                        start = new System.DateTime(now.Year, now.Month, 1);
                    }


                    int duration = data.activityTime;
                    // delta is how many seconds into the current cycle "now" falls, rounded up.
                    // Example, daily with a 3600 s duration: at 00:30 delta is 1800 < 3600, so the
                    // window is open and closes at now + 1800 = 01:00. At 02:00 delta is 7200, so
                    // the window is closed and the next opening is now + 86400 − 7200, which is
                    // the next midnight.
                    int delta = (int)System.Math.Ceiling((now - start).TotalSeconds) % loop;
                    TickState state = TickState.StartTick;


                    DateTime tickTime = now.AddSeconds(loop - delta);
                    DateTime endTime = tickTime;
                    if (delta < duration)
                    {
                        state = TickState.EndTick;
                        endTime = now.AddSeconds(duration - delta);
                    }
                    var evpMissionTickState = new EVPMissionTickState(
                        endTime,
                        duration,
                        state,
                        loop,
                        data.id);
                    evpMissionTickStateDic.Add(data.id, evpMissionTickState);

                    // Seconds to the boundary; anything over a minute is halved, so the first
                    // timer fires halfway and a later check retargets the exact time.
                    int interval = (int)System.Math.Ceiling((endTime - now).TotalSeconds);
                    interval = interval > 60 ? interval / 2 : interval;
                    timer = GameInstance.CreateTimer("EVPMissionTimer_" + data.id, interval, 1, _OnEVPCheckTimer);
                }
                // Runs one check at once. That check disables the timer just made and creates a
                // replacement with the same name aimed at the exact boundary; since the boundary
                // is still ahead, the state stays as set.
                if (timer != null)
                    _OnEVPCheckTimer(timer);
            });

        }


        /// <summary>
        /// Seconds until the current boundary, rounded up: until close while open, until opening
        /// while closed. It is 0 for an unknown type and can be zero or negative between the
        /// boundary and the next timer run.
        /// </summary>
        public static int GetEVPLeftTime(int evpType)
        {
            if (!evpMissionTickStateDic.ContainsKey(evpType)) return 0;
            return (int)System.Math.Ceiling((evpMissionTickStateDic[evpType].tickTime - GameTime.now).TotalSeconds);
        }



        /// <summary>
        /// Recovers the mission id from the timer's name, so timers must keep the
        /// "EVPMissionTimer_" + id naming used by OpenEVPMission. Every run disables the timer that
        /// fired and creates a new one-shot timer, so each mission has one chain of timers.
        /// </summary>
        private static void _OnEVPCheckTimer(Timer timer)
        {
            var state = TickState.EndTick;
            var tickTime = GameTime.now;
            bool endTick = false;
            bool startTick = false;


            var evpID = int.Parse(timer.name.Substring("EVPMissionTimer_".Length));
            var current = evpMissionTickStateDic[evpID];
            if (current.tickState == TickState.EndTick)
            {
                // Close time reached: the next opening is the close time plus the closed part of
                // the cycle. Example: loop 86400, duration 3600, close at 01:00 gives the next
                // opening at 00:00 the next day, and EvpMissionCloseEvent fires.
                if ((GameTime.now - current.tickTime).TotalSeconds >= 0)
                {
                    Debug.Log("已到结束时间");
                    state = TickState.StartTick;
                    tickTime = current.tickTime.AddSeconds(current.loop - current.duration);
                    endTick = true;
                }
                else
                {
                    // Close time not reached (for example the halfway timer or the immediate first
                    // check): state and tickTime are kept, and only the timer is rescheduled.
                    Debug.Log("未到结束时间");
                    state = TickState.EndTick;
                    tickTime = current.tickTime;
                }
            }
            else
            {
                if ((GameTime.now - current.tickTime).TotalSeconds >= 0)
                {
                    // Opening reached: the window now closes duration seconds after the opening
                    // time, and EvpMissionStartEvent fires.
                    Debug.Log("已到开始时间");
                    state = TickState.EndTick;
                    tickTime = current.tickTime.AddSeconds(current.duration);
                    startTick = true;
                }
                else
                {
                    state = TickState.StartTick;
                    tickTime = current.tickTime;
                }
            }
            timer.enabled = false;
            var interval = (int)System.Math.Ceiling((tickTime - GameTime.now).TotalSeconds);
            // The state is refreshed before the events fire, so handlers that call GetEVPState or
            // GetEVPLeftTime see the new window.
            current.Refresh(tickTime, state);

            if (endTick && EvpMissionCloseEvent != null)
            {
                EvpMissionCloseEvent();
            }
            if (startTick && EvpMissionStartEvent != null)
            {
                EvpMissionStartEvent();
            }
            Debug.Log("计时器还有：" + interval + "触发");
            GameInstance.CreateTimer("EVPMissionTimer_" + evpID, interval, 1, _OnEVPCheckTimer);
        }

        /// <summary>
        /// Enable makes the player initiator for this type and starts the story battle; Fail,
        /// Success and InProgress make them initiator and open the initiator screen; Disable does
        /// nothing.
        /// </summary>
        public static void StartEVP(int evpType)
        {
            EVPState evpState = GetEVPState(evpType);

            switch (evpState)
            {
                case EVPState.Enable:
                    SetCurEVPMission(true, evpType, 0);
                    GameStory.StartInsane();
                    break;
                case EVPState.Fail:
                case EVPState.Success:
                case EVPState.InProgress:
                    SetCurEVPMission(true, evpType, 0);
                    UIManager.LoadProxy("EVP发起者界面");
                    break;

            }
        }


        /// <summary>
        /// On success the EVP lists are refetched so the new players appear; failures are ignored
        /// silently.
        /// </summary>
        public static void InviteToEVP(List<int> charIDs)
        {
            int session = GameConnection.Send(new pelvavio.battle.MessageBattleAddEVPPlayer() { charids = charIDs });

            GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(session, (object obj) =>
            {
                pelvavio.MessageResponse rsp = obj as pelvavio.MessageResponse;
                if (rsp == null || rsp.error_code != 0.0) return;
                SC_GetEVPInfo(false);
            });

        }

        /// <summary>
        /// Marks the player as a joiner of an existing fight (missionID 0, so the type comes from
        /// the fight's record) and starts the story battle.
        /// </summary>
        public static void JoinEVP(int evpID)
        {
            SetCurEVPMission(false, 0, evpID);
            GameStory.StartInsane();
        }


        /// <summary>
        /// On success the cached record is marked as rewarded in place (getaward = 1), without
        /// refetching the lists. Nothing changes if the id is not cached.
        /// </summary>
        public static void TakeEVPReward(int evpID)
        {
            int session = GameConnection.Send(new pelvavio.battle.MessageBattleReqGetEVPAward { EVPID = evpID });

            GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(session, (object obj) =>
            {
                pelvavio.MessageResponse rsp = obj as pelvavio.MessageResponse;
                if (rsp == null || rsp.error_code != 0.0) return;
                var info = GetEVPInfo(evpID);
                if (info == null) return;
                info.getaward = 1;
            }
            );
        }













        /// <summary>
        /// Set from the base-info count before the list arrives and from the list afterwards, so it
        /// can differ from friendList.Count until SC_GetFriendList runs.
        /// </summary>
        public static int friendListCount { get; private set; }

        static List<FriendInfo> _friendList = new List<FriendInfo>();
        /// <summary>
        /// Returns the current list object; SC_GetFriendList swaps in a new one, so references held
        /// by callers go stale after each refresh.
        /// </summary>
        public static List<FriendInfo> friendList
        {
            get
            {
                return _friendList;
            }
        }

        public static Action<int> RemoveFriendEvent;


        public static int requestCount { get; private set; }

        /// <summary>
        /// Only stored here by SetVisitingFriendID; nothing in this class reads it.
        /// </summary>
        public static int nowVisitingFriendID { get; private set; }

        static List<ClientSocialCharInfo> _searchFriendList = new List<ClientSocialCharInfo>();

        public static List<ClientSocialCharInfo> searchFriendList
        {
            get { return _searchFriendList; }
        }

        static List<FriendrequireInfo> _friendRequireList = new List<FriendrequireInfo>();
        public static List<FriendrequireInfo> friendRequireList
        {
            get
            {
                return _friendRequireList;
            }
        }

        /// <summary>
        /// Null until the first SC_GetFriendStarInfo response; GetFriendStarInfoByID returns null
        /// for every id until then.
        /// </summary>
        public static List<FriendStarInfo> friendStarInfos { get; private set; }

        public static Action RefreshFriendRequestEvent;

        public static EventHandler GetFriendBattleDetailHandler;

        static ClientBattlePlayer _friendBattleDetail;
        public static ClientBattlePlayer friendBattleDetail { get { return _friendBattleDetail; } }

        public static EventHandler GetFriendStarInfoHandler;

        /// <summary>
        /// The keyword of the latest search, used by SortSearchList. Each search overwrites it, so
        /// an older response that arrives later is sorted against the newer keyword.
        /// </summary>
        static string _searchPlayerName;

        public static void AddFriend(Mail m) { }

        /// <summary>
        /// Only sends the request and returns its session so callers can register their own
        /// callback; the local list is updated separately through RemoveFriend.
        /// </summary>
        public static int SendRemoveFriend(int charid)
        {
            int session = GameConnection.Send(new pelvavio.game.MessageReqDelPlayerInfo() { CharID = charid });
            return session;
        }

        /// <summary>
        /// The cached detail is cleared first, so stale data from a previous friend is never shown
        /// while waiting. The handler gets starID as the sender and runs only when the notification
        /// carries a detail.
        /// </summary>
        public static void SC_GetFriendBattleDetail(int id, int starID)
        {
            _friendBattleDetail = null;
            int session = GameConnection.Send(new pelvavio.battle.MessageNonPVPGetEnemyDetailReq() { charid = id, starid = starID });
            GameConnection.RegisterWithSessionID<pelvavio.battle.MessageNonPVPSendEnemyDetailNoti>(session, (object msg) =>
            {
                pelvavio.battle.MessageNonPVPSendEnemyDetailNoti noti = msg as pelvavio.battle.MessageNonPVPSendEnemyDetailNoti;
                if (noti != null)
                {
                    _friendBattleDetail = noti.enemyDetail;
                    if (_friendBattleDetail != null && GetFriendBattleDetailHandler != null)
                        GetFriendBattleDetailHandler(starID, null);
                }
            });
        }

        /// <summary>
        /// Replaces the cached star list, then raises GetFriendStarInfoHandler with null arguments;
        /// the session is returned for callers that also want to listen.
        /// </summary>
        public static int SC_GetFriendStarInfo(int id)
        {
            int session = GameConnection.Send(new pelvavio.game.MessageFriendStarReq() { charid = id });
            GameConnection.RegisterWithSessionID<pelvavio.game.MessageFriendStarRet>(session, (object msg) =>
            {
                pelvavio.game.MessageFriendStarRet noti = msg as pelvavio.game.MessageFriendStarRet;
                if (noti != null)
                {
                    friendStarInfos = noti.infos;
                    if (GetFriendStarInfoHandler != null)
                        GetFriendStarInfoHandler(null, null);
                }
            });
            return session;
        }

        /// <summary>
        /// Linear search by starid in the cached list.
        /// </summary>
        public static FriendStarInfo GetFriendStarInfoByID(int id)
        {
            if (friendStarInfos != null)
            {
                for (int i = 0, count = friendStarInfos.Count; i < count; i++)
                {
                    if (friendStarInfos[i].starid == id) return friendStarInfos[i];
                }
            }
            return null;
        }


        public static void SetVisitingFriendID(int id)
        {
            nowVisitingFriendID = id;
        }

        /// <summary>
        /// Linear search by charid; used by GetSearchItemType to rank friends in search results.
        /// </summary>
        public static bool FindFriend(int charid)
        {
            for (int i = 0, count = _friendList.Count; i < count; i++)
            {
                if (_friendList[i].info.charid == charid)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Removes only the first friend with this charid. RemoveFriendEvent fires only when
        /// something was removed, but friendListCount is recomputed either way.
        /// </summary>
        public static void RemoveFriend(int charid)
        {
            int index = -1;
            for (int i = 0, count = _friendList.Count; i < count; i++)
            {
                if (_friendList[i].info.charid == charid)
                {
                    index = i;
                    break;
                }
            }
            if (index != -1)
            {
                _friendList.RemoveAt(index);
                if (RemoveFriendEvent != null)
                    RemoveFriendEvent(charid);
            }
            friendListCount = _friendList.Count;
        }

        /// <summary>
        /// The accept flag is sent as 1 or 0; the request list is not changed here (see
        /// RemoveFriendRequire).
        /// </summary>
        public static int ProcessFriendRequire(int requireID, bool accept)
        {
            int session = GameConnection.Send(new pelvavio.game.MessageReqFriendRequireAccept() { CharID = requireID, Accept = accept ? 1 : 0 });
            return session;
        }

        public static int SendFriendRequire(int charid)
        {
            int session = GameConnection.Send(new pelvavio.game.MessageReqFriendRequire() { CharID = charid });
            return session;
        }


        /// <summary>
        /// The keyword is stored before the answer arrives so the sort can use it. The response is
        /// assumed non-null.
        /// </summary>
        public static int SearchRoleName(string name)
        {
            int session = GameConnection.Send(new pelvavio.game.MessageReqPlayerSearch() { Keyword = name });
            _searchPlayerName = name;
            GameConnection.RegisterWithSessionID<pelvavio.game.MessagePushPlayerSearch>(session, (object msg) =>
            {
                pelvavio.game.MessagePushPlayerSearch rsp = msg as pelvavio.game.MessagePushPlayerSearch;
                // The result list is replaced, not merged, and then ordered by SortSearchList.
                _searchFriendList = rsp.info;
                SortSearchList();
            });
            return session;
        }

        public static int RequestOtherPlayerInfo(int id)
        {
            int session = GameConnection.Send(new pelvavio.game.MessageReqOtherPlayerInfo() { CharID = id });
            return session;
        }

        /// <summary>
        /// Removes the first search result with this charid; nothing happens if there is none.
        /// </summary>
        public static void RemoveSearchResult(int id)
        {
            ClientSocialCharInfo deletedResult = null;
            for (int i = 0, count = _searchFriendList.Count; i < count; i++)
            {
                if (_searchFriendList[i].charid == id)
                {
                    deletedResult = _searchFriendList[i];
                    break;
                }
            }
            if (deletedResult != null)
            {
                _searchFriendList.Remove(deletedResult);
            }
        }

        public static int SendFriendListRequest()
        {
            int session = GameConnection.Send(new pelvavio.game.MessageReqFriendList());
            return session;
        }

        public static int SendFriendRequstListRequest()
        {
            int session = GameConnection.Send(new pelvavio.game.MessageReqFriendRequireList());
            return session;

        }

        public static int SendFriendBaseInfoRequest()
        {
            int session = GameConnection.Send(new pelvavio.game.MessageReqFriendBaseInfo());
            return session;
        }

        /// <summary>
        /// Removes the first request from this charid and always recomputes requestCount from the
        /// list.
        /// </summary>
        public static void RemoveFriendRequire(int id)
        {
            FriendrequireInfo deletedRequire = null;
            for (int i = 0, count = _friendRequireList.Count; i < count; i++)
            {
                if (_friendRequireList[i].info.charid == id)
                {
                    deletedRequire = _friendRequireList[i];
                    break;
                }
            }
            if (deletedRequire != null)
            {
                _friendRequireList.Remove(deletedRequire);
            }

            requestCount = _friendRequireList.Count;
        }

        /// <summary>
        /// Clears the current list in place, so any caller holding the same reference also sees it
        /// empty.
        /// </summary>
        public static void ClearSearchFriendsResult()
        {
            searchFriendList.Clear();
        }

        /// <summary>
        /// Only the counts are updated, which lets badges show before the full lists are fetched.
        /// rsp.info is assumed non-null.
        /// </summary>
        public static void SC_GetBaseInfo(MessagePushFriendBaseInfo rsp)
        {
            if (rsp != null)
            {
                friendListCount = rsp.info.friendlen;
                requestCount = rsp.info.requirelen;
            }

        }
        /// <summary>
        /// Adopts the server's list object, updates the count and sorts it in place.
        /// </summary>
        public static void SC_GetFriendList(MessagePushFriendList rsp)
        {
            if (rsp != null)
            {
                _friendList = rsp.list;
                friendListCount = _friendList.Count;
                SortFriendList();
            }

        }

        /// <summary>
        /// The list is sorted before RefreshFriendRequestEvent fires, so listeners see the final
        /// order.
        /// </summary>
        public static void SC_GetFriendRequireList(MessagePushFriendRequireList rsp)
        {
            if (rsp != null)
            {
                _friendRequireList = rsp.list;
                requestCount = _friendRequireList.Count;
                SortRequireList();
                if (RefreshFriendRequestEvent != null)
                    RefreshFriendRequestEvent();
            }
        }

        /// <summary>
        /// Oldest request first: ascending requiretime.
        /// </summary>
        static void SortRequireList()
        {
            _friendRequireList.Sort((FriendrequireInfo rq1, FriendrequireInfo rq2) =>
            {
                return rq1.requiretime - rq2.requiretime;
            });
        }

        /// <summary>
        /// Online friends come first because the comparison subtracts f1's online flag from f2's.
        /// Among online friends, activetime ascends; among offline friends, it descends. Example:
        /// f1 online (1), f2 offline (0) gives 0 − 1 = −1, so f1 comes first.
        /// </summary>
        static void SortFriendList()
        {
            _friendList.Sort((FriendInfo f1, FriendInfo f2) =>
            {
                int cp = f2.info.online - f1.info.online;
                if (cp == 0)
                {
                    if (f2.info.online == 1)
                    {
                        cp = f1.info.activetime - f2.info.activetime;
                    }
                    else
                    {
                        cp = f2.info.activetime - f1.info.activetime;
                    }
                }
                return cp;
            });
        }

        /// <summary>
        /// Exact name matches (case-sensitive) come first and are ranked self, then friend, then
        /// others through GetSearchItemType. Other names that start with the keyword
        /// (case-insensitive, current culture) rank by shorter length; names without the prefix get
        /// 99. Ties fall back to CompareTo. Example, keyword "Ann": "Ann", then "Anna" (4), then
        /// "Annabel" (7), then "Joann" (99).
        /// </summary>
        static void SortSearchList()
        {
            _searchFriendList.Sort((ClientSocialCharInfo f1, ClientSocialCharInfo f2) =>
            {
                int f1StaticCmp = f1.name == _searchPlayerName ? 0 : 1;
                int f2StaticCmp = f2.name == _searchPlayerName ? 0 : 1;
                int cp = f1StaticCmp - f2StaticCmp;
                if (cp == 0)
                {
                    if(f1StaticCmp == 0)
                    {
                        int f1Staid = GetSearchItemType(f1.charid);
                        int f2Staid = GetSearchItemType(f2.charid);
                        cp = f1Staid - f2Staid;
                    }
                    else
                    {
                        int _f1Sta = f1.name.StartsWith(_searchPlayerName, StringComparison.CurrentCultureIgnoreCase) ? f1.name.Length : 99;
                        int _f2Sta = f2.name.StartsWith(_searchPlayerName, StringComparison.CurrentCultureIgnoreCase) ? f2.name.Length : 99;
                        cp = _f1Sta - _f2Sta;

                        if (cp == 0)
                        {
                            cp = f1.name.CompareTo(f2.name);
                        }
                    }
                }
                return cp;
            });
        }

        /// <summary>
        /// Returns 0 for the main player, 1 for a friend and 2 for anyone else, so lower values
        /// sort first.
        /// </summary>
        private static int GetSearchItemType(int id)
        {
            int sta = 2;
            if (id == mainPlayer.guid)
            {
                sta = 0;
            }
            else if (FindFriend(id))
            {
                sta = 1;
            }
            return sta;
        }

        #region 邮件相关
        /// <summary>
        /// Local mail cache; mails are added only through AddMail, so ids stay unique.
        /// </summary>
        static List<Mail> mails = new List<Mail>();
        static int _newMailCount;
        /// <summary>
        /// The setter raises mailChange only when the value actually changes, so assigning the same
        /// count is silent.
        /// </summary>
        public static int newMailCount { get { return _newMailCount; } set { if (_newMailCount != value) { _newMailCount = value; if (mailChange != null) mailChange(null, null); } } }
        public static EventHandler mailChange;
        public static EventHandler getMailHandle;
        public static event Action getMailEvent;
        /// <summary>
        /// 添加邮件
        /// </summary>
        /// <param name="m"></param>
        public static void AddMail(Mail m)
        {
            // Linear check by id; a mail whose id is already cached is dropped, and the existing
            // entry is kept unchanged.
            bool exist = false;
            for (int i = 0, count = mails.Count; i < count; i++)
            {
                if (mails[i].id == m.id)
                {
                    exist = true;
                    break;
                }
            }
            if (!exist)
                mails.Add(m);
        }

        /// <summary>
        /// Removes by reference, so the exact Mail object from the cache must be passed.
        /// </summary>
        public static void SC_RemoveMail(Mail m)
        {
            mails.Remove(m);
        }

        /// <summary>
        /// 获得所有邮件信息
        /// </summary>
        /// <returns></returns>
        public static List<Mail> GetAllMail()
        {
            return mails;
        }

        /// <summary>
        /// Iterates from the last mail to the first, so func may remove the current mail (for
        /// example through SC_RemoveMail) without skipping the others.
        /// </summary>
        public static void ForEachMail(Action<Mail> func)
        {

            for (int i = mails.Count - 1; i >= 0; i--)
            {
                func(mails[i]);
            }
        }

        /// <summary>
        /// 查找邮件
        /// </summary>
        /// <param name="id">邮件ID</param>
        /// <returns></returns>
        public static Mail FindMail(int id)
        {
            for (int i = 0, count = mails.Count; i < count; i++)
            {
                if (mails[i].id == id)
                    return mails[i];
            }
            return null;
        }
        /// <summary>
        /// Compares each id after a cast to ulong and removes every match.
        /// </summary>
        public static void RemoveMail(ulong guid)
        {
            mails.RemoveAll(m => (ulong)m.id == guid);
        }

        /// <summary>
        /// 获取服务器邮件信息
        /// </summary>
        public static void SC_GetMails()
        {
            // Adds every returned mail (duplicates by id are skipped) but never removes cached
            // ones. Setting newMailCount to 0 fires mailChange only if it was non-zero, and then
            // both mail-loaded notifications fire. The response is assumed non-null.
            int session = GameConnection.Send(new pelvavio.game.MessageGetAllMailReq());
            GameConnection.RegisterWithSessionID<pelvavio.game.MessageGetAllMailRet>(session, (object msg) =>
            {
                pelvavio.game.MessageGetAllMailRet rsp = msg as pelvavio.game.MessageGetAllMailRet;
                for (int i = 0, count = rsp.mails.Count; i < count; i++)
                {
                    PlayerManager.AddMail(new Mail(rsp.mails[i]));
                }
                newMailCount = 0;
                if (getMailHandle != null) getMailHandle(null, EventArgs.Empty);
                if (getMailEvent != null) getMailEvent();
            });
        }

        #endregion


        #region 任务相关

        public enum TaskState
        {
            UnAccepted,
            Accepted,
            Finished

        }

        public enum MissionType
        {
            Eric = 1 //艾里克 任务
        }

        /// <summary>
        /// Rebuilt from scratch by each SC_GetMissions call, based on the completed and processing
        /// quests.
        /// </summary>
        public static List<TaskData> availableMissions = new List<TaskData>();
        static List<CompleteQuest> _completedMissions = new List<CompleteQuest>();
        /// <summary>
        /// Accepted quests keyed by quest id; GetTaskState derives Accepted or Finished from
        /// entries here.
        /// </summary>
        static Dictionary<int, Mission> _procesingMissions = new Dictionary<int, Mission>();
        /// <summary>
        /// Raid ids from the last limited-raid push; only the first one is used, by
        /// GetLimitedMissionID.
        /// </summary>
        static List<int> openRaidIDS = new List<int>();
        /// <summary>
        /// The story quest shown to the player. It can be a Mission built from the available list
        /// that is not in _procesingMissions.
        /// </summary>
        public static Mission curEpicTask = null;
        public static System.Action MissionRefreshEvent;





        /// <summary>
        /// Same meaning as EVPMissionTickState, for the single limited-time mission: EndTick means
        /// open until tickTime, StartTick means closed until tickTime.
        /// </summary>
        public class LimitedMissionTickState
        {
            public DateTime tickTime;
            public TickState tickState;
            public int duration;
            public int loop;
            public LimitedMissionTickState(DateTime tickTime, int duration, TickState state, int loop)
            {
                this.tickState = state;
                this.tickTime = tickTime;
                this.duration = duration;
                this.loop = loop;
            }
            public void Refresh(DateTime tickTime, TickState state)
            {
                this.tickState = state;
                this.tickTime = tickTime;
            }

        }

        public enum TickState
        {
            StartTick,
            EndTick
        }

        /// <summary>
        /// Null means no limited window is tracked; _OnCheckTimer then stops rescheduling.
        /// </summary>
        public static LimitedMissionTickState curLimitedTickState = null;

        public static Action LimitMissionStartEvent;
        public static Action LimitMissionCloseEvent;
        public static Action LimitMissionCompleteEvent;


        /// <summary>
        /// Unregisters itself, so it runs at most once per registration.
        /// </summary>
        private static void OnSoldierDie(object ob1, object ob2)
        {
            GameInstance.UnregisterEvt("SoldierDie", OnSoldierDie);
        }


        private static void OnMissionCompleted(int questID)
        {
            if (LimitMissionCompleteEvent != null)
                LimitMissionCompleteEvent();
        }

        public static void SC_SendMission()
        {
        }


        /// <summary>
        /// The window comes from the story data of the first open raid. openTime and closeTime are
        /// parsed with DateTime.TryParse, and their difference is the duration. If either parse
        /// fails or the story is missing, no state is set but LimitMissionStartEvent still fires.
        /// </summary>
        private static void OpenLimitedTimeMission()
        {
            var now = GameTime.now;
            var idx = GetLimitedMissionID();
            EpisodeData ed = GameData.LoadStory(idx);
            Timer timer = null;
            if (ed != null)
            {
                var start = System.DateTime.MinValue;
                var end = System.DateTime.MinValue;
                var openString = ed.openTime;
                var closeString = ed.closeTime;
                if (DateTime.TryParse(openString, out start) && DateTime.TryParse(closeString, out end))
                {
                    int duration =(int)  System.Math.Ceiling((end - start).TotalSeconds);
                    int loop = ed.loop;

                    // Before the first opening, now − start is negative and C# keeps the sign of
                    // the remainder, so delta is negative; the now < start checks below keep it
                    // from being used. loop must be non-zero, or the modulo throws.
                    int delta =  (int) System.Math.Ceiling((now - start).TotalSeconds)% loop;
                    TickState state = TickState.StartTick;


                    // Example: open 10:00, close 12:00, loop 86400. At 11:00 delta is 3600 < 7200,
                    // so the state is EndTick with close at 12:00. At 08:00 on the first day the
                    // next boundary is the opening at 10:00 with StartTick.
                    DateTime tickTime = now < start ? start : now.AddSeconds(loop - delta);
                    DateTime endTime = tickTime;
                    if (now >= start && delta < duration)
                    {
                        state = TickState.EndTick;
                        endTime = now.AddSeconds(duration - delta);
                    }
                    curLimitedTickState = new LimitedMissionTickState(endTime, duration, state, loop);

                    int interval =(int) System.Math.Ceiling((endTime - now).TotalSeconds);
                    interval = interval > 60 ? interval / 2 : interval;
                    timer = GameInstance.CreateTimer("LimitMissionTimer", interval, 1, _OnCheckTimer);
                }
            }
            // Same pattern as the EVP timers: an immediate check disables the halfway timer and
            // schedules one at the exact boundary.
            if (timer != null)
                _OnCheckTimer(timer);
            if (LimitMissionStartEvent != null)
                LimitMissionStartEvent();
        }


        /// <summary>
        /// Dropping the state stops the chain: the next timer run disables itself without creating
        /// another.
        /// </summary>
        private static void CloseLimitedTimeMission()
        {

            curLimitedTickState = null;
        }



        /// <summary>
        /// Same state machine as _OnEVPCheckTimer, but for one shared state and a fixed timer name.
        /// </summary>
        private static void _OnCheckTimer(Timer timer)
        {
            if (curLimitedTickState != null)
            {
                TickState state = TickState.EndTick;
                DateTime tickTime = GameTime.now;
                bool endTick = false;
                bool startTick = false;
                if (curLimitedTickState.tickState == TickState.EndTick)
                {
                    if ((GameTime.now - curLimitedTickState.tickTime).TotalSeconds >= 0)
                    {
                        Debug.Log("已到结束时间");
                        state = TickState.StartTick;
                        tickTime = curLimitedTickState.tickTime.AddSeconds(curLimitedTickState.loop - curLimitedTickState.duration);
                        endTick = true;
                    }
                    else
                    {
                        Debug.Log("未到结束时间");
                        state = TickState.EndTick;
                        tickTime = curLimitedTickState.tickTime;
                    }

                }
                else
                {
                    if ((GameTime.now - curLimitedTickState.tickTime).TotalSeconds >= 0)
                    {
                        Debug.Log("已到开始时间");
                        state = TickState.EndTick;
                        tickTime = curLimitedTickState.tickTime.AddSeconds(curLimitedTickState.duration);
                        startTick = true;
                    }
                    else
                    {
                        state = TickState.StartTick;
                        tickTime = curLimitedTickState.tickTime;
                    }

                }
                timer.enabled = false;
                var interval = (int)System.Math.Ceiling((tickTime - GameTime.now).TotalSeconds);
                curLimitedTickState.Refresh(tickTime, state);

                if (endTick && LimitMissionCloseEvent != null)
                {
                    LimitMissionCloseEvent();
                }
                if (startTick && LimitMissionStartEvent != null)
                {
                    LimitMissionStartEvent();
                }
                Debug.Log("计时器还有：" + interval + "触发");
                var newTimer = GameInstance.CreateTimer("LimitMissionTimer", interval, 1, _OnCheckTimer);
            }
            else
            {
                // Window closed by CloseLimitedTimeMission: the timer is disabled and nothing is
                // rescheduled.
                timer.enabled = false;
            }
        }


        /// <summary>
        /// The task data is loaded even when there is no epic task; the update applies only if
        /// curEpicTask exists, and taskState must be a TaskState value (0 to 2).
        /// </summary>
        public static void SetEpicTask(int taskID, int taskState)
        {
            var taskData = GameData.LoadTaskData(taskID);
            if (curEpicTask == null) return;
            curEpicTask.SetMissionData(taskData);
            curEpicTask.State = (TaskState)taskState;
        }

        /// <summary>
        /// Sends an increment for a quest and returns the session; local progress changes only when
        /// the server pushes new quest info.
        /// </summary>
        public static int UpdateMissionProcess(int id, int value)
        {
            return GameConnection.Send(new pelvavio.game.MessageUpdateQuestReq() { QuestID = id, UpdateValue = value });
        }

        /// <summary>
        /// Requires curEpicTask to be non-null.
        /// </summary>
        public static void UpdateCurrentProcess(int value)
        {
            UpdateMissionProcess(curEpicTask.ID, value);
        }


        public static void AcceptMission(int id)
        {
            GameConnection.Send(new pelvavio.game.MessageGetNewQuestReq() { QuestID = id });
        }

        /// <summary>
        /// Sent only when the quest is Finished locally. A quest whose target is a limited mission
        /// with a limited class first stops the limited-time window.
        /// </summary>
        public static void FinishMission(int id)
        {
            var state = GetTaskState(id);
            if (state == TaskState.Finished)
            {
                var data = GameData.LoadTaskData(id);
                if (data != null && data.GetTaskTarget() == TaskData.TaskTarget.LimitedMissionWithLimitedClass)
                {
                    CloseLimitedTimeMission();
                }
                GameConnection.Send(new pelvavio.game.MessageFinishQuestReq() { QuestID = id });
            }
        }


        /// <summary>
        /// CreateMission already applies the progress, so the second SetMissionInfo repeats the
        /// same values. Dictionary.Add throws on an existing id, so callers check first, as
        /// SC_GetMissions does.
        /// </summary>
        public static void AddMission(ProcessingQuest quest)
        {
            Mission mission = CreateMission(quest);
            if (mission != null)
            {
                _procesingMissions.Add(mission.ID, mission);
                mission.SetMissionInfo(quest.ProceNum, quest.LastUpdateTime);
            }
        }

        /// <summary>
        /// Chooses the Mission subclass from the quest's target type; any other target yields null.
        /// The task data is assumed to exist.
        /// </summary>
        public static Mission CreateMission(ProcessingQuest quest)
        {
            var data = GameData.LoadTaskData(quest.QuestID);
            Mission mission = null;
            switch (data.target)
            {

                case (int)pelvavio.game.QuestTargetType.WaitQuestPeriodTimeOut:
                    mission = new WaitTimeMission(data);
                    break;
                case (int)pelvavio.game.QuestTargetType.SpecialActivityTimeOutProcessNumGreateEqualnto:
                    mission = new LimitedTimeMission(data);
                    break;
                case (int)pelvavio.game.QuestTargetType.Others:
                    mission = new TaskItemMission(data);
                    break;
            }
            if (mission != null)
                mission.SetMissionInfo(quest.ProceNum, quest.LastUpdateTime);
            return mission;
        }

        /// <summary>
        /// The state is compared before and after the update so OnMissionCompleted fires only on
        /// the transition into Finished. The quest must already be in _procesingMissions, or the
        /// indexer throws.
        /// </summary>
        public static void UpdateMission(ProcessingQuest quest)
        {
            Mission mission = _procesingMissions[quest.QuestID];
            var previousStat = GetTaskState(mission.ID);
            mission.SetMissionInfo(quest.ProceNum, quest.LastUpdateTime);
            _procesingMissions[quest.QuestID] = mission;
            var nowState = GetTaskState(mission.ID);
            if (previousStat != TaskState.Finished && nowState == TaskState.Finished)
            {
                OnMissionCompleted(mission.ID);
            }
        }

        /// <summary>
        /// Finds the first accepted quest whose target is a task item and whose tarParam parses to
        /// this item id, and adds 1 to its progress. At most one quest is credited per call.
        /// </summary>
        public static void GetTaskItem(int id)
        {
            List<int> missionIDs = GetProcessingTaskIDs();
            int missionID = -1;
            TaskData data = null;

            for (int i = 0, count = missionIDs.Count; i < count; i++)
            {
                missionID = missionIDs[i];
                data = GameData.LoadTaskData(missionID);
                if (data != null && data.GetTaskTarget() == TaskData.TaskTarget.TaskItem)
                {
                    int targetID = -1;
                    if (int.TryParse(data.tarParam, out targetID) && id == targetID)
                    {
                        UpdateMissionProcess(missionID, 1);
                        break;
                    }
                }
            }
        }

        public static Mission GetProcessingMission(int id)
        {
            if (_procesingMissions.ContainsKey(id))
                return _procesingMissions[id];
            return null;
        }

        /// <summary>
        /// Stores the open raids, then rebuilds the limited window and its timer from the first
        /// one.
        /// </summary>
        public static void SC_GetLimitMission(MessagePushLimitRaidInfoNoti raidInfo)
        {
            openRaidIDS = raidInfo.info.OpenRaidID;
            OpenLimitedTimeMission();
        }

        /// <summary>
        /// Order matters. Completed quests are dropped from the processing set first, then new
        /// processing quests are added or existing ones updated, then the available list is
        /// rebuilt, then a fallback epic task is picked, and finally MissionRefreshEvent fires.
        /// </summary>
        public static void SC_GetMissions(MessagePushGetQuestInfoNoti taskInfo)
        {
            _completedMissions = taskInfo.info.Completed;
            for (int i = 0, count = _completedMissions.Count; i < count; i++)
            {
                int compeltedID = _completedMissions[i].QuestID;
                if (_procesingMissions.ContainsKey(compeltedID))
                {
                    _procesingMissions.Remove(compeltedID);
                    if (curEpicTask != null)
                    {
                        // The epic task is cleared whenever any completed quest was still being
                        // processed, even when that quest is not the epic one.
                        curEpicTask = null;
                    }
                }
            }


            List<ProcessingQuest> ongoing = taskInfo.info.Processing;
            for (int i = 0, count = ongoing.Count; i < count; i++)
            {
                int ongoingID = ongoing[i].QuestID;
                bool processNotFound = !_procesingMissions.ContainsKey(ongoingID);

                if (processNotFound)
                {
                    AddMission(ongoing[i]);
                    // CreateMission returns null for unhandled target types, so nothing was added
                    // and the quest is skipped.
                    if (!_procesingMissions.ContainsKey(ongoingID)) continue;
                    _procesingMissions[ongoingID].Init();
                    // A quest of type 1, the value of MissionType.Eric, becomes the epic task.
                    if (GameData.LoadTaskData(ongoingID).type == 1) curEpicTask = _procesingMissions[ongoingID];
                }
                else
                {
                    UpdateMission(ongoing[i]);
                }
            }

            availableMissions.Clear();
            // With nothing completed, the quests acceptable from the root (id 0) are offered.
            if (_completedMissions.Count == 0)
            {
                availableMissions.AddRange(GameData.LoadAcceptableTaskData(0));
            }
            else
            {
                List<int> completedIDs = new List<int>();
                for (int i = 0, count = _completedMissions.Count; i < count; i++)
                {
                    completedIDs.Add(_completedMissions[i].QuestID);
                }

                int completedID = -1;
                List<TaskData> availableData = new List<TaskData>();
                // Otherwise each completed quest's follow-ups are offered, unless they are already
                // completed or being processed.
                for (int i = 0, count = _completedMissions.Count; i < count; i++)
                {

                    completedID = _completedMissions[i].QuestID;
                    availableData = GameData.LoadAcceptableTaskData(completedID);
                    int nextID = -1;
                    for (int j = 0, data = availableData.Count; j < data; j++)
                    {
                        nextID = availableData[j].id;
                        if (completedIDs.IndexOf(nextID) < 0 && !_procesingMissions.ContainsKey(nextID))
                        {
                            availableMissions.Add(availableData[j]);
                        }
                    }
                }
            }
            // If no epic task is in progress, the first available Eric quest is wrapped as a fresh
            // Mission with progress 0. It is not added to _procesingMissions, so GetTaskState
            // still reports it UnAccepted.
            if (curEpicTask == null)
            {
                var tasks = GetAvailableMissions(MissionType.Eric);
                if (tasks.Count > 0)
                    curEpicTask =
                            CreateMission(new ProcessingQuest()
                            {
                                ProceNum = 0,
                                ProceType = 0,
                                QuestID = tasks[0].id,
                                LastUpdateTime = (int)(GameTime.now.Ticks)
                            });
            }

            if (MissionRefreshEvent != null)
                MissionRefreshEvent();
        }

        public static bool IsEpicTaskCompleted()
        {
            return curEpicTask != null && curEpicTask.State == TaskState.Finished;
        }

        /// <summary>
        /// Finds the first accepted quest whose tarParam's second comma-separated field equals
        /// missionID and returns that quest's completion. Example: tarParam "3,1205" matches 1205.
        /// Every accepted quest's tarParam must have at least two fields, or Parse or the index
        /// throws.
        /// </summary>
        public static bool IsProcessingTaskCompleted(int missionID)
        {
            if (missionID == -1) return false;
            List<int> missionIDs = GetProcessingTaskIDs();
            int questID = -1;
            bool matched = false;
            for (int i = 0, count = missionIDs.Count; i < count; i++)
            {
                questID = missionIDs[i];
                var data = GameData.LoadTaskData(questID).tarParam;
                var divide = data.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (missionID == int.Parse(divide[1]))
                {
                    matched = true;
                    break;
                }
            }
            if (matched && questID != -1)
            {
                TaskData data = GameData.LoadTaskData(questID);
                if (data != null)
                {
                    return _procesingMissions[questID].IsCompleted();
                }
            }


            return false;
        }

        /// <summary>
        /// For target 1 or the limited-activity target, returns the numeric progress of the epic
        /// task if it is being processed, else 0. For other targets it returns 1 when the task is
        /// Finished and 0 otherwise.
        /// </summary>
        public static int GetEpicTaskProcessValue()
        {
            int value = 0;
            if (curEpicTask != null)
            {
                int target = GameData.LoadTaskData(curEpicTask.ID).target;
                if (target == 1
                || target == (int)game.QuestTargetType.SpecialActivityTimeOutProcessNumGreateEqualnto)
                {
                    int missionID = curEpicTask.ID;
                    if (_procesingMissions.ContainsKey(missionID))
                        value = _procesingMissions[missionID].process;
                }
                else value = curEpicTask.State == TaskState.Finished ? 1 : 0;
            }

            return value;
        }


        /// <summary>
        /// Returns a copy of the keys, so callers may change the processing set while iterating the
        /// result.
        /// </summary>
        public static List<int> GetProcessingTaskIDs()
        {
            List<int> IDs = new List<int>(_procesingMissions.Keys);
            return IDs;
        }



        /// <summary>
        /// Every task id in the game data that is not in the completed list, including accepted
        /// ones.
        /// </summary>
        public static List<int> GetUnFinishedTaskIDs() // 还没有完成过的任务ID
        {
            List<int> taskIDs = new List<int>();
            List<int> nowCompletedIDs = new List<int>();
            for (int i = 0, count = _completedMissions.Count; i < count; i++)
            {
                nowCompletedIDs.Add(_completedMissions[i].QuestID);
            }
            GameData.ForEachTaskData((TaskData task) =>
            {
                if (nowCompletedIDs.IndexOf(task.id) < 0)
                {
                    taskIDs.Add(task.id);
                }
            });

            return taskIDs;
        }



        /// <summary>
        /// Not in the processing set means UnAccepted; otherwise IsCompleted decides between
        /// Finished and Accepted.
        /// </summary>
        public static TaskState GetTaskState(int taskID)
        {
            var state = TaskState.UnAccepted;
            if (_procesingMissions != null && _procesingMissions.ContainsKey(taskID))
            {
                if (_procesingMissions[taskID].IsCompleted())
                    state = TaskState.Finished;
                else state = TaskState.Accepted;
            }
            return state;
        }

        public static List<TaskData> GetAvailableMissions(MissionType type)
        {
            List<TaskData> missions = new List<TaskData>();
            for (int i = 0, count = availableMissions.Count; i < count; i++)
            {
                if (availableMissions[i].type == (int)type)
                    missions.Add(availableMissions[i]);
            }
            return missions;
        }

        /// <summary>
        /// Returns -1 when there are no open raids.
        /// </summary>
        public static int GetLimitedMissionID()
        {
            if (openRaidIDS == null || openRaidIDS.Count == 0)
                return -1;
            return openRaidIDS[0];
        }


        /// <summary>
        /// True only when the player meets the level in the open data for a fixed system id, an
        /// epic task exists, and this NPC accepts or receives that task.
        /// </summary>
        public static bool HasTask(int npcID)
        {
            bool result = false;
            OpenData data = GameData.LoadOpenDataBySystemId(90000014);
            if (data != null && PlayerManager.mainPlayer.level >= data.playerLevel)
            {
                if (curEpicTask != null)
                {
                    TaskData taskData = GameData.LoadTaskData(curEpicTask.ID);
                    if (taskData != null)
                    {
                        bool acceptable = taskData.acceptNPC == npcID;
                        bool finishable = taskData.handinNPC == npcID;
                        result = acceptable || finishable;
                    }
                }
            }
            return result;
        }

        #endregion

        #region 时装系统相关
        /// <summary>
        /// Null until the first SC_GetWardrobeInfo response; HasPanoply throws before then.
        /// </summary>
        public static List<int> wardrobe { get; private set; }
        /// <summary>
        /// Set only by SC_GetEquipedWardrobeInfo; IsPanoplyEquiped throws before the first push.
        /// </summary>
        public static List<int> equipedPanoply { get; private set; }
        public static List<int> previewPanoply { get; private set; }
        public static bool usePanoply { get; private set; }
        public static bool fittingRoom { get; private set; }

        public static void SC_GetWardrobeInfo()
        {
            int session = GameConnection.Send(new pelvavio.game.MessageGetAvatarListReq());
            GameConnection.RegisterWithSessionID<pelvavio.game.MessageSendAvatarListNoti>(session, (object obj) =>
            {
                pelvavio.game.MessageSendAvatarListNoti noti = obj as pelvavio.game.MessageSendAvatarListNoti;
                wardrobe = noti.avatarids;
                if (wardrobeRefreshEvent != null)
                    wardrobeRefreshEvent();
            });
        }
        /// <summary>
        /// Applies the server's equipped outfits and on/off status, drops any preview, then raises
        /// equipWardrobeRefreshEvent.
        /// </summary>
        public static void SC_GetEquipedWardrobeInfo(pelvavio.game.MessageSendEquipedAvatarListNoti msg)
        {
            equipedPanoply = msg.avatarids;
            usePanoply = msg.avatarstatus == 1;
            ClearPreviewPanoplys();
            if (equipWardrobeRefreshEvent != null)
            {
                equipWardrobeRefreshEvent();
            }
        }

        public static event Action wardrobeRefreshEvent;
        public static event Action equipWardrobeRefreshEvent;
        public static event Action panoplyUseSettingChangeEvent;
        public static event Action panoplyPreviewEvent;
        public static event Action panoplyEquipEvent;
        public static event Action panoplyUnEquipEvent;


        /// <summary>
        /// The local flag is set at once, before the answer. On any response, even an error, the
        /// wardrobe is refetched and panoplyUseSettingChangeEvent fires.
        /// </summary>
        public static void SC_ChangeUsePanoply(bool use)
        {
            int session = GameConnection.Send(new pelvavio.game.MessageChangeAvatarStatusReq() { avatarstatus = use ? 1 : 0 });
            usePanoply = use;
            GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(session, (object obj) =>
            {
                SC_GetWardrobeInfo();
                if (panoplyUseSettingChangeEvent != null)
                    panoplyUseSettingChangeEvent();
            });
        }
        public static void SetFittingRoom(bool inRoom)
        {
            fittingRoom = inRoom;
        }
        /// <summary>
        /// Equipping first sends a separate request that turns outfit use on. The equip and unequip
        /// events fire on any response, whatever its error code.
        /// </summary>
        public static void OperatingPanoply(int id, bool isEquip)
        {
            if (isEquip) SC_ChangeUsePanoply(true);
            int session = GameConnection.Send(new pelvavio.game.MessageOperatingAvatarReq() { avatarid = id, type = isEquip ? pelvavio.game.ClientOperatingEquip.enmClientOperatingEquip_Wear : pelvavio.game.ClientOperatingEquip.enmClientOperatingEquip_TakeOff });
            GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(session, (object obj) =>
            {
                if (isEquip)
                {
                    if (panoplyEquipEvent != null)
                        panoplyEquipEvent();
                }
                else
                {
                    if (panoplyUnEquipEvent != null)
                        panoplyUnEquipEvent();
                }


            });
        }
        /// <summary>
        /// The wardrobe is refetched after any response, so a successful purchase shows up through
        /// wardrobeRefreshEvent.
        /// </summary>
        public static void BuyPanoply(int id)
        {
            int session = GameConnection.Send(new pelvavio.game.MessageBuyAvatarReq() { avatarid = id });
            GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(session, (object obj) =>
            {
                SC_GetWardrobeInfo();

            });
        }

        public static bool HasPanoply(int id)
        {
            return wardrobe.IndexOf(id) >= 0;
        }

        public static bool IsPanoplyEquiped(int id)
        {
            return equipedPanoply.IndexOf(id) >= 0;
        }

        /// <summary>
        /// Stores the caller's list itself, not a copy, then raises the equip refresh and preview
        /// events.
        /// </summary>
        public static void PreviewPanoplys(List<int> list)
        {
            previewPanoply = list;
            if (equipWardrobeRefreshEvent != null)
            {
                equipWardrobeRefreshEvent();
            }
            if (panoplyPreviewEvent != null)
                panoplyPreviewEvent();
        }

        /// <summary>
        /// Clears the stored list in place, which also empties the list object the caller passed to
        /// PreviewPanoplys.
        /// </summary>
        public static void ClearPreviewPanoplys()
        {
            if (previewPanoply != null)
            {
                previewPanoply.Clear();
            }

        }
        #endregion

        #region 问卷调查

        /// <summary>
        /// Ids of answered survey questions; entries are only appended, never removed.
        /// </summary>
        static List<int> _doneQuestion = new List<int>();

        public static bool IsQuestionDone(int id)
        {
            return _doneQuestion.IndexOf(id) >= 0;
        }

        /// <summary>
        /// Appends every key without a duplicate check.
        /// </summary>
        public static void SetDownQuestion(List<ClientKeyValue> q)
        {
            for (int i = 0, count = q.Count; i < count; i++)
            {
                _doneQuestion.Add((int)q[i].key);
            }
        }



        /// <summary>
        /// Does nothing while any MessageResponse is pending, which prevents double submission. The
        /// answer index is sent 1-based (index 0 is sent as 1), and the question counts as done
        /// only after a zero error code.
        /// </summary>
        public static void SC_AnswerQuestion(int id, int answer)
        {
            if (GameConnection.IsPending<MessageResponse>()) return;
            int session = GameConnection.Send(new pelvavio.game.MessageAnswerSurveyQuestionReq(){answer = new ClientKeyValue { key = (uint)id, value = (uint)(answer + 1) }});
            GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(session, (object msg) =>
            {
                pelvavio.MessageResponse rsp = msg as pelvavio.MessageResponse;
                if (rsp != null && rsp.error_code == 0)
                {
                    _doneQuestion.Add(id);
                    if (answerHandle != null) answerHandle(null, System.EventArgs.Empty);
                }
            });
        }


        public static EventHandler answerHandle;

        #endregion

        #region 排行榜

        /// <summary>
        /// Rank rows accumulate across pages; ClearRanking empties the list before a new listing.
        /// </summary>
        static List<BattleRankSingle> ranking = new List<BattleRankSingle>();

        public static EventHandler rankingChange;
        public static Action addRankingEvent;
        public static int RnakingCount
        {
            get { return ranking.Count; }
        }

        /// <summary>
        /// The start value of the last request that returned rows; ClearRanking resets it to 0.
        /// </summary>
        public static int RankingRequestStartPos;

        public static BattleRankSingle GetRankingByIndex(int index)
        {
            if (ranking.Count > index)
            {
                return ranking[index];
            }
            return null;
        }

        public static void ClearRanking()
        {
            ranking.Clear();
            RankingRequestStartPos = 0;
        }

        /// <summary>
        /// start is sent in the start_time field. Rows are always appended, but the start position
        /// is recorded and addRankingEvent fires only when the page is non-empty.
        /// </summary>
        public static int SC_GetRanking(int areaType, int start, int len)
        {
            int session = GameConnection.Send(new MessageGetRankListReq() { ranktype = areaType, start_time = start, listlen = len });
            GameConnection.RegisterWithSessionID<pelvavio.battle.MessageGetRankListNoti>(session, (object msg) =>
            {
                pelvavio.battle.MessageGetRankListNoti noti = msg as pelvavio.battle.MessageGetRankListNoti;
                if (noti != null)
                {
                    ranking.AddRange(noti.list);
                    if (noti.list.Count > 0)
                    {
                        RankingRequestStartPos = start;
                        if (addRankingEvent != null)
                            addRankingEvent();
                    }
                }
            });
            return session;
        }

        public static List<BattleRankSingle> TestGetRanking()
        {
            return ranking;
        }


        /// <summary>
        /// Pending badge counts per function; a type with no entry counts as 0.
        /// </summary>
        public static Dictionary<FuncAlert, int> _redPointTypeMap = new Dictionary<FuncAlert, int>();

        public static event Action RedPointChangeHandler;

        /// <summary>
        /// 显示红点
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="count">数量（如果为0则标记为1）</param>
        public static void NewRedPointPush(FuncAlert type, int count)
        {
            // A count of zero or less counts as 1. Example: pushing (type, 0) twice leaves 2.
            if (count <= 0) count = 1;
            if (_redPointTypeMap.ContainsKey(type))
                _redPointTypeMap[type] += count;
            else
                _redPointTypeMap[type] = count;
            if (RedPointChangeHandler != null)
                RedPointChangeHandler();
        }

        public static int GetRedPointCount(FuncAlert type)
        {
            return _redPointTypeMap.ContainsKey(type) ? _redPointTypeMap[type] : 0;
        }

        /// <summary>
        /// 清空红点
        /// </summary>
        /// <param name="type"></param>
        public static void ClearRedPoint(FuncAlert type)
        {
            _redPointTypeMap.Remove(type);
            if (RedPointChangeHandler != null)
                RedPointChangeHandler();
        }

        /// <summary>
        /// 减少红点
        /// </summary>
        /// <param name="type"></param>
        /// <param name="count"></param>
        public static void ReduceRedPoint(FuncAlert type, int count)
        {
            // Unknown types are ignored. A count that falls to zero or below removes the entry
            // through ClearRedPoint, which raises the event itself. Example: 3 reduced by 5 gives
            // −2, so the entry is removed.
            if (!_redPointTypeMap.ContainsKey(type)) return;

            _redPointTypeMap[type] -= count;
            if (_redPointTypeMap[type] <= 0)
            {
                ClearRedPoint(type);
            }
            else if (RedPointChangeHandler != null)
                RedPointChangeHandler();
        }

        public static Action RefreshNebulaeRewardEvent;

        /// <summary>
        /// type 0 is an area's opening reward and 1 its timed reward (see SC_ImportReward); pos
        /// starts at -1.
        /// </summary>
        public struct RewardItem
        {
            public int type;
            public int area;
            public int pos;
            public RewardItem(int type, int area, int pos)
            {
                this.type = type;
                this.area = area;
                this.pos = pos;
            }
            public void SetPos(int pos)
            {
                this.pos = pos;
            }
            /// <summary>
            /// Equality uses type and area only and ignores pos. Casting a non-RewardItem object
            /// throws.
            /// </summary>
            public override bool Equals(object obj)
            {
                var item = (RewardItem)obj;
                return item.type == type && item.area == area;
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

        }
        public static List<RewardItem> rewardList { get; private set; }

        /// <summary>
        /// Rebuilds the list in area order; each area adds up to two entries, its opening reward
        /// first and then its timed reward.
        /// </summary>
        public static void SC_ImportReward(MessagePushAreaAwardInfoNoti areaInfo)
        {
            List<AreaInfo> areas = areaInfo.AwardAreas;
            rewardList = new List<RewardItem>();
            for (int i = 0, count = areas.Count; i < count; i++)
            {
                if (areas[i].openaward == 1)
                {
                    RewardItem item = new RewardItem(0, areas[i].areaid, -1);
                    rewardList.Add(item);
                }
                if (areas[i].timeaward == 1)
                {
                    RewardItem item = new RewardItem(1, areas[i].areaid, -1);
                    rewardList.Add(item);
                }
            }
            if (RefreshNebulaeRewardEvent != null) RefreshNebulaeRewardEvent();
        }

        public static void SendNebulaeRequest()
        {
            GameConnection.Send(new pelvavio.game.MessageGetAreaAwardInfoReq());
        }
        public static Action<RewardItem, List<ClientKeyValue>> GetRewardEvent;

        /// <summary>
        /// Looks up the cached item for this area and type. If none matches, the default struct
        /// (type 0, area 0, pos 0) is passed to GetRewardEvent. rewardList must have been imported
        /// first.
        /// </summary>
        public static int SendGetRewardRequest(int areaId, int type)
        {
            RewardItem item = new RewardItem();
            for (int i = 0, count = rewardList.Count; i < count; i++)
            {
                if (rewardList[i].area == areaId)
                {
                    if (rewardList[i].type == type)
                    {
                        item = rewardList[i];
                        break;
                    }
                }
            }
            int session = GameConnection.Send(new pelvavio.game.MessageGetAreaAwardReq() { areaid = areaId, type = type });
            GameConnection.RegisterWithSessionID<pelvavio.game.MessagePushAreaAwardNoti>(session, (object msg) =>
            {
                pelvavio.game.MessagePushAreaAwardNoti noti = msg as pelvavio.game.MessagePushAreaAwardNoti;
                if (noti != null && GetRewardEvent != null)
                    GetRewardEvent(item, noti.award);
            });
            return session;
        }

        #endregion

        #region 设置

        public static bool isNotificationEnabled = true;

        /// <summary>
        /// The format is "bgm;efx;notification;language". A field that fails to parse becomes 0 or
        /// false, not the default, because TryParse writes its out value even on failure. Example:
        /// "0.5;abc" gives music volume 0.5 and effects volume 0.
        /// </summary>
        public static void SC_SetSettings(string settingString)
        {
            if (string.IsNullOrEmpty(settingString)) return;
            var settings = settingString.Split(new char[] { ';' });
            var settingLength = settings.Length;

            float bgmVolume = 1;
            float efxVolume = 1;

            if (settingLength > 0)
            {
                float.TryParse(settings[0], out bgmVolume);
            }
            if (settingLength > 1)
            {
                float.TryParse(settings[1], out efxVolume);
            }
            if (settingLength > 2)
            {
                bool.TryParse(settings[2], out isNotificationEnabled);
            }
            if (settingLength > 3)
            {
                StringProvider.g.language = settings[3];
            }
            GameAudio.bgmVolume = bgmVolume;
            // UI volume always follows the effects volume.
            GameAudio.uiVolume = GameAudio.efxVolume = efxVolume;
        }

        /// <summary>
        /// Writes the same four fields in the same order that SC_SetSettings reads; both sides
        /// format and parse numbers with the current culture.
        /// </summary>
        public static void SaveSettings()
        {
            var builder = Strings.GetStringBuilder();
            builder.AppendFormat("{0};{1};{2};{3}", GameAudio.bgmVolume, GameAudio.efxVolume, PlayerManager.isNotificationEnabled, StringProvider.g.language);
            GameConnection.Send(new pelvavio.game.MessageSettingReq() { setting = builder.ToString() });
            // The pooled builder is returned only after its text has been copied into the request.
            Strings.SaveStringBuilder(builder);
        }

        /// <summary>
        /// Skirmish reports, unique by guid through AddReport.
        /// </summary>
        private static List<SkirmishReport> _reports = new List<SkirmishReport>();

        public static int reportcount
        {
            get { return _reports.Count; }
        }

        private static void CleanupReports()
        {
        }


        public static event EventHandler SkirmishReportsChanged;

        public static void OnSkirmishReportsChanged()
        {
            if (PlayerManager.SkirmishReportsChanged != null)
            {
                PlayerManager.SkirmishReportsChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds a report only if its guid is new. A missing digest is requested, and listeners are
        /// notified only when a report was actually added.
        /// </summary>
        public static void AddReport(SkirmishReport report)
        {
            if (PlayerManager.GetReportByGuid(report.guid) == null)
            {
                _reports.Add(report);
                if (report.GetDigest() == null) report.SC_GetDigest();
                OnSkirmishReportsChanged();

            }
        }

        public static SkirmishReport GetReportByGuid(long guid)
        {
            for (int i = 0, count = _reports.Count; i < count; i++)
            {
                if (_reports[i].guid == guid)
                {
                    return _reports[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null for an index at or past the end; negative indexes are not guarded.
        /// </summary>
        public static SkirmishReport GetReportByIndex(int index)
        {
            if (_reports.Count > index)
            {
                return _reports[index];
            }
            return null;
        }

        public static List<SkirmishReport> GetReports(ESkirmishCat cat, int type)
        {
            List<SkirmishReport> result = new List<SkirmishReport>();
            for (int i = 0, count = _reports.Count; i < count; i++)
            {
                // Reports whose digest has not arrived yet are skipped; AddReport requests it when
                // missing.
                if (_reports[i].cat == cat && _reports[i].GetDigest() != null && _reports[i].GetDigest().type == type)
                {
                    result.Add(_reports[i]);
                }
            }
            return result;
        }
        #endregion

        #region 分步解锁

        /// <summary>
        /// Null until SetUnlockedSystem runs; IsUnlockSystem, UnlockSystem and IsNPCLocked need it
        /// set.
        /// </summary>
        public static List<int> systemUnlockIDs { get; private set; }
        /// <summary>
        /// Stored and exposed only; it starts as true.
        /// </summary>
        static bool _forceIngore = true;
        public static bool forceIngore { get { return _forceIngore; } }

        public static void SetUnlockedSystem(List<int> list)
        {
            systemUnlockIDs = list;
        }

        public static bool IsUnlockSystem(int id)
        {
            return systemUnlockIDs.IndexOf(id) >= 0;
        }

        /// <summary>
        /// Element-type resources are mapped to the combined Elements resource first. The resource
        /// counts as locked if any still-locked stepwise entry names it as its system.
        /// </summary>
        public static bool IsLockedResource(int id)
        {
            switch (id)
            {
                case game.ResourceType.LitheElement: 
                case game.ResourceType.SoulElement:
                case game.ResourceType.IceElement:
                case game.ResourceType.FireElement:
                case game.ResourceType.Duty:
                case game.ResourceType.Resistance:
                    id = game.ResourceType.Elements;
                    break;
            }

            var unlocks = GetLockedSystems(0);
            for (int i = 0, count = unlocks.Count; i < count; i++)
            {
                if (unlocks[i].system == id) return true;
            }
            return false;
        }

        /// <summary>
        /// True once the main player has passed a fixed story id; false without a main player.
        /// </summary>
        public static bool IsNajaUnlocked()
        {
            if (mainPlayer != null)
            {
                return mainPlayer.story.IsPassed(20000105);
            }
            return false;
        }

        /// <summary>
        /// Entries of the given type that are not yet unlocked, sorted by type in descending order.
        /// List.Sort is not stable, so the order within one type is not fixed.
        /// </summary>
        public static List<StepwiseUnlockData> GetLockedSystems(int type)
        {
            var alldata = GameData.GetStepwiseUnlockDatas(type);
            List<StepwiseUnlockData> locked = new List<StepwiseUnlockData>();

            for (int i = 0, count = alldata.Count; i < count; i++)
            {
                if (!IsUnlockSystem(alldata[i].id)) locked.Add(alldata[i]);
            }
            locked.Sort((StepwiseUnlockData a, StepwiseUnlockData b) =>
            {
                int cp = b.type - a.type;
                return cp;
            });
            return locked;
        }

        /// <summary>
        /// A resource-gated system opens once its value is positive. Elements sums six element
        /// resources, and Skirmish uses a guide step instead of a resource; unknown ids give false.
        /// </summary>
        static bool IsResourceUnlock(int id)
        {
            int value = 0;
            switch (id)
            {
                case game.ResourceType.Diamond:
                    value = mainPlayer.GetResource(game.ResourceType.Diamond);
                    break;
                case game.ResourceType.Skirmish:
                    value = GameGuide.IsGuideIDPassed(23) ? 1 : 0;
                    break;
                case game.ResourceType.T:
                    value = mainPlayer.GetResource(game.ResourceType.T);
                    break;
                case game.ResourceType.Snake:
                    value = mainPlayer.properties.GetInteger("蛇兰");
                    break;
                case game.ResourceType.Elements:
                    value = mainPlayer.GetResource(game.ResourceType.SoulElement);
                    value += mainPlayer.GetResource(game.ResourceType.Duty);
                    value += mainPlayer.GetResource(game.ResourceType.LitheElement);
                    value += mainPlayer.GetResource(game.ResourceType.FireElement);
                    value += mainPlayer.GetResource(game.ResourceType.IceElement);
                    value += mainPlayer.GetResource(game.ResourceType.Resistance);
                    break;

            }
            return value > 0;
        }

        public static void SetIngoreFlag(bool flag)
        {
            _forceIngore = flag;
        }


        /// <summary>
        /// The id is added to the unlocked set and the queue before the server answers, so repeated
        /// checks do not send it again. The response is ignored.
        /// </summary>
        public static void UnlockSystem(int id)
        {
            if (unlockQueue.IndexOf(id) < 0 && systemUnlockIDs.IndexOf(id) < 0)
            {
                systemUnlockIDs.Add(id);
                unlockQueue.Add(id);

                int session = GameConnection.Send(new pelvavio.game.MessageReqOpenFunc() { funcID = id });
                GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(session, (object rsp) =>
                {
                });

            }
        }


        /// <summary>
        /// Remembers the popped id as the system that FinishUnlock will announce.
        /// </summary>
        static void RemoveUnlockQueue(int id)
        {
            unlockQueue.Remove(id);
            curUnlockSystem = id;
        }

        public static List<int> unlockQueue = new List<int>();

        /// <summary>
        /// Takes the first entry of the sorted queue and, when remove is true, pops it and sets it
        /// as current. Returns -1 when the queue is empty.
        /// </summary>
        public static int GetFirstUnlockItem(bool remove = true)
        {
            var chosenQuene = GetUnlockedQueue(0);
            if (chosenQuene != null && chosenQuene.Count > 0)
            {
                var id = chosenQuene[0];
                if (remove)
                {
                    RemoveUnlockQueue(id);
                }
                return id;
            }
            return -1;
        }

        /// <summary>
        /// 各种解锁的入口
        /// </summary>
        public static void ForceSystemUnlock()
        {
            // Runs the check, then pops every queued id in sorted order and dispatches a
            // SystemUnlock event for each, and finally clears checkDoneFlag.
            CheckSystemUnlock();
            while (GetFirstUnlockItem(true) != -1) FinishUnlock();
            checkDoneFlag = false;
        }

        /// <summary>
        /// Set by CheckSystemUnlock and cleared by ForceSystemUnlock and FinishLastUnlock.
        /// </summary>
        public static bool checkDoneFlag = false;

        /// <summary>
        /// 系统解锁检查
        /// </summary>
        public static void CheckSystemUnlock()
        {
            // Story- and level-gated entries unlock once the player meets the open data's level
            // and has passed any required story mission; resource-gated entries unlock once the
            // resource is positive. SystemUnlockCheck is dispatched after every check, even when
            // nothing unlocked.
            var behindStory = GetLockedSystems(0);

            StepwiseUnlockData data = null;
            for (int i = 0, count = behindStory.Count; i < count; i++)
            {
                data = behindStory[i];

                switch (data.type)
                {
                    case game.StepwiseUnlockType.SystemBehindStory:
                    case game.StepwiseUnlockType.SystemBehindLevel:
                        if (IsSystemUnlock(data.system) && !IsNeedWaitMission(data))
                        {
                            UnlockSystem(data.id);
                        }
                        break;
                    case game.StepwiseUnlockType.SystemBehindResource:
                        if (IsResourceUnlock(data.system))
                        {
                            UnlockSystem(data.id);
                        }
                        break;
                }
            }
            checkDoneFlag = true;
            GameInstance.Dispatch("SystemUnlockCheck");
        }

        /// <summary>
        /// An NPC is locked when it belongs to some still-locked unlock entry and to no unlocked
        /// entry; NPCs tied to neither count as not locked.
        /// </summary>
        public static bool IsNPCLocked(int npcID)
        {
            List<int> playerSoldierIDs = new List<int>();

            StepwiseUnlockData unlock = null;
            for (int i = 0, count = systemUnlockIDs.Count; i < count; i++)
            {
                unlock = GameData.LoadStepwiseUnlockData(systemUnlockIDs[i]);
                if (unlock != null)
                {
                    int soldierID = unlock.soldierID;
                    if (playerSoldierIDs.IndexOf(soldierID) < 0)
                        playerSoldierIDs.Add(soldierID);
                }
            }

            var systems = GetLockedSystems(0);
            List<int> unlockSystemIDs = new List<int>();
            for (int i = 0, count = systems.Count; i < count; i++)
            {
                unlock = systems[i];
                int soldierID = unlock.soldierID;
                if (unlockSystemIDs.IndexOf(soldierID) < 0)
                    unlockSystemIDs.Add(soldierID);
            }

            return unlockSystemIDs.IndexOf(npcID) >= 0 && playerSoldierIDs.IndexOf(npcID) < 0;
        }

        /// <summary>
        /// Missing open data means the system stays locked; otherwise the main player's level must
        /// reach the required level.
        /// </summary>
        public static bool IsSystemUnlock(int systemId)
        {
            OpenData data = GameData.LoadOpenDataBySystemId(systemId);
            bool systemUnlocked = data == null ? false : mainPlayer.level >= data.playerLevel;
            return systemUnlocked;
        }

        /// <summary>
        /// openMission 0 means no story requirement; otherwise the unlock waits until that mission
        /// has been passed.
        /// </summary>
        public static bool IsNeedWaitMission(StepwiseUnlockData data)
        {
            bool needWait = false;
            int mustPassMissionID = data.openMission;
            if (mustPassMissionID != 0)
            {
                if (!mainPlayer.story.IsPassed(mustPassMissionID))
                {
                    needWait = true;
                    UnityEngine.Debug.Log ("解锁项" + mustPassMissionID + "因为有副本配置，需要等待" + mustPassMissionID);
                }
            }

            return needWait;
        }
        public static bool InUnlockedQueue(int id)
        {
            return unlockQueue.IndexOf(id) >= 0;
        }


        /// <summary>
        /// Type 0 selects the whole queue. The result is sorted by type descending, then by id
        /// ascending. Example: queue 5 (type 1), 3 (type 2), 4 (type 1) gives 3, 4, 5. Every queued
        /// id must have unlock data, or data.type throws.
        /// </summary>
        public static List<int> GetUnlockedQueue(int type)
        {

            List<int> canBeUnlocked = new List<int>();

            StepwiseUnlockData data = null;
            for (int i = 0, count = unlockQueue.Count; i < count; i++)
            {

                data = GameData.LoadStepwiseUnlockData(unlockQueue[i]);
                if (type == 0 || type == data.type) canBeUnlocked.Add(data.id);

            }
            StepwiseUnlockData ad = null;
            StepwiseUnlockData bd = null;
            canBeUnlocked.Sort((int a, int b) =>
            {
                ad = GameData.LoadStepwiseUnlockData(a);
                bd = GameData.LoadStepwiseUnlockData(b);
                int cp = bd.type - ad.type;
                if (cp == 0)
                    cp = a - b;
                return cp;
            });

            return canBeUnlocked;
        }

        /// <summary>
        /// The id most recently popped from the unlock queue; FinishUnlock announces it.
        /// </summary>
        static int curUnlockSystem;

        /// <summary>
        /// 完成解锁
        /// </summary>
        public static void FinishUnlock()
        {
            // Announces whatever id was popped last, so calling it without a new pop repeats the
            // previous system.
            int systemID = curUnlockSystem;
            Debug.Log("解锁系统：" + systemID);
            GameInstance.Dispatch("SystemUnlock", systemID);
        }

        public static void FinishLastUnlock()
        {
            FinishUnlock();
            checkDoneFlag = false;
        }


        #endregion

        #region Player相关

        /// <summary>
        /// The single main player; created by CreateMainPlayer and dropped by Delete.
        /// </summary>
        static Player _mainPlayer;

        public static Player mainPlayer
        {
            get { return _mainPlayer; }
        }

        public static PlayerStory mainStory
        {
            get { return _mainPlayer != null ? _mainPlayer.story : null; }
        }

        public static PlayerSoldier mainSoldier
        {
            get { return _mainPlayer != null ? _mainPlayer.GetMainSoldier() : null; }
        }

        static Player _inspectedOtherPlayer;
        public static Player inspectedOtherPlayer
        {
            get { return _inspectedOtherPlayer; }
        }

        public static bool IsPassed(int ch, int ep)
        {
            if (_mainPlayer != null)
            {
                return _mainPlayer.story.IsPassed(ch, ep);
            }
            return false;
        }

        /// <summary>
        /// Idempotent: an existing player is returned unchanged, so Delete must run before a fresh
        /// player can be created.
        /// </summary>
        public static Player CreateMainPlayer()
        {
            if (_mainPlayer == null)
            {
                _mainPlayer = new Player();
                _mainPlayer.Create();
            }
            return _mainPlayer;
        }


        /// <summary>
        /// Builds a standalone Player from another character's public info and makes it the
        /// inspected player. Equipment is added only when the main soldier had to be created here.
        /// </summary>
        public static Player SetInspectedOtherPlayer(pelvavio.game.OtherPlayerInfo info)
        {
            var newCharacter = new Player();
            newCharacter.Create();

            //设置Player信息 
            newCharacter.SC_GUID(info.charid);
            newCharacter.SC_SetName(info.name);

            var panoplyIDs = info.avatar;
            // A null or empty avatar list turns outfit use off for the inspected player.
            bool useAvatar = panoplyIDs != null && panoplyIDs.Count > 0;
            newCharacter.SetPlayerPanoplyInfo(useAvatar, panoplyIDs);

            //设置MainSoldier信息
            if (newCharacter.GetMainSoldier() == null)
            {
                PlayerSoldier mainSoldier = newCharacter.CreateMainSoldier(info.profession, info.sex, newCharacter.guid);
                mainSoldier.SC_SetLevel(info.level);
                mainSoldier.SC_SetPanoply(newCharacter.usePanoply, newCharacter.equipedPanoplys);
                //设置装备
                if (info.equip != null && info.equip.Count > 0)
                {
                    for (int i = 0, count = info.equip.Count; i < count; i++)
                    {
                        var itemData = GameData.LoadItemBaseData(info.equip[i].item_id);
                        var itemEquip = itemData as EquipData;
                        PlayerEquip equip = PlayerEquip.Create(info.equip[i], itemEquip);
                        newCharacter.profession.SC_AddOtherPlayerEquip(equip);
                    }
                }
            }
            _inspectedOtherPlayer = newCharacter;
            return _inspectedOtherPlayer;
        }

        /// <summary>
        /// Requires an inspected player; calling it twice throws on the null reference.
        /// </summary>
        public static void ClearInspectPlayerInfo()
        {
            _inspectedOtherPlayer.Clear();
            _inspectedOtherPlayer = null;
        }

        /// <summary>
        /// Unlike Clear, this also drops the reference, so mainPlayer becomes null and
        /// CreateMainPlayer will build a new one.
        /// </summary>
        public static void Delete()
        {
            if (_mainPlayer != null)
            {
                _mainPlayer.Clear();
                _mainPlayer = null;
            }
        }



        /// <summary>
        /// 清理数据
        /// </summary>
        public static void Clear()
        {
            // Clears the main player's data but keeps the same instance reachable through
            // mainPlayer.
            if (_mainPlayer != null)
            {
                _mainPlayer.Clear();
            }
        }
        /// <summary>
        /// Kept out of the Lua binding; memory-pressure notifications route to report cleanup.
        /// </summary>
        [LuaInterface.NoToLua]
        public static void OnMemorySuppress(EMemoryDrainType type)
        {
            CleanupReports();
        }

        #endregion
    }
}
