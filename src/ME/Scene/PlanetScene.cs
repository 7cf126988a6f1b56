/*
 * Runs one battle scene on a planet. It loads the map through a coroutine, owns every soldier,
 * shot, decorator, zone, point, group and trigger created in it, and answers spatial and filter
 * queries over them. _StepLoad moves the state from Loading through Staging to Loaded; Prepare,
 * Ready, Begin, Harvest and End then move it on, and Unload tears everything down to Destroy. Each
 * state change and many gameplay happenings go to the scene's own Dispatcher and to the sandboxed
 * scene script when one is loaded, and several also go to GameInstance. Entity, buff, shot, zone
 * and fx ids come from per-scene counters that either hand out the next number or accept a
 * caller's number above any seen so far.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using LuaInterface;
using ME.Assets;
using ME.Entity;
using ME.Utils;
using ME.Media;
using ME.Media.Fx;
using ME.Media.Actor;
using ME.Media.Helper;
using ME.Sheet;
using ME.AI;
using ME.AI.PF;
using ME.AI.QT;
using ME.UI;
using ME.Assets.Proxy;
using ME.Scripting.Lua;

namespace ME.Scene
{
    [LuaBind]
    public class PlanetScene : MonoBehaviour, ILoadEntry, IMemoryApartment
    {
        /// <summary>
        /// Starts at Destroy, so Unload does nothing on a scene that was never loaded. After that
        /// it only changes through the state property, so every change is announced.
        /// </summary>
        private EBattleState _state = EBattleState.Destroy;
        /// <summary>
        /// Shared by all scenes and filled once by the static constructor. It maps each scene file
        /// format version to the reader that parses it, and GetReader looks versions up here.
        /// </summary>
        private static Dictionary<int, IPlanetSceneReader> _readerDict = new Dictionary<int, IPlanetSceneReader>();
        /// <summary>
        /// Static, so local ids keep counting up across every scene in the process; the first Load
        /// of each scene instance takes the next one.
        /// </summary>
        private static int _sceneIdGen;
        /// <summary>
        /// Entity, buff, shot, zone and fx id counters. Each holds the highest id handed out or
        /// accepted so far, and the matching _Gen*Id method keeps it current. They are reset to 0
        /// only on a first Load.
        /// </summary>
        private int _entityIdGen;
        private int _buffIdGen;
        private int _shotIdGen;
        private int _zoneIdGen;
        private int _fxIdGen;
        /// <summary>
        /// Feeds the unique names of InvokeAfter and CreateAutoTimer timers. It is never reset, so
        /// its numbers keep rising across loads.
        /// </summary>
        private long _timerIdPGen;
        private int _localId;
        /// <summary>
        /// The scene file format version, which GetReader records while the scene data is read.
        /// </summary>
        private int _version;
        private bool _isCombatLogic;
        private bool _isScriptable;
        private bool _isLoading;
        private bool _isDisposed;
        private bool _isPlaying;
        /// <summary>
        /// While false, requests for a fresh id (id 0) are refused and the behaviour and script
        /// path getters return null. PreventNewId clears it and a first Load sets it back to true.
        /// </summary>
        private bool _isNewId;
        private bool _visible;
        private bool _isEnabled;
        /// <summary>
        /// Once PreventHud clears this, CreateSoldierHUD returns null for every soldier.
        /// </summary>
        private bool _isHudAvailable;

        //-----------------------------------------//
        private bool _deferred_going;
        /// <summary>
        /// AddDeferredDecorator raises _deferred_going and _CreateDeferredDecorators drops it when
        /// it finishes; _WriteGridReach waits on it. _deferred_curr is the index being built and
        /// _deferred_count the number queued. _deferred_limit, read from the DECO_LIMIT preference,
        /// caps the queue, and 0 means no cap.
        /// </summary>
        private int _deferred_curr;
        private int _deferred_count;
        private int _deferred_limit;

        //-----------------------------------------//
        private float _time;
        /// <summary>
        /// _time sums frame deltas from the first Update and the scene never resets it. _realtime
        /// is GameTime.realtime minus _realtimeSync, which Begin sets, so it measures time since
        /// the battle started; the realtime property hides it before Run.
        /// </summary>
        private float _realtime;
        private float _realtimeSync;
        /// <summary>
        /// _stars counts stars won so far. _gstars is how many stars End needs to turn an AskStars
        /// outcome into a win: 3 after a first Load unless SetGStar changes it.
        /// </summary>
        private int _stars;
        private int _gstars;
        /// <summary>
        /// 1 minus the enemy player's progress, set by OnPlayerProgressChanged.
        /// </summary>
        private float _progress;
        /// <summary>
        /// Number of live Dropper soldiers: it goes up when one is added and down when one dies.
        /// </summary>
        private int _dropCount;
        /// <summary>
        /// End sets this once; while it is non-zero, later End calls do nothing.
        /// </summary>
        private EBattleResult _result;

        //-----------------------------------------//
        private Transform _allShotsRoot = null;
        /// <summary>
        /// Child transforms made in Awake that parent the GameObjects of each entity kind. Clear
        /// and Unload destroy the children of every root except the sfx root.
        /// </summary>
        private Transform _allDecoratorsRoot = null;
        private Transform _allSoldiersRoot = null;
        private Transform _allZombiesRoot = null;
        private Transform _allBuildingsRoot = null;
        private Transform _allObjectsRoot = null;
        private Transform _allSfxRoot = null;
        /// <summary>
        /// The /GUI3D object, found once in Awake. Soldier HUDs are parented here, and if none is
        /// found no HUD is made.
        /// </summary>
        private Transform _gui3d = null;
        private SceneData _data = null;
        /// <summary>
        /// The soldier HUD prefab asset, requested during loading and used as an instance pool.
        /// Unload drops its reference.
        /// </summary>
        private Asset _hudAsset = null;
        private Session _session = null;

        //-----------------------------------------//
        private PlanetGrid _grid = null;
        /// <summary>
        /// _StepLoad builds the grid from the scene size and layer data. Awake takes camera,
        /// represent and atmosphere from the scene's children and creates the area there; the
        /// picker is found or added during loading.
        /// </summary>
        private PlanetCamera _camera = null;
        private PlanetRepresent _represent = null;
        private PlanetPickerManager _picker = null;
        private PlanetAtmosphere _atmosphere = null;
        private PlanetArea _area = null;

        //-----------------------------------------//
        private ScriptTable _script = null;
        /// <summary>
        /// Runs background spells. A fresh one is created as a logic unit on each Load and released
        /// in Unload.
        /// </summary>
        private SkillRunner _skr = null;

        #region 资源对象
        //----------------------------------------//
        private LinkedList<Shot> _allShotsList = new LinkedList<Shot>();
        /// <summary>
        /// Every entity created through this scene, in creation order. The Find* and ForEach* scans
        /// walk these lists, so among equal candidates the earliest created wins. The Remove*
        /// methods only take entries out.
        /// </summary>
        private LinkedList<PlanetSoldier> _allSoldiersList = new LinkedList<PlanetSoldier>();
        private LinkedList<PlanetDecorator> _allDecoratorsList = new LinkedList<PlanetDecorator>();
        private LinkedList<PlanetZone> _allZonesList = new LinkedList<PlanetZone>();
        private LinkedList<PlanetPoint> _allPointsList = new LinkedList<PlanetPoint>();
        private LinkedList<PlanetGroup> _allGroupsList = new LinkedList<PlanetGroup>();
        private LinkedList<PlanetTrigger> _allTriggersList = new LinkedList<PlanetTrigger>();
        /// <summary>
        /// Prefab proxies attached by _AttachPrefab. isEnabled activates or deactivates them, and
        /// Clear and Unload destroy them.
        /// </summary>
        private LinkedList<GameObjectProxy> _allAttachList = new LinkedList<GameObjectProxy>();
        /// <summary>
        /// Tasks in the order they were added. Their Achieved events feed _task_Achieved, and
        /// _CommitTasks feeds scene events to them.
        /// </summary>
        private List<PlanetTask> _tasks = new List<PlanetTask>();
        #endregion

        #region 专门执行容器
        //-----------------------------------------//
        private List<DeferredDecorator> _defer_deco = new List<DeferredDecorator>();
        /// <summary>
        /// _defer_deco holds decorators queued by AddDeferredDecorator until
        /// _CreateDeferredDecorators builds them. _soldier_groups holds group ids from AddGroup and
        /// AddGroups, keeps duplicates, is read back by Foreach_Group and is emptied by Unload.
        /// </summary>
        private List<int> _soldier_groups = new List<int>();
        #endregion

        #region 可以攻击的单位
        /// <summary>
        /// Spatial indexes over soldiers, shots and decorators, sized to the grid in _StepLoad.
        /// Every sphere query uses them and returns a pooled result set that the caller must
        /// Release.
        /// </summary>
        private LoopRoot<PlanetSoldier> _soldierQT = new LoopRoot<PlanetSoldier>();
        private LoopRoot<Shot> _shotQT = new LoopRoot<Shot>();
        private LoopRoot<PlanetDecorator> _decoratorQT = new LoopRoot<PlanetDecorator>();
        #endregion

        #region 管理各种对象
        /// <summary>
        /// Plays and stops scene-wide effects; fxSize reports its size.
        /// </summary>
        private ME.Media.Fx.Activator _fxActivator = new ME.Media.Fx.Activator();
        /// <summary>
        /// Logic units, updated each frame while the battle runs or harvests unfrozen. SkillRunner
        /// is one of them.
        /// </summary>
        private LogicRunner _logic = new LogicRunner();
        private Dispatcher _dispatcher = new Dispatcher();
        /// <summary>
        /// Timer host that advances only while the scene runs or harvests and isn't frozen, so
        /// every scene timer pauses with Freeze.
        /// </summary>
        private Scheduler _scheduler = new Scheduler();
        private SheetContainer _sheet = new SheetContainer();
        #endregion

        #region 重用对象
        /// <summary>
        /// Range hint effects kept for reuse: ShowStaticRangeHint takes the first disabled one
        /// before making a new one.
        /// </summary>
        private LinkedList<PlanetStaticFx> _staticFxPool = new LinkedList<PlanetStaticFx>();
        #endregion

        #region 图层事件
        /// <summary>
        /// Per-layer event names such as EnterLayer_2, built during loading. There are 16 slots to
        /// start; loading grows them when the layer data has more layers, and they never shrink.
        /// </summary>
        private string[] _enterLayerEvents = new string[16];
        private string[] _leaveLayerEvents = new string[16];

        #endregion

        /// <summary>
        /// Finds every public type in this assembly that carries SceneFormatAttribute and registers
        /// one instance per format version, made with its public parameterless constructor. Types
        /// without such a constructor are skipped.
        /// </summary>
        static PlanetScene()
        {
            Assembly asm = Assembly.GetExecutingAssembly();

            Type[] types = asm.GetExportedTypes();

            for (int i = 0, l = types.Length; i < l; i++)
            {
                Type type = types[i];

                // Inherited attributes count too, and only the first attribute found is used.
                object[] objs = type.GetCustomAttributes(typeof(SceneFormatAttribute), true);
                if (objs != null && objs.Length > 0)
                {
                    SceneFormatAttribute attribute = objs[0] as SceneFormatAttribute;

                    ConstructorInfo c = type.GetConstructor(Type.EmptyTypes);
                    int ver = attribute.version;
                    if (c != null)
                    {
                        // Each version must map to one reader. A repeat is logged as an error, and
                        // Dictionary.Add then throws for the repeated key.
                        if (_readerDict.ContainsKey(ver))
                        {
                            Debug.LogErrorFormat("场景加载器冲突 ver:{0}", ver);
                        }
                        // The instance is cast with 'as', so a type that doesn't implement
                        // IPlanetSceneReader is stored as null.
                        _readerDict.Add(ver, c.Invoke(null) as IPlanetSceneReader);
                    }
                }
            }
        }

        /// <summary>
        /// The name the loader sees; empty once the scene is disposed.
        /// </summary>
        string ILoadEntry.name
        {
            get { return _isDisposed ? string.Empty : base.name; }
        }

        float ILoadEntry.progress
        {
            // Always reports full progress; Update is what tells the loader whether loading is
            // still going.
            get { return 1f; }
        }

        void ILoadEntry.Begin()
        {
        }

        /// <summary>
        /// True while _StepLoad is still running and the scene isn't disposed, false otherwise.
        /// </summary>
        bool ILoadEntry.Update(float deltaTime)
        {
            return !_isDisposed && _isLoading;
        }

        void ILoadEntry.End()
        {
        }

        /// <summary>
        /// Replaces the scene script. Any previous script is released first, and a new one is run
        /// in a sandbox, followed by its OnInit, only when the session marked the scene scriptable.
        /// With scripting off the scene ends up with no script, and InvokeScript returns null.
        /// </summary>
        [NoToLua]
        public void _LoadScript(string scpt)
        {
            if (_script != null)
            {
                _script.Release();
                _script = null;
            }

            if (_isScriptable)
            {
                _script = ScriptEngine.DoFileSandbox(scpt);
                InvokeScript("OnInit");
            }
        }

        /// <summary>
        /// Calls a scene script function by name with this scene as the first argument, and returns
        /// null when no script is loaded. The overloads below pass one to three more arguments
        /// after the scene.
        /// </summary>
        public object InvokeScript(string name)
        {
            return _script != null ? _script.Invoke(name, this) : null;
        }

        public object InvokeScript(string name, object arg0)
        {
            return _script != null ? _script.Invoke(name, this, arg0) : null;
        }

        public object InvokeScript(string name, object arg0, object arg1)
        {
            return _script != null ? _script.Invoke(name, this, arg0, arg1) : null;
        }

        public object InvokeScript(string name, object arg0, object arg1, object arg2)
        {
            return _script != null ? _script.Invoke(name, this, arg0, arg1, arg2) : null;
        }

        /// <summary>
        /// Runs block once after delay_time on the scene scheduler, so the wait doesn't advance
        /// while frozen or outside Run and Harvest. The timer name joins a rising counter with the
        /// delegate's ToString so each call gets its own name. A disposed scene or a null block
        /// does nothing.
        /// </summary>
        public void InvokeAfter(float delay_time, Action block)
        {
            if (_isDisposed || _scheduler == null || block == null)
            {
                return;
            }

            _scheduler.CreateTimer(string.Format("$Invoke#{0}/{1}", ++_timerIdPGen, block), delay_time, 1, delegate(Timer timer)
            {
                block.Invoke();
            });
        }

        /// <summary>
        /// Same as InvokeAfter, but block receives the Timer itself.
        /// </summary>
        public void InvokeAfter_t(float delay_time, Action<Timer> block)
        {
            if (_isDisposed || _scheduler == null || block == null)
            {
                return;
            }

            _scheduler.CreateTimer(string.Format("$Invoke#{0}/{1}", ++_timerIdPGen, block), delay_time, 1, block);
        }

        /// <summary>
        /// The dispatcher keeps listeners until they are removed or Unload clears it; a null event
        /// name is ignored.
        /// </summary>
        public void AddListener(string eventName, Action<object, object> func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func);
            }
        }

        /// <summary>
        /// A two-argument call binds to this overload rather than the one with the optional
        /// isOneShot flag, because C# prefers candidates that need no default arguments.
        /// </summary>
        public void RegisterEvt(string eventName, Action func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func);
            }
        }

        public void RegisterEvt(string eventName, Action<object> func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func);
            }
        }

        public void RegisterEvt(string eventName, Action<object, object> func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func);
            }
        }

        public void RegisterEvt(string eventName, Action func, bool isOneShot = false)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func, isOneShot);
            }
        }

        public void RegisterEvt(string eventName, Action<object> func, bool isOneShot = false)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func, isOneShot);
            }
        }

        public void RegisterEvt(string eventName, Action<object, object> func, bool isOneShot = false)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func, isOneShot);
            }
        }

        /// <summary>
        /// These Func listeners return a bool to the dispatcher. As with RegisterEvt, two-argument
        /// calls bind to the overloads below that have no isOneShot parameter.
        /// </summary>
        public void RegisterEvtFunc(string eventName, Func<bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func, isOneShot);
            }
        }

        public void RegisterEvtFunc(string eventName, Func<object, bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func, isOneShot);
            }
        }

        public void RegisterEvtFunc(string eventName, Func<object, object, bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func, isOneShot);
            }
        }

        public void RegisterEvtFunc(string eventName, Func<bool> func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func);
            }
        }

        public void RegisterEvtFunc(string eventName, Func<object, bool> func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func);
            }
        }

        public void RegisterEvtFunc(string eventName, Func<object, object, bool> func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Add(eventName, func);
            }
        }

        public void UnregisterEvt(string eventName, Action func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Remove(eventName, func);
            }
        }

        public void UnregisterEvt(string eventName, Action<object> func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Remove(eventName, func);
            }
        }

        public void UnregisterEvt(string eventName, Action<object, object> func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Remove(eventName, func);
            }
        }

        public void UnregisterEvtFunc(string eventName, Func<bool> func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Remove(eventName, func);
            }
        }

        public void UnregisterEvtFunc(string eventName, Func<object, bool> func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Remove(eventName, func);
            }
        }

        public void UnregisterEvtFunc(string eventName, Func<object, object, bool> func)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Remove(eventName, func);
            }
        }

        /// <summary>
        /// Dispatches with both arguments null; the overloads below fill them in order.
        /// </summary>
        public void Dispatch(string eventName)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Dispatch(eventName, null, null);
            }
        }

        public void Dispatch(string eventName, object arg0)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Dispatch(eventName, arg0, null);
            }
        }

        public void Dispatch(string eventName, object arg0, object arg1)
        {
            if (_dispatcher != null && eventName != null)
            {
                _dispatcher.Dispatch(eventName, arg0, arg1);
            }
        }

        /// <summary>
        /// True when the dispatcher counts at least one listener under eventName.
        /// </summary>
        public bool IsPending(string eventName)
        {
            return _dispatcher != null && eventName != null && _dispatcher.Count(eventName) > 0;
        }

        /// <summary>
        /// This and the wrappers below forward to the grid, area, atmosphere, picker and represent
        /// without null checks. The grid ones therefore need _StepLoad to have built the grid.
        /// </summary>
        public float diagonal
        {
            get { return _grid.diagonal; }
        }

        public PlanetCell GetPlanetCell(int x, int z)
        {
            return _grid.GetPlanetCell(x, z);
        }

        [NoToLua]
        public PlanetCell GetPlanetCell(float x, float z)
        {
            return _grid.GetPlanetCell(x, z);
        }

        public bool IntersectArea(Vector3 pos2d)
        {
            return _area.Intersect(pos2d);
        }

        public bool IntersectArea(Vector3 pos2d, int playerId)
        {
            return _area.Intersect(pos2d, playerId);
        }

        public void ReplaceArea(PlanetSoldier who)
        {
            _area.Replace(who);
        }

        public void BlinkArea()
        {
            _area.BlinkToHide();
        }

        public void HideArea()
        {
            _area.Hide();
        }

        public void ShowArea()
        {
            _area.Show();
        }

        /// <summary>
        /// Adds to the camera's translate smoothing; ignored when no camera was found.
        /// </summary>
        public void AddTranslateSpeedSmooth(float value)
        {
            if (_camera != null)
            {
                _camera.translateSpeedSmooth += value;
            }
        }

        [NoToLua]
        public SheetData<T> GetSheetData<T>()
        {
            return _sheet.GetSheetData<T>();
        }

        /// <summary>
        /// Runs callback on each row of the sheet for T, in index order.
        /// </summary>
        [NoToLua]
        public void ForEachSheetData<T>(Action<T> callback)
        {
            SheetData<T> arr = _sheet.GetSheetData<T>();
            for (int i = 0, l = arr.Count; i < l; i++)
            {
                callback.Invoke(arr[i]);
            }
        }

        [NoToLua]
        public void AddSheetValue<T>(T item)
        {
            GetSheetData<T>().Add(item);
        }

        [NoToLua]
        public bool RemoveSheetValue<T>(T item)
        {
            return GetSheetData<T>().Remove(item);
        }

        public Controller GetController()
        {
            return _session.GetController();
        }

        /// <summary>
        /// False when who or the session is null; otherwise the session decides.
        /// </summary>
        public bool IsEnemyBySoldier(PlanetSoldier who)
        {
            return who != null && _session != null ? _session.IsEnemyBySoldier(who) : false;
        }

        public bool IsEnemyByPlayer(PlanetPlayer player)
        {
            return player != null && _session != null ? _session.IsEnemyByPlayer(player) : false;
        }

        /// <summary>
        /// Creates a timer with zero loops and no callback. It runs on the scene scheduler, so it
        /// only advances while the scene runs or harvests unfrozen.
        /// </summary>
        public Timer CreateTimer(string name, float interval)
        {
            return _scheduler.CreateTimer(name, interval, 0, null);
        }

        public Timer CreateTimer(string name, float interval, int loops)
        {
            return _scheduler.CreateTimer(name, interval, loops, null);
        }

        public Timer CreateTimer(string name, float interval, int loops, System.Action<Timer> callback)
        {
            return _scheduler.CreateTimer(name, interval, loops, callback);
        }

        /// <summary>
        /// Named .TID# plus the next counter value so auto timers never share a name. For example,
        /// with the counter at 7 the name is .TID#8.
        /// </summary>
        public Timer CreateAutoTimer(float interval, int loops, System.Action<Timer> callback)
        {
            return _scheduler.CreateTimer(string.Format(".TID#{0}", ++_timerIdPGen), interval, loops, callback);
        }

        /// <summary>
        /// Maps a 2D map position to a 3D position and rotation through the represent, which also
        /// supplies the bool result.
        /// </summary>
        public bool TranslatePosition(Vector3 position2d, ref Vector3 pos3d, ref Vector3 rot3d)
        {
            return _represent.TranslatePosition(position2d, ref pos3d, ref rot3d);
        }

        public bool TranslatePositionExtra(Vector3 pos2dw, ref Vector3 position_out, ref Quaternion rot_out, ref float height)
        {
            return _represent.TranslatePositionExtra(pos2dw, ref position_out, ref rot_out, ref height);
        }

        public Vector3 Wrap2d(Vector3 position2d)
        {
            return _grid.Wrap2d(position2d);
        }

        public bool HasBarrier(int agentType, int agentId, int x, int y, int size, int extend)
        {
            return _grid.HasBarrier(agentType, agentId, x, y, size, extend);
        }

        /// <summary>
        /// color is packed ARGB; ColorEx.ARGB unpacks it.
        /// </summary>
        public PlanetDecal ShowDecal(string name, uint color, float size, float height)
        {
            return _atmosphere.ShowDecal(name, ColorEx.ARGB(color), size, height);
        }

        /// <summary>
        /// Shows a decal from actor decal data. Its size is the data's scale times scale, and the
        /// data's rotation, offset and scale and rotate animation values, plus pos2d, are copied
        /// onto the shown decal. Returns null for null data or when the atmosphere shows nothing.
        /// </summary>
        public PlanetDecal ShowDecal(ActorDataDecal decal, float scale, Vector3 pos2d, float height)
        {
            if (decal != null)
            {
                PlanetDecal p = _atmosphere.ShowDecal(decal.name, ColorEx.ARGB(decal.color), decal.scale * scale, height);
                if (p != null)
                {
                    p.SetRotation(decal.rotation);
                    p.SetOffset(decal.x, decal.y);
                    p.SetPosition2d(pos2d);
                    p.scaleRange = decal.scaleRange;
                    p.scaleSpeed = decal.scaleSpeed;
                    p.rotateSpeed = decal.rotateSpeed;
                }
                return p;
            }

            return null;
        }

        public PlanetDecal ShowDecal(Material mat, uint color, float size, float height)
        {
            return _atmosphere.ShowDecal(mat, ColorEx.ARGB(color), size, height);
        }

        /// <summary>
        /// Takes the decal by ref so the atmosphere can change the caller's reference.
        /// </summary>
        public void HideDecal(ref PlanetDecal decal)
        {
            _atmosphere.HideDecal(ref decal);
        }

        public float PointToSegment(Vector3 pos, Vector3 origin, Vector3 dirN, float dist)
        {
            return _grid.PointToSegment(pos, origin, dirN, dist);
        }

        public float Distance(Vector3 from2d, Vector3 to2d)
        {
            return _grid.Distance(from2d, to2d);
        }

        public Vector3 Direction(Vector3 from2d, Vector3 to2d)
        {
            return _grid.Direction(from2d, to2d);
        }

        public Vector3 DirectionXZ(Vector3 from2d, Vector3 to2d)
        {
            return _grid.DirectionXZ(from2d, to2d);
        }

        public bool IsPicking()
        {
            return _picker.isPicking;
        }

        public PlanetPicker Pick(PlanetSoldier who)
        {
            return _picker.Pick(who);
        }

        public PlanetPicker Pick(SoldierData data, Vector3 pos2d)
        {
            return _picker.Pick(this, data, pos2d);
        }

        /// <summary>
        /// Picks the nearest soldier of the given type and player within 1.5 of the wrapped
        /// position. The quadtree searches the box around that sphere, recycled soldiers are
        /// skipped, and distance comes from DistanceToPoint. With no match the picker is handed
        /// null.
        /// </summary>
        public PlanetPicker Pick(Vector3 pos2d, ESoldierType type, PlanetPlayer player)
        {
            ResultsPool<PlanetSoldier>.Results results = ResultsPool<PlanetSoldier>.Results.New();

            Vector3 pw = grid.Wrap2d(pos2d);
            float dist = float.MaxValue;
            PlanetSoldier best_sd = null;

            _soldierQT.FindInSphere(AABB.FromSphere(pw, 1.5f), results.list);

            for (int i = 0, l = results.Count; i < l; i++)
            {
                PlanetSoldier s = results[i];
                if ((s.tags & ESoldierTags.Recycled) != 0)
                {
                    continue;
                }

                if (s.type == type && s.player == player)
                {
                    float d = s.DistanceToPoint(pw, 0f);
                    if (d < dist)
                    {
                        dist = d;
                        best_sd = s;
                    }
                }
            }

            // The pooled results go back before the pick, so best_sd is the only reference kept.
            results.Release();
            return _picker.Pick(best_sd);
        }

        /// <summary>
        /// Picks the given soldier only if it is alive, not recycled and matches the type and
        /// player; otherwise returns null without calling the picker.
        /// </summary>
        public PlanetPicker Pick(PlanetSoldier best_sd, ESoldierType type, PlanetPlayer player)
        {
            if (best_sd != null && best_sd.isAlive && (best_sd.tags & ESoldierTags.Recycled) == 0 && best_sd.type == type && best_sd.player == player)
            {
                return _picker.Pick(best_sd);
            }
            return null;
        }

        /// <summary>
        /// Shows a range ring at position2d for life_time; a zero or negative range or life does
        /// nothing. The first disabled pooled effect is reused, or else a new one is created,
        /// flipped and added to the pool. Scale is castRange × 0.25 × 2, so a range of 6 gives 3.
        /// WaitForEnable is then set up with life_time on its GameObject, and its Animator, if it
        /// has one, plays blink.
        /// </summary>
        public void ShowStaticRangeHint(Vector3 position2d, float castRange, float life_time)
        {
            if (castRange <= 0 || life_time <= 0)
            {
                return;
            }

            PlanetStaticFx fx = null;
            for (var node = _staticFxPool.First; node != null; node = node.Next)
            {
                PlanetStaticFx test = node.Value;
                if (test != null && test.enabled == false)
                {
                    fx = test;
                    break;
                }
            }

            if (fx == null)
            {
                fx = PlanetStaticFx.CreateStaticFx(this, "base/halo_range");
                fx.localRotation = Quaternion.Euler(0f, -180f, -180f);
                _staticFxPool.AddLast(fx);
            }

            if (fx != null)
            {
                fx.scale = castRange * 0.25f * 2f;
                fx.enabled = true;
                fx.SetPosition2d(position2d);
                WaitForEnable.Setup(life_time, false, fx.gameObject, fx);

                Animator anim = fx.GetComponentInChildren<Animator>();
                if (anim != null)
                {
                    anim.Play("blink");
                }
            }
        }

        /// <summary>
        /// Editor gizmos: draws an icon at each planet point whose position the represent can
        /// translate, offset by (0.5, -1, 1).
        /// </summary>
        private void OnDrawGizmos()
        {
            var n = _allPointsList.First;

            Vector3 t1 = Vector3.zero;
            Vector3 t2 = Vector3.zero;

            Vector3 to = new Vector3(0.5f, -1f, 1f);

            for (;n != null; n = n.Next)
            {
                var p = n.Value;
                if (_represent.TranslatePositionQuick(new Vector3(p.x, 0, p.z), ref t1, ref t2))
                {
                    Gizmos.DrawIcon(t1 + to, "Mono.tif");
                }
            }
        }

        //----------------------//
        public void AddTask(string name, float time)
        {
            // name serves both as the timer name and as the script function called each time the
            // timer fires. Loops are 0, as in CreateTimer(name, interval).
            CreateTimer(name, time, 0, delegate(Timer timer)
            {
                InvokeScript(name);
            });
        }

        public void AddTaskEx(string name, float time, int loop, Action callback)
        {
            // Like AddTask, but with a loop count and a C# callback instead of a script function.
            CreateTimer(name, time, loop, delegate(Timer timer)
            {
                callback();
            });
        }

        public void StopTask(string name)
        {
            // Matches AddTask and AddTaskEx by name: it calls CreateTimer again with that name,
            // zero interval, zero loops and no callback.
            CreateTimer(name, 0f, 0, null);
        }

        /// <summary>
        /// Returns the first living slave of the soldiers with ids 21, 22 and 23, checked in that
        /// order, or null when none has a living slave.
        /// </summary>
        public PlanetSoldier GetActiveBoss()
        {
            PlanetSoldier a = FindSoldierById(21);
            PlanetSoldier b = FindSoldierById(22);
            PlanetSoldier c = FindSoldierById(23);

            if (a != null && a.slave != null && a.slave.isAlive)
            {
                return a.slave;
            }

            if (b != null && b.slave != null && b.slave.isAlive)
            {
                return b.slave;
            }

            if (c != null && c.slave != null && c.slave.isAlive)
            {
                return c.slave;
            }

            return null;
        }

        /// <summary>
        /// Activates the slave of the first of those same soldiers that has one, whether or not
        /// that slave is alive, and stops there.
        /// </summary>
        public void _ActivateFirst()
        {
            PlanetSoldier a = FindSoldierById(21);
            if(a != null && a.slave != null)
            {
                a.slave._ActivateSelf();
                return;
            }

            PlanetSoldier b = FindSoldierById(22);
            if (b != null && b.slave != null)
            {
                b.slave._ActivateSelf();
                return;
            }

            PlanetSoldier c = FindSoldierById(23);
            if (c != null && c.slave != null)
            {
                c.slave._ActivateSelf();
                return;
            }
        }

        /// <summary>
        /// Replaces the slaves of soldiers 21, 22 and 23 with summoned bosses and links them into a
        /// chain. All old slaves are destroyed first; then each soldier whose boss id is positive
        /// summons its boss. Links skip gaps: with id1 at 0, s1 stays null and s0 links straight to
        /// s2. The chains start only after every link is set.
        /// </summary>
        public void _CreateBoss(int id0, int level0, int id1, int level1, int id2, int level2)
        {
            PlanetSoldier a = FindSoldierById(21);
            PlanetSoldier b = FindSoldierById(22);
            PlanetSoldier c = FindSoldierById(23);

            PlanetSoldier s0 = null;
            PlanetSoldier s1 = null;
            PlanetSoldier s2 = null;

            if (a != null)
            {
                a.ForEachSlave(delegate(PlanetSoldier soldier)
                {
                    soldier._AutoDestroy(null);
                });
            }

            if (b != null)
            {
                b.ForEachSlave(delegate(PlanetSoldier soldier)
                {
                    soldier._AutoDestroy(null);
                });
            }

            if (c != null)
            {
                c.ForEachSlave(delegate(PlanetSoldier soldier)
                {
                    soldier._AutoDestroy(null);
                });
            }

            if (a != null && id0 > 0)
            {
                s0 = a._SummonBoss(id0, level0);
            }

            if (b != null && id1 > 0)
            {
                s1 = b._SummonBoss(id1, level1);
            }

            if (c != null && id2 > 0)
            {
                s2 = c._SummonBoss(id2, level2);
            }

            if (s0 != null)
            {
                s0._SetNext(s1 ?? s2);
            }

            if (s1 != null)
            {
                s1._SetNext(s2);
            }

            if (s0 != null)
            {
                s0._StartChainObjects();
            }

            if (s1 != null)
            {
                s1._StartChainObjects();
            }

            if (s2 != null)
            {
                s2._StartChainObjects();
            }
        }

        /// <summary>
        /// Kills up to limit destructible, living decorators around pos_at. The quadtree searches
        /// with range, while the filter accepts a DistanceToPoint up to range + 4; with range 6
        /// that is up to 10 within the searched box. The limit is checked after each kill, so a
        /// limit of 0 or less still lets one decorator die.
        /// </summary>
        public void _DecoratorDie(Vector3 pos_at, float range, int limit, object reason)
        {
            const float BLOCK_RADIUS = 4f;
            float radius_limit = range + BLOCK_RADIUS;
            var results = FindDecoratorInSphere(pos_at, range, 0, delegate(PlanetDecorator every)
                {
                    return every.isDestructible && every.DistanceToPoint(pos_at, 0f) <= radius_limit;
                });

            int count = results.Count;
            int created_count = 0;

            for (int i = 0; i < count; i++)
            {
                PlanetDecorator deco = results[i];
                if (deco != null && deco.isAlive)
                {
                    deco.OnDie(false, reason);
                    created_count++;

                    if (created_count >= limit)
                    {
                        break;
                    }
                }
            }

            results.Release();
        }

        /// <summary>
        /// Looks up a running background spell of who by spell id.
        /// </summary>
        public Skill QueryBackgroundSpell(PlanetSoldier who, int spellId)
        {
            return _skr.Query(who, spellId);
        }

        /// <summary>
        /// Starts a spell in the background for who. It refuses while disposed or loading, for
        /// spell 0 or a null caster, and when the skill can't be created, which is logged. A power
        /// override is applied if the parameter asks for one, the skill is marked background, and
        /// the runner is enabled only when StartSkill accepts the skill.
        /// </summary>
        [NoToLua]
        public bool LaunchBackgroundSpell(PlanetSoldier who, int spellId, SkillLaunchParameter skill_param)
        {
            if (_isDisposed || _isLoading || spellId == 0 || who == null)
            {
                return false;
            }

            Skill s = Skill.CreateSkill(who, spellId, skill_param.level);
            if (s == null)
            {
                Debug.LogWarningFormat("LaunchBackgroundSpell fail {0}:{1}", spellId, skill_param.level);
                return false;
            }

            if (skill_param.is_power_override)
            {
                s.SetPowerOverride(skill_param.power_override);
            }

            s.SetBackground();

            if (_skr.StartSkill(s, skill_param.consume))
            {
                _skr.isEnabled = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Logic units are updated by Update while the scene runs or harvests unfrozen, and Unload
        /// clears them.
        /// </summary>
        [NoToLua]
        public T CreateLogicUnit<T>() where T : ILogicUnit, ILogicBind, new() { return _logic.CreateLogicUnit<T>(); }
        [NoToLua]
        public void AddLogicUnit(ILogicUnit unit) { _logic.AddLogicUnit(unit); }
        [NoToLua]
        public void RemoveLogicUnit(ILogicUnit unit) { _logic.RemoveLogicUnit(unit); }

        /// <summary>
        /// Presses a round dent into the height map around wrap2d. The origin cell is wrap2d ×
        /// 0.25, truncated, and each cell in a tileSize square around it sinks by power × (1 −
        /// distance / half). With tileSize 8, half is 4: the centre sinks by power, a cell 2 away
        /// by power × 0.5, and a corner 5.66 away not at all. tileSize 0 or 1 writes nothing, since
        /// 0 × infinity is NaN and NaN &gt; 0 is false. The represent then rebuilds.
        /// </summary>
        public void Morph(Vector3 wrap2d, int tileSize, float power)
        {
            int half = tileSize >> 1;
            float invhalf = 1f / half;
            Vector3 origin = wrap2d * 0.25f;

            for (int i = 0; i < tileSize; i++)
            {
                for (int j = 0; j < tileSize; j++)
                {
                    int x = i - half;
                    int z = j - half;

                    int px = (int)origin.x + x;
                    int pz = (int)origin.z + z;

                    float h = _grid.ReadHeight(px, pz);
                    float f_h = (1f - Mathf.Sqrt(x*x+z*z) * invhalf) * power;
                    if (f_h > 0)
                    {
                        h -= f_h;
                        _grid.WriteHeight(px, pz, h);
                    }
                }
            }

            _represent.NotifyRebuildAll();
        }

        /// <summary>
        /// Like Morph, but each cell's distance term is scaled by a fresh random factor in [1 −
        /// rand, 1 + rand], so the edge of the dent is uneven; rand 0 gives Morph's result.
        /// </summary>
        public void RandomMorph(Vector3 wrap2d, int tileSize, float power, float rand)
        {
            int half = tileSize >> 1;
            float invhalf = 1f / half;
            Vector3 origin = wrap2d * 0.25f;

            for (int i = 0; i < tileSize; i++)
            {
                for (int j = 0; j < tileSize; j++)
                {
                    int x = i - half;
                    int z = j - half;

                    int px = (int)origin.x + x;
                    int pz = (int)origin.z + z;

                    float h = _grid.ReadHeight(px, pz);
                    float f_h = (1f - Mathf.Sqrt(x*x+z*z) * invhalf * UnityEngine.Random.Range(1f-rand, 1f+rand)) * power;
                    if (f_h > 0)
                    {
                        h -= f_h;
                        _grid.WriteHeight(px, pz, h);
                    }
                }
            }

            _represent.NotifyRebuildAll();
        }

        /// <summary>
        /// The setter dispatches StateChanged only on a real change, so setting the same state
        /// again is silent.
        /// </summary>
        public EBattleState state
        {
            get { return _state; }
            private set
            {
                if (_state != value)
                {
                    _state = value;
                    _dispatcher.Dispatch("StateChanged", this);
                }
            }
        }

        public EBattleResult result
        {
            get { return _result; }
        }

        /// <summary>
        /// Stops logic and scheduler updates and soldier animation while the clocks in Update keep
        /// running; a second call has no further effect.
        /// </summary>
        public void Freeze()
        {
            if (_isPlaying)
            {
                _isPlaying = false;

                for (LinkedListNode<PlanetSoldier> node = _allSoldiersList.First; node != null; node = node.Next)
                {
                    node.Value.animationPlay = false;
                }
            }
        }

        /// <summary>
        /// Resumes logic, timers and soldier animation; does nothing if already playing.
        /// </summary>
        public void Unfreeze()
        {
            if (!_isPlaying)
            {
                _isPlaying = true;
                for (LinkedListNode<PlanetSoldier> node = _allSoldiersList.First; node != null; node = node.Next)
                {
                    node.Value.animationPlay = true;
                }
            }
        }

        /// <summary>
        /// Moves Loaded to Prepare; from any other state nothing happens.
        /// </summary>
        public void Prepare()
        {
            if (_state == EBattleState.Loaded)
            {
                state = EBattleState.Prepare;
                _dispatcher.Dispatch("Prepare", this);

                GameInstance.Dispatch("ScenePrepare", this);
            }
        }

        /// <summary>
        /// Moves Prepare to Ready and plays the scene data's ready effect; from any other state
        /// nothing happens.
        /// </summary>
        public void Ready()
        {
            if (_state == EBattleState.Prepare)
            {
                state = EBattleState.Ready;

                PlayFx(0, _data.ready_fx);

                _dispatcher.Dispatch("Ready", this);

                GameInstance.Dispatch("SceneReady", this);
            }
        }

        /// <summary>
        /// Runs Prepare and Ready first, so a call from Loaded goes through all three steps and a
        /// call from Prepare through two; the battle only starts from Ready. Starting resets
        /// _realtimeSync so realtime counts from here. It then plays the begin effect, announces
        /// Begin, calls OnBegin and ends every soldier buff marked EndOnStartScene.
        /// </summary>
        public void Begin()
        {
            Prepare();
            Ready();
            if (_state == EBattleState.Ready)
            {
                state = EBattleState.Run;
                _realtimeSync = GameTime.realtime;

                PlayFx(0, _data.begin_fx);

                _dispatcher.Dispatch("Begin", this);

                GameInstance.Dispatch("SceneBegin", this);

                InvokeScript("OnBegin");

                for (LinkedListNode<PlanetSoldier> node = _allSoldiersList.First; node != null; node = node.Next)
                {
                    node.Value.ForEachBuff_safe(delegate(Buff buff)
                    {
                        if (buff.HasMode(EBuffMode.EndOnStartScene))
                        {
                            buff.End();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Moves Run to Harvest and plays the win effect; otherwise ignored.
        /// </summary>
        public void Harvest()
        {
            if (_state == EBattleState.Run)
            {
                state = EBattleState.Harvest;

                _dispatcher.Dispatch("Harvest", this);
                GameInstance.Dispatch("SceneHarvest", this);

                PlayFx(0, _data.win_fx);
            }
        }

        /// <summary>
        /// Ends the battle with the delay stored in a game preference.
        /// </summary>
        public void DelayedEnd(EBattleResult result)
        {
            End(result, GameData.GetFloatPref("结束延迟"));
        }

        /// <summary>
        /// Ends the battle at once and decides win or loss from the stars.
        /// </summary>
        public void End()
        {
            End(EBattleResult.AskStars, 0f);
        }

        /// <summary>
        /// Decides the battle once. It does nothing under the NoBattleEnd option, in the End state,
        /// once a result is stored, or for a zero result. AddStar and ToHarvest aren't final: they
        /// add a star or start the harvest and return with the battle still open. The outcome is
        /// stored and its effects play at once, while the End state follows after delay.
        /// </summary>
        public void End(EBattleResult result, float delay)
        {
            if (GameInstance.GetOption(EGameOptions.NoBattleEnd))
            {
                return;
            }

            if (_state != EBattleState.End && _result == 0 && result != 0)
            {
                if (result == EBattleResult.AddStar)
                {
                    AddStar();
                    return;
                }

                if (result == EBattleResult.ToHarvest)
                {
                    Harvest();
                    return;
                }

                // AskingStars goes out before the count, so listeners can still add stars. Then 2
                // stars against the default goal of 3 gives Lose, and 3 gives Win.
                if (result == EBattleResult.AskStars)
                {
                    _dispatcher.Dispatch("AskingStars", this);
                    result = _stars >= _gstars ? EBattleResult.Win : EBattleResult.Lose;
                }

                GameInstance.Dispatch("BattleEnd", this, result);

                _result = result;

                if (_result == EBattleResult.Lose)
                {
                    PlayFx(0, _data.lose_fx);
                }
                else
                {
                    PlayFx(0, _data.win_fx);
                }

                PlayFx(0, _data.end_fx);

                //---------------------------------------------//
                if (_isDisposed || base.gameObject == null || !base.gameObject.activeInHierarchy)
                {
                    // StartCoroutine can't run on an inactive GameObject, so the end step runs
                    // here instead. With time 0, _DelayEnd has no yield, and a single MoveNext
                    // runs it to completion.
                    _DelayEnd(0f).MoveNext();
                }
                else
                {
                    StartCoroutine(_DelayEnd(delay));
                }
            }
        }

        /// <summary>
        /// Waits the delay, then moves to End and announces it, unless the state is already End.
        /// </summary>
        private IEnumerator _DelayEnd(float time)
        {
            if (time > 0f)
            {
                yield return new WaitForSeconds(time);
            }

            if (_state != EBattleState.End)
            {
                state = EBattleState.End;
                _dispatcher.Dispatch("End", this);
                GameInstance.Dispatch("SceneEnd", this);
            }
        }

        public bool isDisposed
        {
            get { return _isDisposed; }
        }

        public bool isLoading
        {
            get { return _isLoading; }
        }

        public bool isScriptable
        {
            get { return _isScriptable; }
        }

        public bool isCombatLogic
        {
            get { return _isCombatLogic; }
        }

        public bool isPlaying
        {
            get { return _isPlaying; }
        }

        /// <summary>
        /// True from the first AddDeferredDecorator until every deferred decorator has been built.
        /// </summary>
        public bool isDeferred
        {
            get { return _deferred_going; }
        }

        [NoToLua]
        public int deferred_curr
        {
            get { return _deferred_curr; }
        }

        [NoToLua]
        public int deferred_count
        {
            get { return _deferred_count; }
        }

        /// <summary>
        /// A change goes through _OnVisibleChanging, which ignores it on a destroyed or disposed
        /// scene.
        /// </summary>
        public bool visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _OnVisibleChanging(value);
                }
            }
        }

        /// <summary>
        /// 播放开关，一般不用改
        /// </summary>
        public bool isEnabled
        {
            get { return _isEnabled; }
            // Switching it enables or disables the represent and activates or deactivates every
            // attached prefab.
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    if (_isEnabled)
                    {
                        this._OnEnabled();
                    }
                    else
                    {
                        this._OnDisabled();
                    }
                }
            }
        }
        
        /// <summary>
        /// 0 when no data is loaded; size and cull below have no such guard.
        /// </summary>
        public int id
        {
            get { return _data != null ? _data.id : 0; }
        }

        /// <summary>
        /// Assigned from the shared static counter on a first Load.
        /// </summary>
        public int localId
        {
            get { return _localId; }
        }

        public int variant
        {
            get { return _data != null ? _data.variant : 0; }
        }

        public int version
        {
            get { return _version; }
        }

        public int stars
        {
            get { return _stars; }
        }

        public float progress
        {
            get { return _progress; }
        }

        public int dropCount
        {
            get { return _dropCount; }
        }

        public int size
        {
            get { return _data.size; }
        }

        public int cull
        {
            get { return _data.cull; }
        }

        public int fxSize
        {
            get { return _fxActivator.size; }
        }

        public int soldiersCount
        {
            get { return _allSoldiersList.Count; }
        }

        public int shotsCount
        {
            get { return _allShotsList.Count; }
        }

        public int decoratorsCount
        {
            get { return _allDecoratorsList.Count; }
        }

        public int taskCount
        {
            get { return _tasks.Count; }
        }

        [NoToLua]
        public LogicRunner logics_Internal
        {
            get { return _logic; }
        }

        public int backSkillCount
        {
            get { return _skr != null ? _skr.count : 0; }
        }

        public float time
        {
            get { return _time; }
        }

        /// <summary>
        /// 0 before the battle reaches Run. This relies on Run and every later state having enum
        /// values at least that of Run.
        /// </summary>
        public float realtime
        {
            get { return (int)_state >= (int)EBattleState.Run ? _realtime : 0f; }
        }

        /// <summary>
        /// The scheduler's clock, which only advances while the scheduler is updated; Time and
        /// StarTime tasks compare against it.
        /// </summary>
        public float now
        {
            get { return _scheduler.now; }
        }

        public SceneData data
        {
            get { return _data; }
        }

        public Transform sfxRoot
        {
            get { return _allSfxRoot; }
        }

        public Asset hudAsset
        {
            get { return _hudAsset; }
        }

        public Controller controller
        {
            get { return _session != null ? _session.GetController() : null; }
        }

        public Session session
        {
            get { return _session; }
        }

        public PlanetCamera planetCamera
        {
            get { return _camera; }
        }

        public PlanetPickerManager picker
        {
            get { return _picker; }
        }

        public PlanetArea planetArea
        {
            get { return _area; }
        }

        public PlanetGrid grid
        {
            get { return _grid; }
        }

        public PlanetAtmosphere atmosphere
        {
            get { return _atmosphere; }
        }

        public PlanetRepresent represent
        {
            get { return _represent; }
        }

        public Scheduler scheduler_t
        {
            get { return _scheduler; }
        }

        /// <summary>
        /// Collects child components and creates the entity root transforms. It also makes this
        /// scene the fallback receiver for NGUI events and registers it for memory suppression,
        /// which OnDestroy undoes.
        /// </summary>
        private void Awake()
        {
            _camera = base.GetComponentInChildren<PlanetCamera>();
            _represent = base.GetComponentInChildren<PlanetRepresent>();
            _atmosphere = base.GetComponentInChildren<PlanetAtmosphere>();
            _area = PlanetArea.CreateArea(this);

            GameObject obj_gui3d = GameObject.Find("/GUI3D");
            _gui3d = obj_gui3d != null ? obj_gui3d.transform : null;

            _allShotsRoot = base.transform.CreateChild("shots");
            _allSoldiersRoot = base.transform.CreateChild("soldiers");
            _allZombiesRoot = base.transform.CreateChild("zombies");
            _allBuildingsRoot = base.transform.CreateChild("buildings");
            _allObjectsRoot = base.transform.CreateChild("objects");
            _allDecoratorsRoot = base.transform.CreateChild("decorators");
            _allSfxRoot = base.transform.CreateChild("sfx");

            //配置一下NGUI的回退
            UICamera.fallThrough = this.gameObject;
            EventFallback.fallback = this.gameObject;
            GameMonitor.AddMemoryApartment(this);
        }

        /// <summary>
        /// _time and _realtime advance every frame; logic units and timers advance only in Run or
        /// Harvest while not frozen.
        /// </summary>
        private void Update()
        {
            float delta = Time.deltaTime;

            _time += delta;
            _realtime = GameTime.realtime - _realtimeSync;

            if (_state == EBattleState.Run || _state == EBattleState.Harvest)
            {
                if (_isPlaying)
                {
                    _logic.Update(delta);
                    _scheduler.Update(delta);
                }
            }
        }

        /// <summary>
        /// Unregisters from memory monitoring first, then unloads; Unload itself returns early if
        /// the scene was never loaded or is already disposed.
        /// </summary>
        private void OnDestroy()
        {
            GameMonitor.RemoveMemoryApartment(this);
            Unload();
        }

        /// <summary>
        /// Finds a child by name and creates and parents an empty one when it is missing;
        /// DestroySoldierHUD uses this for the hud_pool holder.
        /// </summary>
        public Transform GetChild(string name)
        {
            Transform t = this.transform.FindChild(name);
            if (t == null)
            {
                t = GameObjectEx.Create(name).transform;
                t.parent = this.transform;
            }
            return t;
        }

        /// <summary>
        /// Starts loading data. A first load (no data yet) assigns a new local id and resets the id
        /// counters, flags, clocks, stars and result. Loading different data only swaps the data,
        /// session, visibility, timers and spell runner, and keeps the counters, stars and
        /// everything else. Null data, a load already running, or the same data again returns
        /// false.
        /// </summary>
        public bool Load(SceneData data)
        {
            if (null != data && !_isLoading)
            {
                if (_data == null)
                {
                    _localId = ++_sceneIdGen;
                    _data = data;
                    _version = 0;
                    _session = GameStory.GetSession();

                    _entityIdGen = 0;
                    _buffIdGen = 0;
                    _shotIdGen = 0;
                    _zoneIdGen = 0;
                    _fxIdGen = 0;

                    _isDisposed = false;
                    _isPlaying = true;
                    _isNewId = true;
                    _isHudAvailable = true;

                    _visible = true;
                    _isEnabled = true;

                    _realtime = 0f;
                    _realtimeSync = 0f;
                    _stars = 0;
                    _gstars = 3;
                    _progress = 0f;
                    _dropCount = 0;
                    _result = EBattleResult.None;

                    _scheduler.Clear();
                    _skr = CreateLogicUnit<SkillRunner>();

                    // StopAllCoroutines also ends any pending _DelayEnd, deferred decorator build
                    // or reach write left from before.
                    base.StopAllCoroutines();
                    base.StartCoroutine("_StepLoad");

                    return true;
                }
                else if (_data != data)
                {
                    _data = data;
                    _version = 0;
                    _session = GameStory.GetSession();

                    _visible = true;
                    _isEnabled = true;

                    _scheduler.Clear();
                    _skr = CreateLogicUnit<SkillRunner>();

                    base.StopAllCoroutines();
                    base.StartCoroutine("_StepLoad");

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Drops the data and destroys entity GameObjects and attached prefabs, stopping the
        /// loading coroutines first so they can't add more. It leaves the entity lists, dispatcher,
        /// scheduler and state as they are; Unload is the full teardown.
        /// </summary>
        public void Clear()
        {
            _data = null;
            StopCoroutine("_StepLoad");
            StopCoroutine("_CreateDeferredDecorators");
            StopCoroutine("_WriteGridReach");

            _allShotsRoot.DestroyChildren();
            _allSoldiersRoot.DestroyChildren();
            _allZombiesRoot.DestroyChildren();
            _allBuildingsRoot.DestroyChildren();
            _allObjectsRoot.DestroyChildren();
            _allDecoratorsRoot.DestroyChildren();

            for (LinkedListNode<GameObjectProxy> n = _allAttachList.First; n != null; n = n.Next)
            {
                UnityEngine.Object.DestroyImmediate(n.Value);
            }
            _allAttachList.Clear();
        }

        /// <summary>
        /// Full teardown, run at most once per load: it returns at once when the state is already
        /// Destroy or the scene is disposed.
        /// </summary>
        public void Unload()
        {
            if (_state == EBattleState.Destroy || _isDisposed)
            {
                return;
            }

            // Marked disposed first, so the creators, PlayFx and the lookups that check this flag
            // refuse work during teardown.
            _isDisposed = true;
            StopCoroutine("_StepLoad");
            StopCoroutine("_CreateDeferredDecorators");
            StopCoroutine("_WriteGridReach");

            _deferred_going = false;
            _deferred_count = 0;

            _defer_deco.Clear();
            _soldier_groups.Clear();
            
            _isPlaying = false;
            _isScriptable = false;
            _isCombatLogic = false;

            // The state change sends StateChanged while the dispatcher still has its listeners.
            _grid.Unload();
            state = EBattleState.Destroy;

            if (_script != null)
            {
                _script.Release();
                _script = null;
            }

            _area.Clear();
            _atmosphere.Clear();

            // Destroy is dispatched before the dispatcher is cleared below, so listeners still
            // receive it.
            Dispatch("Destroy", this);
            GameInstance.Dispatch("SceneDestroy", this);

            if (_picker != null)
            {
                _picker.PutImmediate();
            }

            _allShotsRoot.DestroyChildren();
            _allSoldiersRoot.DestroyChildren();
            _allZombiesRoot.DestroyChildren();
            _allBuildingsRoot.DestroyChildren();
            _allObjectsRoot.DestroyChildren();
            _allDecoratorsRoot.DestroyChildren();

            for (LinkedListNode<GameObjectProxy> n = _allAttachList.First; n != null; n = n.Next)
            {
                UnityEngine.Object.DestroyImmediate(n.Value);
            }
            _allAttachList.Clear();

            // Pooled zones, points and groups go back to their pools, and triggers are disposed.
            for (LinkedListNode<PlanetZone> n = _allZonesList.First; n != null; n = n.Next)
            {
                PlanetZonePool.Recycle(n.Value);
            }
            _allZonesList.Clear();

            for (LinkedListNode<PlanetPoint> n = _allPointsList.First; n != null; n = n.Next)
            {
                PlanetPointPool.Recycle(n.Value);
            }
            _allPointsList.Clear();

            for (LinkedListNode<PlanetGroup> n = _allGroupsList.First; n != null; n = n.Next)
            {
                PlanetGroupPool.Recycle(n.Value);
            }
            _allGroupsList.Clear();

            for (LinkedListNode<PlanetTrigger> n = _allTriggersList.First; n != null; n = n.Next)
            {
                n.Value.Dispose();
            }
            _allTriggersList.Clear();

            _fxActivator.Clear();
            _tasks.Clear();

            _sheet.Clear();
            _dispatcher.Clear();
            _scheduler.Clear();
            
            _soldierQT.Clear();
            _shotQT.Clear();
            _decoratorQT.Clear();

            // The logic runner is cleared before the spell runner, which is one of its units, is
            // released and dropped.
            _logic.Clear();
            _skr.Release();
            _skr = null;

            _ClearStaticFxPool();

            _data = null;
            _session = null;
            if (_hudAsset != null)
            {
                _hudAsset.RemoveReference();
                _hudAsset = null;
            }
        }

        /// <summary>
        /// Loads the scene over several frames. First come the flags and the deferred limit, the
        /// Loading state, the global loader, the session and scene script, and the load effect.
        /// Next come the atmosphere, layer auras and event names, the grid, the awaited HUD asset,
        /// the represent, the quadtrees, the camera and the picker. The scene file is then read,
        /// Staging starts the internal tick, the sky and static prefabs are attached, and the
        /// session data is read. Last come the global script, Staged, a rebuild, the deferred
        /// decorators, Loaded and the reach write.
        /// </summary>
        private IEnumerator _StepLoad()
        {
            _isLoading = true;

            _deferred_going = false;
            _deferred_curr = 0;
            _deferred_limit = GameData.GetIntPref("DECO_LIMIT");

            state = EBattleState.Loading;

            if (!GameLoad.isDone)
            {
                // Registered only while the global loader is still busy, so that loader waits for
                // this scene through ILoadEntry.
                GameLoad.AddEntry(this);
            }

            _session.OnSceneLoading();

            // The session sets scripting and combat logic before the script loads, since
            // _LoadScript and the entity creators check these flags.
            _isScriptable = _session.isScriptable;
            _isCombatLogic = _session.isCombatLogic;

            _LoadScript(_data.script);

            EffectHandle load_fx = PlayFx(0, _data.load_fx);

            // yield return 1 waits one frame, as at each later step.
            yield return 1;

            _atmosphere.Load();

            // Each row of the aura table is one layer. Event names are made for every layer, even
            // when the session turns layers off, while auras are created only when layers are on.
            LayerData layerData = GameData.LoadLayerData(_data.layer);
            if (layerData != null && layerData.aura != null)
            {
                int[][] auraChunk = layerData.aura;
                int layer_size = auraChunk.Length;
                if (_enterLayerEvents.Length < layer_size)
                {
                    Array.Resize(ref _enterLayerEvents, layer_size);
                }

                if (_leaveLayerEvents.Length < layer_size)
                {
                    Array.Resize(ref _leaveLayerEvents, layer_size);
                }

                for (int layerId = 0; layerId < layer_size; layerId++)
                {
                    //格式化一下图层进入事件名
                    StringBuilder sb = Strings.GetStringBuilder();
                    // Layer 2 gets EnterLayer_2 and LeaveLayer_2; the pooled builder is returned
                    // after the second name.
                    sb.AppendFormat("{0}_{1}", "EnterLayer", layerId);
                    _enterLayerEvents[layerId] = sb.ToString();

                    //格式化一下图层离开事件名
                    sb.Length = 0;
                    sb.AppendFormat("{0}_{1}", "LeaveLayer", layerId);
                    _leaveLayerEvents[layerId] = sb.ToString();
                    Strings.SaveStringBuilder(sb);

                    //加载图层
                    if (_session.isLayerAvailable)
                    {
                        int[] auraList = auraChunk[layerId];

                        if (auraList != null)
                        {
                            for (int auraIndex = 0; auraIndex < auraList.Length; auraIndex++)
                            {
                                LayerAura.CreateLayerAura(this, layerId, auraList[auraIndex]);
                            }
                        }
                    }
                }
            }

            // The grid is square, size cells on a side, and takes the layer data, which may be
            // null here.
            _grid = new PlanetGrid("a*", _data.size, _data.size, layerData);

            _hudAsset = RequestActivity.CreateAsset<GameObject>("gui/soldier_hud", Asset.PriorityValue(false));
            // Waits frame by frame until the HUD asset is loaded; a null asset skips the wait.
            while (_hudAsset != null && !_hudAsset.isDone)
            {
                yield return 1;
            }

            _represent.Load(this);

            // The three quadtrees span the grid's width and height from the origin, so they must
            // be set up after the grid exists.
            Vector3 quadtree_size = new Vector3(grid.width, 0f, grid.height);
            _soldierQT.Initialize(Vector3.zero, quadtree_size, 100f);
            _shotQT.Initialize(Vector3.zero, quadtree_size, 100f);
            _decoratorQT.Initialize(Vector3.zero, quadtree_size, 100f);

            _camera.mode = ECameraMode.Accelerate;
            _camera.Load(GameData.LoadPlanetCameraData(_data.camera));

            _picker = gameObject.GetComponent<PlanetPickerManager>();
            if (_picker == null) _picker = gameObject.AddComponent<PlanetPickerManager>();

            yield return 1;

            // The reader is disposed when this block ends, after both the scene file and the
            // session data have been read.
            using(ReaderObject readerObj = new ReaderObject(this))
            {
                readerObj.LoadScene();
                yield return 1;

                state = EBattleState.Staging;

                // A looping one-second timer that drives _OnInternalTick and so the Time tasks; it
                // only ticks once the battle runs.
                _scheduler.CreateTimer("$__InternalTick", 1f, 0, _OnInternalTick);

                _dispatcher.Dispatch("Staging", this);
                InvokeScript("OnStaging");

                _session.OnSceneStaging();

                // An empty sky or sky camera name falls back to a preference, and the path "no"
                // attaches nothing.
                _AttachPrefab("surface", string.IsNullOrEmpty(_data.sky) ? GameData.GetStrPref("sky") : _data.sky);
                _AttachPrefab("camera", string.IsNullOrEmpty(_data.sky_cam) ? GameData.GetStrPref("skycam") : _data.sky_cam);

                _AttachPrefab(string.IsNullOrEmpty(_data.static_obj) ? GameData.GetStrPref("staticobj") : _data.static_obj);

                readerObj.LoadSession();
            }

            // The global scene script must return a Lua function, which is called with this scene;
            // anything else is logged as a warning.
            object scriptRet = ScriptEngine.DoFile(GameData.GetStrPref("场景脚本"));
            if(scriptRet is LuaFunction)
            {
                (scriptRet as LuaFunction).Call(this);
            }
            else
            {
                GameLog.Warning(ELogCat.Scene, "fail to execute scene script");
            }

            _dispatcher.Dispatch("Staged", this);
            InvokeScript("OnStaged");
            _session.OnSceneStaged();

            yield return 1;

            _represent.NotifyRebuildAll();

            load_fx.Clear();

            // Deferred decorators start building half a second later. _WriteGridReach, started
            // last, waits until they are done.
            StartCoroutine("_CreateDeferredDecorators");

            _isLoading = false;

            state = EBattleState.Loaded;

            _dispatcher.Dispatch("OnLoaded", this);
            InvokeScript("OnLoaded");
            _session.OnSceneLoaded();

            StartCoroutine("_WriteGridReach");
        }

        /// <summary>
        /// Also records version as the scene's format version; returns null when no reader is
        /// registered for it.
        /// </summary>
        public IPlanetSceneReader GetReader(int version)
        {
            _version = version;

            IPlanetSceneReader reader;
            return _readerDict.TryGetValue(version, out reader) ? reader : null;
        }

        /// <summary>
        /// Builds queued decorators half a second after loading, yielding a frame after indices 0,
        /// 6, 12 and so on, so 13 entries span at least three frames. When the saved data has
        /// ground or shadow blocks, those settings are copied onto customised decals of the
        /// decorator's top actor entry and its decals are rebuilt. At the end the queue is emptied
        /// and the deferred flags are cleared, which releases _WriteGridReach.
        /// </summary>
        private IEnumerator _CreateDeferredDecorators()
        {
            yield return new WaitForSeconds(0.5f);

            int size = _defer_deco.Count;
            int wait = 1;

            for (int i = 0; i < size; i++)
            {
                DeferredDecorator obj = _defer_deco[i];

                // Exposed through deferred_curr.
                _deferred_curr = i;

                ActorStackEntry topEntry = null;

                PlanetDecorator entity = CreateDecorator(
                    obj.localId,
                    obj.id,
                    new SDimension(
                        obj.pos2d,
                        obj.rotation,
                        obj.forward,
                        obj.scale));

                // A failed creation or a missing actor leaves topEntry null, and then no decal is
                // customised.
                if (entity != null && entity.actorProxy != null && entity.actorProxy.topEntry != null)
                {
                    topEntry = entity.actorProxy.topEntry;
                }

                //地板装饰
                if ((obj.blocks & EntityDataBlock.Ground) != 0 && topEntry != null)
                {
                    ActorDataDecal decal = topEntry.CreateCustomizedGroundDecal();

                    decal.name = obj.ground_name;
                    decal.color = obj.ground_color;
                    decal.scale = obj.ground_scale;
                    decal.rotation = obj.ground_rotation;

                    decal.scaleRange = obj.ground_scaleRange;
                    decal.scaleSpeed = obj.ground_scaleSpeed;
                    decal.rotateSpeed = obj.ground_rotateSpeed;

                    decal.x = obj.ground_x;
                    decal.y = obj.ground_y;

                    //重建贴花
                    entity.UpdateDecals();
                }

                //影子
                if ((obj.blocks & EntityDataBlock.Shadow) != 0 && topEntry != null)
                {
                    ActorDataDecal decal = topEntry.CreateCustomizedShadowDecal();

                    decal.name = obj.shadow_name;
                    decal.color = obj.shadow_color;
                    decal.scale = obj.shadow_scale;
                    decal.rotation = obj.shadow_rotation;

                    decal.scaleRange = obj.shadow_scaleRange;
                    decal.scaleSpeed = obj.shadow_scaleSpeed;
                    decal.rotateSpeed = obj.shadow_rotateSpeed;

                    decal.x = obj.shadow_x;
                    decal.y = obj.shadow_y;

                    //重建贴花
                    entity.UpdateDecals();
                }

                if (i % 6 == 0)
                {
                    yield return wait;
                }
            }

            yield return 1;

            _defer_deco.Clear();

            _deferred_count = 0;
            _deferred_curr = 0;
            _deferred_going = false;
        }

        /// <summary>
        /// Waits while _deferred_going is true and writes the reach map as soon as it is false. It
        /// stays false when no decorator is queued, and _CreateDeferredDecorators clears it once
        /// the queued decorators exist.
        /// </summary>
        private IEnumerator _WriteGridReach()
        {
            while (_deferred_going)
            {
                yield return 1;
            }
            _grid.WriteReach();
        }
        #region 场景挂件
        [NoToLua]
        public void _AttachLedHolder()
        {
            _AttachPrefab("surface", GameData.GetStrPref("led_holder"));
        }

        [NoToLua]
        public void _AttachLed()
        {
            _AttachPrefab("surface", GameData.GetStrPref("led_fx"));
        }

        /// <summary>
        /// Attaches a prefab under the named node. A null, empty or "no" path, a missing node, or a
        /// node that resolves to the scene root itself gives null.
        /// </summary>
        private GameObjectProxy _AttachPrefab(string node, string path)
        {
            if (!string.IsNullOrEmpty(path) && path != "no")
            {
                Transform trans = TransformEx.Find(base.transform, node);

                if (trans != null && trans != this.transform)
                {
                    return _AttachPrefab(trans, path);
                }
            }
            return null;
        }

        /// <summary>
        /// Created proxies are tracked, so isEnabled can toggle them and Clear or Unload can
        /// destroy them.
        /// </summary>
        private GameObjectProxy _AttachPrefab(Transform trans, string path)
        {
            if (trans != null)
            {
                GameObjectProxy obj = GameObjectProxy.CreateGameObject(trans.gameObject, path);
                if (obj != null)
                {
                    _allAttachList.AddLast(obj);
                    return obj;
                }
            }

            return null;
        }

        /// <summary>
        /// Attaches directly under the scene root, with the same empty and "no" rules.
        /// </summary>
        private GameObjectProxy _AttachPrefab(string path)
        {
            return !string.IsNullOrEmpty(path) && path != "no" ? _AttachPrefab(this.transform, path) : null;
        }
        #endregion 场景挂件

        #region 功能函数群
        /// <summary>
        /// Swaps in the new session object.
        /// </summary>
        internal void OnSessionReplaced(Session session)
        {
            if (_session != session)
            {
                _session = session;
            }
        }

        /// <summary>
        /// Runs every second of scheduler time: it sends Tick with the timer and lets Time tasks
        /// check the clock.
        /// </summary>
        private void _OnInternalTick(Timer timer)
        {
            Dispatch("Tick", this, timer);
            _CommitTasks(ETaskType.Time, null);
        }

        /// <summary>
        /// Plays a scene-level effect. It needs a live scene and session, a non-zero effect id and
        /// an fx id from _GenFxId; the session then gets an event carrying both ids, and the
        /// activator plays the effect at the origin. Any failed check returns EffectHandle.Empty.
        /// The overloads below follow the same steps, adding soldier local ids or positions to the
        /// event.
        /// </summary>
        public EffectHandle PlayFx(int localId, int id)
        {
            if (!_isDisposed && id != 0 && _GenFxId(ref localId) && _session != null && !_session.isDisposed)
            {
                _session.CreateEvent<PlayFx0Evt>(delegate(PlayFx0Evt evt)
                {
                    evt.id = id;
                    evt.localId = localId;
                });
                return _fxActivator.Play(id, Vector3.zero, Vector3.zero);
            }

            return EffectHandle.Empty;
        }

        /// <summary>
        /// 播放特效－受击
        /// </summary>
        /// <param name="id"></param>
        /// <param name="who_r"></param>
        public EffectHandle PlayFx(int localId, int id, PlanetSoldier who_r)
        {
            if (!_isDisposed && id != 0 && _GenFxId(ref localId) && who_r != null && _session != null && !_session.isDisposed)
            {
                _session.CreateEvent<PlayFx1Evt>(delegate(PlayFx1Evt evt)
                {
                    evt.id = id;
                    evt.localId = localId;
                    evt.who_r = who_r.localId;
                });
                return _fxActivator.Play(id, who_r, who_r);
            }

            return EffectHandle.Empty;
        }

        /// <summary>
        /// 播放特效－双受击
        /// </summary>
        /// <param name="id"></param>
        /// <param name="who_s"></param>
        /// <param name="who_r"></param>
        public EffectHandle PlayFx(int localId, int id, PlanetSoldier who_s, PlanetSoldier who_r)
        {
            if (!_isDisposed && id != 0 && _GenFxId(ref localId) && who_r != null && who_s != null && _session != null && !_session.isDisposed)
            {
                _session.CreateEvent<PlayFx2Evt>(delegate(PlayFx2Evt evt)
                {
                    evt.id = id;
                    evt.localId = localId;
                    evt.who_s = who_s.localId;
                    evt.who_r = who_r.localId;
                });
                return _fxActivator.Play(id, who_s, who_r);
            }

            return EffectHandle.Empty;
        }

        /// <summary>
        /// 播放特效－受击
        /// </summary>
        /// <param name="id"></param>
        /// <param name="pos2d_s"></param>
        /// <param name="who_r"></param>
        public EffectHandle PlayFx(int localId, int id, Vector3 pos2d_s, PlanetSoldier who_r)
        {
            if (!_isDisposed && id != 0 && _GenFxId(ref localId) && who_r != null && _session != null && !_session.isDisposed)
            {
                _session.CreateEvent<PlayFx3Evt>(delegate(PlayFx3Evt evt)
                {
                    evt.id = id;
                    evt.localId = localId;
                    evt.x_s = pos2d_s.x;
                    evt.y_s = pos2d_s.y;
                    evt.z_s = pos2d_s.z;
                    evt.who_r = who_r.localId;
                });
                return _fxActivator.Play(id, pos2d_s, who_r);
            }

            return EffectHandle.Empty;
        }

        /// <summary>
        /// 播放特效－射弹
        /// </summary>
        /// <param name="id"></param>
        /// <param name="who_s"></param>
        /// <param name="pos2d_r"></param>
        public EffectHandle PlayFx(int localId, int id, PlanetSoldier who_s, Vector3 pos2d_r)
        {
            if (!_isDisposed && id != 0 && _GenFxId(ref localId) && who_s != null && _session != null && !_session.isDisposed)
            {
                _session.CreateEvent<PlayFx4Evt>(delegate(PlayFx4Evt evt)
                {
                    evt.id = id;
                    evt.localId = localId;
                    evt.who_s = who_s.localId;
                    evt.x_r = pos2d_r.x;
                    evt.y_r = pos2d_r.y;
                    evt.z_r = pos2d_r.z;
                });
                // Plays from the source soldier's current position, while the event stores only
                // that soldier's local id.
                return _fxActivator.Play(id, who_s.position2d, pos2d_r);
            }

            return EffectHandle.Empty;
        }

        /// <summary>
        /// 播放技能特效
        /// </summary>
        /// <param name="id"></param>
        public EffectHandle PlayFx(int localId, int id, Vector3 pos2d_s)
        {
            if (!_isDisposed && id != 0 && _GenFxId(ref localId) && _session != null && !_session.isDisposed)
            {
                _session.CreateEvent<PlayFx5Evt>(delegate(PlayFx5Evt evt)
                {
                    evt.id = id;
                    evt.localId = localId;
                    evt.x_s = pos2d_s.x;
                    evt.y_s = pos2d_s.y;
                    evt.z_s = pos2d_s.z;
                });
                return _fxActivator.Play(id, pos2d_s, pos2d_s);
            }

            return EffectHandle.Empty;
        }

        /// <summary>
        /// 停止技能特效
        /// </summary>
        /// <param name="id"></param>
        public void StopFx(int id)
        {
            // Stops by effect id; ignored once the scene or session is disposed.
            if (!_isDisposed && id != 0 && _session != null && !_session.isDisposed)
            {
                _fxActivator.Stop(id);
            }
        }

        private void _OnEnabled()
        {
            _represent.isEnabled = true;

            for (LinkedListNode<GameObjectProxy> n = _allAttachList.First; n != null; n = n.Next)
            {
                n.Value.SetActive(true);
            }
        }

        private void _OnDisabled()
        {
            _represent.isEnabled = false;

            for (LinkedListNode<GameObjectProxy> n = _allAttachList.First; n != null; n = n.Next)
            {
                n.Value.SetActive(false);
            }
        }

        /// <summary>
        /// Applies visibility to the camera and represent and announces it; on a destroyed or
        /// disposed scene, _visible keeps its old value.
        /// </summary>
        private void _OnVisibleChanging(bool value)
        {
            if (_state != EBattleState.Destroy && !_isDisposed)
            {
                _visible = value;
                _camera.visible = value;
                _represent.enabled = value;

                _dispatcher.Dispatch("VisibleChanged", this);
                InvokeScript("OnVisibleChanged");
            }
        }

        /// <summary>
        /// Moves the camera toward pos2d. The grid's direction from the represent's wrapped
        /// position, scaled by 0.25, is added to the represent's position along with the camera
        /// target as a z offset. Returns what TranslateTo returns, or zero with a warning when a
        /// part is missing.
        /// </summary>
        [NoToLua]
        public Vector3 Focus(Vector3 pos2d, bool immediate = false)
        {
            if (_represent != null && _camera != null && _grid != null)
            {
                Vector3 direction = _grid.Direction(_represent.pos2dWrap, pos2d);
                Vector3 offset = new Vector3(0f, 0f, _camera.target);
                return _camera.TranslateTo(_represent.positionRp + 0.25f * direction + offset, immediate);
            }

            GameLog.Warning(ELogCat.Scene, this, "fail focus {0}", pos2d);
            return Vector3.zero;
        }

        /// <summary>
        /// Like Focus, but pos2d is used directly as the offset instead of as a target.
        /// </summary>
        public void Offset(Vector3 pos2d, bool immediate)
        {
            if (_represent != null && _camera != null && _grid != null)
            {
                Vector3 offset = new Vector3(0f, 0f, _camera.target);
                _camera.TranslateTo(_represent.positionRp + 0.25f * pos2d + offset, immediate);
            }
            else
            {
                GameLog.Warning(ELogCat.Scene, this, "fail offset {0}", pos2d);
            }
        }

        /// <summary>
        /// Null for an index outside the list.
        /// </summary>
        public PlanetTask GetTask(int index)
        {
            return index >= 0 && index < _tasks.Count ? _tasks[index] : null;
        }

        /// <summary>
        /// Returns the first task of that type in add order.
        /// </summary>
        public PlanetTask FindTaskByType(ETaskType type)
        {
            for (int i = 0, l = _tasks.Count; i < l; i++)
            {
                PlanetTask task = _tasks[i];
                if(task.type == type)
                {
                    return task;
                }
            }

            return null;
        }

        /// <summary>
        /// Unsubscribes before Stop, so nothing raised while stopping reaches _task_Achieved.
        /// </summary>
        public void ClearTasks()
        {
            for (int i = 0, l = _tasks.Count; i < l; i++)
            {
                PlanetTask task = _tasks[i];
                task.Achieved -= _task_Achieved;
                task.Stop();
            }

            _tasks.Clear();
        }

        /// <summary>
        /// Subscribes before Start, so an achievement raised during Start is still heard.
        /// </summary>
        public void AddTask(PlanetTask task)
        {
            if(task != null)
            {
                _tasks.Add(task);
                task.Achieved += _task_Achieved;
                task.Start();
            }
        }

        /// <summary>
        /// Announces the task as sender, then ends the battle with the task's result after the
        /// preference delay. End ignores a zero result.
        /// </summary>
        private void _task_Achieved(object sender, EventArgs e)
        {
            _dispatcher.Dispatch("OnTaskAchieved", this, sender);
            InvokeScript("OnTaskAchieved", sender);
            // A hidden task stays out of the final win or loss: it may add a star or start the harvest, not end.
            PlanetTask task = (PlanetTask)sender;
            if ((task.hint & ETaskHint.Hidden) == 0 || task.result == EBattleResult.AddStar || task.result == EBattleResult.ToHarvest)
                DelayedEnd(task.result);
        }

        /// <summary>
        /// Counts the scene's events on its tasks: a death on the death tasks (EnemyDie and FriendDie
        /// x: the soldier id, 0 for any), a star on the star tasks, and the clock on the time tasks
        /// (x: seconds). A StarTime task counts a star reached (y: stars) within its time.
        /// </summary>
        private void _CommitTasks(ETaskType type, PlanetSoldier who)
        {
            // Every task is checked on each call. A Time task with x 30 commits on every tick once
            // now reaches 30. An EnemyDie task with x 0 commits for any enemy death, while one
            // with x 12 commits only when the dead soldier's id is 12. Other death types, such as
            // HeroDie, commit for every death of their type.
            bool byId = type == ETaskType.EnemyDie || type == ETaskType.FriendDie;
            for (int i = 0; i < _tasks.Count; i++)
            {
                PlanetTask task = _tasks[i];
                // The first branch applies only to a StarTime task on a Stars call: with y 2 and x
                // 60, the second star at now 40 commits it. The id test is reached only for death
                // types, so who may be null on other calls.
                if (task.type == ETaskType.StarTime && type == ETaskType.Stars ? _stars >= task.y && now <= task.x
                    : task.type == type && (type == ETaskType.Time ? now >= task.x : !byId || task.x == 0 || task.x == who.id))
                {
                    task.Commit();
                }
            }
        }

        #region 装饰物
        /// <summary>
        /// Queues a decorator for the deferred build. The flag goes up even when the queue is full,
        /// and a full queue drops the entry: with DECO_LIMIT 100 the 101st is discarded. A limit of
        /// 0 means no cap.
        /// </summary>
        public void AddDeferredDecorator(DeferredDecorator def_obj)
        {
            _deferred_going = true;

            if (_deferred_limit == 0 || _deferred_count < _deferred_limit)
            {
                _defer_deco.Add(def_obj);
                _deferred_count = _defer_deco.Count;
            }
        }
        #endregion



        
        /// <summary>
        /// Inserts into the soldier quadtree and returns the node that holds it.
        /// </summary>
        public QuadNode<PlanetSoldier> Insert(PlanetSoldier who)
        {
            return _soldierQT.Insert(who);
        }

        public QuadNode<Shot> Insert(Shot shot)
        {
            return _shotQT.Insert(shot);
        }

        public QuadNode<PlanetDecorator> Insert(PlanetDecorator who)
        {
            return _decoratorQT.Insert(who);
        }

        /// <summary>
        /// Returns a pooled set of soldiers the quadtree finds in the box around the sphere, for
        /// the given layer; the caller must Release it. Hits may lie outside the sphere itself.
        /// </summary>
        public ResultsPool<PlanetSoldier>.Results FindInSphere(Vector3 pos, float radius, int layer = 0)
        {
            ResultsPool<PlanetSoldier>.Results comp = ResultsPool<PlanetSoldier>.Results.New();

            if (_soldierQT != null)
            {
                _soldierQT.FindInSphere(AABB.FromSphere(pos, radius), comp.list, layer);
            }

            return comp;
        }

        public ResultsPool<Shot>.Results FindShotInSphere(Vector3 pos, float radius, int layer)
        {
            ResultsPool<Shot>.Results comp = ResultsPool<Shot>.Results.New();

            if (_shotQT != null)
            {
                _shotQT.FindInSphere(AABB.FromSphere(pos, radius), comp.list, layer, null);
            }

            return comp;
        }

        public ResultsPool<PlanetDecorator>.Results FindDecoratorInSphere(Vector3 pos, float radius, int layer, Func<PlanetDecorator, bool> filter)
        {
            ResultsPool<PlanetDecorator>.Results comp = ResultsPool<PlanetDecorator>.Results.New();
            if (_decoratorQT != null)
            {
                _decoratorQT.FindInSphere(AABB.FromSphere(pos, radius), comp.list, layer, filter);
            }
            return comp;
        }

        public ResultsPool<PlanetSoldier>.Results FindInSphere(Vector3 pos, float radius, int layer, Func<PlanetSoldier, bool> filter)
        {
            ResultsPool<PlanetSoldier>.Results comp = ResultsPool<PlanetSoldier>.Results.New();

            if (_soldierQT != null)
            {
                _soldierQT.FindInSphere(AABB.FromSphere(pos, radius), comp.list, layer, filter);
            }

            return comp;
        }

        /// <summary>
        /// True when a soldier of another force is in the box around the sphere. The set is
        /// released at once, and the value Release returns decides the answer.
        /// </summary>
        public bool FindForceExcept(Vector3 pos2d, float radius, int forceId, int layer)
        {
            ResultsPool<PlanetSoldier>.Results comp = ResultsPool<PlanetSoldier>.Results.New();
            _soldierQT.QuickFind(AABB.FromSphere(pos2d, radius), comp.list, layer, delegate(PlanetSoldier it) 
                {
                    return it.forceId != forceId;
                });

            return comp.Release() > 0;
        }

        /// <summary>
        /// HUD creation stays off for the rest of this scene's life; nothing turns it back on.
        /// </summary>
        public void PreventHud()
        {
            _isHudAvailable = false;
        }

        /// <summary>
        /// From here on, requests for fresh ids fail, so creators called with localId 0 return null
        /// and the path getters return null; explicit ids still work.
        /// </summary>
        public void PreventNewId()
        {
            _isNewId = false;
        }

        /// <summary>
        /// Gets or checks an fx id. 0 asks for the next one, which is refused when new ids are off
        /// or the NoFx option is set. A given id must exceed every id seen so far: with the counter
        /// at 5, 0 becomes 6, 9 moves the counter to 9, and 4 logs a conflict and is refused.
        /// </summary>
        private bool _GenFxId(ref int id)
        {
            if (id == 0)
            {
                if (_isNewId && !GameInstance.GetOption(EGameOptions.NoFx))
                {
                    id = ++_fxIdGen;
                    return true;
                }
                return false;
            }
            else if (id > _fxIdGen)
            {
                _fxIdGen = id;
                return true;
            }
            else
            {
                Debug.LogWarningFormat("fx id conflict {0} / {1}", id, _fxIdGen);
                return false;
            }
        }

        /// <summary>
        /// Same scheme for zones, except that a conflicting id is logged and still accepted.
        /// </summary>
        private bool _GenZoneId(ref int id)
        {
            if (id == 0)
            {
                if (_isNewId)
                {
                    id = ++_zoneIdGen;
                    return true;
                }
                return false;
            }
            else if (id > _zoneIdGen)
            {
                _zoneIdGen = id;
                return true;
            }
            else
            {
                Debug.LogWarningFormat("zone id conflict {0} / {1}", id, _zoneIdGen);
                return true;
            }
        }

        /// <summary>
        /// Same scheme for entities; an id at or below the counter is accepted without a warning
        /// and leaves the counter unchanged.
        /// </summary>
        private bool _GenEntityId(ref int id)
        {
            if (id == 0)
            {
                if (_isNewId)
                {
                    id = ++_entityIdGen;
                    return true;
                }
                return false;
            }
            else if (id > _entityIdGen)
            {
                _entityIdGen = id;
                return true;
            }
            return true;
        }

        /// <summary>
        /// Same as _GenFxId without the NoFx check; conflicting ids are refused.
        /// </summary>
        private bool _GenBuffId(ref int id)
        {
            if (id == 0)
            {
                if (_isNewId)
                {
                    id = ++_buffIdGen;
                    return true;
                }
                return false;
            }
            else if (id > _buffIdGen)
            {
                _buffIdGen = id;
                return true;
            }
            else
            {
                Debug.LogWarningFormat("buff id conflict {0} / {1}", id, _buffIdGen);
                return false;
            }
        }

        /// <summary>
        /// Same as _GenBuffId, for shots.
        /// </summary>
        private bool _GenShotId(ref int id)
        {
            if (id == 0)
            {
                if (_isNewId)
                {
                    id = ++_shotIdGen;
                    return true;
                }
                return false;
            }
            else if (id > _shotIdGen)
            {
                _shotIdGen = id;
                return true;
            }
            else
            {
                Debug.LogWarningFormat("shot id conflict {0} / {1}", id, _shotIdGen);
                return false;
            }
        }

        /// <summary>
        /// Returns the path only while new ids are on, otherwise null.
        /// </summary>
        public string GetBehaviourPath(string path)
        {
            return _isNewId ? path : null;
        }

        public string GetScriptPath(string path)
        {
            return _isNewId ? path : null;
        }

        /// <summary>
        /// Creates a decorator from its data id. After the id check and the data load, a new
        /// GameObject goes under the decorator root and gets OnCreated, data, dimensions and
        /// staging, in that order, before joining the list. Missing data is logged and gives null,
        /// as do a disposed scene and a refused id.
        /// </summary>
        [NoToLua]
        public PlanetDecorator CreateDecorator(
            int localId,
            int typeId,
            SDimension dimension)
        {
            if (_isDisposed || !_GenEntityId(ref localId))
            {
                return null;
            }

            DecoratorData data = GameData.LoadDecoratorData(typeId);

            if (data != null)
            {
                GameObject go = GameObjectEx.Create();
                PlanetDecorator decorator = go.AddComponent<PlanetDecorator>();
                go.transform.parent = _allDecoratorsRoot;

                decorator.OnCreated(this, _session, localId);

                decorator.SetDecoratorData(data);
                decorator.SetDimensions(dimension);
                decorator.SetStaging();

                _allDecoratorsList.AddLast(decorator);

                return decorator;
            }

            Debug.LogErrorFormat("找不到装饰物配置{0}", typeId);

            return null;
        }

        /// <summary>
        /// Only for a scriptable combat-logic scene. The Driven goes under the shot root but isn't
        /// added to the shot list.
        /// </summary>
        public Driven CreateDriven()
        {
            if (_isDisposed || !_isScriptable || !_isCombatLogic)
            {
                return null;
            }

            GameObject go = GameObjectEx.Create();
            Transform transform = go.transform;
            Driven driven = go.AddComponent<Driven>();

            transform.parent = _allShotsRoot;

            return driven;
        }

        /// <summary>
        /// Creates a shot of type T under the shot root and tracks it. It needs a live, scriptable
        /// combat-logic scene and an accepted shot id, and otherwise returns null.
        /// </summary>
        [NoToLua]
        public T _CreateShot<T>(int localId, Vector3 shot_at, Skill skill, ShotData shotData, PlanetSoldier src, PlanetSoldier take) where T : Shot
        {
            if (_isDisposed || !_isScriptable || !_isCombatLogic || !_GenShotId(ref localId))
            {
                return default(T);
            }

            GameObject go = GameObjectEx.Create();
            Transform transform = go.transform;
            T shot = go.AddComponent<T>();

            transform.parent = _allShotsRoot;
            shot.OnCreate(this, shot_at, skill, shotData, src, take);

            _allShotsList.AddLast(shot);

            return shot;
        }

        /// <summary>
        /// Same as above, with an extra offset passed to OnCreate.
        /// </summary>
        [NoToLua]
        public T _CreateShot<T>(int localId, Vector3 shot_at, Vector3 offset, Skill skill, ShotData shotData, PlanetSoldier src, PlanetSoldier take) where T : Shot
        {
            if (_isDisposed || !_isScriptable || !_isCombatLogic || !_GenShotId(ref localId))
            {
                return default(T);
            }

            GameObject go = GameObjectEx.Create();
            Transform transform = go.transform;
            T shot = go.AddComponent<T>();

            transform.parent = _allShotsRoot;
            shot.OnCreate(this, shot_at, offset, skill, shotData, src, take);

            _allShotsList.AddLast(shot);

            return shot;
        }

        /// <summary>
        /// Creates a buff on rcv from its id. Refused on a disposed, non-scriptable or non-combat
        /// scene, for buff 0, for a null receiver, or when the buff id is refused.
        /// </summary>
        public Buff CreateBuff(int localId, int buffId, PlanetSoldier src, PlanetSoldier rcv)
        {
            if (_isDisposed || !_isScriptable || !_isCombatLogic || buffId == 0 || rcv == null || !_GenBuffId(ref localId))
            {
                return null;
            }

            return Buff.CreateBuff(localId, buffId, src, rcv);
        }

        /// <summary>
        /// The aura variant; it also needs the aura and the buff data.
        /// </summary>
        public Buff CreateAuraBuff(int localId, Aura aura, BuffData buffData, PlanetSoldier src, PlanetSoldier rcv)
        {
            if (_isDisposed || !_isScriptable || !_isCombatLogic || aura == null || buffData == null || rcv == null || !_GenBuffId(ref localId))
            {
                return null;
            }

            return Buff.CreateAuraBuff(localId, aura, buffData, src, rcv);
        }

        /// <summary>
        /// Builds a soldier from a saved template. The session event is recorded first; internal
        /// tags are set before OnCreated, then data with the template's level and prototype,
        /// player, script, behaviour and staging. A template with a guard id gets a
        /// PlanetSoldierSpawn for that guard. A null player or template, a refused id or missing
        /// data gives null.
        /// </summary>
        public PlanetSoldier CreateSoldierByTemplate(int localId, PlanetPlayer player, SoldierTemplate template, string behaviour, string script)
        {
            if (!_isDisposed && player != null && template != null && _GenEntityId(ref localId))
            {
                SoldierData data = GameData.LoadSoldierData(template.id);

                if (data != null)
                {
                    _session.CreateEvent<CreateSoldierByTemplateEvt>(delegate(CreateSoldierByTemplateEvt evt)
                    {
                        evt.localId = localId;
                        evt.player = player.id;
                        evt.template = template.localId;
                    });

                    GameObject go_temp = GameObjectEx.Create();
                    PlanetSoldier soldier = go_temp.AddComponent<PlanetSoldier>();

                    soldier.SetInternalTags(template.tags);

                    soldier.OnCreated(this, _session, localId);

                    soldier.SetSoldierData(data, template.level, template, template.prototype);
                    soldier.SetPlayer(player);

                    soldier.LoadScript(script);
                    soldier._LoadBehaviour(behaviour, false);

                    soldier.SetStaging();

                    if (template.guard_id != 0)
                    {
                        PlanetSoldierSpawn p = go_temp.AddComponent<PlanetSoldierSpawn>();
                        p.Run(soldier, template.guard_id, template.guard_level, 5f);
                    }

                    _OnSoldierAdded(soldier);

                    return soldier;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a main soldier from a data id at the map origin, with no template or internal
        /// tags, and records a main-soldier event.
        /// </summary>
        public PlanetSoldier CreateMainSoldier(int localId, PlanetPlayer player, int id, int level, string behaviour, string script)
        {
            if (!_isDisposed && player != null && _GenEntityId(ref localId))
            {
                SoldierData data = GameData.LoadSoldierData(id);

                if (data != null)
                {
                    _session.CreateEvent<CreateMainSoldierByTemplateEvt>(delegate(CreateMainSoldierByTemplateEvt evt)
                    {
                        evt.localId = localId;
                        evt.player = player.id;
                    });

                    GameObject go_temp = GameObjectEx.Create();
                    PlanetSoldier soldier = go_temp.AddComponent<PlanetSoldier>();

                    soldier.OnCreated(this, _session, localId);

                    soldier.SetSoldierData(data, level, null, null);
                    soldier.SetPlayer(player);

                    soldier.LoadScript(script);
                    soldier._LoadBehaviour(behaviour, false);

                    soldier.SetPosition2d(Vector3.zero);
                    soldier.SetStaging();

                    _OnSoldierAdded(soldier);

                    return soldier;
                }
            }

            return null;
        }

        /// <summary>
        /// Template form of CreateMainSoldier: the same steps as CreateSoldierByTemplate, but it
        /// records a main-soldier event.
        /// </summary>
        public PlanetSoldier CreateMainSoldierByTemplate(int localId, PlanetPlayer player, SoldierTemplate template, string behaviour, string script)
        {
            if (!_isDisposed && player != null && template != null && _GenEntityId(ref localId))
            {
                SoldierData data = GameData.LoadSoldierData(template.id);

                if (data != null)
                {
                    _session.CreateEvent<CreateMainSoldierByTemplateEvt>(delegate(CreateMainSoldierByTemplateEvt evt)
                    {
                        evt.localId = localId;
                        evt.player = player.id;
                    });

                    GameObject go_temp = GameObjectEx.Create();
                    PlanetSoldier soldier = go_temp.AddComponent<PlanetSoldier>();

                    soldier.SetInternalTags(template.tags);

                    soldier.OnCreated(this, _session, localId);

                    soldier.SetSoldierData(data, template.level, template, template.prototype);
                    soldier.SetPlayer(player);

                    soldier.LoadScript(script);
                    soldier._LoadBehaviour(behaviour, false);

                    soldier.SetStaging();

                    if (template.guard_id != 0)
                    {
                        PlanetSoldierSpawn p = go_temp.AddComponent<PlanetSoldierSpawn>();
                        p.Run(soldier, template.guard_id, template.guard_level, 5f);
                    }

                    _OnSoldierAdded(soldier);

                    return soldier;
                }
            }

            return null;
        }

        public PlanetSoldier CreateEnemySoldierById(int id, int level)
        {
            return CreateSoldierById(0, _session.GetEnemyPlayer(), id, level);
        }

        /// <summary>
        /// Creates an enemy soldier, then moves it to a point MathUtils.RandomXZ picks around (x,
        /// 0, z) within range.
        /// </summary>
        public PlanetSoldier CreateEnemySoldierByIdAtRange(int id, int level, float x, float z, float range)
        {
            PlanetSoldier who = CreateSoldierById(0, _session.GetEnemyPlayer(), id, level);
            if (who != null)
            {
                who.SetPosition2d(MathUtils.RandomXZ(new Vector3(x, 0f, z), range));
            }
            return who;
        }

        public PlanetSoldier CreateLocalSoldierById(int id, int level)
        {
            return CreateSoldierById(0, _session.GetLocalPlayer(), id, level);
        }

        public PlanetSoldier CreateLocalSoldierByIdAtRange(int id, int level, float x, float z, float range)
        {
            PlanetSoldier who = CreateSoldierById(0, _session.GetLocalPlayer(), id, level);
            if (who != null)
            {
                who.SetPosition2d(MathUtils.RandomXZ(new Vector3(x, 0f, z), range));
            }
            return who;
        }

        /// <summary>
        /// No internal tags, behaviour or script; placed at the origin with identity rotation, a
        /// forward of right and scale 1.
        /// </summary>
        [NoToLua]
        public PlanetSoldier CreateSoldierById(int localId, PlanetPlayer player, int id, int level)
        {
            return CreateSoldierById(localId, player, id, level, ESoldierInternalTags.None);
        }

        [NoToLua]
        public PlanetSoldier CreateSoldierById(int localId, PlanetPlayer player, int id, int level, ESoldierInternalTags tags)
        {
            return CreateSoldierById(localId, player, id, level, null, null, tags, Vector3.zero, Quaternion.identity, Vector3.right, 1f);
        }

        /// <summary>
        /// 创建一个士兵
        /// </summary>
        /// <param name="localId"></param>
        /// <param name="player"></param>
        /// <param name="id"></param>
        /// <param name="level"></param>
        /// <param name="tags"></param>
        /// <returns></returns>
        [NoToLua]
        public PlanetSoldier CreateSoldierById(
            int localId,
            PlanetPlayer player,
            int id,
            int level,
            string behaviour,
            string script,
            ESoldierInternalTags tags,
            Vector3 position2d,
            Quaternion rotation,
            Vector3 forward,
            float scale)
        {
            return CreateSoldierById(localId, player, id, level, behaviour, script, tags, position2d, rotation, forward, scale, false);
        }

        /// <summary>
        /// Builds a soldier from a data id with explicit placement; configVision hides it after
        /// staging. Refused for a disposed scene, a null player, a refused id or missing data.
        /// </summary>
        [NoToLua]
        public PlanetSoldier CreateSoldierById(
            int localId,
            PlanetPlayer player,
            int id,
            int level,
            string behaviour,
            string script,
            ESoldierInternalTags tags,
            Vector3 position2d,
            Quaternion rotation,
            Vector3 forward,
            float scale,
            bool configVision)
        {
            if (!_isDisposed && player != null && _GenEntityId(ref localId))
            {
                SoldierData data = GameData.LoadSoldierData(id);

                if (data != null)
                {
                    _session.CreateEvent<CreateSoldierByIdEvt>(delegate(CreateSoldierByIdEvt evt)
                    {
                        evt.localId = localId;
                        evt.player = player.id;
                        evt.id = id;
                        evt.level = level;
                    });

                    GameObject go_temp = GameObjectEx.Create();
                    PlanetSoldier soldier = go_temp.AddComponent<PlanetSoldier>();

                    soldier.SetInternalTags(tags);

                    soldier.OnCreated(this, _session, localId);

                    soldier.SetSoldierData(data, level, null, null);
                    soldier.SetPlayer(player);

                    soldier.LoadScript(script);
                    soldier._LoadBehaviour(behaviour, false);

                    soldier.SetDimensions(position2d, rotation, forward, scale);
                    soldier.SetStaging();
                    if(configVision)
                        soldier.Hide();

                    _OnSoldierAdded(soldier);

                    return soldier;
                }
            }

            return null;
        }

        /// <summary>
        /// Only takes it out of the list; its GameObject is left alone.
        /// </summary>
        public void RemoveDecorator(PlanetDecorator decorator)
        {
            if (decorator != null)
            {
                _allDecoratorsList.Remove(decorator);
            }
        }

        /// <summary>
        /// Returns the decorator nearest to the wrapped position by grid distance over the whole
        /// list, or null when the list is empty.
        /// </summary>
        public PlanetDecorator FindDecorator(Vector3 pos2d, float radius)
        {
            float min = float.MaxValue;
            Vector3 pos2dw = grid.Wrap2d(pos2d);
            LinkedListNode<PlanetDecorator> node = _allDecoratorsList.First;
            PlanetDecorator deco = null;

            while (node != null)
            {
                PlanetDecorator obj = node.Value;

                float dist = grid.Distance(obj.position2d, pos2dw);

                if (dist < min)
                {
                    min = dist;
                    deco = obj;
                }

                node = node.Next;
            }

            return deco;
        }

        /// <summary>
        /// EDecoratorType.None matches every decorator, dead or alive; any other type matches only
        /// living decorators of that type. The nearest match by grid distance wins.
        /// </summary>
        public PlanetDecorator FindDecoratorByType(Vector3 pos2d, float radius, EDecoratorType type)
        {
            float min = float.MaxValue;
            Vector3 pos2dw = grid.Wrap2d(pos2d);
            LinkedListNode<PlanetDecorator> node = _allDecoratorsList.First;
            PlanetDecorator deco = null;

            while (node != null)
            {
                if (type == EDecoratorType.None || (type == node.Value.type && node.Value.isAlive))
                {
                    PlanetDecorator obj = node.Value;

                    float dist = grid.Distance(obj.position2d, pos2dw);

                    if (dist < min)
                    {
                        min = dist;
                        deco = obj;
                    }
                }

                node = node.Next;
            }

            return deco;
        }

        [NoToLua]
        public void ForEachDecorator(Action<PlanetDecorator> method)
        {
            for (LinkedListNode<PlanetDecorator> node = _allDecoratorsList.First; node != null; node = node.Next)
            {
                PlanetDecorator decorator = node.Value;

                if (decorator != null)
                {
                    method(decorator);
                }
            }
        }

        /// <summary>
        /// Stops at the first decorator for which method returns true.
        /// </summary>
        [NoToLua]
        public void ForEachDecorator(Func<PlanetDecorator, bool> method)
        {
            for (LinkedListNode<PlanetDecorator> node = _allDecoratorsList.First; node != null; node = node.Next)
            {
                PlanetDecorator decorator = node.Value;

                if (decorator != null && method(decorator))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Copies shots whose caster passes the filter into list. With limit above 0 and at least
        /// that many shots, only the first limit shots are examined, so fewer may be copied: limit
        /// 3 over 10 shots checks shots 1 to 3 only. Otherwise every shot is examined.
        /// </summary>
        public void CopyShotTo(List<Shot> list, EntityFilterData filter, int selfId, int selfForce, int limit)
        {
            if (limit > 0 && _allShotsList.Count >= limit)
            {
                LinkedListNode<Shot> node = _allShotsList.First;

                while (limit-- > 0)
                {
                    Shot ssd = node.Value;

                    if (ssd != null && filter.ValidateFilters(ssd.caster, selfId, selfForce))
                    {
                        list.Add(node.Value);
                    }

                    node = node.Next;
                }
            }
            else
            {
                for (LinkedListNode<Shot> node = _allShotsList.First; node != null; node = node.Next)
                {
                    Shot ssd = node.Value;

                    if (ssd != null && filter.ValidateFilters(ssd.caster, selfId, selfForce))
                    {
                        list.Add(node.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Only takes it out of the list.
        /// </summary>
        public void RemoveShot(Shot shot)
        {
            if (shot != null)
            {
                _allShotsList.Remove(shot);
            }
        }

        /// <summary>
        /// Parents buildings, creatures and zombies to their own roots and every other type to the
        /// objects root.
        /// </summary>
        public void AttachToSoldierHierarchy(GameObject go, ESoldierType type)
        {
            switch (type)
            {
                case ESoldierType.Building:
                    go.transform.SetParent(_allBuildingsRoot);
                    break;
                case ESoldierType.Creature:
                    go.transform.SetParent(_allSoldiersRoot);
                    break;
                case ESoldierType.Zombie:
                    go.transform.SetParent(_allZombiesRoot);
                    break;
                default:
                    go.transform.SetParent(_allObjectsRoot);
                    break;
            }
        }

        /// <summary>
        /// Returns the first soldier in the list with that data id, dead or alive; null once
        /// disposed.
        /// </summary>
        public PlanetSoldier FindSoldierById(int id)
        {
            if (!_isDisposed)
            {
                for (LinkedListNode<PlanetSoldier> n = _allSoldiersList.First; n != null; n = n.Next)
                {
                    PlanetSoldier obj = n.Value;

                    if (obj != null && obj.id == id)
                    {
                        return obj;
                    }
                }
            }

            return null;
        }

        public PlanetSoldier FindAlivedSoldierById(int id)
        {
            if (!_isDisposed)
            {
                for (LinkedListNode<PlanetSoldier> n = _allSoldiersList.First; n != null; n = n.Next)
                {
                    PlanetSoldier obj = n.Value;

                    if (obj != null && obj.isAlive && obj.id == id)
                    {
                        return obj;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Local id 0 never matches.
        /// </summary>
        public PlanetSoldier FindSoldierByLocalId(int localId)
        {
            if (!_isDisposed && localId != 0)
            {
                for (LinkedListNode<PlanetSoldier> n = _allSoldiersList.First; n != null; n = n.Next)
                {
                    PlanetSoldier obj = n.Value;

                    if (obj != null && obj.localId == localId)
                    {
                        return obj;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// For an enemy player, scene progress becomes 1 minus that player's progress (0.3 gives
        /// 0.7) and Progress goes out. PlayerProgress goes out for every player.
        /// </summary>
        public void OnPlayerProgressChanged(PlanetPlayer player)
        {
            if (!_isDisposed)
            {
                if (player != null && this.IsEnemyByPlayer(player))
                {
                    _progress = 1 - player.progress;
                    _dispatcher.Dispatch("Progress", this);
                    InvokeScript("OnProgress");
                }

                _dispatcher.Dispatch("PlayerProgress", this, player);
                InvokeScript("OnPlayerProgress", player);
            }
        }

        /// <summary>
        /// Adds one star, announces it, and lets Stars and StarTime tasks check the new count.
        /// </summary>
        public void AddStar()
        {
            if (!_isDisposed)
            {
                _stars += 1;
                _dispatcher.Dispatch("Stars", this);
                InvokeScript("OnStars");
                _CommitTasks(ETaskType.Stars, null);
            }
        }

        /// <summary>
        /// Sets the star goal that End compares against for AskStars.
        /// </summary>
        public void SetGStar(int gstars)
        {
            _gstars = gstars;
        }

        public void OnSpecialBuffStarted(Buff buff)
        {
            _dispatcher.Dispatch("OnSpecialBuffStarted", this, buff);
        }

        public void OnSpecialBuffEnded(Buff buff)
        {
            _dispatcher.Dispatch("OnSpecialBuffEnded", this, buff);
        }

        public void OnSoldierAuraStarted(SoldierAura aura)
        {
            _dispatcher.Dispatch("OnSoldierAuraStarted", this, aura);
        }

        public void OnSoldierAuraEnded(SoldierAura aura)
        {
            _dispatcher.Dispatch("OnSoldierAuraEnded", this, aura);
        }

        /// <summary>
        /// Lists the soldier. A Home-kind soldier becomes the area's owner through Replace, and a
        /// Dropper raises the drop count.
        /// </summary>
        private void _OnSoldierAdded(PlanetSoldier who)
        {
            _allSoldiersList.AddLast(who);

            if (who.kind == ESoldierKind.Home)
            {
                _area.Replace(who);
            }

            if (who.type == ESoldierType.Dropper)
            {
                _dropCount++;
            }
        }

        /// <summary>
        /// Sends the skill and its kill count to both the scene and the game dispatchers.
        /// </summary>
        [NoToLua]
        public void OnDamageKilling(Skill skill, Damage dmg, int count)
        {
            ME.Utils.DebugEx.Info("skill killing {0} -> count {1}", skill, count);

            _dispatcher.Dispatch("SkillKilling", skill, count);

            GameInstance.Dispatch("SkillKilling", skill, count);
        }

        /// <summary>
        /// Handles a soldier death. It lowers the drop count for droppers and announces the death.
        /// Tasks then commit in order: EnemyDie or FriendDie, then a hero death for a player's main
        /// soldier, then a boss death for an enemy LegendaryLeader. The session is told next, and a
        /// force 1 soldier with a template has its template guid added to the session's dead list.
        /// </summary>
        public void OnSoldierDie(PlanetSoldier soldier)
        {
            if (!_isDisposed && soldier != null)
            {
                if (soldier.type == ESoldierType.Dropper)
                {
                    _dropCount--;
                }

                _dispatcher.Dispatch("SoldierDie", this, soldier);
                GameInstance.Dispatch("SoldierDie", this, soldier);

                InvokeScript("OnSoldierDie", soldier);

                bool enemy = IsEnemyBySoldier(soldier);
                _CommitTasks(enemy ? ETaskType.EnemyDie : ETaskType.FriendDie, soldier);
                if (soldier.player != null && soldier.player.IsMainSoldier(soldier))
                {
                    _CommitTasks(enemy ? ETaskType.EnemyHeroDie : ETaskType.HeroDie, soldier);
                }
                if (enemy && soldier.data.cat == ESoldierCat.LegendaryLeader)
                {
                    _CommitTasks(ETaskType.EnemyBossDie, soldier);
                }

                _session.OnSoldierDie(soldier);
                if (soldier.forceId == 1)
                {
                    SoldierTemplate st = soldier.template;
                    if (st != null)
                    {
                        _session.AddToDeadList(st.guid);
                    }
                }
            }
        }

        /// <summary>
        /// Only takes it out of the list.
        /// </summary>
        public void RemoveSoldier(PlanetSoldier soldier)
        {
            if (soldier != null)
            {
                _allSoldiersList.Remove(soldier);
            }
        }

        /// <summary>
        /// Same as CopyShotTo, but filters the soldiers themselves.
        /// </summary>
        public void CopySoldierTo(List<PlanetSoldier> list, EntityFilterData filter, int selfId, int selfForce, int limit)
        {
            if (limit > 0 && _allSoldiersList.Count >= limit)
            {
                LinkedListNode<PlanetSoldier> node = _allSoldiersList.First;

                while (limit-- > 0)
                {
                    PlanetSoldier ssd = node.Value;

                    if (ssd != null && filter.ValidateFilters(ssd, selfId, selfForce))
                    {
                        list.Add(node.Value);
                    }

                    node = node.Next;
                }
            }
            else
            {
                for (LinkedListNode<PlanetSoldier> node = _allSoldiersList.First; node != null; node = node.Next)
                {
                    PlanetSoldier ssd = node.Value;

                    if (ssd != null && filter.ValidateFilters(ssd, selfId, selfForce))
                    {
                        list.Add(node.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the live list without a copy. Removing the current soldier ends the walk, because
        /// a removed LinkedListNode's Next is null.
        /// </summary>
        public void ForEachSoldier_unsafe(Action<PlanetSoldier> method)
        {
            for (LinkedListNode<PlanetSoldier> node = _allSoldiersList.First; node != null; node = node.Next)
            {
                method(node.Value);
            }
        }

        /// <summary>
        /// Stops when method returns true.
        /// </summary>
        public void ForEachSoldier_unsafe_func(Func<PlanetSoldier, bool> method)
        {
            for (LinkedListNode<PlanetSoldier> node = _allSoldiersList.First; node != null; node = node.Next)
            {
                if(method(node.Value))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Picks uniformly at random among soldiers in range that pass the filter, with the
        /// filter's soldier type used as the quadtree layer; null when none pass.
        /// </summary>
        public PlanetSoldier GetRandom(int selfId, int selfForce, EntityFilterData filter, Vector3 fromPos2d, float range)
        {
            PlanetSoldier soldier = null;

            ResultsPool<PlanetSoldier>.Results resultsInRange = this.FindInSphere(fromPos2d, range, (int)filter.soldierType);

            int count = resultsInRange.Count;
            if (count > 0)
            {
                ResultsPool<PlanetSoldier>.Results results = ResultsPool<PlanetSoldier>.Results.New();
                PlanetSoldier s;
                for (int i = 0; i < count; i++)
                {
                    s = resultsInRange[i];
                    if (filter.ValidateFilters(s, selfId, selfForce))
                    {
                        results.Add(s);
                    }
                }

                soldier = results.Count > 0 ? results[UnityEngine.Random.Range(0, results.Count)] : null;

                results.Release();
            }

            resultsInRange.Release();
            return soldier;
        }

        /// <summary>
        /// Returns the soldier in range that passes the filter with the lowest relative hit points;
        /// on a tie the first one wins.
        /// </summary>
        public PlanetSoldier GetMoribund(int selfId, int selfForce, EntityFilterData filter, Vector3 pos2d, float range)
        {
            ResultsPool<PlanetSoldier>.Results resultsInRange = this.FindInSphere(pos2d, range, (int)filter.soldierType);

            int count = resultsInRange.Count;
            float minHitPointRel = float.MaxValue;
            float t;
            PlanetSoldier s;
            PlanetSoldier result = null;
            for (int i = 0; i < count; i++)
            {
                s = resultsInRange[i];
                if (filter.ValidateFilters(s, selfId, selfForce))
                {
                    t = s.hitPointRel;
                    if (t < minHitPointRel)
                    {
                        minHitPointRel = t;
                        result = s;
                    }
                }
            }

            resultsInRange.Release();
            return result;
        }

        /// <summary>
        /// Finds the soldier nearest to refPos2d among those found around fromPos2d that pass the
        /// filter and the validator. With a favoured kind, the nearest favoured soldier wins even
        /// over a closer one (a favoured one at 8 beats another at 3), falling back to the nearest
        /// of any kind. out_distance is its DistanceToPoint, or float.MaxValue when nothing passes.
        /// </summary>
        [NoToLua]
        public PlanetSoldier GetNearest(int selfId, int selfForce, ESoldierKind favKind, EntityFilterData filter, Vector3 fromPos2d, float range, Vector3 refPos2d, Func<PlanetSoldier, bool> validator, out float out_distance)
        {
            if (favKind == ESoldierKind.None)
            {
                ResultsPool<PlanetSoldier>.Results resultsInRange = this.FindInSphere(fromPos2d, range, (int)filter.soldierType);
                int count = resultsInRange.Count;
                float d;
                PlanetSoldier s;
                PlanetSoldier best = null;
                out_distance = float.MaxValue;
                if (validator == null)
                {
                    for (int i = 0; i < count; i++)
                    {
                        s = resultsInRange[i];
                        if (filter.ValidateFilters(s, selfId, selfForce))
                        {
                            d = s.DistanceToPoint(refPos2d, 0f);
                            if (d < out_distance)
                            {
                                out_distance = d;
                                best = s;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        s = resultsInRange[i];
                        if (filter.ValidateFilters(s, selfId, selfForce) && validator(s))
                        {
                            d = s.DistanceToPoint(refPos2d, 0f);
                            if (d < out_distance)
                            {
                                out_distance = d;
                                best = s;
                            }
                        }
                    }
                }
                resultsInRange.Release();
                return best;
            }
            else
            {
                ResultsPool<PlanetSoldier>.Results resultsInRange = this.FindInSphere(fromPos2d, range, (int)filter.soldierType);
                int count = resultsInRange.Count;
                float d;
                PlanetSoldier s;
                PlanetSoldier best1 = null;
                float min1 = float.MaxValue;
                PlanetSoldier best0 = null;
                float min0 = float.MaxValue;
                if (validator == null)
                {
                    for (int i = 0; i < count; i++)
                    {
                        s = resultsInRange[i];
                        if (filter.ValidateFilters(s, selfId, selfForce))
                        {
                            d = s.DistanceToPoint(refPos2d, 0f);
                            if ((s.kind & favKind) != 0 && d < min0)
                            {
                                min0 = d;
                                best0 = s;
                            }

                            if (d < min1)
                            {
                                min1 = d;
                                best1 = s;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        s = resultsInRange[i];
                        if (filter.ValidateFilters(s, selfId, selfForce) && validator(s))
                        {
                            d = s.DistanceToPoint(refPos2d, 0f);
                            if ((s.kind & favKind) != 0 && d < min0)
                            {
                                min0 = d;
                                best0 = s;
                            }

                            if (d < min1)
                            {
                                min1 = d;
                                best1 = s;
                            }
                        }
                    }
                }
                resultsInRange.Release();
                if (best0 != null)
                {
                    out_distance = min0;
                    return best0;
                }
                else
                {
                    out_distance = min1;
                    return best1;
                }
            }
        }

        /// <summary>
        /// Hands every filtered soldier in the box around the sphere to processor, with no exact
        /// distance test; ForRangeAccurate adds one.
        /// </summary>
        [NoToLua]
        public void ForRange(int selfId, int selfForce, EntityFilterData filter, Vector3 fromPos2d, float range, Action<Vector3, PlanetSoldier> processor)
        {
            if (processor != null && range > 0)
            {
                ResultsPool<PlanetSoldier>.Results results = this.FindInSphere(fromPos2d, range, (int)filter.soldierType);
                int count = results.Count;
                PlanetSoldier s;
                for (int i = 0; i < count; i++)
                {
                    s = results[i];
                    if (filter.ValidateFilters(s, selfId, selfForce))
                    {
                        processor(fromPos2d, s);
                    }
                }
                results.Release();
            }
        }

        /// <summary>
        /// Adds an exact distance test: with range 10, a soldier 11.3 from the centre can sit in a
        /// corner of the searched box yet is skipped.
        /// </summary>
        [NoToLua]
        public void ForRangeAccurate(int selfId, int selfForce, EntityFilterData filter, Vector3 fromPos2d, float range, Action<PlanetSoldier> processor)
        {
            if (filter != null && processor != null && range > 0)
            {
                ResultsPool<PlanetSoldier>.Results results = this.FindInSphere(fromPos2d, range, (int)filter.soldierType);
                {
                    int count = results.Count;
                    PlanetSoldier s;
                    for (int i = 0; i < count; i++)
                    {
                        s = results[i];
                        if (filter.ValidateFilters(s, selfId, selfForce) && s.DistanceToPoint(fromPos2d, 0) < range)
                        {
                            processor(s);
                        }
                    }
                }
                results.Release();
            }
        }

        /// <summary>
        /// Selects shots by their caster: the caster must pass the filter and lie within range of
        /// fromPos2d, with the shot's radius passed to DistanceToPoint.
        /// </summary>
        [NoToLua]
        public void ForShotRangeAccurate(int selfId, int selfForce, EntityFilterData filter, Vector3 fromPos2d, float range, Action<Shot> processor)
        {
            if (processor != null && range > 0)
            {
                ResultsPool<Shot>.Results resultsInRange = this.FindShotInSphere(fromPos2d, range, (int)filter.soldierType);
                int count = resultsInRange.Count;
                Shot s;
                PlanetSoldier caster;
                float r;
                {
                    for (int i = 0; i < count; i++)
                    {
                        s = resultsInRange[i];
                        if (s != null)
                        {
                            r = s.radius;
                            caster = s.caster;
                            if (filter.ValidateFilters(caster, selfId, selfForce) && caster.DistanceToPoint(fromPos2d, r) < range)
                            {
                                processor(s);
                            }
                        }
                    }
                }
                resultsInRange.Release();
            }
        }

        /// <summary>
        /// Nearest soldier in the sphere whose force differs from notForce.
        /// </summary>
        public PlanetSoldier FindSoldierExceptForce(Vector3 pos2d, float radius, int notForce)
        {
            return FindSoldier(pos2d, radius, delegate(PlanetSoldier it)
            {
                return it.forceId != notForce;
            });
        }

        /// <summary>
        /// The kind, type and cat lookups below test flag bits, so a soldier matches when it shares
        /// any bit. The single-result forms return the first match in creation order.
        /// </summary>
        public PlanetSoldier FindSoldierByKind(ESoldierKind kind)
        {
            for (LinkedListNode<PlanetSoldier> comp = _allSoldiersList.First; comp != null; comp = comp.Next)
            {
                PlanetSoldier who = comp.Value;
                if (who != null && (who.kind & kind) != 0)
                {
                    return who;
                }
            }

            return null;
        }

        public PlanetSoldier FindSoldierByType(ESoldierType type)
        {
            for (LinkedListNode<PlanetSoldier> comp = _allSoldiersList.First; comp != null; comp = comp.Next)
            {
                PlanetSoldier who = comp.Value;
                if (who != null && (who.type & type) != 0)
                {
                    return who;
                }
            }

            return null;
        }

        public PlanetSoldier FindAlivedSoldierByType(ESoldierType type)
        {
            for (LinkedListNode<PlanetSoldier> comp = _allSoldiersList.First; comp != null; comp = comp.Next)
            {
                PlanetSoldier who = comp.Value;
                if (who != null && who.isAlive && (who.type & type) != 0)
                {
                    return who;
                }
            }

            return null;
        }

        public List<PlanetSoldier> FindSoldiersByType(ESoldierType type)
        {
            LinkedListNode<PlanetSoldier> comp = _allSoldiersList.First;

            List<PlanetSoldier> r = new List<PlanetSoldier>();
            while (comp != null)
            {
                PlanetSoldier who = comp.Value;
                if (who != null && (who.type & type) != 0)
                {
                    r.Add(who);
                }
                comp = comp.Next;
            }
            return r;
        }
        /// <summary>
        /// The array has one slot per soldier in the scene; matches fill it from the front and the
        /// remaining slots stay null.
        /// </summary>
        public PlanetSoldier[] FindSoldiersByTypeToArray(ESoldierType type)
        {
            LinkedListNode<PlanetSoldier> comp = _allSoldiersList.First;

            PlanetSoldier[] r = new PlanetSoldier[_allSoldiersList.Count];
            int i = 0;
            while (comp != null)
            {
                PlanetSoldier who = comp.Value;
                if (who != null && (who.type & type) != 0)
                {
                    r[i] = who;
                    i++;
                }
                comp = comp.Next;
            }
            return r;
        }

        public PlanetSoldier FindSoldierByCat(ESoldierCat cat)
        {
            for (LinkedListNode<PlanetSoldier> comp = _allSoldiersList.First; comp != null; comp = comp.Next)
            {
                PlanetSoldier who = comp.Value;
                if (who != null && (who.cat & cat) != 0)
                {
                    return who;
                }
            }

            return null;
        }

        public List<PlanetSoldier> FindSoldiersByCat(ESoldierCat cat)
        {
            LinkedListNode<PlanetSoldier> comp = _allSoldiersList.First;

            List<PlanetSoldier> r = new List<PlanetSoldier>();
            while (comp != null)
            {
                PlanetSoldier who = comp.Value;
                if (who != null && (who.cat & cat) != 0)
                {
                    r.Add(who);
                }
                comp = comp.Next;
            }
            return r;
        }

        /// <summary>
        /// Needs a living soldier whose data showHead equals the argument.
        /// </summary>
        public PlanetSoldier FindSoldierByShowHead(bool showHead)
        {
            for (LinkedListNode<PlanetSoldier> comp = _allSoldiersList.First; comp != null; comp = comp.Next)
            {
                PlanetSoldier who = comp.Value;
                if (who != null && who.data.showHead == showHead && who.isAlive)
                {
                    return who;
                }
            }

            return null;
        }

        public List<PlanetSoldier> FindSoldiersByShowHead(bool showHead)
        {
            LinkedListNode<PlanetSoldier> comp = _allSoldiersList.First;
            List<PlanetSoldier> r = new List<PlanetSoldier>();
            while (comp != null)
            {
                PlanetSoldier who = comp.Value;
                if (who != null && who.data.showHead == showHead && who.isAlive)
                {
                    r.Add(who);
                }
                comp = comp.Next;
            }
            return r;
        }

        public PlanetSoldier FindSoldierBy(Func<PlanetSoldier, bool> cmp)
        {
            for (LinkedListNode<PlanetSoldier> comp = _allSoldiersList.First; comp != null; comp = comp.Next)
            {
                PlanetSoldier who = comp.Value;
                if (who != null && cmp(who))
                {
                    return who;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the soldier nearest to the wrapped position by grid distance, among those in the
        /// box around the sphere that pass cmp (or all of them when cmp is null). Returns null for
        /// a radius of 0 or less.
        /// </summary>
        public PlanetSoldier FindSoldier(Vector3 pos2d, float radius, Func<PlanetSoldier, bool> cmp)
        {
            if (radius <= 0) { return null; }
            ResultsPool<PlanetSoldier>.Results results = ResultsPool<PlanetSoldier>.Results.New();
            Vector3 refPos = grid.Wrap2d(pos2d);
            float minT = float.MaxValue;
            PlanetSoldier best = null;
            _soldierQT.FindInSphere(AABB.FromSphere(refPos, radius), results.list);

            int count = results.Count;

            if (cmp == null)
            {

                for (int i = 0; i < count; i++)
                {
                    PlanetSoldier who = results[i];
                    float testT = grid.Distance(who.position2d, refPos);
                    if (testT < minT)
                    {
                        minT = testT;
                        best = who;
                    }
                }
            }
            else
            {

                for (int i = 0; i < count; i++)
                {
                    PlanetSoldier who = results[i];
                    if (cmp(who))
                    {
                        float testT = grid.Distance(who.position2d, refPos);
                        if (testT < minT)
                        {
                            minT = testT;
                            best = who;
                        }
                    }
                }
            }
            results.Release();
            return best;
        }

        /// <summary>
        /// Makes a HUD for a living soldier, reusing a pooled instance when there is one and
        /// creating a new one otherwise. It needs the GUI3D root and HUDs to be allowed. A pooled
        /// object without a SoldierHUD is logged and null is returned. Force 0 soldiers get a
        /// yellow-green bar and all others orange, and the HUD takes the GUI3D layer.
        /// </summary>
        public SoldierHUD CreateSoldierHUD(PlanetSoldier who, float progress, float spell_progress, float height)
        {
            if (_gui3d == null || who == null || who.isDead || !_isHudAvailable)
            {
                return null;
            }

            GameObject tpl = _hudAsset.PullInstance() as GameObject;
            SoldierHUD hud;

            if (tpl == null)
            {
                hud = _hudAsset.CreateComponent<SoldierHUD>();
            }
            else
            {
                hud = tpl.GetComponent<SoldierHUD>();
                if (hud == null)
                {
                    Debug.LogError("SoldierHUD not found", tpl);
                }
            }

            if (hud != null)
            {
                Color hpc = UnityEngine.Color.green;
                if (who.forceId == 0)
                {
                    hpc = who.isMain ? new Color(0.7f, 0.9f, 0.2f) : new Color(0.7f, 0.9f, 0.2f);
                }
                else
                {
                    hpc = new Color(1f, 0.35f, 0.01f);
                }

                hud.transform.SetParent(_gui3d);
                hud.gameObject.layer = _gui3d.gameObject.layer;
                hud.Setup(who, hpc, height, progress, spell_progress);
            }

            return hud;
        }

        /// <summary>
        /// While the scene and the asset are live, puts the HUD back in the pool, inactive, under
        /// the hud_pool child; otherwise destroys it at once.
        /// </summary>
        public void DestroySoldierHUD(SoldierHUD hud)
        {
            if (hud != null)
            {
                if (!_isDisposed && _hudAsset != null)
                {
                    hud.transform.SetParent(GetChild("hud_pool"), false);
                    hud.gameObject.SetActive(false);
                    _hudAsset.PushInstance(hud.gameObject);
                }
                else
                {
                    GameObject.DestroyImmediate(hud.gameObject);
                }
            }
        }

        /// <summary>
        /// Creates a pooled zone once _GenZoneId accepts the id.
        /// </summary>
        public PlanetZone CreateZone(int localId, string name, float x, float z, float w, float h, uint color)
        {
            if (_GenZoneId(ref localId))
            {
                PlanetZone zone = PlanetZonePool.Create(this, localId, name, x, z, w, h, color);
                _allZonesList.AddLast(zone);

                return zone;
            }

            return null;
        }

        public int GetZoneCount()
        {
            return _allZonesList.Count;
        }

        public void ForEachZone(Action<PlanetZone> call)
        {

            for (LinkedListNode<PlanetZone> n = _allZonesList.First; n != null; n = n.Next)
            {
                call(n.Value);
            }
        }

        public PlanetZone FindZone(Vector3 pos2d)
        {
            return FindZone(pos2d.x, pos2d.z);
        }

        /// <summary>
        /// Coordinates are truncated to a cell; a cell zone id of int.MinValue means the cell has
        /// no zone.
        /// </summary>
        public PlanetZone FindZone(float x, float z)
        {
            PlanetCell cell = _grid.GetPlanetCell((int)x, (int)z);
            if (cell.zoneId != int.MinValue)
            {
                return FindZoneById(cell.zoneId);
            }
            return null;
        }

        public PlanetZone FindZoneById(int id)
        {
            for (LinkedListNode<PlanetZone> n = _allZonesList.First; n != null; n = n.Next)
            {
                PlanetZone zone = n.Value;
                if (zone.id == id)
                {
                    return zone;
                }
            }

            return null;
        }

        public PlanetZone FindZoneByName(string name)
        {
            for (LinkedListNode<PlanetZone> n = _allZonesList.First; n != null; n = n.Next)
            {
                PlanetZone zone = n.Value;
                if (zone.name == name)
                {
                    return zone;
                }
            }

            return null;
        }

        /// <summary>
        /// Recycles the zone first, then returns whether it was in the list.
        /// </summary>
        public bool RemoveZone(PlanetZone zone)
        {
            if (zone != null)
            {
                PlanetZonePool.Recycle(zone);
                return _allZonesList.Remove(zone);
            }

            return false;
        }

        /// <summary>
        /// Null for a negative id or one beyond the table.
        /// </summary>
        public string GetLayerEvent(int layerId, bool isEnter)
        {
            if (layerId >= 0)
            {
                return isEnter ? (layerId < _enterLayerEvents.Length ? _enterLayerEvents[layerId] : null) : (layerId < _leaveLayerEvents.Length ? _leaveLayerEvents[layerId] : null);
            }

            return null;
        }

        public void OnEnterLayer(int layerId, PlanetSoldier who)
        {
            if (layerId >= 0 && layerId < _enterLayerEvents.Length)
            {
                _dispatcher.Dispatch(_enterLayerEvents[layerId], this, who);
            }
        }

        public void OnLeaveLayer(int layerId, PlanetSoldier who)
        {
            if (layerId >= 0 && layerId < _leaveLayerEvents.Length)
            {
                _dispatcher.Dispatch(_leaveLayerEvents[layerId], this, who);
            }
        }

        /// <summary>
        /// Only for enabled zones: the zone handles the entry, events go out under the zone's own
        /// name and under OnEnterZone (each with who and zone), and the script's OnEnterZone runs.
        /// </summary>
        public void OnEnterZone(PlanetSoldier who, PlanetZone zone)
        {
            if (who != null && zone != null && zone.enabled)
            {
                zone.OnEnterZone(who);
                _dispatcher.Dispatch(zone.name, who, zone);
                _dispatcher.Dispatch("OnEnterZone", who, zone);
                InvokeScript("OnEnterZone", who, zone);
            }
        }

        public void OnLeaveZone(PlanetSoldier who, PlanetZone zone)
        {
            if (who != null && zone != null && zone.enabled)
            {
                zone.OnLeaveZone(who);
                _dispatcher.Dispatch(zone.name, who, zone);
                _dispatcher.Dispatch("OnLeaveZone", who, zone);
                InvokeScript("OnLeaveZone", who, zone);
            }
        }

        /// <summary>
        /// The id is stored as given, with no counter check.
        /// </summary>
        public PlanetPoint CreatePoint(int id, string name, float x, float z)
        {
            PlanetPoint pt = PlanetPointPool.Create(id, name, x, z);
            _allPointsList.AddLast(pt);

            return pt;
        }

        public int GetPointCount()
        {
            return _allPointsList.Count;
        }

        public void ForEachPoint(Action<PlanetPoint> call)
        {
            for (LinkedListNode<PlanetPoint> n = _allPointsList.First; n != null; n = n.Next)
            {
                call(n.Value);
            }
        }

        public PlanetPoint FindPointByName(string name)
        {
            for (LinkedListNode<PlanetPoint> n = _allPointsList.First; n != null; n = n.Next)
            {
                PlanetPoint pt = n.Value;
                if (pt.name == name)
                {
                    return pt;
                }
            }

            return null;
        }

        public PlanetPoint FindPointById(int id)
        {
            for (LinkedListNode<PlanetPoint> n = _allPointsList.First; n != null; n = n.Next)
            {
                PlanetPoint pt = n.Value;
                if (pt.id == id)
                {
                    return pt;
                }
            }

            return null;
        }

        public bool RemovePoint(PlanetPoint point)
        {
            if (point != null)
            {
                PlanetPointPool.Recycle(point);
                return _allPointsList.Remove(point);
            }

            return false;
        }

        public PlanetGroup CreateGroup(int id, float rate)
        {
            PlanetGroup grp = PlanetGroupPool.Create(id, rate);
            _allGroupsList.AddLast(grp);

            return grp;
        }

        public int GetGroupCount()
        {
            return _allGroupsList.Count;
        }

        public void ForEachGroup(Action<PlanetGroup> call)
        {
            for (LinkedListNode<PlanetGroup> n = _allGroupsList.First; n != null; n = n.Next)
            {
                call(n.Value);
            }
        }

        public PlanetGroup FindGroupById(int id)
        {
            for (LinkedListNode<PlanetGroup> n = _allGroupsList.First; n != null; n = n.Next)
            {
                PlanetGroup grp = n.Value;
                if (grp.id == id)
                {
                    return grp;
                }
            }

            return null;
        }

        public bool RemoveGroup(PlanetGroup group)
        {
            if (group != null)
            {
                PlanetGroupPool.Recycle(group);
                return _allGroupsList.Remove(group);
            }

            return false;
        }

        /// <summary>
        /// Sums data food over the soldiers in group id that aren't buildings and do carry the
        /// DontSave internal tag.
        /// </summary>
        public int GetGroupFood(int id)
        {
            int food = 0;
            this.ForEachSoldier_unsafe(delegate(PlanetSoldier soldier) 
            {
                if (soldier.type == ESoldierType.Building)
                    return;
                if (!soldier.HasInternalTags(ESoldierInternalTags.DontSave))
                    return;
                if (soldier.group == id)
                    food += soldier.data.food;
            });
            return food;
        }

        public void AddGroup(int group)
        {
            _soldier_groups.Add(group);
        }

        public void AddGroups(List<int> groups)
        {
            if (groups != null)
            {
                _soldier_groups.AddRange(groups);
            }
        }

        public void Foreach_Group(System.Action<int> action)
        {
            for (int i = 0, l = _soldier_groups.Count; i < l; i++)
            {
                action(_soldier_groups[i]);
            }
        }

        /// <summary>
        /// Trigger names are unique: a name already present makes this a no-op. The new trigger is
        /// enabled after it is listed.
        /// </summary>
        public void AddTrigger(string name, string evt, string file, bool isOneShot)
        {
            for (LinkedListNode<PlanetTrigger> n = _allTriggersList.First; n != null; n = n.Next)
            {
                if (n.Value.name == name)
                {
                    return;
                }
            }

            PlanetTrigger tri = new PlanetTrigger(this, name, evt, file, isOneShot);
            _allTriggersList.AddLast(tri);

            tri.enabled = true;
        }

        /// <summary>
        /// Destroys only the effects whose GameObject is active in the hierarchy, then empties the
        /// pool either way.
        /// </summary>
        public void _ClearStaticFxPool()
        {
            for (LinkedListNode<PlanetStaticFx> n = _staticFxPool.First; n != null; n = n.Next)
            {
                PlanetStaticFx fx = n.Value;
                if (fx != null)
                {
                    if (fx.gameObject.activeInHierarchy)
                    {
                        GameObject.DestroyImmediate(fx.gameObject);
                    }
                }
            }

            _staticFxPool.Clear();
        }

        /// <summary>
        /// Reads _data.id, so it needs loaded data.
        /// </summary>
        public override string ToString()
        {
            return string.Format("<Scene id: {0}>", this._data.id);
        }
        #endregion 功能函数群

        /// <summary>
        /// Passes memory pressure on to the grid and the fx activator; Awake registers the scene
        /// for these calls.
        /// </summary>
        [NoToLua]
        public void OnMemorySuppress(EMemoryDrainType type)
        {
            _grid.OnMemorySuppress(type);
            _fxActivator.OnMemorySuppress(type);
        }
    }
}
