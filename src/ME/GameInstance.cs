/*
 * Boots the game as a MonoBehaviour and holds process-wide static state: cameras, options, a timer
 * scheduler, ID counters and an event dispatcher. Awake binds cameras, audio, localization and UI
 * and creates the dispatcher and scheduler; _Initialize then preallocates pools and waits for the
 * asset manifest. Start-up continues through callbacks: the manifest loads the shared package,
 * _DownloadEverything waits on every package request in order, the Lua engine starts, and then
 * game data, language, game scripts and audio are set up before the "Loaded" event is dispatched.
 * GameLoad.AddPhantom in _Initialize is paired with RemovePhantom at the end of that chain.
 * OnDestroy tears the shared state down, after which the static event and timer calls do nothing.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

using ME.Assets;

using Debug = ME.Utils.DebugEx;

namespace ME
{
    /// <summary>
    /// Instance members sit on top of static state: Awake overwrites root, the cameras, the
    /// dispatcher and the scheduler, and OnDestroy nulls the shared dispatcher and scheduler for
    /// every caller.
    /// </summary>
    [LuaBind]
    public class GameInstance : MonoBehaviour, IMemoryApartment, IPerformanceApartment
    {
        #region public members

        /// <summary>
        /// Bit flags where Null is the empty set; SetOption ORs flags in and never removes them.
        /// </summary>
        public static EGameOptions gOptions = EGameOptions.Null;

        public static ME.Utils.Scheduler scheduler { get { return _scheduler; } }

        public static Camera cam2d, cam3d;

        public static GameObject root;

        /// <summary>
        /// True when the Debug bit is set in gOptions, whatever other flags are present.
        /// </summary>
        public static bool isDebug { get { return !((gOptions & EGameOptions.Debug) == EGameOptions.Null); } }

        public static bool isReady { get { return _ready; } }

        public static bool isExiting { get { return _exit; } }

        public static bool isPlaying { get { return _play; } }

        public static UnityEngine.EventSystems.EventSystem eventSystem;

        #endregion


        #region private variables

        //资源管理
        private Assets.Request  _shared;
        /// <summary>
        /// Reset to 1 at the start of every Update.
        /// </summary>
        public static int _pf_available; 
        public Assets.Request shared{ get{ return _shared;} }

        /// <summary>
        /// Holds each package request started by _DownloadEverything so the coroutine can wait on
        /// them in turn; the coroutine replaces this list when it starts.
        /// </summary>
        private LinkedList<Assets.Request> _req_hold = new LinkedList<Assets.Request>();
        
        private static bool _ready = false;
        private static bool _exit  = false;

        /// <summary>
        /// Counters behind NewGuid64 and NewGuid32; because they pre-increment, the first ID handed
        /// out is 1.
        /// </summary>
        private static ulong _guid64Gen;
        private static int   _guid32Gen;

        private static ME.Utils.Dispatcher _dispatcher;
        private static ME.Utils.Scheduler  _scheduler;

        /// <summary>
        /// Sandboxed Lua table from data/script/game; InvokeScript calls into it and does nothing
        /// while it is null.
        /// </summary>
        private static ME.Scripting.Lua.ScriptTable _script = null;
        
        private static bool _play = true;
        #endregion



        #region Unity Callback
        //------------------------------------------------------------------------
        private static bool _initialized = false;
        public static bool isConsoleView = false;
        
        void Awake ()
        {
            root = this.gameObject;

            // cam2d and eventSystem dereference the found object directly, so a missing UguiCamera
            // tag or /UI/EventSystem object throws here and the rest of Awake is skipped.
            cam3d = Camera.main;
            cam2d = GameObject.FindGameObjectWithTag("UguiCamera").GetComponent<Camera>();

            eventSystem = GameObject.Find ("/UI/EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem> ();            

            GameAudio.Bind(cam3d);

            _SetupCameraEffects();

            ShaderProg.Initialize();

            // The dispatcher and scheduler exist only from here on; RegisterEvt calls made earlier
            // are dropped and CreateTimer returns null.
            _dispatcher = new ME.Utils.Dispatcher();
            _scheduler  = new ME.Utils.Scheduler();
        
            ME.Localization.StringProvider sp = ME.Localization.StringProvider.g;
            sp.parser = new ME.Localization.XmlParser('.');
            sp.seperator = '.';

            ME.UI.UIManager.Initialize();

            GameMonitor.AddMemoryApartment(this);
            GameMonitor.AddPerformanceApartment(this);

            GameAnalytics.SimpleEvent("GAME_STARTUP");
        }

        /// <summary>
        /// Returns the camera's existing GraphicsBlit for this shader if one is attached, else adds
        /// a new one, so repeated calls with one shader keep a single component; a null shader
        /// (Shader.Find found nothing) adds nothing and returns null.
        /// </summary>
        ME.Media.Fx.Render.GraphicsBlit SetupGraphicsBlit(Shader shader)
        {
            if (shader != null)
            {
                var blits = cam3d.GetComponents<ME.Media.Fx.Render.GraphicsBlit>();

                for (int i = 0, length = blits.Length; i < length; ++i)
                {
                    var blit = blits[i];
                    
                    if (blit.shader == shader)
                        return blit;
                }

                var ret = cam3d.gameObject.AddComponent<ME.Media.Fx.Render.GraphicsBlit>();
                ret.shader = shader;
                return ret;
            }
            return null;
        }
        
        void _SetupCameraEffects()
        {
            SetupGraphicsBlit(Shader.Find("Hidden/ME/Fx/Reversed"));
        }

        /// <summary>
        /// Guarded by the static _initialized flag, so a second call, even on another instance,
        /// returns at once.
        /// </summary>
        public void _Initialize()
        {
            if (_initialized)
                return;

            _initialized = true;
            // Removed by GameLoad.RemovePhantom at the end of _OnScriptEngineLoaded, so this load
            // entry spans the whole start-up chain.
            GameLoad.AddPhantom();

            GameAnalytics.SimpleEvent("GAME_INITIALIZING");

            Debug.Profile("Enter GameInstance.Initialize");

            // Pools are filled up front, before the manifest or any package is loaded.
            AI.PF.SearchNodePool.Allocate(65536);
            Debug.Profile("SearchNodePool.Allocated");

            Entity.Skill.Allocate(200);
            Entity.Buff.Allocate(500);
            
            Scene.PlanetCellPool.Allocate(65536);
            Scene.PlanetTilePool.Allocate(4096);
            Scene.PlanetZonePool.Allocate(10);
            Scene.PlanetPointPool.Allocate(10);
            Scene.PlanetGroupPool.Allocate(10);
            
            Debug.Profile("Preallocated");

            GameAnalytics.EnterGame();

            GameAnalytics.SimpleEvent("GAME_INITIALIZED");

            Debug.Profile("RequestActivity.Initialized");
            // If the manifest is already there, the handler runs at once with the data as sender;
            // otherwise it is subscribed and runs when RequestActivity raises ManifestLoaded. In
            // both paths a non-null sender is treated as success.
            if(RequestActivity.manifestData != null)
                instance_ManifestLoaded(RequestActivity.manifestData, null);
            else
                RequestActivity.ManifestLoaded += instance_ManifestLoaded;
        }

        void Update()
        {
            // Unscaled delta keeps scheduler timers running while Pause has set Time.timeScale
            // near zero.
            float delta = Time.unscaledDeltaTime;
            _pf_available = 1;

            // Each frame runs messages, then game time, then scheduled timers, then the Lua
            // engine, in that order.
            GameMessages.Update();

            GameTime.Update();
            _scheduler.Update(delta);
            Scripting.Lua.ScriptEngine.Update();
        }

        void OnApplicationQuit()
        {
            _exit = true;
        }

        void OnDestroy()
        {
            GameMonitor.RemoveMemoryApartment(this);
            GameMonitor.RemovePerformanceApartment(this);

            ME.UI.UIManager.Release();

            // Each teardown is null-guarded and nulls its field; afterwards RegisterEvt and
            // Dispatch are ignored, IsPending is false and CreateTimer returns null.
            if (_dispatcher != null)
            {
                _dispatcher.Clear();
                _dispatcher = null;
            }
            
            if (_scheduler != null)
            {
                _scheduler.Clear();
                _scheduler = null;
            }

            if (_script != null)
            {
                _script.Dispose();
                _script = null;
            }

            GameData.Close();

            // The completion handler is unhooked before the reference is released, so a Loaded
            // event raised afterwards no longer reaches shared_DownloadFinishOnce.
            if (_shared != null)
            {
                _shared.Loaded -= shared_DownloadFinishOnce;
                _shared.RemoveReference();
                _shared = null;
            }
        }
        #endregion

        #region public members

        /// <summary>
        /// Returns null when no scheduler exists (before Awake or after OnDestroy), so callers must
        /// check; the name, interval, loops and callback go through unchanged.
        /// </summary>
        public static Utils.Timer CreateTimer(string name, float interval, int loops, Action<Utils.Timer> callback)
        {
            return _scheduler != null 
                ? _scheduler.CreateTimer(name, interval, loops, callback) : null;
        }

        public static ulong NewGuid64() { return ++_guid64Gen; }

        public static int   NewGuid32() { return ++_guid32Gen; }

        /// <summary>
        /// GetOption is true when any bit of opt is set, so with only A on, GetOption(A | B) still
        /// returns true.
        /// </summary>
        public static void  SetOption(EGameOptions opt) { gOptions |= opt; }
            
        public static bool  GetOption(EGameOptions opt) { return ((gOptions & opt) != EGameOptions.Null); }
        
        #endregion

        #region private members

        /// <summary>
        /// A null sender only logs an error and start-up stops there. A null shared request still
        /// calls shared_DownloadFinishOnce directly, so package downloading goes ahead without the
        /// shared bundle.
        /// </summary>
        void instance_ManifestLoaded(object sender, EventArgs args)
        {
            if (sender != null)
            {
                _shared = RequestActivity.CreateRequest("shared");
                if (_shared != null)
                    _shared.Loaded += shared_DownloadFinishOnce;
                else
                    shared_DownloadFinishOnce(_shared);
            }
            else
                UnityEngine.Debug.LogError("manifest fail to load");
        }

        /// <summary>
        /// Only a Complete request has its contents loaded and shaders warmed; any other state logs
        /// an error, and in every case, including a null request, the package download coroutine is
        /// started.
        /// </summary>
        void shared_DownloadFinishOnce(Request request)
        {
            if (request != null)
            {
                if (request.state == ERequestState.Complete)
                {
                    request.LoadEverything();

                    Shader.WarmupAllShaders();
                
                    Debug.Profile("Shader.WarmupAll");
                }
                else
                {
                    UnityEngine.Debug.LogError("共享资源包加载失败");
                }                
            }

            StartCoroutine(_DownloadEverything());
        }

        IEnumerator _DownloadEverything()
        {
            GameAnalytics.SimpleEvent("GAME_DOWNLOADING");
            // The fresh list replaces whatever the field held, so this pass waits only on the
            // requests it creates itself.
            _req_hold = new LinkedList<Request>();
            
            RequestActivity.ForEach((Assets.Dynamic.PackageInfo info) =>
            {
                var request = RequestActivity.CreateRequest(info.path);

                // Packages whose request can't be created are skipped: they are neither waited on
                // nor shown in the loader.
                if (request != null)
                {
                    _req_hold.AddLast(request);
                    GameLoad.AddEntry(new Assets.Proxy.PackageLoadProxy(request));
                }
            });

            // Requests are awaited in list order. The loop ends only when every request is complete,
            // failed or dead, so a request that never finishes loading blocks startup.
            var node = _req_hold.First;
            while (node != null)
            {
                var req = node.Value;

                Debug.Info("*** Downloading {0}", req);

                // Yielding a plain value waits one frame, so each unfinished request is polled
                // once per frame.
                while (!req.isDone && req.state != ERequestState.Fail && req.state != ERequestState.Dead)
                    yield return 1;

                node = node.Next;
            }

            GameAnalytics.SimpleEvent("GAME_DOWNLOADED");

            Debug.Profile("Begin.ScriptEngine");

            GameAnalytics.SimpleEvent("GAME_SCRIPT_INITIALIZING");
            // Initialize takes _OnScriptEngineLoaded as its completion callback;
            // GAME_SCRIPT_INITIALIZED is sent as soon as Initialize returns, independent of when
            // that callback runs.
            Scripting.Lua.ScriptEngine.Initialize(_OnScriptEngineLoaded);
            GameAnalytics.SimpleEvent("GAME_SCRIPT_INITIALIZED");

            Debug.Profile("End.ScriptEngine");
        }

        void _OnScriptEngineLoaded()
        {
            Debug.Profile("GameData.Begin");

            GameAnalytics.SimpleEvent("GAME_DATA_READ_BEGIN");
            GameData.Open();
            GameAnalytics.SimpleEvent("GAME_DATA_READ_END");

            Debug.Profile("GameData.End");

            // isReady turns true here, after game data is open but before localization, scripts
            // and audio are set up and before "Loaded" is dispatched.
            _ready = true;

            Localization.StringProvider sp = Localization.StringProvider.g;
            // The language list is read from game data, so this must follow GameData.Open.
            sp.languages = Utils.Converter.ParseStringArray(GameData.GetStrPref("语言"));

            // Simplified and generic Chinese map to "cn", traditional Chinese to "tcn", and every
            // other system language falls back to "en".
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)
                sp.language = "cn";
            else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                sp.language = "tcn";    
            else 
                sp.language = "en";

            sp.SendMessage();
            

            Debug.Profile("Localization.ok");

            LoadGameScripts();

            GameAnalytics.SimpleEvent("GAME_SCRIPTS_EVALED");

            Debug.Profile("GameScript.loaded");
            
            GameAudio.Initialize();

            GameAnalytics.SimpleEvent("GAME_AUDIO_INITIALIZED");

            Debug.Profile("Audio.loaded");

            // Pairs with AddPhantom in _Initialize and happens before "Loaded" is dispatched.
            GameLoad.RemovePhantom();

            Dispatch("Loaded");

            Debug.Profile("GameInstance.Loaded");
        }

        public bool LoadGameScripts()
        {
            // Only the sandboxed game table is kept; property_rule runs through DoFile and nothing
            // from it is stored. The method always returns true.
            _script = Scripting.Lua.ScriptEngine.DoFileSandbox("data/script/game");
            Scripting.Lua.ScriptEngine.DoFile("data/script/property_rule");

            ME.Media.UI.FloatLabelEmitter.SetDamage(0xffffff00, 0xff333333);
            ME.Media.UI.FloatLabelEmitter.SetHeal  (0xffaefd23, 0xff1a1a1a);
            ME.Media.UI.FloatLabelEmitter.SetCrit  (0xffff6600, 0xff990000);
            ME.Media.UI.FloatLabelEmitter.SetScale (0.5f,       1f        );

            return true;
        }

        /// <summary>
        /// Each overload passes this instance as the first script argument, followed by up to three
        /// extra arguments; nothing happens before LoadGameScripts sets _script or after OnDestroy
        /// disposes it.
        /// </summary>
        public void InvokeScript(string name)
        {
            if (_script != null)
                _script.Invoke(name, this);
        }

        public void InvokeScript(string name, System.Object arg0)
        {
            if (_script != null)
                _script.Invoke(name, this, arg0);
        }

        public void InvokeScript(string name, System.Object arg0, System.Object arg1)
        {
            if (_script != null)
                _script.Invoke(name, this, arg0, arg1);
        }

        public void InvokeScript(string name, System.Object arg0, System.Object arg1, System.Object arg2)
        {
            if (_script != null)
                _script.Invoke(name, this, arg0, arg1, arg2);
        }

        public void SetupProjectVersion(string version)
        {
            var parts = version.Split (new char[]{ ',' });
            if (parts.Length >= 3)
            {

            }
        }

        [NoToLua]
        public void OnMemorySuppress (EMemoryDrainType type)
        {
            // Forwards the drain type to each subsystem cache and pool in a fixed order, between
            // two profile markers.
            Debug.Profile("GameInstance.OnMemorySuppress.Begin");

            Scripting.Lua.ScriptEngine.OnMemorySuppress(type);
            ObjectFactory           .OnMemorySuppress(type);
            Media.Fx.RuntimeContainer.OnMemorySuppress(type);
            Media.Fx.ShadowGhost    .OnMemorySuppress(type);
            Scripting.Lua.ScriptCaching.OnMemorySuppress(type);
            UI.UIManager            .OnMemorySuppress(type);

            Entity.PlayerManager    .OnMemorySuppress(type);
            Entity.SoldierTemplate  .OnMemorySuppress(type);
            Entity.ResultsPool<Entity.PlanetSoldier>.OnMemorySuppress(type);
            Entity.ResultsPool<Entity.Shot>.OnMemorySuppress(type);
            Entity.ResultsPool<Entity.Buff>.OnMemorySuppress(type);
            Entity.Skill            .OnMemorySuppress(type);
            Scene.PlanetZonePool    .OnMemorySuppress(type);
            Scene.PlanetPointPool   .OnMemorySuppress(type);
            Scene.PlanetGroupPool   .OnMemorySuppress(type);

            Strings                 .OnMemorySuppress(type);
            Localization.StringProvider.OnMemorySuppress(type);

            Debug.Profile("GameInstance.OnMemorySuppress.End");
        }

        public static void Pause()
        {
            // The smallest positive float rather than zero means scaled time still advances by a
            // negligible amount, while unscaled-time users such as this class's Update keep
            // running.
            Time.timeScale  = float.Epsilon;
            _play = false;
        }

        public static void Resume()
        {
            Time.timeScale  = 1.0f;
            _play = true;
        }
        #endregion
        #region Performance Apartment
        public void OnPerformanceTunning(EPerformanceLevel level)
        {
            // Only High gets the higher-quality settings; every other level takes the low branch,
            // and each call shows its message.
            if (level == EPerformanceLevel.High)
            {
                QualitySettings.blendWeights            = BlendWeights.TwoBones;
                QualitySettings.anisotropicFiltering    = AnisotropicFiltering.Enable;
                QualitySettings.vSyncCount              = 1;
                UI.Messages.Show(Strings.Common("HI_PERF"));
            }
            else
            {
                QualitySettings.blendWeights            = BlendWeights.OneBone;
                QualitySettings.anisotropicFiltering    = AnisotropicFiltering.Disable;
                QualitySettings.vSyncCount              = 0;
                UI.Messages.Show(Strings.Common("LO_PERF"));
            }
        }
        #endregion

        #region Event Dispatcher
        /// <summary>
        /// Same registration pattern as GameInput's hub, but on GameInstance's own dispatcher;
        /// registrations made before Awake or after OnDestroy are dropped without notice, and
        /// isOneShot is passed through to Dispatcher.Add.
        /// </summary>
        public static void RegisterEvt(string eventName, Action func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }
        
        public static void RegisterEvt(string eventName, Action<object> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }
            
        public static void RegisterEvt(string eventName, Action<object, object> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public static void RegisterEvtFunc(string eventName, Func<bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }
        
        public static void RegisterEvtFunc(string eventName, Func<object, bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }
        
        public static void RegisterEvtFunc(string eventName, Func<object, object, bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public static void UnregisterEvt(string eventName, Action func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }
        
        public static void UnregisterEvt(string eventName, Action<object> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }
        
        public static void UnregisterEvt(string eventName, Action<object, object> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }
        
        public static void UnregisterEvtFunc(string eventName, Func<bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }
        
        public static void UnregisterEvtFunc(string eventName, Func<object, bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }
        
        public static void UnregisterEvtFunc(string eventName, Func<object, object, bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }

        /// <summary>
        /// Clears listeners for all event names, including guide handlers attached through
        /// RegisterEvt.
        /// </summary>
        public static void UnregisterEvtAll()
        {
            if (_dispatcher != null)
                _dispatcher.Clear();
        }

        public static void Dispatch(string eventName)
        {
            if (_dispatcher != null)
                _dispatcher.Dispatch(eventName, null, null);
        }
        
        public static void Dispatch(string eventName, object arg0)
        {
            if (_dispatcher != null)
                _dispatcher.Dispatch(eventName, arg0, null);
        }
        
        public static void Dispatch(string eventName, object arg0, object arg1)
        {
            if (_dispatcher != null)
                _dispatcher.Dispatch(eventName, arg0, arg1);
        }

        /// <summary>
        /// False both when nobody listens to eventName and when the dispatcher doesn't exist.
        /// </summary>
        public static bool IsPending(string eventName)
        {
            return _dispatcher != null && _dispatcher.Count(eventName) > 0;
        }
        #endregion
    }
}
