/*
 * A single client-wide connection hub, all of it static, serving one MonoBehaviour whose Awake
 * creates the shared message dispatcher and HTTP connection and whose Update pumps HTTP and TCP
 * every frame. Connect clears every listener, registers a persistent handler for server responses,
 * builds a fresh TCP connection and starts connecting. The Connected event then either starts the
 * actor stage or logs in the remembered character through Select, which parses large config data
 * in an async task before sending the login message. Send stamps each message with a rising
 * session ID, and RegisterWithSessionID records one-shot listeners per session so the response
 * handler can drop them when that session's response arrives. A closed connection freezes the
 * scene and starts a coroutine that reconnects after a growing delay.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ME;
using ME.Utils;
using ME.UI;
using ME.Net;
using ME.Scene;
using ME.Entity;


namespace ME
{  
    public class GameConnection : MonoBehaviour
    {
        static bool                 _emulate = false;
        /// <summary>
        /// Set and read only through MarkAsOffline, MarkAsOnline and IsOffline.
        /// </summary>
        static bool                 _offline = false;
        static Dispatcher           _dispatcher = null;
        static HttpConnection       _http = null;
        static TcpConnection        _tcp = null;
        /// <summary>
        /// Connect while connecting, Signing once TCP connects, Signed once the login notification
        /// has been applied.
        /// </summary>
        static ELoginPhase          _phase = ELoginPhase.Connect;
        /// <summary>
        /// Seconds to wait before the next reconnect attempt; Reconnect raises it by 3 up to 15,
        /// and _tcp_Connected resets it to 3.
        /// </summary>
        static float                _reconnectTime = 3;
        static string               _ip = null;
        static int                  _port;
        static string               _account = null;
        /// <summary>
        /// Null means no character has been chosen, so _tcp_Connected starts the actor stage
        /// instead of logging in.
        /// </summary>
        static int?                 _charid = null;
        /// <summary>
        /// Placeholder load entry that lives from Connect until the TCP connection is up.
        /// </summary>
        static Phantom              _phantom = null;
        /// <summary>
        /// Static event handlers need this instance to start the Reconnect coroutine; the most
        /// recent Awake sets it.
        /// </summary>
        static GameConnection       _g = null;

        /// <summary>
        /// Starts at 1 so every real session ID is positive; Send returns -1 when there is no
        /// connection, and RegisterWithSessionID records only positive IDs.
        /// </summary>
        static int                  _sessionID = 1;
        /// <summary>
        /// Session ID to (message type to one-shot handler), so that handlers still waiting on a
        /// session can be removed from the dispatcher once the MessageResponse for that session
        /// arrives.
        /// </summary>
        static Dictionary<int, Dictionary<Type, Action<object>>>     _listenerMap = new Dictionary<int, Dictionary<Type, Action<object>>>();

        ///////////////////////////////////////////////////////////////////////////////////////////////////
        public static ELoginPhase phase
        {
            get { return _phase; }
        }

        public static bool emulating
        {
            get { return _emulate; }
            set { _emulate = value; }
        }

        public static string ip
        {
            get { return _ip; }
        }

        public static int port
        {
            get { return _port; }
        }

        public static string account
        {
            get { return _account; }
        }

        public static Dispatcher dispatcher
        {
            get {  return _dispatcher; }
        }

        ///////////////////////////////////////////////////////////////////////////////////////////////////
        void Awake()
        {
            // Every static member depends on these objects, so no Register, Send or CreateRequest
            // call has any effect before this runs.
            _g = this;
            _dispatcher = new Dispatcher();
            _http = new HttpConnection();
        }

        void OnDestroy()
        {
            // _DestroyTcp detaches the event handlers before closing, so this close cannot reach
            // _tcp_Closed and start a reconnect during teardown.
            _DestroyTcp();

            if (_http != null)
            {
                _http.Close();
                _http = null;
            }

            if (_dispatcher != null)
            {
                // After this, the Register and Unregister methods do nothing, because each checks
                // _dispatcher for null.
                _dispatcher.Clear();
                _dispatcher = null;
            }
        }

        static void _CreateTcp()
        {
            // A repeated Connect would otherwise leave the previous connection alive with the
            // static handlers still attached.
            _DestroyTcp();

            _tcp = new TcpConnection(new StreamPacketizer());
            _tcp.MessageReceived += _tcp_MessageReceived;
            _tcp.MessagePrint += _tcp_MessagePrint;
            _tcp.ThreadedMessagePrint += _tcp_ThreadedMessagePrint;
            _tcp.Connected += _tcp_Connected;
            _tcp.Closed += _tcp_Closed;
        }

        static void _DestroyTcp()
        {
            if (_tcp != null)
            {
                // Handlers are removed before Close, so no event from the old connection can reach
                // this class's handlers afterwards.
                _tcp.MessageReceived -= _tcp_MessageReceived;
                _tcp.MessagePrint -= _tcp_MessagePrint;
                _tcp.ThreadedMessagePrint -= _tcp_ThreadedMessagePrint;
                _tcp.Connected -= _tcp_Connected;
                _tcp.Closed -= _tcp_Closed;
                _tcp.Close();
                _tcp = null;
            }
        }

        void Update()
        {
            _http.Update();

            // TCP exists only from the first Connect until teardown.
            if (_tcp != null)
                _tcp.Update();
        }

        ///////////////////////////////////////////////////////////////////////////////////////////////////
        public static HttpRequest CreateRequest(string url, WWWForm form, float timeout, EventHandler handler)
        {
            // Returns null when the HTTP connection is missing (before Awake or after OnDestroy),
            // so callers must check the result.
            return _http != null ? _http.CreateRequest(url, form, handler, timeout) : null;
        }

        public static HttpRequest CreateRequest(string url, WWWForm form, EventHandler handler)
        {
            // Passes a timeout of 0 to HttpConnection.
            return _http != null ? _http.CreateRequest(url, form, handler, 0) : null;
        }

        public static void SetAccount(string account)
        {
            // On null input the previous account is kept and only an error is logged; this value
            // is the account sent in the login message.
            if(account != null)
            {
                _account = account;
                Debug.LogFormat("Social Authenticated: {0}", _account);
            }
            else
            {
                Debug.LogError("Social Authenticate Failed!");
            }
        }

        public static void SetCharId()
        {
            // The next successful connection will then go to the actor stage instead of logging in
            // a character.
            _charid = null;
        }

        public static void SetCharId(int charid)
        {
            _charid = charid;
        }

        /// <summary>
        /// Returns the ID the message was sent with, then advances the counter: the first send uses
        /// and returns 1 and the next uses 2. With no TCP connection nothing is sent and -1 is
        /// returned.
        /// </summary>
        public static int Send<T>(T obj) where T : ProtoBuf.IExtensible
        {
            if (_tcp != null)
            {
                _tcp.SendPacketObject(_sessionID, obj);
                return _sessionID++;
            }else{
                return -1;
            }
        }

        public static void Connect(string ip, int port)
        {
            _ip = ip;
            _port = port;
            // Put the phase back first so that callers polling phase see a fresh connection
            // attempt.
            _phase = ELoginPhase.Connect;
            
            ME.UI.Console.SetServer();

            // The placeholder load entry stays in GameLoad until _tcp_Connected or the next Connect removes it.
            if (_phantom != null)
                _phantom.Remove();
            GameLoad.AddEntry(_phantom = new Phantom());

            // Drops every listener registered so far, game packet handlers included, before the
            // response handler is set up again.
            UnregisterAll();
            // Persistent handler for every MessageResponse: it unregisters all session handlers
            // recorded for that response's session ID, prunes old map entries on every hundredth
            // ID, and logs the error code or success together with the request message ID in hex.
            Register<pelvavio.MessageResponse>((object protocol, object packet) =>
                {
                    pelvavio.MessageResponse msg = protocol as pelvavio.MessageResponse;
                    StreamPacket pkt = (StreamPacket)packet;
                    if(msg != null && pkt != null)
                    {
                        if(pkt != null)
                        {                        
                            if(_listenerMap.ContainsKey(pkt.sessionID))
                            {
                                foreach(KeyValuePair<Type, Action<object>> pair in _listenerMap[pkt.sessionID])
                                {
                                    Unregister(pair.Key, pair.Value);
                                }
                                _listenerMap.Remove(pkt.sessionID);
                            }

                            // Example: a response for session 300 removes every remaining map
                            // entry with an ID from 1 to 299; this only changes _listenerMap and
                            // does not call Unregister.
                            if(pkt.sessionID % 100 == 0)
                            {
                                RemoveExpiredListener(pkt.sessionID);
                            }
                        }
                        if(msg.error_code != 0)
                        {
                            Debug.LogWarningFormat("错误编码:{0} 错误描述:{1} 对应客户端协议ID:{2} SessionID:{3}", msg.error_code, msg.error_desc, msg.req_msg_id.ToString("X"), pkt.sessionID);
                        }else{
                            Debug.LogFormat("Response successfully 对应客户端协议ID:{0} SessionID:{1}", msg.req_msg_id.ToString("X"), pkt.sessionID);
                        }
                    }
                }, false);
            // The response handler is in place before connecting, so the first response can
            // already clean up session handlers.
            _CreateTcp();
            _tcp.BeginConnect(ip, port);
        }

        static void RemoveExpiredListener(int sessionID)
        {
            // The keys are copied first because removing entries while enumerating the
            // dictionary's live key collection would throw.
            List<int> keys = new List<int>(_listenerMap.Keys);
            for(int i = 0, imax = keys.Count; i < imax; i++)
            {
                int id = keys[i];
                if(id < sessionID)
                {
                    _listenerMap.Remove(id);
                }
            }
        }

        public static void Disconnect()
        {
            // _tcp and its handlers stay in place, so a Closed event from this connection still
            // reaches _tcp_Closed.
            if (_tcp != null)
                _tcp.Close();
        }

        //重连
        IEnumerator Reconnect()
        {
            // Shows the retry message with the delay in seconds, waits, and then reconnects the
            // same _tcp object using the stored ip and port.
            if(_reconnectTime > 0)
            {
                string msg = string.Format(Strings.Error("TRY_AGAIN"), _reconnectTime);
                UI.Messages.Show(msg);
                yield return new WaitForSeconds(_reconnectTime);
            }

            // The waits between attempts run 3, 6, 9, 12, 15 and then stay at 15 seconds, because
            // 15 fails the check.
            if (_reconnectTime < 15)
                _reconnectTime += 3;
            _phase = ELoginPhase.Connect;
            _tcp.BeginConnect(_ip, _port);
        }

        ///////////////////////////////////////////////////////////////////////////////////////////////////
        static void _tcp_MessagePrint(ELogLevel level, string msg)
        {
            GameLog.OutputDebugString(ELogCat.NET, level, msg);
        }

        static void _tcp_ThreadedMessagePrint(ELogLevel level, string msg)
        {
            // Goes through GameLog.OutputThreaded rather than OutputDebugString, unlike
            // _tcp_MessagePrint.
            GameLog.OutputThreaded(new GameLogMessage { cat = ELogCat.NET, level = level, text = msg });
        }
        
        static void _tcp_MessageReceived(object protocol, StreamPacket packet)
        {           
            // The dispatch key is the full type name of the decoded message, the same key that
            // Register<T> builds from typeof(T).FullName, so a handler fires only for exactly that
            // message type.
            if (_dispatcher != null)
                _dispatcher.Dispatch(protocol.GetType().FullName, protocol, packet);          
        }

        static void _tcp_Closed(object sender, EventArgs e)
        {
            // The scene is frozen even while exiting; only the disconnect screen and the reconnect
            // depend on GameInstance.isExiting.
            PlanetScene scene = GameStory.GetScene();
            if(scene != null)
            {
                scene.Freeze();
            }

            if (!GameInstance.isExiting)
            {
                UIManager.LoadProxy("断线界面", UIManager.topRoot);
                _g.StartCoroutine(_g.Reconnect());
            }
        }

        static void _tcp_Connected(object sender, EventArgs e)
        {
            // A successful connection resets the backoff, so a later disconnect waits 3 seconds
            // again.
            _reconnectTime = 3;
            _phase = ELoginPhase.Signing;

            GameAnalytics.SimpleEvent("GAMECONNECTION_SIGNING");

            if (_phantom != null)
            {
                _phantom.Remove();
                _phantom = null;
            }

            // If a character ID was remembered from an earlier login (set by _OnTaskCompleted), a
            // reconnect logs it in directly without passing through the actor stage.
            if (_charid == null)
            {
                GameStory.StartActorStage();
                GameAnalytics.SimpleEvent("GAMECONNECTION_START_ACTOR_STAGE");
            }else{
                Select(_charid.Value, false);
                GameAnalytics.SimpleEvent("GAMECONNECTION_SELECT_CHAR");
            }

            // Input and the scene are restored, and the disconnect screen opened by _tcp_Closed is
            // closed.
            if (GameInstance.eventSystem != null)
                GameInstance.eventSystem.enabled = true;

            PlanetScene scene = GameStory.GetScene();
            if(scene != null)
            {
                scene.Unfreeze();
            }
            UIManager.Close("断线界面");
        }

        public static void Select()
        {
            // Uses the remembered character, so it requires _charid to be set.
            Select((int)_charid, false);
        }

        public static void Select(int guid, bool newRole)
        {
            GameLoad.Dump();

            // The raw strings are read on the calling side before the task starts; the task only
            // parses them, and login waits for its completion callback.
            string fxguide_raw = GameData._GetPropertyRuleGenRaw();
            string soldier_raw = GameData._GetSoldierDataRaw();
            string skill_raw = GameData._GetSkillDataRaw();

            GameAnalytics.SimpleEvent("GAMECONNECTION_PARSING_BIG_DATA");
            // 异步解析大型配置
            GameLoad.CreateAsyncTask("异步解析大型配置",
            () => {            
                GameData._DeferredLoad_PropertyRuleGen(fxguide_raw);
                GameData._DeferredLoad_SoldierData(soldier_raw);
                GameData._DeferredLoad_SkillData(skill_raw);
            },
            () => {
                _OnTaskCompleted(guid, newRole);
            });

        }

        private static void _OnTaskCompleted(int guid, bool newRole)
        {
            // This load entry is deleted only by the login's MessageResponse handler below.
            DummyLoadComponent dummy = GameLoad.Create<DummyLoadComponent>();
            
            SetCharId(guid);
            GameAnalytics.SimpleEvent("GAMECONNECTION_LOGIN");
            // Both handlers below are keyed to this session ID. If Send returned -1, they are
            // registered with the dispatcher but not recorded in _listenerMap.
            int sessionID = Send(new pelvavio.account.MessageLogin(){ account = _account, charid = guid });

            // One-shot handler for the login notification: it registers the game packet handlers,
            // builds the main player from the public and private info, syncs game time and marks
            // the phase as Signed.
            RegisterWithSessionID<pelvavio.account.MessageLoginNoti>(sessionID, (object msg) => {
                GameAnalytics.SimpleEvent("GAMECONNECTION_LOGIN_NOTI");
                pelvavio.account.MessageLoginNoti recv = msg as pelvavio.account.MessageLoginNoti;
                GamePacketsReg.RegisterPackets();
                GamePacketsReg.RegisterPacketsOnce();

                // 创建玩家, 设置基本信息
                Player player = PlayerManager.CreateMainPlayer();
                player.SC_GUID(recv.pub_info.charid);
                player.SC_SetName(recv.pub_info.name);
                player.SC_Import(recv.pri_info.kvs);
                // The color is passed one higher than the received value, so 0 becomes 1.
                player.SC_SetBitmap(recv.pub_info.pattern, recv.pub_info.color+1);

                // 创建玩家角色, 设置基本信息
                if (player.GetMainSoldier() == null)
                {
                    PlayerSoldier soldier = player.CreateMainSoldier(recv.pub_info.profession, recv.pub_info.sex, player.guid);
                    soldier.SC_Import(recv.pri_info.kvs);
                }
                else
                {
                    string msgStr = Strings.Error("重新连接");
                    UI.Messages.Show(msgStr);
                }

                GameTime.Synchronize(recv.server_time, recv.pri_info.creattime);
                
                _phase = ELoginPhase.Signed;
                PlayerManager.SC_SetSettings(recv.pri_info.setting);
                GameGuide.SetPassedGuideIDs(recv.pri_info.guide);
                GameGuide.GuideSetting = recv.pri_info.guidetype;
                PlayerManager.SetUnlockedSystem(recv.pri_info.openedfunc);
            }, true);

            // When this session's response reaches the persistent handler from Connect, any of
            // these two handlers that is still registered is removed as well.
            RegisterWithSessionID<pelvavio.MessageResponse>(sessionID, (object msg) =>{
                pelvavio.MessageResponse recv = msg as pelvavio.MessageResponse;
                GameLoad.Delete(ref dummy);

                // The reconnect screen opens only on a nonzero error code and only if it isn't
                // already open.
                if(recv.error_code != 0 && UIManager.Find("重连界面") == null)
                {
                    UIManager.LoadProxy("重连界面");
                }
            
            }, true);

        }
        ///////////////////////////////////////////////////////////////////////////////////////////////////
        public static void RegisterWithSessionID<T>(int sessionID, System.Action<object> func, bool isOneShot = true)
        {
            // Only one-shot handlers with a positive session ID are tracked, and each session
            // holds one handler per message type: a second handler of the same type replaces the
            // map entry, yet both stay registered with the dispatcher.
            if(sessionID > 0 && isOneShot)
            {
                if(!_listenerMap.ContainsKey(sessionID))
                {
                    _listenerMap[sessionID] = new Dictionary<Type, Action<object>>();
                }
                _listenerMap[sessionID][typeof(T)] = func;
            }

            Register<T>(func, isOneShot);
        }

        
        public static void Register<T>(System.Action func, bool isOneShot = false)
        {
            // Each overload keys its handler by the message type's full name and does nothing when
            // the dispatcher is missing.
            if (_dispatcher != null)
                _dispatcher.Add(typeof(T).FullName, func, isOneShot);
        }

        public static void Register<T>(System.Action<object> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(typeof(T).FullName, func, isOneShot);
        }

        public static void Register<T>(System.Action<object, object> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(typeof(T).FullName, func, isOneShot);
        }

        public static void RegisterFunc<T>(System.Func<bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(typeof(T).FullName, func, isOneShot);
        }

        public static void RegisterFunc<T>(System.Func<object, bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(typeof(T).FullName, func, isOneShot);
        }

        public static void RegisterFunc<T>(System.Func<object, object, bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(typeof(T).FullName, func, isOneShot);
        }

        public static void Register(System.Type type, System.Action func, bool isOneShot = false)
        {
            // The Type-based overloads use the same key as the generic ones, so a handler added
            // with either form can be removed with the other.
            if (_dispatcher != null)
                _dispatcher.Add(type.FullName, func, isOneShot);
        }

        public static void Register(System.Type type, System.Action<object> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(type.FullName, func, isOneShot);
        }

        public static void Register(System.Type type, System.Action<object, object> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(type.FullName, func, isOneShot);
        }

        public static void RegisterFunc(System.Type type, System.Func<bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(type.FullName, func, isOneShot);
        }

        public static void RegisterFunc(System.Type type, System.Func<object, bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(type.FullName, func, isOneShot);
        }

        public static void RegisterFunc(System.Type type, System.Func<object, object, bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(type.FullName, func, isOneShot);
        }

        public static void Unregister<T>(System.Action func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(typeof(T).FullName, func);
        }

        public static void Unregister<T>(System.Action<object> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(typeof(T).FullName, func);
        }

        public static void Unregister<T>(System.Action<object, object> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(typeof(T).FullName, func);
        }

        public static void UnregisterFunc<T>(System.Func<bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(typeof(T).FullName, func);
        }

        public static void UnregisterFunc<T>(System.Func<object, bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(typeof(T).FullName, func);
        }

        public static void UnregisterFunc<T>(System.Func<object, object, bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(typeof(T).FullName, func);
        }

        public static void Unregister(System.Type type, System.Action func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(type.FullName, func);
        }

        public static void Unregister(System.Type type, System.Action<object> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(type.FullName, func);
        }

        public static void Unregister(System.Type type, System.Action<object, object> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(type.FullName, func);
        }

        public static void UnregisterFunc(System.Type type, System.Func<bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(type.FullName, func);
        }

        public static void UnregisterFunc(System.Type type, System.Func<object, bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(type.FullName, func);
        }

        public static void UnregisterFunc(System.Type type, System.Func<object, object, bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(type.FullName, func);
        }

        public static void UnregisterAll()
        {
            // Removes everything, including the persistent response handler from Connect;
            // _listenerMap is not touched.
            if (_dispatcher != null)
                _dispatcher.Clear();
        }

        public static bool IsPending<T>()
        {
            // True while at least one one-shot listener for the type is still registered, for
            // example a request still waiting for its reply.
            return _dispatcher != null && _dispatcher.OneShotCount(typeof(T).FullName) > 0;
        }

        public static int Pending<T>()
        {
             // Returns 0 when there is no dispatcher.
             return _dispatcher != null ? _dispatcher.OneShotCount(typeof(T).FullName) : 0;
        }

        public static bool IsPending(System.Type type)
        {
            return _dispatcher != null && _dispatcher.OneShotCount(type.FullName) > 0;
        }

        //////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// 是否离线模式
        /// </summary>
        public static bool IsOffline()
        {
            return _offline;
        }

        /// <summary>
        /// 设置为离线模式
        /// </summary>
        public static void MarkAsOffline()
        {
            _offline = true;
        }

        /// <summary>
        /// 设置为联网模式
        /// </summary>
        public static void MarkAsOnline(bool useGuide)
        {
            _offline = false;
        }

    }

}
