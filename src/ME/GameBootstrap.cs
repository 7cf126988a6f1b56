/*
 * Takes the game from scene load to a live game-server connection. Awake shows the loading and
 * messaging UI and holds the load open with a phantom and a dummy load component. Start runs
 * initialization, plays the logo and starts the resource-version check; once the game instance is
 * loaded it plays the intro or goes straight to social authentication. Authentication, whether it
 * succeeds or not, resets the session through SwitchAccount, which looks up the server and routes
 * by router type to an HTTP lookup, an account server over TCP, or a direct connect. When a
 * gateway address is known, _OnFinished releases the loading state and drops the TCP link before
 * GameConnection.Connect.
 */
using Ixnelix;
using ME;
using ME.Assets;
using ME.Entity;
using ME.Guide;
using ME.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace ME
{
    /// <summary>
    /// Expects one instance in the scene: Awake stores it in the static _instance, and
    /// SwitchAccount reaches the instance only through that field.
    /// </summary>
    public class GameBootstrap : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and read by the static SwitchAccount, so SwitchAccount must not run before
        /// Awake has run.
        /// </summary>
        private static GameBootstrap _instance = null;

        /// <summary>
        /// Picks the Social.Active platform in _TryAuthenticateSocial; any value other than the SDK
        /// type or Specified falls through to a plain NullPlatform.
        /// </summary>
        public ESocialType socialType;
        /// <summary>
        /// Read only when socialType is Specified, where it is passed to NullPlatform as both of
        /// its arguments.
        /// </summary>
        public string userId;
        /// <summary>
        /// A value of 0 means offline: authentication then skips the network and starts the local
        /// actor stage. Any other value is the key given to GameData.LoadServerData by both the
        /// address lookup and the resource-version check.
        /// </summary>
        public int serverId;
        public EGameOptions options;
        public GameObject loading;
        public GameObject messaging;

        /// <summary>
        /// Address of the account server, kept so that every pass of _AutoReconnect dials the same
        /// endpoint.
        /// </summary>
        private string _fuck_ip;
        private int _fuck_port;
        private Net.TcpConnection _fuck_tcp = null;
        /// <summary>
        /// The loop bound in _AutoReconnect is inclusive, so 10 gives 11 connect attempts, which at
        /// 15 seconds apiece is about 165 seconds before the failure message appears.
        /// </summary>
        private int reconnectTime = 10;

        /// <summary>
        /// Holds the loading sequence open until _OnFinished deletes it through GameLoad.Delete,
        /// which takes the field by ref.
        /// </summary>
        private DummyLoadComponent _dummy;

        // 该功能是否可用
        public bool useGuide
        {
            get
            {
                // options is a flags value, so the guide counts as on whenever the UseGuide bit is
                // set, whatever other bits are set with it.
                return (this.options & EGameOptions.UseGuide) != 0;
            }
        }

        void Awake()
        {
            _instance = this;
            if (this.loading != null)
            {
                GameObject loading = GameObject.Instantiate<GameObject>(this.loading);
                loading.transform.SetParent(UI.UIManager.topRoot.transform, false);
            }

            // This phantom is paired with the RemovePhantom in _OnGameInstanceLoaded; the online
            // path takes a second phantom in _TryAuthenticateSocial.
            GameLoad.AddPhantom();
            _dummy = GameLoad.Create<DummyLoadComponent>();

            if(this.messaging != null)
            {
                // The messaging prefab is placed under the on-top canvas found by scene path, so
                // that object must already exist when Awake runs.
                GameObject.Instantiate(this.messaging).Normalize(GameObject.Find("/UI/Canvas/OnTop"));
            }
        }

        void Start()
        {
            // Copied to GameInstance before _Initialize is sent, so that handlers reading the
            // global options see this component's settings.
            GameInstance.gOptions = options;

            if((this.options & EGameOptions.UseConsole) != 0)
            {
                // Added before SendMessage, so the console is already on the GameObject when
                // _Initialize is broadcast to this object's components.
                this.gameObject.AddComponent<UI.Console>();
            }

            DebugEx.Profile("GameBootstrap.Start");
            SendMessage("_Initialize");
            DebugEx.Profile("GameBootstrap._Initialize");

            // Handles both orders: if the instance is already loaded the callback runs at once,
            // otherwise it is registered for the Loaded event.
            if (GameInstance.isReady)
            {
                _OnGameInstanceLoaded();
            }
            else
            {
                GameInstance.RegisterEvt("Loaded", _OnGameInstanceLoaded, true);
            }
            
            // 播放LOGO动画
            GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_PLAY_ANI_LOGO_BEGIN");
            GameAudio.PlayMovieAt("static/video/logo.mp4", true);
            GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_PLAY_ANI_LOGO_END");

            // Runs alongside the login flow; it does not wait for the game instance or for
            // authentication.
            this._FetchResourceVersion_Http();
        }

        void _OnGameInstanceLoaded()
        {
            // The intro plays when no intro flag has been saved yet, or when the NoIntroOnce
            // option is on; in every other case authentication starts at once.
            if (PlayerPrefs.HasKey("_INTRO_PLAYED") && !GameInstance.GetOption(EGameOptions.NoIntroOnce))
            {
                DebugEx.Profile("Authenticate Begin");
                _TryAuthenticateSocial();
            }
            else
            {
                DebugEx.Profile("PlayIntro Begin");
                StartCoroutine(_PlayIntro());
            }
            GameLoad.RemovePhantom();
        }

        IEnumerator _PlayIntro()
        {
            GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_INTRO_BEGIN");
            // 播放Intro动画
            GameAudio.PlayMovieAt("static/video/startup.mp4", true);
            // Waits one frame before the played flag is written and authentication begins.
            yield return 1;
            // 标记已经播放过一次CG
            PlayerPrefs.SetInt("_INTRO_PLAYED", 1);
            GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_INTRO_END");

            // 空白页出现的时候开始验证身份
            _TryAuthenticateSocial();
        }

        void _TryAuthenticateSocial()
        {
            switch (this.socialType)
            {
                case ESocialType.Ixnelix:
                    // The SDK components are added to this GameObject before the platform that
                    // uses them is made active.
                    this.gameObject.AddComponentEx<IxnelixSdk>();
                    this.gameObject.AddComponentEx<GameIxnelix>();
                    Social.Active = new Realm.Impl.IxnelixPlatform();
                    break;
                case ESocialType.Specified:
                    Social.Active = new Realm.Impl.NullPlatform(this.userId, this.userId);
                    break;
                case ESocialType.Default:
                case ESocialType.Null:
                default:
                    Social.Active = new Realm.Impl.NullPlatform();
                    break;
            }

            // 没有连接到任何服务器
            if(this.serverId == 0)
            {
                GameLog.Verbose(ELogCat.SYS, "进入离线模式");
                GameConnection.MarkAsOffline();
                GameStory.StartActorStage();
                this._OnFinished();
                return;
            }

            // The guide setting is copied to packet registration only on the online path, before
            // any server traffic can start.
            GamePacketsReg.useGuide = this.useGuide;
            GameLoad.AddPhantom();
            GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_AUTHENTICATING");
            // Authenticate is the callback; every outcome ends in SwitchAccount, which then
            // fetches the server address.
            Social.localUser.Authenticate(Authenticate);
        }

        void Authenticate(bool result)
        {
            if (result)
            {
                GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_AUTHENTICATED");
                GameAnalytics.Login(Social.localUser.id);
                GameAnalytics.Diagnostics();

                // The authenticated user id becomes the account sent to the account server in
                // _tcp_Connected.
                SwitchAccount(Social.localUser.id);
            }
            else
            {
                GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_AUTHENTICATE_FAILED");

                // 使用离线账号
                Social.Active = new Realm.Impl.NullPlatform();
                SwitchAccount(null);
            }
        }

        IEnumerator _TryFetchAgain()
        {
            // Waits one frame, then shows the retry notice and waits five seconds before
            // requesting the address again.
            yield return 1;
            
            UI.Messages.Show(Strings.Error("HTTP_TRY_AGAIN"));
            yield return new WaitForSeconds(5f);
            this.FetchServerAddress();
        }

        public static void SwitchAccount(string other_account)
        {
            // Guide progress, running programs, open UI, the player and the stored char id are all
            // reset before the new account is set. This lets the method also serve for switching
            // accounts mid-session.
            GameGuide.GuideSetting = 0;
            GameGuide.SetPassedGuideIDs(new List<int>());
            Program.EndAll();

            UI.UIManager.CloseAll();

            PlayerManager.Delete();
            GameConnection.SetCharId();

            GameConnection.SetAccount(other_account);
            _instance.FetchServerAddress();
        }

        /// <summary>
        /// 1. 从Data表中拉取服务器信息
        /// 2. 通过不同类型服务器的路由过程拿到最终连接地址
        /// </summary>
        private void FetchServerAddress()
        {
            // A null result only logs an analytics event; no retry runs and the loading state
            // stays held.
            Net.ServerData serverData = GameData.LoadServerData(this.serverId);
            if (serverData != null)
            {
                GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_FETCH_SERVER");
                if (serverData.router == Net.ERouterType.Http)
                {
                    // The HTTP route is a first hop that yields the account-server address, so it
                    // ends on the same TCP path as the Tcp route.
                    this._FetchServerAddr_Http(serverData.ip, serverData.port);
                }
                else if (serverData.router == Net.ERouterType.Tcp)
                {
                    this._FetchServerAddr_AccountServer(serverData.ip, serverData.port);
                }
                else
                {
                    this._FetchServerAddr_Direct(serverData.ip, serverData.port);
                }
            }
            else
            {
                GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_NO_SERVER");
            }
        }

        void _FetchServerAddr_Direct(string entry_ip, int entry_port)
        {
            // The phantom is removed and _OnFinished runs before Connect, so loading state is
            // released even though the game connection is still being made.
            GameLoad.RemovePhantom();
            this._OnFinished();
            GameConnection.Connect(entry_ip, entry_port);
        }

        void _FetchServerAddr_AccountServer(string entry_ip, int entry_port)
        {
            GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_ACCOUNT_SERVER");
            this._fuck_ip = entry_ip;
            this._fuck_port = entry_port;
            
            // Unhooks and closes any earlier connection first, so a repeated call never leaves two
            // connections with live handlers.
            _StopFuckTcp();

            this._fuck_tcp = new Net.TcpConnection(new Net.StreamPacketizer());
            this._fuck_tcp.MessageReceived += this._tcp_MessageReceived;
            this._fuck_tcp.MessagePrint += this._tcp_MessagePrint;
            this._fuck_tcp.ThreadedMessagePrint += this._tcp_ThreadedMessagePrint;
            this._fuck_tcp.Connected += this._tcp_Connected;
            this._fuck_tcp.Closed += this._tcp_Closed;
            // Started by name because _StopFuckTcp stops it by name, and Unity's StopCoroutine
            // with a string only stops coroutines that were started with a string.
            StartCoroutine("_AutoReconnect");
        }

        IEnumerator _AutoReconnect()
        {
            var wait = new WaitForSeconds(15f);
            
            for(int tryTime = 0; tryTime <= reconnectTime; ++tryTime)
            {
                // Each pass closes and redials whether or not the last attempt got through. The
                // loop ends early only when _StopFuckTcp stops this coroutine, which happens when
                // a gateway reply leads to _OnFinished.
                this._fuck_tcp.Close();
                this._fuck_tcp.BeginConnect(this._fuck_ip, this._fuck_port);
                yield return wait;
                Debug.LogWarningFormat("no connection to {0}:{1}, reconnecting...", this._fuck_ip, this._fuck_port);
            }

            UI.Messages.Show(Localization.StringProvider.LoadString("ui", "@无法连接到服务器"));
        }

        void Update()
        {
            if (this._fuck_tcp != null)
            {
                // Pumps the account-server connection once per frame while it exists.
                this._fuck_tcp.Update();
            }
        }

        void _OnFinished()
        {
            // Deletes the dummy load component and drops the account-server link. Every path that
            // leaves bootstrap, online or offline, goes through here.
            GameLoad.Delete(ref _dummy);
            _StopFuckTcp();
        }

        private void OnDestroy()
        {
        }

        private void _StopFuckTcp()
        {
            if (this._fuck_tcp != null)
            {
                // The reconnect coroutine is stopped before the connection is closed, so it cannot
                // redial a connection that is being torn down.
                StopCoroutine("_AutoReconnect");

                this._fuck_tcp.MessageReceived -= this._tcp_MessageReceived;
                this._fuck_tcp.MessagePrint -= this._tcp_MessagePrint;
                this._fuck_tcp.ThreadedMessagePrint -= this._tcp_ThreadedMessagePrint;
                this._fuck_tcp.Connected -= this._tcp_Connected;
                this._fuck_tcp.Closed -= this._tcp_Closed;
                this._fuck_tcp.Close();
                this._fuck_tcp = null;
                Debug.Log("the fucking tcp closed");
            }
        }

        #region Tcp连接回调函数
        private void _tcp_Connected(object sender, EventArgs e)
        {
            // 连接到服务器后发送账户
            var protocol = new pelvavio.account.MessageGetAccountInfo();
            // Sends the account set in SwitchAccount, which is null after a failed authentication.
            protocol.account = GameConnection.account;
            this._fuck_tcp.SendPacketObject(0, protocol);
        }

        private void _tcp_Closed(object sender, EventArgs e)
        {
            Debug.Log("the fucking tcp stopped");
        }

        private void _tcp_MessageReceived(object protocol, Net.StreamPacket packet)
        {
            if (protocol is pelvavio.account.MessageAccountInfoNoti)
            {
                var message = protocol as pelvavio.account.MessageAccountInfoNoti;

                // 1个账户可以有0个或多个角色，
                // 如果他有0个角色，应该进行创建角色
                if (message.account_infos == null || message.account_infos.Count == 0)
                {
                    GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_GATEWAY_INFO_REQ");

                    var protocol1 = new pelvavio.account.MessageGatewayInfoReq();
                    protocol1.acc_name = GameConnection.account;
                    this._fuck_tcp.SendPacketObject(0, protocol1);
                }
                // 已有角色时，使用第一个角色直接进入游戏
                else
                {
                    GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_CHOOSE_GATEWAY_REQ");

                    // 修改了本地存储charinfo的charid
                    GameConnection.SetCharId(message.account_infos[0].charid);

                    var protocol2 = new pelvavio.account.MessageChooseGatewayReq();
                    protocol2.char_id = (uint)message.account_infos[0].charid;
                    this._fuck_tcp.SendPacketObject(0, protocol2);
                }
            }
            else if (protocol is pelvavio.account.MessageGatewayInfoRet)
            {
                var message = protocol as pelvavio.account.MessageGatewayInfoRet;
                Debug.LogFormat("Tcp Response (NEW): {0}:{1}", message.ip, message.port);

                GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_GATEWAY_INFO_RET");
                GameLoad.RemovePhantom();
                this._OnFinished();
                GameConnection.Connect(message.ip, (int)message.port);
            }
            // 返回了选中角色的网关地址
            else if (protocol is pelvavio.account.MessageChooseGatewayRet)
            {
                var message = protocol as pelvavio.account.MessageChooseGatewayRet;
                Debug.LogFormat("Tcp Response (GET): {0}:{1}", message.ip, message.port);
                GameAnalytics.SimpleEvent("GAMEBOOTSTRAP_CHOOSE_GATEWAY_RET");
                GameLoad.RemovePhantom();
                this._OnFinished();
                GameConnection.Connect(message.ip, (int)message.port);
            }
        }

        private void _tcp_MessagePrint(ELogLevel level, String msg)
        {
            GameLog.OutputDebugString(ELogCat.NET, level, msg);
        }

        /// <summary>
        /// The threaded variant goes through GameLog.OutputThreaded as a message object rather than
        /// through OutputDebugString.
        /// </summary>
        private void _tcp_ThreadedMessagePrint(ELogLevel level, String msg)
        {
            GameLog.OutputThreaded(new GameLogMessage
            {
                cat = ELogCat.NET,
                level = level,
                text = msg,
            });
        }
        #endregion

        private void _FetchResourceVersion_Http()
        {
            #region 参数
            Net.ServerData serverData = GameData.LoadServerData(this.serverId);
            // With no server data, and also with a non-HTTP router, RequestActivity is initialized
            // with an empty version and no HTTP request is made.
            if (serverData == null)
            {
                // 离线模式没有服务器可问，资源按现有的用
                RequestActivity.Initialize(string.Empty);
                return;
            }
            if (serverData.router != Net.ERouterType.Http)
            {
                // 如果走的是Tcp路由获取方式，直接认为资源已经是最新，不做资源版本检查
                RequestActivity.Initialize(string.Empty);
                return;
            }
            // A port of 0 or less returns without initializing RequestActivity at all, unlike the
            // two cases above.
            if (serverData.port <= 0)
            {
                return;
            }
            #endregion

            #region URL
            string url = string.Format("http://{0}:{1}/{2}", serverData.ip, serverData.port, "GetResourceVersion");
            #endregion

            #region 建立查询请求
            WWWForm form = new WWWForm();
            // WWWForm必须要有一个Field才行
            form.AddField("无意义", "WWWForm必须要有一个Field才行");
            GameConnection.CreateRequest(url, form, 10, delegate (object sender,EventArgs args) {
                Net.HttpRequest request = sender as Net.HttpRequest;
                if (request.isError)
                {
                    Debug.LogWarningFormat("Http 响应超时 {0}", request.text ?? "(null)");
                    StartCoroutine(_RetryFetchResourceVersion());
                }
                else
                {
                    var jsonObj = JsonHelper.ParseAsDictionary(request.text);
                    if (jsonObj == null)
                    {
                        Debug.LogWarningFormat("Http 未正确响应 {0}", request.text ?? "(null)");
                        StartCoroutine(_RetryFetchResourceVersion());
                    }
                    else
                    {
                        #region 返回的数据解析
                        // A missing status is treated as "fail". A transport error, unparseable
                        // JSON, a status other than "ok" or an empty ResourceVersion each lead to
                        // a retry after five seconds.
                        String status = jsonObj.GetValue("status") as String ?? "fail";
                        if (status == "ok")
                        {
                            #region 资源覆盖起来
                            String resourceVersion = jsonObj.GetValue("ResourceVersion") as String;
                            if (String.IsNullOrEmpty(resourceVersion))
                            {
                                StartCoroutine(_RetryFetchResourceVersion());
                            }
                            else
                            {
                                RequestActivity.Initialize(resourceVersion);
                            }
                            #endregion
                        }
                        else
                        {
                            StartCoroutine(_RetryFetchResourceVersion());
                        }
                        #endregion
                    }
                }
                return;
            });
            #endregion
        }

        /// <summary>
        /// Works like _TryFetchAgain but re-runs the resource-version check, so a request that
        /// keeps failing will keep retrying.
        /// </summary>
        private IEnumerator _RetryFetchResourceVersion()
        {
            yield return 1;

            UI.Messages.Show(Strings.Error("HTTP_TRY_AGAIN"));
            yield return new WaitForSeconds(5f);
            _FetchResourceVersion_Http();
        }

        void _FetchServerAddr_Http(string entry_ip, int entry_port)
        {
            // 1. 端口号大于0：直接用端口号，
            // 2. 小于等于0：不带端口号
            String url = entry_port > 0 ?
                string.Format("http://{0}:{1}/{2}", entry_ip, entry_port, GameData.GetStrPref("角色API"))
                :
                string.Format("http://{0}/{1}", entry_ip, GameData.GetStrPref("角色API"));

            WWWForm form = new WWWForm();
            form.AddField("无意义", "WWWForm必须要有一个Field才行");
            GameConnection.CreateRequest(url, form, 10, delegate (object sender, System.EventArgs args)
            {
                Net.HttpRequest request = sender as Net.HttpRequest;
                if (request.isError)
                {
                    Debug.LogWarningFormat("Http 响应超时 {0}", request.text ?? "(null)");
                    StartCoroutine(_TryFetchAgain());
                }
                else
                {
                    var jsonObj = JsonHelper.ParseAsDictionary(request.text);
                    if (jsonObj == null)
                    {
                        Debug.LogWarningFormat("Http 未正确响应 {0}", request.text ?? "(null)");
                        StartCoroutine(_TryFetchAgain());
                    }
                    else
                    {
                        String status = jsonObj.GetValue("status") as String ?? "fail";

                        // "ok" goes on to the account server, "closed" shows a notice and stops
                        // without retrying, and any other status shows the server's msg, or
                        // UNKNOWN, and retries.
                        if (status == "ok")
                        {
                            String ip = jsonObj.GetValue("ip") as String ?? "fail";
                            int port = int.Parse(jsonObj.GetValue("port") as String);
                            Debug.LogFormat("Http Response: {0}:{1}", ip, port);

                            // The phantom stays held: the account-server step removes it when a
                            // gateway reply arrives.
                            _FetchServerAddr_AccountServer(ip, port);
                        }
                        else if(status == "closed")
                        {
                            UI.Messages.Show(Localization.StringProvider.LoadString("ui", "@服务器未开启"));
                        }
                        else
                        {
                            String error = jsonObj.GetValue("msg") as String ?? "UNKNOWN";
                            UI.Messages.Show(error);
                            StartCoroutine(_TryFetchAgain());
                        }
                    }
                }
            });
        }
    }
}
