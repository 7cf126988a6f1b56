/*
 * Runs skills as pooled, data-driven casting state machines, each owned by one caster and hooked
 * into a sandboxed Lua script. CreateSkill pops an instance from a static singly linked free list
 * and OnCreate fills it in. OnDestroy tears it down and pushes it back on that list. The Use/UseAt
 * methods check the gates (casting, cooling, cost, control, requirements) and store a soldier or
 * position in _target_v. Start then enters the stage machine, which Update advances through Ready,
 * Begin, Cast, End and Idle for each phase until Finish. The Cast-to-End step applies hits, shots,
 * auras, buffs and summons, while cooling runs on a scene timer and script hooks and dispatcher
 * events fire at the stage boundaries.
 */
namespace ME.Entity
{
    using LuaInterface;
    using ME.Media.Fx;
    using ME.Scene;
    using ME.Scripting.Lua;
    using ME.Utils;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Instances are never built directly by callers. They come only from CreateSkill and return to
    /// the pool through OnDestroy, so every field must be reset in OnCreate rather than relying on
    /// initializers.
    /// </summary>
    [LuaBind]
    public class Skill : IDamageOps
    {
        /// <summary>
        /// Number of instances currently on the free list. CreateSkill decrements it, while
        /// OnDestroy and Allocate increment it.
        /// </summary>
        private static int _pool_size;
        /// <summary>
        /// Head of the free list of pooled instances, linked through _next_ptr.
        /// </summary>
        private static Skill _pool_ptr;
        /// <summary>
        /// Grows by one on every OnCreate and is never reset, so each life of a pooled object gets
        /// a distinct nonzero _localId.
        /// </summary>
        private static int _localId_gen;
        /// <summary>
        /// Link to the next free instance; only meaningful while this object sits in the pool.
        /// </summary>
        private Skill _next_ptr;
        /// <summary>
        /// Incremented on every Start so that OnDamageKilling can tell kills from the current cast
        /// apart from kills of earlier casts.
        /// </summary>
        private int _eventId;
        /// <summary>
        /// Value of _eventId at which _eventCounter was last restarted.
        /// </summary>
        private int _eventCounterId;
        /// <summary>
        /// Number of kills reported during the cast identified by _eventCounterId.
        /// </summary>
        private int _eventCounter;
        /// <summary>
        /// Identity of the current life: nonzero while in use and 0 once pooled. InvokeAfter
        /// compares it to drop callbacks scheduled in an earlier life.
        /// </summary>
        private int _localId;
        private ScriptTable _script;
        /// <summary>
        /// Created once per object and kept across pool reuse; OnDestroy only clears its handlers.
        /// </summary>
        private Dispatcher _dispatcher = new Dispatcher();
        /// <summary>
        /// Forwarded to SendStrike and Damage.CreateBySkill; set only by SetBackground and reset by
        /// OnCreate.
        /// </summary>
        private bool _isBackground;
        private int _level;
        /// <summary>
        /// True when the equip asks for weapon-type animations; the Ready, Begin and Idle hooks
        /// then take tags from AnimationHelper instead of the data's anim names.
        /// </summary>
        private bool _weaponAnim;
        /// <summary>
        /// EEquipPart.Count when created from a bare id. Hand selects the multi-target single-hit
        /// path, and Hand skills are excluded from the NoCostAndCooling skip.
        /// </summary>
        private EEquipPart _part;
        private SkillData _data;
        private SkillLevelData _levelData;
        private PlanetScene _scene;
        /// <summary>
        /// Shots launched by this skill, created lazily on the first shot and capped per shot by
        /// instLimit with oldest-first eviction.
        /// </summary>
        private LinkedList<Shot> _shots;
        /// <summary>
        /// The buff that _SwitchBuff toggles between the level data's backBuff and foreBuff. It
        /// holds one reference, taken with AddRef and given back with RemoveRef.
        /// </summary>
        private Buff _buff;
        /// <summary>
        /// Effect shown while the skill is available; it is cleared when cooling starts and on
        /// destroy.
        /// </summary>
        private EffectHandle _available_fx;
        private PlanetSoldier _caster;
        /// <summary>
        /// Soldier docked to a bind point of the caster during this cast. It is undocked by
        /// _OnStop, _OnFinish and OnDestroy.
        /// </summary>
        private PlanetSoldier _docking;
        /// <summary>
        /// Current target, which may be a soldier or a position with a direction. The Use methods
        /// and _OnRepeat fill it, and the effect code reads it.
        /// </summary>
        private TargetUnion _target_v;
        /// <summary>
        /// Whether the running cast pays costs and starts cooling, taken from Start's cost
        /// argument.
        /// </summary>
        private bool _consume;
        private bool _enabled = true;
        /// <summary>
        /// Starts true so that a pool-fresh object counts as disposed until OnCreate runs.
        /// </summary>
        private bool _isDisposed = true;
        private bool _isCasting;
        private string _animTag;
        /// <summary>
        /// Last cooldown length passed to StartCoolingForce with a positive time; exposed as
        /// cooldownTime.
        /// </summary>
        private float _cdFullTime;
        private Timer _cd_timer;
        /// <summary>
        /// Speed multiplier applied to stage time and animations, always max(_speedAdd + _speedExt,
        /// 0.01).
        /// </summary>
        private float _speedFinal;
        private float _speedAdd;
        private float _speedExt;
        /// <summary>
        /// Base strike power, taken from the level data at creation and replaced only by
        /// SetPowerOverride.
        /// </summary>
        private float _powerValue;
        /// <summary>
        /// Multiplier passed to SendStrike. It starts at 1 and AmplifyStrikePower adds to it.
        /// </summary>
        private float _powerScale;
        /// <summary>
        /// Index of the current phase within the skill data; also the number of phases already
        /// completed.
        /// </summary>
        private int _repeat;
        /// <summary>
        /// Timing and shot data of the current phase. It is null during Ready, which keeps
        /// _OnUpdatePhase from running then.
        /// </summary>
        private SkillPhase _phase;
        private ESkillStage _stage;
        /// <summary>
        /// Remaining time of the current stage in speed-scaled seconds; Update subtracts delta
        /// times multiplied by _speedFinal from it.
        /// </summary>
        private float _stageTime;
        /// <summary>
        /// Absolute scene time at which the remaining animation of an interrupted cast would end; 0
        /// when no cast was cut short.
        /// </summary>
        private float _delayTime;
        /// <summary>
        /// Cooldown multiplier that starts at 1 and is lowered by AmplifyCoolingTime.
        /// </summary>
        private float _coolingTime;

        /// <summary>
        /// Raised by Start after the gate checks but before any cast state changes; OnDestroy drops
        /// all handlers.
        /// </summary>
        public event EventHandler Started;

        /// <summary>
        /// Raised by StartCoolingForce only when a cooldown actually starts, not when a running one
        /// is extended.
        /// </summary>
        public event EventHandler CoolingStarted;

        /// <summary>
        /// Private so that instances come only from CreateSkill and Allocate.
        /// </summary>
        private Skill()
        {
        }

        /// <summary>
        /// Initializes a pooled or new instance for one life. The order matters: _levelData must be
        /// loaded before _powerValue reads it, and _scene must be set before StartCooling creates
        /// its timer. The script is loaded before _SwitchBuff and StartCooling because StartCooling
        /// fires the OnCoolingStarted script hook.
        /// </summary>
        private void OnCreate(PlanetSoldier who, SkillData data, int level, EquipInstance equip, EEquipPart part)
        {
            this._isDisposed = false;
            this._localId = ++_localId_gen;
            this._isBackground = false;
            this._caster = who;
            this._scene = this._caster.scene;
            this._shots = null;
            this._data = data;
            this._level = level;
            this._levelData = this._data.GetLevelData(this._level);
            // The skill starts disabled only when the data mode carries DisableOnCreated.
            this._enabled = ((ESkillMode.DisableOnCreated & this._data.mode) == ESkillMode.None);
            // Finish is the idle state, so Update returns false until Start runs.
            this._stage = ESkillStage.Finish;
            this._isCasting = false;
            this._delayTime = 0f;
            // Both speed terms sum to 1 with _speedExt at 0, giving a neutral _speedFinal of 1.
            this._speedAdd = this._speedFinal = 1f;
            this._speedExt = 0f;
            this._coolingTime = 1f;
            this._powerValue = this._levelData.power;
            this._powerScale = 1f;
            this._part = part;
            this._weaponAnim = equip != null && equip.weaponAnim;
            // Shows the available effect right away; StartCooling below clears it again when the
            // mode starts the skill on cooldown.
            this._available_fx = this._caster.PlayFx(this._data.available_fx);
            this._LoadScript(this._data.script);
            this._SwitchBuff();
            if ((this._data.mode & ESkillMode.CooldownOnCreated) != ESkillMode.None)
            {
                this.StartCooling();
            }
        }

        /// <summary>
        /// Releases everything this life holds and pushes the object back on the free list. After
        /// this call Start refuses to run, because _scene is null, and any pending InvokeAfter
        /// callback is dropped, because _localId becomes 0.
        /// </summary>
        public void OnDestroy()
        {
            // Set first so that any OnShotDestroyed call made while the shots loop below runs
            // returns early instead of removing nodes from the list being walked.
            this._isDisposed = true;
            this._enabled = false;
            if (this._docking != null)
            {
                this._docking.SetDocking();
                this._docking = null;
            }
            if (this._cd_timer != null)
            {
                // The timer object is kept rather than released; a later StartCoolingForce reuses
                // it by re-enabling it.
                this._cd_timer.enabled = false;
            }
            if (this._buff != null)
            {
                // Gives back the reference taken in _SwitchBuff before ending the buff, in the
                // same order _SwitchBuff uses.
                this._buff.RemoveRef();
                this._buff.End();
                this._buff = null;
            }
            if (this._caster != null)
            {
                this._caster.CloseRange(this);
                this._caster = null;
            }
            if (this._shots != null)
            {
                for (LinkedListNode<Shot> now = this._shots.First; now != null; now = now.Next)
                {
                    now.Value.OnSkillDestroyed();
                }
                this._shots.Clear();
            }
            if (this._script != null)
            {
                this._script.Release();
                this._script = null;
            }
            this._scene = null;
            this._shots = null;
            this._target_v.Discard();
            this.Started = null;
            this.CoolingStarted = null;
            this._available_fx.Clear();
            this._dispatcher.Clear();
            // Pushes this object onto the free-list head; CreateSkill will hand it out next.
            this._next_ptr = _pool_ptr;
            _pool_ptr = this;
            _pool_size += 1;
            // Invalidates callbacks captured by InvokeAfter during this life.
            this._localId = 0;
        }

        /// <summary>
        /// Alloc Skill objects.
        /// </summary>
        public static void Allocate(int prealloc)
        {
            while (_pool_size < prealloc)
            {
                _pool_ptr = new Skill { _next_ptr = _pool_ptr };
                _pool_size++;
            }
        }

        public static int GetPoolSize()
        {
            return _pool_size;
        }

        [NoToLua]
        public static void OnMemorySuppress(EMemoryDrainType type)
        {
        }

        /// <summary>
        /// Load a skill with equip.
        /// </summary>
        public static Skill CreateSkill(PlanetSoldier who, EquipInstance equip)
        {
            return equip != null ? CreateSkill(who, equip.skill, who.level, equip, equip.part) : null;
        }

        /// <summary>
        /// Load a skill.
        /// </summary>
        public static Skill CreateSkill(PlanetSoldier who, int id, int level)
        {
            return CreateSkill(who, id, level, EEquipPart.Count);
        }

        /// <summary>
        /// Load a skill.
        /// </summary>
        public static Skill CreateSkill(PlanetSoldier who, int id, int level, EEquipPart part)
        {
            return CreateSkill(who, GameData.LoadSkillData(id), level, null, part);
        }

        /// <summary>
        /// Load a skill.
        /// </summary>
        public static Skill CreateSkill(PlanetSoldier who, SkillData data, int level, EquipInstance equip, EEquipPart part)
        {
            Skill self = null;
            if (who != null && data != null)
            {
                if (_pool_ptr != null)
                {
                    self = _pool_ptr;
                    _pool_ptr = _pool_ptr._next_ptr;
                    // Cleared so that a live object never keeps a link into the free list.
                    self._next_ptr = null;
                    _pool_size--;
                }
                else
                {
                    self = new Skill();
                }
                self.OnCreate(who, data, level, equip, part);
            }
            return self;
        }

        /// <summary>
        /// Any script from an earlier load is released before the new sandboxed one replaces it.
        /// </summary>
        private void _LoadScript(string scpt)
        {
            if (this._script != null)
            {
                this._script.Release();
                this._script = null;
            }
            this._script = ScriptEngine.DoFileSandbox(scpt);
        }

        /// <summary>
        /// Invoke a called-func with args.
        /// </summary>
        public void InvokeScript(string name)
        {
            if (this._script != null)
            {
                this._script.Invoke(name, this);
            }
        }

        /// <summary>
        /// Invoke a called-func with args.
        /// </summary>
        public void InvokeScript(string name, object arg0)
        {
            if (this._script != null)
            {
                this._script.Invoke(name, this, arg0);
            }
        }

        /// <summary>
        /// Invoke a called-func with args.
        /// </summary>
        public void InvokeScript(string name, object arg0, object arg1)
        {
            if (this._script != null)
            {
                this._script.Invoke(name, this, arg0, arg1);
            }
        }

        /// <summary>
        /// Missing arguments are passed as null; the result is whatever the dispatcher reports for
        /// this event.
        /// </summary>
        public bool Dispatch(string eventName)
        {
            return this._dispatcher.Dispatch(eventName, null, null);
        }

        public bool Dispatch(string eventName, object arg0)
        {
            return this._dispatcher.Dispatch(eventName, arg0, null);
        }

        public bool Dispatch(string eventName, object arg0, object arg1)
        {
            return this._dispatcher.Dispatch(eventName, arg0, arg1);
        }

        /// <summary>
        /// The Register/Unregister variants differ only in delegate arity and whether the handler
        /// returns a bool. A one-shot flag is passed through to the dispatcher.
        /// </summary>
        public void Register0(string eventName, Action func, bool isOneShot = false)
        {
            if (this._dispatcher != null)
            {
                this._dispatcher.Add(eventName, func, isOneShot);
            }
        }

        public void Register1(string eventName, Action<object> func, bool isOneShot = false)
        {
            if (this._dispatcher != null)
            {
                this._dispatcher.Add(eventName, func, isOneShot);
            }
        }

        public void Register2(string eventName, Action<object, object> func, bool isOneShot = false)
        {
            if (this._dispatcher != null)
            {
                this._dispatcher.Add(eventName, func, isOneShot);
            }
        }

        public void RegisterFunc0(string eventName, Func<bool> func, bool isOneShot = false)
        {
            if (this._dispatcher != null)
            {
                this._dispatcher.Add(eventName, func, isOneShot);
            }
        }

        public void RegisterFunc1(string eventName, Func<object, bool> func, bool isOneShot = false)
        {
            if (this._dispatcher != null)
            {
                this._dispatcher.Add(eventName, func, isOneShot);
            }
        }

        public void RegisterFunc2(string eventName, Func<object, object, bool> func, bool isOneShot = false)
        {
            if (this._dispatcher != null)
            {
                this._dispatcher.Add(eventName, func, isOneShot);
            }
        }

        /// <summary>
        /// Removes a handler added with the same event name and delegate.
        /// </summary>
        public void Unregister0(string eventName, Action func)
        {
            if (this._dispatcher != null)
            {
                this._dispatcher.Remove(eventName, func);
            }
        }

        public void Unregister1(string eventName, Action<object> func)
        {
            if (this._dispatcher != null)
            {
                this._dispatcher.Remove(eventName, func);
            }
        }

        public void Unregister2(string eventName, Action<object, object> func)
        {
            if (this._dispatcher != null)
            {
                this._dispatcher.Remove(eventName, func);
            }
        }

        public void UnregisterFunc0(string eventName, Func<bool> func)
        {
            if (this._dispatcher != null)
            {
                this._dispatcher.Remove(eventName, func);
            }
        }

        public void UnregisterFunc1(string eventName, Func<object, bool> func)
        {
            if (this._dispatcher != null)
            {
                this._dispatcher.Remove(eventName, func);
            }
        }

        public void UnregisterFunc2(string eventName, Func<object, object, bool> func)
        {
            if (this._dispatcher != null)
            {
                this._dispatcher.Remove(eventName, func);
            }
        }

        /// <summary>Start the skill.</summary>
        /// <param name="cost">Consum or not?</param>
        public bool Start(bool cost)
        {
            if (this._scene == null || this._data == null)
            {
                return false;
            }

            if (cost && !this.isSelectable)
            {
                return false;
            }

            if (this.Started != null)
            {
                this.Started(this, EventArgs.Empty);
            }

            ++this._eventId;
            // Refreshes the stored target before the stages read it.
            this._target_v.TryUpdate();
            this._consume = cost;
            this._isCasting = true;
            this._repeat = 0;
            this._stageTime = 0;
            this._stage = ESkillStage.Start;
            // The script sees OnStart while the stage is still Start; the transition right after
            // moves to Ready and runs _OnStart and _OnReady.
            this.InvokeScript("OnStart");
            this._Transition();

            return true;
        }

        /// <summary>Update in main thread.</summary>
        public bool Update(float deltaTime)
        {
            if (this._stage == ESkillStage.Finish)
            {
                return false;
            }

            // Scales the frame time by the skill speed; at _speedFinal 2 a 0.016 s frame removes
            // 0.032 from _stageTime.
            deltaTime *= this._speedFinal;
            this._stageTime -= deltaTime;

            if (this._stageTime <= 0)
            {
                // When a hook rejects or the last phase is done, the cast is marked finished here.
                // A rejecting hook skips _OnFinish; only the last-phase path runs it.
                var isTranslated = this._Transition();
                if (!isTranslated)
                {
                    this._stage = ESkillStage.Finish;
                    this._isCasting = false;
                    return false;
                }
            }
            else
            {
                if (this._phase != null)
                {
                    this._OnUpdatePhase(deltaTime);
                }

                // Shows the remaining fraction of a ready time longer than 1 s. For example,
                // readyTime 2 with 0.5 left gives 0.25.
                if (this._stage == ESkillStage.Ready && this._data.readyTime > 1f && (this._data.mode & ESkillMode.ShowSpellProgress) != 0)
                {
                    this._caster.SetSpellProgress(this._stageTime / this._data.readyTime);
                }
            }

            return true;
        }

        /// <summary>
        /// Moves the stage machine one step, setting the next stage's duration and running its
        /// hooks. A step whose new duration is zero or less recurses at once, so a run of zero
        /// timings can finish within one call. It returns false when _OnBegin, _OnPreActive or
        /// _OnActive rejects, or after the last phase, and Update then ends the cast.
        /// </summary>
        private bool _Transition()
        {
            switch (this._stage)
            {
                case ESkillStage.Start:
                    {
                        // Clearing the phase stops _OnUpdatePhase from running during Ready.
                        this._phase = null;
                        this._stageTime = this._data.readyTime;
                        this._stage = ESkillStage.Ready;
                        this._OnStart();
                        this._OnReady();
                        return true;
                    }
                case ESkillStage.Ready:
                    {
                        // Phase 0 is loaded when leaving Ready; later phases are loaded in the
                        // Idle case.
                        this._phase = this._data.GetPhase(this._repeat);
                        this._stageTime = this._phase.castBegin;
                        this._stage = ESkillStage.Begin;
                        if (this._OnBegin())
                        {
                            if (this._stageTime <= 0)
                            {
                                return this._Transition();
                            }
                            return true;
                        }
                        return false;
                    }
                case ESkillStage.Begin:
                    {
                        this._stageTime = this._phase.castCast;
                        this._stage = ESkillStage.Cast;

                        // Costs are paid and cooling starts here, at the start of Cast. If the
                        // target is no longer valid or the cost cannot be paid, the cast stops
                        // before anything takes effect.
                        if (this._OnPreActive())
                        {
                            this._OnCasting();
                            if (this._stageTime <= 0)
                            {
                                return this._Transition();
                            }
                            return true;
                        }
                        return false;
                    }
                case ESkillStage.Cast:
                    {
                        this._stageTime = this._phase.castEnd;
                        this._stage = ESkillStage.End;

                        // Effects land at the end of Cast; a failed apply stops the cast before
                        // End and Idle.
                        if (this._OnActive())
                        {
                            this._OnEnd();
                            if (this._stageTime <= 0)
                            {
                                return this._Transition();
                            }
                            return true;
                        }
                        return false;
                    }
                case ESkillStage.End:
                    {
                        this._stageTime = this._phase.castIdle;
                        this._stage = ESkillStage.Idle;
                        this._OnIdle();
                        if (this._stageTime <= 0)
                        {
                            return this._Transition();
                        }
                        return true;
                    }
                case ESkillStage.Idle:
                    {
                        // Counts the phase just completed. With 2 phases, the first Idle gives
                        // _repeat 1, which starts phase 1, and the second gives 2, which finishes.
                        this._repeat++;
                        if (this._repeat >= this._data.GetPhaseCount())
                        {
                            this._stageTime = 0;
                            this._stage = ESkillStage.Finish;
                            this._OnFinish();
                            return false;
                        }
                        else
                        {
                            this._phase = this._data.GetPhase(this._repeat);
                            this._stageTime = this._phase.castBegin;
                            this._stage = ESkillStage.Begin;

                            // Runs before _OnBegin so that a retargeted repeat validates and faces
                            // the new target.
                            this._OnRepeat();
                            if (this._OnBegin())
                            {
                                if (this._stageTime <= 0)
                                {
                                    return this._Transition();
                                }
                                return true;
                            }
                            return false;
                        }
                    }
            }
            // Reached for Finish, where there is no further stage.
            return false;
        }

        /// <summary>
        /// Fixed casters always use maxRange. Others use the larger of maxRange and their view, so
        /// maxRange 5 with view 8 searches 8.
        /// </summary>
        private float _GetRange()
        {
            return this._caster.isFixed || this._levelData.maxRange > this._caster.view ? this._levelData.maxRange : this._caster.view;
        }

        /// <summary>
        /// Searches from the caster for a target; FromIntent lets the caster's current target win
        /// over the nearest one.
        /// </summary>
        public ESkillUseResult Use()
        {
            return this.UseAt(this._caster.position2d, this._GetRange(), null, ESkillArgs.NeedTarget | ESkillArgs.FromIntent);
        }

        /// <summary>
        /// Adds ByScript, so the caster's TryGetTarget script function is asked first.
        /// </summary>
        public ESkillUseResult UseWithTarget()
        {
            return this.UseAt(this._caster.position2d, this._GetRange(), null, ESkillArgs.NeedTarget | ESkillArgs.FromIntent | ESkillArgs.ByScript);
        }

        /// <summary>
        /// Also accepts a forced target and lets the threat list supply one.
        /// </summary>
        public ESkillUseResult UseWithThreat(PlanetSoldier f_target)
        {
            return this.UseAt(this._caster.position2d, this._GetRange(), f_target, ESkillArgs.NeedTarget | ESkillArgs.FromThreat | ESkillArgs.FromIntent);
        }

        /// <summary>
        /// Unlike the overload above, FromIntent applies only when the caller puts it in args.
        /// </summary>
        public ESkillUseResult UseWithThreat(PlanetSoldier f_target, ESkillArgs args)
        {
            return this.UseAt(this._caster.position2d, this._GetRange(), f_target, ESkillArgs.NeedTarget | ESkillArgs.FromThreat | args);
        }

        /// <summary>Try to use a skill at a position.</summary>
        public ESkillUseResult UseAt(Vector3 pos2d, bool getLast)
        {
            return this.UseAt(pos2d, 8F, getLast);
        }

        /// <summary>
        /// Opt 强化释放技能的时候取最近的目标
        /// </summary>
        public ESkillUseResult UseAt(Vector3 pos2d, float range, bool getLast = false)
        {
            ESkillArgs args = ESkillArgs.None;
            if (getLast)
            {
                args |= ESkillArgs.FromIntent;
            }
            return this.UseAt(pos2d, range, null, ESkillArgs.NeedTarget | args);
        }

        /// <summary>
        /// Use on soldier.
        /// </summary>
        public ESkillUseResult UseAt(PlanetSoldier target)
        {
            if (this._isCasting)
            {
                return ESkillUseResult.Casting;
            }

            // Skills whose mode has IgnoreCooling can be chosen while cooling.
            if ((this._data.mode & ESkillMode.IgnoreCooling) == 0 && this.isCooling)
            {
                return ESkillUseResult.NotReady;
            }

            if (!this.IsConsumable())
            {
                return ESkillUseResult.NoEnergy;
            }

            if (this._caster.isManaged && (this._data.mode & ESkillMode.IgnoreManaged) == 0)
            {
                return ESkillUseResult.Managed;
            }

            if (this._caster.isSilent && (this._data.mode & ESkillMode.IgnoreSilent) == 0)
            {
                return ESkillUseResult.Silent;
            }

            // A reqBuff of 0 means no buff is required.
            if (this._data.reqBuff != 0 && this._caster.FindBuffById(this._data.reqBuff) == null)
            {
                return ESkillUseResult.NoRequirement;
            }

            // A threshold of 0 disables the check; otherwise the caster's relative hit points are
            // compared. For example, reqHitPointMax 0.3 with hitPointRel 0.5 gives NoRequirement.
            if (this._data.reqHitPointMin != 0f && this._caster.hitPointRel < this._data.reqHitPointMin)
            {
                return ESkillUseResult.NoRequirement;
            }

            if (this._data.reqHitPointMax != 0f && this._caster.hitPointRel > this._data.reqHitPointMax)
            {
                return ESkillUseResult.NoRequirement;
            }

            if (this._data.select.ValidateFilters(target, this._caster.localId, this._caster.forceId))
            {
                if (this._SetTargetSoldier(target))
                {
                    return ESkillUseResult.Pass;
                }
            }
            return ESkillUseResult.InvalidTarget;
        }

        /// <param name="f_target">优先强制目标, 可为空</param>
        public ESkillUseResult UseAt(Vector3 pos2d, float range, PlanetSoldier f_target, ESkillArgs args)
        {
            if (((args & ESkillArgs.IgnoreCasting) == 0) && this._isCasting)
            {
                return ESkillUseResult.Casting;
            }

            if ((this._data.mode & ESkillMode.IgnoreCooling) == 0 && this.isCooling)
            {
                return ESkillUseResult.NotReady;
            }

            if ((args & ESkillArgs.NoCosumeCheck) == 0 && !this.IsConsumable())
            {
                return ESkillUseResult.NoEnergy;
            }

            if (this._caster.isManaged && (this._data.mode & ESkillMode.IgnoreManaged) == 0)
            {
                return ESkillUseResult.Managed;
            }

            if (this._caster.isSilent && (this._data.mode & ESkillMode.IgnoreSilent) == 0)
            {
                return ESkillUseResult.Silent;
            }

            if (this._data.reqBuff != 0 && this._caster.FindBuffById(this._data.reqBuff) == null)
            {
                return ESkillUseResult.NoRequirement;
            }

            if (this._data.reqHitPointMin != 0f && this._caster.hitPointRel < this._data.reqHitPointMin)
            {
                return ESkillUseResult.NoRequirement;
            }

            if (this._data.reqHitPointMax != 0f && this._caster.hitPointRel > this._data.reqHitPointMax)
            {
                return ESkillUseResult.NoRequirement;
            }

            if ((args & ESkillArgs.NeedTarget) != ESkillArgs.None)
            {
                var who = this.TryGetTarget(pos2d, range, f_target, args);
                if (who != null)
                {
                    // UseAtTargetPosition stores the found soldier as a position target, which
                    // skips the threat-list entry that _SetTargetSoldier would add.
                    if ((this._data.mode & ESkillMode.UseAtTargetPosition) != 0)
                    {
                        this._SetTargetPosition(who);
                        return ESkillUseResult.Pass;
                    }
                    return this._SetTargetSoldier(who) ? ESkillUseResult.Pass : ESkillUseResult.InvalidTarget;
                }
                return ESkillUseResult.NoTarget;
            }
            // The direction stored with a raw position is the caster's XZ direction toward it.
            this._SetTargetPosition(pos2d);
            return ESkillUseResult.Pass;
        }

        #region 属性

        /// <summary>
        /// 技能id.
        /// </summary>
        public int id
        {
            get { return this._data.id; }
        }

        /// <summary>
        /// 同级替代技能，只能替代同级的技能.
        /// </summary>
        public int replace
        {
            get { return this._data.replace; }
        }

        /// <summary>
        /// 技能模式.
        /// </summary>
        public ESkillMode mode
        {
            get { return this._data.mode; }
        }

        /// <summary>
        /// 属性攻击类型
        /// </summary>
        public ESkillAttribute attribute
        {
            get { return this._data.attribute; }
        }

        /// <summary>
        /// 级别.
        /// </summary>
        public int level
        {
            get { return this._level; }
        }

        /// <summary>
        /// 动态威力值
        /// </summary>
        public float powerScale
        {
            // Multiplier added to by AmplifyStrikePower; starts at 1 each life.
            get { return this._powerScale; }
        }

        /// <summary>
        /// 数据.
        /// </summary>
        public SkillData data
        {
            get { return this._data; }
        }

        /// <summary>
        /// 数据.
        /// </summary>
        public SkillLevelData levelData
        {
            get { return this._levelData; }
        }

        /// <summary>
        /// 供玩家使用方式.
        /// </summary>
        public ESkillUsage usage
        {
            get { return this._data.usage; }
        }

        /// <summary>
        /// 威胁系数.
        /// </summary>
        public float threat
        {
            get { return this._data.threat; }
        }

        /// <summary>
        /// 伤害类型.
        /// </summary>
        public EDamageType damageType
        {
            get { return this._data.damageType; }
        }

        /// <summary>
        /// 装备部位.
        /// </summary>
        public EEquipPart part
        {
            get { return this._part; }
        }

        public PlanetSoldier caster
        {
            get { return this._caster; }
        }

        public bool isBackground
        {
            get { return this._isBackground; }
        }

        /// <summary>
        /// 隐藏图标(主动技能rpg或者被动生效)
        /// </summary>
        public bool isHidden
        {
            get { return (this._data.mode & ESkillMode.Hidden) != 0; }
        }

        /// <summary>
        /// Hidden from Lua; exposes the current target union for C# callers.
        /// </summary>
        [NoToLua]
        public TargetUnion target
        {
            get { return this._target_v; }
        }

        /// <summary>
        /// 最小施放距离.
        /// </summary>
        public float minRange
        {
            get { return this._levelData.minRange; }
        }

        /// <summary>
        /// 最大施放距离.
        /// </summary>
        public float maxRange
        {
            get { return this._levelData.maxRange; }
        }

        public float castRange
        {
            get { return this._levelData.castRange; }
        }

        public ESkillStage stage
        {
            get { return this._stage; }
        }

        /// <summary>剩余时间.</summary>
        public float stageTime
        {
            get { return this._stageTime; }
        }

        /// <summary>已经使用过的时间, 在UI层要考虑到物体销毁之后_scene为null的情况.</summary>
        public float delayTime
        {
            get { return this._delayTime; }
        }

        /// <summary>
        /// Seconds until an interrupted cast's animation would end. For example, delayTime 12.5 at
        /// scene time 12 gives 0.5. It becomes negative once that time has passed or when no delay
        /// was recorded.
        /// </summary>
        public float delayTime_delta
        {
            get { return this._scene != null ? this._delayTime - this._scene.now : 0; }
        }

        public float speed
        {
            get { return this._speedFinal; }
        }

        public bool enabled
        {
            get { return this._enabled; }
            // Only stores the flag; no effect or event follows a change.
            set { if (this._enabled != value) this._enabled = value; }
        }

        public bool isBreakable
        {
            get { return (this._data.mode & ESkillMode.Unbreakable) == 0; }
        }

        /// <summary>
        /// Depends only on the cooldown timer being enabled, so StopCooling ends cooling at once.
        /// </summary>
        public bool isCooling
        {
            get { return this._cd_timer != null && this._cd_timer.enabled; }
        }

        public float cooldownTime
        {
            get { return this._cdFullTime; }
        }

        /// <summary>
        /// Remaining cooldown seconds, or 0 when not cooling.
        /// </summary>
        public float cooldown
        {
            get { return this._cd_timer != null && this._cd_timer.enabled ? this._cd_timer.remain : 0F; }
        }

        /// <summary>
        /// 是否正在施法.
        /// </summary>
        public bool isCasting
        {
            get { return this._isCasting; }
        }

        /// <summary>
        /// 当前技能是否已经生效，否则处于施法阶段而未生效.
        /// </summary>
        public bool isActived
        {
            // True when not casting, or when the stage compares at or after End in ESkillStage,
            // meaning the effect has already been applied.
            get { return !this._isCasting || this._stage >= ESkillStage.End; }
        }

        /// <summary>
        /// 是否触发gcd.
        /// </summary>
        public bool isEngaged
        {
            get { return (this._data.mode & ESkillMode.NotEngaged) == 0; }
        }

        /// <summary>
        /// 是否已经准备好随时可用.
        /// </summary>
        public bool isSelectable
        {
            // Checks enabled, not casting, not cooling, affordable cost and a caster not under
            // control. SkipOnShadow skills are also refused while the caster carries the Shadow
            // tag. Silence and the buff and hit-point requirements are checked only by the UseAt
            // methods.
            get
            {
                if (this._enabled && !this._isCasting && !this.isCooling && this.IsConsumable() && !this._caster.isManaged && ((this._data.mode & ESkillMode.SkipOnShadow) == 0 || (this._caster.tags & ESoldierTags.Shadow) == ESoldierTags.None))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Adds a relative amount to the level and reloads the level data; _powerValue keeps the
        /// value read at creation.
        /// </summary>
        public void AddLevel(int level)
        {
            if (level != 0)
            {
                this._level += level;
                this._levelData = this._data.GetLevelData(this._level);
            }
        }

        /// <summary>
        /// Replaces the base power used by SendStrike for the rest of this life.
        /// </summary>
        public void SetPowerOverride(float power_override)
        {
            this._powerValue = power_override;
        }

        /// <summary>
        /// One-way for this life; OnCreate resets it.
        /// </summary>
        public void SetBackground()
        {
            this._isBackground = true;
        }

        /// <summary>
        /// Energy and AllEnergy both require costValue energy, and Special and HitPoint compare
        /// against costValue. AllSpecial requires special of 100 or more, and Pean requires
        /// strictly more than costValue, so pean 20 with cost 20 fails where energy 20 would pass.
        /// Any other cost type, including None, is affordable.
        /// </summary>
        public bool IsConsumable()
        {
            switch (this._data.costType)
            {
                case ESkillCostType.Energy:
                case ESkillCostType.AllEnergy:
                    return this._caster.energy >= this._data.costValue;
                case ESkillCostType.AllSpecial:
                    return this._caster.special >= 100;
                case ESkillCostType.Special:
                    return this._caster.special >= this._data.costValue;
                case ESkillCostType.HitPoint:
                    return this._caster.hitPoint >= this._data.costValue;
                case ESkillCostType.Pean:
                    return this._caster.pean > this._data.costValue;
            }
            return true;
        }

        [NoToLua]
        public string _GetCurrentAnimTag()
        {
            return this._animTag ?? string.Empty;
        }

        #region 内部逻辑

        /// <summary>
        /// 应用技能补偿效果
        /// </summary>
        private void _ApplyCompensation()
        {
            this._caster.ApplySpecial(this._data.get_special_point);
        }

        /// <summary>
        /// The All variants drain whatever the caster currently has, and Pean resets to 0,
        /// regardless of costValue.
        /// </summary>
        private void _ApplyConsumption()
        {
            switch (this._data.costType)
            {
                case ESkillCostType.Energy:
                    this._caster._ApplyEnergy(-this._data.costValue, true, (this._data.cmode & ESkillCombatMode.EnergySCT) != 0);
                    break;
                case ESkillCostType.Special:
                    this._caster.ApplySpecial(-this._data.costValue);
                    break;
                case ESkillCostType.HitPoint:
                    this._caster.ApplyHitPoint(-this._data.costValue);
                    break;
                case ESkillCostType.AllEnergy:
                    this._caster._ApplyEnergy(-this._caster.energy, true, (this._data.cmode & ESkillCombatMode.EnergySCT) != 0);
                    break;
                case ESkillCostType.AllSpecial:
                    this._caster.ApplySpecial(-this._caster.special);
                    break;
                case ESkillCostType.Pean:
                    this._caster.SetPean(0, (this._data.cmode & ESkillCombatMode.EnergySCT) != 0);
                    break;
            }
        }

        /// <summary>
        /// 在施放时进行检测， 用以打断, 对target可能是来自intent.
        /// </summary>
        private bool _OnPreActive()
        {
            if (!this.ValidateTarget())
            {
                return false;
            }

            if (this._consume)
            {
                if (this._repeat == 0 || (this._data.mode & ESkillMode.RepeatCost) != 0)
                {
                    // A non-Hand skill whose cost type is None or AllEnergy, used while the caster
                    // has the NoCostAndCooling state, hands the skip to the caster and neither
                    // pays nor starts cooling here.
                    if (_part != EEquipPart.Hand && (_caster.volatileState & EVolatileState.NoCostAndCooling) != 0
                        && (_data.costType == ESkillCostType.None || _data.costType == ESkillCostType.AllEnergy))
                    {
                        _caster.OnSkillSkipCostAndCooling(this);
                    }
                    else
                    {
                        // 其余技能施法不耗蓝
                        float rate = _caster.GetFloat("施法不耗蓝概率(%)");
                        // The stat is compared directly with Random.value, which lies in 0..1.
                        // With a rate of 0.25, a roll of 0.2 skips payment while 0.6 pays.
                        if (rate == 0 || UnityEngine.Random.value > rate)
                        {
                            // Rechecked because the cost may have become unaffordable since the
                            // cast started; the cast then stops before cooling starts.
                            if (!this.IsConsumable())
                            {
                                return false;
                            }
                            this._ApplyConsumption();
                        }

                        // 先扣能量才驱动cd, 请不要随意更改！除非确认影响不到[缘空]技能释放逻辑
                        if (this._repeat == 0)
                        {
                            this.StartCooling();
                        }
                    }
                }
            }

            // Runs on every phase, unlike the cost.
            this._ApplyCompensation();
            this._caster.CreateSoldierAura(this._levelData.auraSelfPre);
            this._caster.OnSkillCasting(this);
            Vector3 pos2d, dir;
            // A nonzero outer preactive range moves the caster to a random point in a ring around
            // the target. When an angle pair is given, the point lies in a sector along the target
            // direction. The caster then faces the target.
            if (this._data.range_preactive2 != 0 && this._target_v.TryGetPosition(out pos2d, out dir))
            {
                if (this._data.angle_preactive1 == 0 && this._data.angle_preactive2 == 0)
                {
                    this._caster.Offset(MathUtils.RandomXZ(pos2d, this._data.range_preactive1, this._data.range_preactive2));
                }
                else
                {
                    this._caster.Offset(MathUtils.RandomXZ(pos2d, dir, this._data.angle_preactive1, this._data.angle_preactive2, this._data.range_preactive1, this._data.range_preactive2));
                }
                this._caster.LookAtPosition(pos2d);
            }
            return true;
        }

        /// <summary>
        /// 在生效时进行选择判断， 执行具体技能.
        /// </summary>
        private bool _OnActive()
        {
            if (this._caster == null)
            {
                GameLog.Error(ELogCat.Spell, "caster is null: {0}", this.id);
                return false;
            }

            this.InvokeScript("OnPreActive");
            // Pean is gained only on the first phase.
            if (this._repeat <= 0 && this.data.get_bean_point != 0)
            {
                this._caster.ApplyPean(this.data.get_bean_point);
            }

            if (!this._OnActiveApply())
            {
                this.InvokeScript("OnFailActive");
                return false;
            }

            // 依赖于_caster的地方, null说明死亡等情况导致技能失效
            if (this._data != null)
            {
                this.InvokeScript("OnActive");

                // Flips the cast buff between its back and fore versions on each activation.
                this._SwitchBuff();

                var buffs = this._levelData.buffsSelf;
                var ratio = this._levelData.buffSelfRatio;
                if (buffs != null)
                {
                    // A ratio of 0 or less always applies the self buffs; otherwise each
                    // activation rolls once for the whole list.
                    if (ratio <= 0 || UnityEngine.Random.value <= ratio)
                    {
                        for (int i = 0, imax = buffs.Length; i < imax; i++)
                        {
                            this._caster.CreateBuff(buffs[i], this._caster);
                        }
                    }
                }
                this._caster.CreateSoldierAura(this._levelData.auraSelf);

                // 清除状态
                this._caster.ClearStates(this._data.clearSelfState);

                // 满能量发动技能
                if ((this._data.mode & ESkillMode.ZeroEnergy) != 0)
                {
                    this._caster.SetEnergy(0);
                }
                if ((this._data.mode & ESkillMode.Coldsnap) != 0)
                {
                    this._caster.ColdSnap();
                }

                //如果存在目标做出位移
                Vector3 pos2d, dir;
                if (this._data.range_active2 != 0 && this._target_v.TryGetPosition(out pos2d, out dir))
                {
                    if (this._data.angle_active1 == 0 && this._data.angle_active2 == 0)
                    {
                        this._caster.Offset(MathUtils.RandomXZ(pos2d, this._data.range_active1, this._data.range_active2));
                    }
                    else
                    {
                        this._caster.Offset(MathUtils.RandomXZ(pos2d, dir, this._data.angle_active1, this._data.angle_active2, this._data.range_active1, this._data.range_active2));
                    }
                    this._caster.LookAtPosition(pos2d);
                }

                // 技能生效特效.
                this._caster.InvokeScript("OnSkillActived", this);
                this._scene.PlayFx(0, this._data.active_sfx, this._caster);
                PlanetSoldier dock_ref;
                // A soldier target may be docked to the caster's bind_self point and gets the
                // active effects. A position target gets only the at-position effect.
                if (this._target_v.TryGetSoldierStrict(out dock_ref))
                {
                    if (!string.IsNullOrEmpty(this._data.bind_self) && dock_ref.SetDocking(this._caster.GetBindPoint(this._data.bind_self)))
                    {
                        this._docking = dock_ref;
                    }
                    this._scene.PlayFx(0, this._data.active_fx, dock_ref);
                    this._scene.PlayFx(0, this._data.active_at_fx, dock_ref.position2d);
                }
                else
                {
                    Vector3 pos;
                    if (this._target_v.TryGetPositionStrict(out pos))
                    {
                        this._scene.PlayFx(0, this._data.active_at_fx, pos);
                    }
                }

                if ((this._data.mode & ESkillMode.SelfDieAfterActive) != 0)
                {
                    this._caster.DieDelayed();
                }

                // 在自己身上实施分身.
                if (this._caster != null && this._data.summon_oncaster != 0)
                {
                    _SummonAndClone(
                        this._data,
                        new Vector2(_levelData.summonRange_min, _levelData.summonRange),
                        this._caster,
                        this._data.summon_oncaster,
                        -1,
                        this._data.summon_oncaster_count,
                        this._data.summon_oncaster_life,
                        this._data.summon_int,
                        this._caster.position2d);
                }

                // 执行代码
                if (this._phase.code != 0)
                {
                    GameData.RunCodeSnippet(this._phase.code, this);
                }
            }
            // Runs after the effect block even when that block was skipped.
            this.InvokeScript("OnPostActive");
            return this._data != null;
        }

        /// <summary>
        /// Clones src count times (at least once). Each clone receives summon_int times its index,
        /// for example 0, 0.5 and 1.0 for three clones at 0.5, and is passed to the initializer
        /// when one is given.
        /// </summary>
        private static void _InvokeClone(PlanetSoldier src, Vector3 pos2d, int count, float hp_ratio, Vector2 range, float life, float summon_int, Action<PlanetSoldier> initializer)
        {
            if (src != null)
            {
                count = Mathf.Max(count, 1);
                for (var i = 0; i < count; i++)
                {
                    var inst = src._CloneAt(pos2d, hp_ratio, range, life, summon_int * i);
                    if (initializer != null)
                    {
                        initializer(inst);
                    }
                }
            }
        }

        /// <summary>
        /// Summons at least one instance. When the count exceeds 1 and the NoMutiSummon option is
        /// on, nothing is summoned at all rather than a single instance.
        /// </summary>
        private static void _InvokeSummon(PlanetSoldier src, int id, int level, int count, float life, float summon_int, Vector3 pos2d, Vector2 range, Action<PlanetSoldier> initializer)
        {
            if (src != null)
            {
                count = Mathf.Max(count, 1);
                // 限制不同类型召唤的数量
                if (count > 1 && GameInstance.GetOption(EGameOptions.NoMutiSummon))
                {
                    return;
                }
                for (var i = 0; i < count; i++)
                {
                    src._SummonAt(pos2d, id, level, range, life, summon_int * i, initializer);
                }
            }
        }

        /// <summary>
        /// 射击销毁回调.
        /// </summary>
        public void OnShotDestroyed(Shot shot)
        {
            if (!this._isDisposed && this._shots != null)
            {
                this._shots.Remove(shot);
            }
        }

        /// <summary>
        /// 切换施放buff.
        /// </summary>
        private void _SwitchBuff()
        {
            if (this._buff != null)
            {
                var id = this._buff.id;
                this._buff.RemoveRef();
                this._buff.End();
                this._buff = null;

                if (id == this._levelData.backBuff)
                {
                    this._buff = this._caster.CreateBuff(this._levelData.foreBuff, this._caster);
                }
                else
                {
                    this._buff = this._caster.CreateBuff(this._levelData.backBuff, this._caster);
                }
            }
            else if (this._levelData.backBuff != 0)
            {
                this._buff = this._caster.CreateBuff(this._levelData.backBuff, this._caster);
            }
            if (this._buff != null)
            {
                this._buff.AddRef();
            }
        }

        /// <summary>
        /// Applies a single-target hit to the stored soldier. Unless IgnoreValidation is set, the
        /// soldier must pass the apply filters and lie between minRange and maxRange + 4; with
        /// maxRange 6, for example, hits reach 10. It then sends the aura and shots and applies the
        /// strike. It returns false when there is no soldier target or no caster.
        /// </summary>
        private bool _OnActiveApplySingle()
        {
            var apply_fi = this._data.apply;
            var target_t = this._target_v.GetSoldierStrict();

            if (target_t != null && this._caster != null)
            {
                if ((this._data.mode & ESkillMode.IgnoreValidation) == ESkillMode.None)
                {
                    if (!apply_fi.ValidateFilters(target_t, this._caster.localId, this._caster.forceId))
                    {
                        return false;
                    }

                    var distance = this._caster.DistanceToSoldier(target_t);
                    var radius_min_limit = this._levelData.minRange;
                    var radius_max_limit = (this._levelData.maxRange) + 4;
                    if (distance > radius_max_limit || distance < radius_min_limit)
                    {
                        return false;
                    }
                }

                this._SendAuraToPosition(this._data.aura_at, target_t.position2d);
                this._SendShotToPosition(this._data.shot_at, target_t.position2d, target_t.radius);
                this._SendShotToPosition(this._phase.shot_at, target_t.position2d, target_t.radius);
                this._SendShotToSelf(this._data.shot_self, target_t.radius);
                this._ApplyTo(target_t);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles a Hand skill whose caster has extra-target slots. The main target is hit first
        /// through _OnActiveApplySingle, whose result is ignored. Then up to that many other
        /// soldiers within maxRange + 4 are struck. With 2 slots and 5 candidates, for example, 2
        /// extras are hit. It always reports success.
        /// </summary>
        private bool _OnActiveApplyMultiSingle()
        {
            var num = _caster.GetInteger("!!普攻额外目标数量");
            if (num <= 0)
            {
                return this._OnActiveApplySingle();
            }

            var apply_fi = this._data.apply;
            var pos2d = this._caster.position2d;
            var target_t = this._target_v.GetSoldierStrict();

            var radius_max_limit = (this._levelData.maxRange) + 4;
            var hits = this._scene.FindInSphere(pos2d, radius_max_limit, (int)apply_fi.soldierType,
                (PlanetSoldier every) =>
                {
                    return every != target_t && apply_fi.ValidateFilters(every, _caster.localId, _caster.forceId)
                    && _caster.DistanceToSoldier(every, 0) <= radius_max_limit;
                });

            var hit_count = Mathf.Min(num, hits.Count);
            _OnActiveApplySingle();
            for (var i = 0; i < hit_count; i++)
            {
                if (this._caster == null)
                {
                    break;
                }

                var target = hits[i];
                if (target != null)
                {
                    this._ApplyTo(target);
                }
            }
            // Returns the pooled result list from FindInSphere.
            hits.Release();

            return true;
        }

        /// <summary>
        /// Chooses between single-target and area application by castRange. A position target sends
        /// the aura and shots to that point. A single-target skill with a soldier target goes to
        /// the single or Hand multi path. An area skill centres its area on the position or on the
        /// soldier. Only the single-target soldier paths can fail.
        /// </summary>
        private bool _OnActiveApply()
        {
            if (this._levelData.castRange <= 0) //单个目标
            {
                Vector3 pos_t;
                float rad_t;
                if (this._target_v.TryGetPositionStrict(out pos_t, out rad_t))
                {
                    this._SendAuraToPosition(this._data.aura_at, pos_t);
                    this._SendShotToPosition(this._data.shot_at, pos_t, rad_t);
                    this._SendShotToPosition(this._phase.shot_at, pos_t, rad_t);
                    // Only single-target position casts send the data's main shot to the point;
                    // soldier paths send it per receiver from _ApplyTo.
                    this._SendShotToPosition(this._data.shot, pos_t, rad_t);
                }
                else if (this._part == EEquipPart.Hand)
                {
                    if (!this._OnActiveApplyMultiSingle())
                    {
                        return false;
                    }
                }
                else
                {
                    if (!this._OnActiveApplySingle())
                    {
                        return false;
                    }
                }
            }
            else  //AOE目标
            {
                Vector3 pos_t;
                float rad_t;
                if (this._target_v.TryGetPositionStrict(out pos_t, out rad_t))
                {
                    this._SendAuraToPosition(this._data.aura_at, pos_t);
                    this._SendShotToPosition(this._data.shot_at, pos_t, rad_t);
                    this._SendShotToPosition(this._phase.shot_at, pos_t, rad_t);

                    this._OnActiveApplyRange(pos_t, this._levelData.castRange, this._levelData.castAngle);
                }
                else
                {
                    PlanetSoldier target_t;
                    if (this._target_v.TryGetSoldierStrict(out target_t))
                    {
                        this._SendAuraToPosition(this._data.aura_at, target_t.position2d);
                        this._SendShotToPosition(this._data.shot_at, target_t.position2d, target_t.radius);
                        this._SendShotToPosition(this._phase.shot_at, target_t.position2d, target_t.radius);
                        this._OnActiveApplyRange(target_t.position2d, this._levelData.castRange, this._levelData.castAngle);
                    }
                }
            }
            return true;
        }

        [NoToLua]
        public void _OnActiveApplyRange(Vector3 pos_at, float range, float angle)
        {
            if (angle <= 0 || angle >= 180)
            {
                var apply_fi = this._data.apply;
                var radius_limit = range + 4;
                // The sphere query uses range, while the filter accepts distances up to range + 4
                // measured with zero radius.
                var hits = this._scene.FindInSphere(pos_at, range, (int)apply_fi.soldierType, (PlanetSoldier every) =>
                {
                    return apply_fi.ValidateFilters(every, this._caster.localId, this._caster.forceId) && (every.DistanceToPoint(pos_at, 0) <= radius_limit);
                });
                // Only the full-circle path scales the cap by the caster's summon-count stat;
                // castLimit 3 with a stat of 0.5 gives (int)4.5 = 4 hits.
                var hit_limit = (int)(this._levelData.castLimit * (1 + this._caster.GetFloat("召唤数量加成(%)")));
                var hit_count = hit_limit > 0 ? Mathf.Min(hit_limit, hits.Count) : hits.Count;
                for (var i = 0; i < hit_count; i++)
                {
                    // OnDestroy nulls _caster, so the loop stops if applying a hit tore this skill
                    // down.
                    if (this._caster == null)
                    {
                        break;
                    }
                    this._ApplyTo(hits[i]);
                }
                hits.Release();

                if ((this._data.mode & ESkillMode.ApplyDecorator) > 0)
                {
                    // A deco_destroy_limit of 0 means no limit.
                    this._scene._DecoratorDie(pos_at, range, this._data.deco_destroy_limit == 0 ? int.MaxValue : this._data.deco_destroy_limit, this);
                }
            }
            else
            {
                var apply_fi = this._data.apply;
                var radius_limit = range + 4;
                var hits = this._scene.FindInSphere(pos_at, range, (int)apply_fi.soldierType, (PlanetSoldier every) =>
                {
                    return apply_fi.ValidateFilters(every, this._caster.localId, this._caster.forceId) && (every.DistanceToPoint(pos_at, 0) <= radius_limit)
                    && (this._caster.DeltaXZAngleRadToPointAbs(every.position2d) <= (angle * MathUtils.TO_RAD));
                });
                var hit_limit = this._levelData.castLimit;
                var hit_count = hit_limit > 0 ? Mathf.Min(hit_limit, hits.Count) : hits.Count;
                for (var i = 0; i < hit_count; i++)
                {
                    if (this._caster == null)
                    {
                        break;
                    }
                    this._ApplyTo(hits[i]);
                }
                hits.Release();

                if ((this._data.mode & ESkillMode.ApplyDecorator) > 0)
                {
                    var objs = this._scene.FindDecoratorInSphere(pos_at, range, 0,
                        (PlanetDecorator every) =>
                        {
                            return (every.data.mode & EDecoratorMode.HitKillable) > 0 && (every.DistanceToPoint(pos_at, 0) <= radius_limit)
                            && (this._caster.DeltaXZAngleRadToPointAbs(every.position2d) <= (angle * MathUtils.TO_RAD));
                        });

                    var deco_every = 0;
                    for (int j = objs.Count, i = 0; i < j; i++)
                    {
                        var obj = objs[i];
                        // Only living decorators count toward deco_destroy_limit, and 0 again
                        // means no limit.
                        if (obj != null && obj.isAlive)
                        {
                            obj.OnDie(false, null);
                            deco_every++;
                            if (this._data.deco_destroy_limit != 0 && deco_every >= this._data.deco_destroy_limit)
                                break;
                        }
                    }
                    objs.Release();
                }
            }
        }

        [NoToLua]
        public void OnDamagePreRecv(Damage dmg)
        {
            this.InvokeScript("OnDamagePreRecv", dmg);
        }

        [NoToLua]
        public void OnDamageExtraRecv(Damage dmg)
        {
            this.InvokeScript("OnDamageExtraRecv", dmg);
        }

        [NoToLua]
        public void OnDamagePostRecv(Damage dmg)
        {
            this.InvokeScript("OnDamagePostRecv", dmg);
        }

        [NoToLua]
        public void OnDamageKilling(Damage dmg)
        {
            // 连杀计数
            if (this._eventCounterId != this._eventId)
            {
                this._eventCounterId = this._eventId;
                this._eventCounter = 1;
            }
            else
            {
                this._eventCounter++;
            }

            if (this._scene != null)
            {
                this._scene.OnDamageKilling(this, dmg, this._eventCounter);
            }
        }

        [NoToLua]
        public static EDamageResult SendStrike(
            IDamageOps dmg_ops, PlanetSoldier rcv, float powerValue, float powerScale, float threatValue,
            SkillData data, SkillLevelData levelData, EEquipPart part, bool isBackground)
        {
            if (dmg_ops == null)
            {
                return EDamageResult.None;
            }

            var caster = dmg_ops.caster;

            if (!caster.isActived || !rcv.isActived)
            {
                return EDamageResult.None;
            }

            if (rcv.isAlive)
            {
                // 中断施法
                if ((data.mode & ESkillMode.InterruptTargetSpell) != 0)
                {
                    rcv.InterruptSpell(caster);
                }
            }

            // 施加BUFF
            if (levelData.buffs != null)
            {
                // A buffRatio of exactly 0 always applies the buffs; any other value is rolled
                // against once for the whole list.
                if (levelData.buffRatio == 0 || UnityEngine.Random.value <= levelData.buffRatio)
                {
                    for (int i = 0, imax = levelData.buffs.Length; i < imax; i++)
                    {
                        rcv.CreateBuff(levelData.buffs[i], caster);
                    }
                }
            }

            // 清除状态.
            if (data.clearState != EVolatileState.None)
            {
                rcv.ClearStates(data.clearState);
            }

            // 场景物体生成
            if (data.summon != 0)
            {
                // Summons at the receiver's position at the level data's summon level.
                _SummonAndClone(
                    data,
                    new Vector2(levelData.summonRange_min, levelData.summonRange),
                    caster,
                    data.summon,
                    levelData.summonLevel,
                    data.suCount,
                    data.suLifetime,
                    data.summon_int,
                    rcv.position2d);
            }
            if (data.deco_summon != 0)
            {
                _SummonDecorator(rcv, data.deco_summon, data.deco_summon_count, data.deco_summon_rate,
                    data.deco_summon_life, data.deco_summon_range_min, data.deco_summon_range_max, data.deco_summon_limit, rcv.position2d);
            }

            // 秒杀目标
            if ((data.mode & ESkillMode.ApplyTargetDestroy) != ESkillMode.None)
            {
                rcv.DestroyDelayed(0f);
            }

            // 造成伤害并返回
            return Damage.CreateBySkill(dmg_ops, rcv, data, levelData, part, powerValue, powerScale, threatValue, isBackground);
        }

        /// <summary>
        /// Strikes one receiver and sends the skill's shots to it. With SendStrikeDirect the strike
        /// runs between the OnPreApply and OnPostApply script hooks, and a hit, critical or miss
        /// effect is chosen from the result flags. Shots and knockback apply whether or not a
        /// direct strike was made.
        /// </summary>
        private void _ApplyTo(PlanetSoldier receiver)
        {
            if (receiver != null)
            {
                // 施加伤害
                if ((this._data.mode & ESkillMode.SendStrikeDirect) != 0)
                {
                    this.InvokeScript("OnPreApply", receiver);
                    var result = Skill.SendStrike(this, receiver,
                        this._powerValue,
                        this._powerScale,
                        this._data.threat,
                        this._data,
                        this._levelData,
                        this._part,
                        this._isBackground);
                    this.InvokeScript("OnPostApply", receiver, result);
                    if ((result & EDamageResult.Hit) != 0)
                    {
                        this._scene.PlayFx(0, this._data.apply_fx, this._caster, receiver);
                        // 暴击效果.
                        if ((result & EDamageResult.Critical) != 0)
                        {
                            this._scene.PlayFx(0, this._data.capply_fx, this._caster, receiver);
                        }
                    }
                    else
                    {
                        // 伤害未命中效果.
                        this._scene.PlayFx(0, this._data.mapply_fx, this._caster, receiver);
                    }
                }

                // 发送到目标
                this._SendShotToSoldier(this._data.shot, receiver);
                this._SendShotToSoldier(this._phase.shot, receiver);

                // 目标打断表现
                if (this._data.drive_dist > 0 && this._data.drive_speed > 0)
                {
                    // Pushes the receiver along the caster's XZ direction toward it, that is, away
                    // from the caster; both distance and speed must be positive.
                    receiver.Drive(this._caster.DirectionXZ(receiver.position2d), this._data.drive_dist, this._data.drive_speed);
                }
            }
        }

        /// <summary>
        /// Makes up to count attempts to place a decorator near pos2d in the active story scene.
        /// Each attempt stops the loop once the receiver's decorator count reaches limit, and
        /// otherwise succeeds when a roll falls below rate. With life above 0, a timer later kills
        /// the decorator and lowers the count again.
        /// </summary>
        private static void _SummonDecorator(PlanetSoldier rcv, int id, int count, float rate, float life, float range_min, float range_max, int limit, Vector3 pos2d)
        {
            if (id != 0 && count > 0)
            {
                var scene = GameStory.GetActiveScene();
                if (scene == null)
                {
                    return;
                }

                for (var i = 0; i < count; i++)
                {
                    if (rcv.decoratorCount >= limit)
                    {
                        break;
                    }
                    var rnd = UnityEngine.Random.value;
                    if (rnd < rate)
                    {
                        var deco_inst = scene.CreateDecorator(0, id, new SDimension(MathUtils.RandomXZ(pos2d, range_min, range_max)));
                        rcv.AddDecratorCount(1);
                        if (life > 0)
                        {
                            scene.CreateAutoTimer(life, 1, (Timer timer) =>
                            {
                                if (deco_inst != null)
                                {
                                    deco_inst.OnDie(false, null);
                                    rcv.AddDecratorCount(-1);
                                }
                            });
                        }
                    }
                }
            }
        }

        [NoToLua]
        public static void _SummonAndClone(SkillData data, Vector2 summon_range, PlanetSoldier src, int summon_id, int summon_level, int summon_count, float summon_life, float summon_int, Vector3 summon_pos)
        {
            if (summon_id != 0 && summon_count > 0)
            {
                var summon_spells = data.subSpells;
                var summon_buffs = data.subBuffs;

                //special handle for clone
                if (summon_id == (-1)) // 分身
                {
                    _InvokeClone(src, summon_pos, (int)(summon_count * (1 + src.GetFloat("召唤数量加成(%)"))), 1, summon_range, summon_life, summon_int, (PlanetSoldier inst) =>
                    {
                        inst.AddFloat("分身削弱(%)", data.summon_weak);
                        PlanetSoldierFx.SetFx(inst, data.summon_fx, data.summonend_fx);
                        if (summon_spells != null)
                            for (int i = 0, imax = summon_spells.Length; i < imax; i++)
                            {
                                var id = summon_spells[i];
                                inst.AddSpell(id);
                            }
                        if (summon_buffs != null)
                            for (int i = 0, imax = summon_buffs.Length; i < imax; i++)
                            {
                                var id = summon_buffs[i];
                                inst.CreateBuff(id, src);
                            }
                    });
                }
                else
                {
                    _InvokeSummon(src, summon_id, summon_level, (int)(summon_count * (1 + src.GetFloat("召唤数量加成(%)"))), summon_life, summon_int, summon_pos, summon_range, (PlanetSoldier inst) =>
                    {
                        // A summon range whose maximum (y) is 0 makes summons face the same way as
                        // src.
                        if (summon_range.y == 0)
                            inst.SetForward(src.forward, true);
                        inst.AddFloat("分身削弱(%)", data.summon_weak);
                        PlanetSoldierFx.SetFx(inst, data.summon_fx, data.summonend_fx);
                        if (summon_spells != null)
                            for (int i = 0, imax = summon_spells.Length; i < imax; i++)
                            {
                                var id = summon_spells[i];
                                inst.AddSpell(id);
                            }
                        if (summon_buffs != null)
                            for (int i = 0, imax = summon_buffs.Length; i < imax; i++)
                            {
                                var id = summon_buffs[i];
                                inst.CreateBuff(id, src);
                            }
                    });
                }
            }
        }

        /// <summary>
        /// Launches a homing shot at rcv and tracks it. When the new shot's instLimit is positive
        /// and the tracked count exceeds it, the oldest tracked shot is released; a limit of 3 with
        /// a fourth shot evicts the first. The count covers every shot this skill tracks, not only
        /// those of the same id.
        /// </summary>
        private void _SendShotToSoldier(int shot_id, PlanetSoldier rcv)
        {
            if (rcv != null && shot_id != 0)
            {
                var shot_data = GameData.LoadShotData(shot_id);
                var shot_inst = Shot.CreateShot(this, shot_data, this._caster, rcv, this._caster);
                if (shot_inst != null)
                {
                    if (this._shots == null)
                    {
                        this._shots = new LinkedList<Shot>();
                    }
                    this._shots.AddLast(shot_inst);
                    var limit = shot_inst.instLimit;
                    if (limit > 0 && this._shots.Count > limit)
                    {
                        var tmpShot = this._shots.First.Value;
                        this._shots.RemoveFirst();
                        tmpShot.Release();
                    }
                }
            }
        }

        /// <summary>
        /// 发送光环.
        /// </summary>
        private void _SendAuraToPosition(int aura_id, Vector3 pos2d)
        {
            if (aura_id != 0)
            {
                this._caster.CreateSoldierAuraAt(aura_id, pos2d);
            }
        }

        /// <summary>
        /// With a shot_count, the caster-to-target offset is rotated about the vertical axis in
        /// equal steps around the caster. A count of 4, for example, fires at 0, 90, 180 and 270
        /// degrees at the target's distance. Otherwise one shot goes to pos2d.
        /// </summary>
        private void _SendShotToPosition(int shot_id, Vector3 pos2d, float tolerance)
        {
            if (this.data.shot_count != 0)
            {
                for (int i = 0, imax = this.data.shot_count; i < imax; ++i)
                {
                    var cur_pos = Quaternion.Euler(0, 360f / imax * i, 0) * (pos2d - this._caster.position2d) + this._caster.position2d;
                    this._SendShot(shot_id, cur_pos, tolerance);
                }
            }
            else
            {
                this._SendShot(shot_id, pos2d, tolerance);
            }
        }

        /// <summary>
        /// Fires only when shot_count is nonzero, aiming each shot 100 units out along the caster's
        /// forward direction rotated in equal steps; a count of 0 sends nothing.
        /// </summary>
        private void _SendShotToSelf(int shot_id, float tolerance)
        {
            if (this.data.shot_count != 0)
            {
                for (int i = 0, imax = this.data.shot_count; i < imax; ++i)
                {
                    var pos = Quaternion.Euler(0, 360f / imax * i, 0) * this._caster.forward * 100f + this._caster.position2d;
                    this._SendShot(shot_id, pos, tolerance);
                }
            }
        }

        /// <summary>
        /// The aim point is randomized within the data's shot offset ring around pos2d before the
        /// shot is created; tracking and eviction work as in _SendShotToSoldier.
        /// </summary>
        private void _SendShot(int shot_id, Vector3 pos2d, float tolerance)
        {
            if (shot_id != 0)
            {
                var shot_data = GameData.LoadShotData(shot_id);
                var shot_inst = Shot.CreateShot(
                    this, shot_data, this._caster,
                    MathUtils.RandomXZ(pos2d, this._data.shot_offset_min, this._data.shot_offset_max), tolerance, this._caster);
                if (shot_inst != null)
                {
                    if (this._shots == null)
                    {
                        this._shots = new LinkedList<Shot>();
                    }
                    this._shots.AddLast(shot_inst);
                    var limit = shot_inst.instLimit;
                    if (limit > 0 && this._shots.Count > limit)
                    {
                        var tmpShot = this._shots.First.Value;
                        this._shots.RemoveFirst();
                        tmpShot.Release();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 测试当前使用距离.
        /// </summary>
        public ERangeCase ValidateUseRange()
        {
            PlanetSoldier who;
            if (this._target_v.TryGetSoldierStrict(out who))
            {
                if (!this._data.select.ValidateFilters(who, this._caster.localId, this._caster.forceId))
                {
                    return ERangeCase.Invalid;
                }
                else
                {
                    var distance = this._caster.DistanceToSoldier(who);
                    if (distance > this._levelData.maxRange)
                    {
                        return ERangeCase.Far;
                    }
                    if (distance < this._levelData.minRange)
                    {
                        return ERangeCase.Near;
                    }
                    return ERangeCase.Fit;
                }
            }
            else
            {
                // Position targets are refreshed before their distance is measured.
                this._target_v.TryUpdate();
                Vector3 pos;
                if (this._target_v.TryGetPositionStrict(out pos))
                {
                    var distance = this._caster.DistanceToPoint(pos);
                    if (distance > this._levelData.maxRange)
                    {
                        return ERangeCase.Far;
                    }
                    if (distance < this._levelData.minRange)
                    {
                        return ERangeCase.Near;
                    }
                    return ERangeCase.Fit;
                }
            }
            return ERangeCase.Invalid;
        }

        /// <summary>
        /// 获取可选目标.
        /// </summary>
        public EntityFilterData GetSelectFilter()
        {
            return this._data.select;
        }

        /// <summary>
        /// 定时器.
        /// </summary>
        public void InvokeAfter(float delay_time, Action block)
        {
            if (this._scene == null || this._localId == 0)
            {
                return;
            }
            var cap_id = this._localId;
            this._scene.InvokeAfter_t(delay_time, (Timer timer) =>
            {
                if (cap_id != 0 && cap_id == this._localId)
                {
                    block();
                }
                else
                {
                    Debug.LogWarning("Skill.InvokeAfter: object already released");
                }
            });
        }

        /// <summary>
        /// 强制冷却(无条件覆盖), time默认为0, 可用以解锁技能.
        /// </summary>
        public void StartCoolingForce(float time)
        {
            if (time > 0f)
            {
                this._cdFullTime = time;
                if (this._cd_timer == null)
                {
                    this._cd_timer = this._scene.CreateAutoTimer(time, 1, this._OnCoolingEnded);
                }
                else if (this._cd_timer.enabled)
                {
                    if (this._cd_timer.remain < time)
                    {
                        // Moves the timer's next tick so that the cooldown ends time seconds from
                        // now.
                        this._cd_timer.next = this._cd_timer.now + time;
                    }
                    return;
                }
                else
                {
                    this._cd_timer.interval = time;
                    this._cd_timer.Ticked = this._OnCoolingEnded;
                    this._cd_timer.enabled = true;
                }
                this._available_fx.Clear();

                this.InvokeScript("OnCoolingStarted");
                if (this.CoolingStarted != null)
                    this.CoolingStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Cooldown length is level cooldown × (1 + the caster's global cooldown stat) ×
        /// _coolingTime. For example, 10 × (1 − 0.2) × 1 gives 8. A result of 0 or less starts
        /// nothing.
        /// </summary>
        public void StartCooling()
        {
            this.StartCoolingForce((this._levelData.cooldown * (1 + this._caster.GetFloat("全局冷却时间加成(%)"))) * _coolingTime);
        }

        /// <summary>
        /// Ends cooling immediately without running any script hook or event.
        /// </summary>
        public void StopCooling()
        {
            if (this._cd_timer != null)
            {
                this._cd_timer.enabled = false;
            }
        }

        /// <summary>
        /// Timer callback that ends cooling and runs the OnCoolingEnded hook.
        /// </summary>
        private void _OnCoolingEnded(Timer timer)
        {
            if (this._cd_timer != null)
            {
                this._cd_timer.enabled = false;
                this.InvokeScript("OnCoolingEnded");
            }
        }

        //目标是否和技能符合条件.
        public bool ValidateSelect(PlanetSoldier who)
        {
            return this._data.select.ValidateFilters(who, this._caster.localId, this._caster.forceId);
        }

        /// <summary>
        /// 检查目标
        /// </summary>
        public bool ValidateTarget()
        {
            if ((this._data.mode & ESkillMode.IgnoreValidation) == 0 && this._levelData.castRange <= 0)
            {
                //校验距离
                var target_t = this._target_v.GetSoldierStrict();
                if (target_t != null)
                {
                    if (!this._data.select.ValidateFilters(target_t, this._caster.localId, this._caster.forceId))
                    {
                        return false;
                    }

                    var radius_min_limit = this._levelData.minRange;
                    var radius_max_limit = (this._levelData.maxRange) + 4;

                    var distance = target_t.DistanceToSoldier(this._caster);
                    if (distance > radius_max_limit || distance < radius_min_limit)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Stops a running cast. In the middle stages _OnStop records the remaining animation time
        /// and the finish hooks are skipped, so there is no finish buff or follow-up spell.
        /// Otherwise _OnFinish runs. Cooling starts only when another soldier caused the interrupt
        /// and the mode lacks NotCooldownOnInterrupted.
        /// </summary>
        public void Interrupt(PlanetSoldier byWho)
        {
            if (!this._isCasting) return;

            if (this._stage != ESkillStage.Start && this._stage != ESkillStage.Finish)
            {
                this._OnStop();
                this._isCasting = false;
                this._stage = ESkillStage.Finish;
            }
            else
            {
                this._stage = ESkillStage.Finish;
                this._OnFinish();
            }

            if (byWho != null && byWho != this._caster && (this._data.mode & ESkillMode.NotCooldownOnInterrupted) == 0)
            {
                this.StartCooling();
            }

            this.InvokeScript("OnInterrupted", byWho);
        }

        /// <summary>
        /// Faces a soldier target other than the caster or a position target, plays the start
        /// effects and shows a range hint sized by castRange.
        /// </summary>
        private void _OnStart()
        {
            if (this._caster != null)
            {
                PlanetSoldier target_t;
                if (this._target_v.TryGetSoldierStrict(out target_t) && target_t != this._caster)
                {
                    this._caster.LookAt(target_t);
                    this._scene.PlayFx(0, this._data.start_target_fx, this._caster, target_t);
                    this._scene.ShowStaticRangeHint(target_t.position2d, this._levelData.castRange, this._levelData.hintTime);
                }
                else
                {
                    Vector3 pos;
                    if (this._target_v.TryGetPositionStrict(out pos))
                    {
                        this._caster.LookAtPosition(pos);
                        this._scene.PlayFx(0, this._data.start_target_fx, this._caster, pos);
                        this._scene.ShowStaticRangeHint(pos, this._levelData.castRange, this._levelData.hintTime);
                    }
                }

                this._scene.PlayFx(0, this._data.start_fx, this._caster);
            }
        }

        /// <summary>
        /// Faces the target again and plays the ready animation when readyTime exceeds 0.15 s. The
        /// free animation plays whenever one is named, whatever the ready time.
        /// </summary>
        private void _OnReady()
        {
            if (this._caster != null)
            {
                PlanetSoldier who;
                if (this._target_v.TryGetSoldierStrict(out who) && who != this._caster)
                {
                    this._caster.LookAt(who);
                }
                else
                {
                    Vector3 pos2d;
                    if (this._target_v.TryGetPositionStrict(out pos2d))
                    {
                        this._caster.LookAtPosition(pos2d);
                    }
                }

                if (this._data.readyTime > 0.15f)
                {
                    if (this._weaponAnim)
                    {
                        this._animTag = AnimationHelper.SkillReady(this._caster.weaponType);
                        this._caster.PlayAnim(this._animTag, this._speedFinal, this._data.readyTime);
                    }
                    else if (!string.IsNullOrEmpty(this._data.readyAnim))
                    {
                        this._animTag = this._data.readyAnim;
                        this._caster.PlayAnim(this._animTag, this._speedFinal, this._data.readyTime);
                    }
                }

                if (!string.IsNullOrEmpty(this._data.freeAnim))
                {
                    this._caster.PlayAnim(this._data.freeAnim, this._speedFinal);
                }
            }

            this.InvokeScript("OnReady");
        }

        /// <summary>
        /// With RetargetedRepeat, each later phase picks a random valid soldier within maxRange of
        /// the caster; when none is found the old target stays.
        /// </summary>
        private void _OnRepeat()
        {
            if ((this._data.mode & ESkillMode.RetargetedRepeat) != 0)
            {
                var who = this._scene.GetRandom(this._caster.localId, this._caster.forceId, this._data.select, this._caster.position2d, this._levelData.maxRange);
                if (who != null)
                {
                    this._SetTargetSoldier(who);
                }
            }
        }

        /// <summary>
        /// 转身到当前目标的逻辑.
        /// </summary>
        private void _OnUpdatePhase(float deltaTime)
        {
            Vector3 pos_at;
            if ((_data.cmode & ESkillCombatMode.RealtimeForward) != 0 && _target_v.TryGetPosition(out pos_at))
            {
                var old_forward = _caster.forward;
                var new_forward = Vector3.Normalize(_caster.DirectionXZ(pos_at));

                var a_angle = MathUtils.DeltaXZAngleRad(new_forward, old_forward);
                if (a_angle != 0)
                {
                    const float TEN_DEG_TO_RAD = 10f * MathUtils.TO_RAD;
                    var t = TEN_DEG_TO_RAD * deltaTime / a_angle;
                    _caster.SetForward(Vector3.Slerp(old_forward, new_forward, t), true);
                }
            }
        }

        /// <summary>
        /// 进入施法准备阶段. (客户端用于播放初始化动作)
        /// </summary>
        private bool _OnBegin()
        {
            if ((_data.mode & ESkillMode.TryUpdateOnPhase) != 0 && _target_v.TryUpdate())
            {
                _caster.LookAtPosition(_target_v.GetPosition());
            }

            if (!this.ValidateTarget())
            {
                return false;
            }

            // Without an override, each phase plays its own cast animation when castTime exceeds
            // 0.15 s. With the override, one animation covers the full time of all phases.
            if (string.IsNullOrEmpty(_data.castAnim_ov))
            {
                var castTime = this._phase.castTime;
                if (castTime > 0.15f)
                {
                    if (this._weaponAnim)
                    {
                        var tmpAnimTag = AnimationHelper.SkillCast(this._caster.weaponType);
                        // Stopping a tag equal to the one already playing makes the same animation
                        // start over.
                        if (tmpAnimTag == this._animTag)
                        {
                            _caster.StopAnim(this._animTag);
                        }
                        this._animTag = tmpAnimTag;
                        this._caster.PlayAnim(this._animTag, this._speedFinal, castTime, 0.1f);
                    }
                    else if (!string.IsNullOrEmpty(this._phase.castAnim))
                    {
                        var tmpAnimTag = this._phase.castAnim;
                        if (tmpAnimTag == this._animTag)
                        {
                            _caster.StopAnim(this._animTag);
                        }
                        this._animTag = tmpAnimTag;
                        this._caster.PlayAnim(this._animTag, this._speedFinal, castTime, 0.1f);
                    }
                }
            }
            else
            {
                var animTime = this._data.GetFullPhaseTime();
                if (animTime > 0.15f)
                {
                    var tmpAnimTag = _data.castAnim_ov;
                    if (tmpAnimTag == this._animTag)
                    {
                        _caster.StopAnim(this._animTag);
                    }
                    this._animTag = tmpAnimTag;
                    this._caster.PlayAnim(this._animTag, this._speedFinal, animTime);
                }
            }

            this._caster.SetSpellProgress(0);

            // 技能施法特效(施放阶段).
            this._scene.PlayFx(0, this._data.begin_fx, this._caster);
            PlanetSoldier dock_ref;
            if (this._target_v.TryGetSoldierStrict(out dock_ref))
            {
                if (!string.IsNullOrEmpty(this._data.bind_self) && dock_ref.SetDocking(this._caster.GetBindPoint(this._data.bind_self)))
                {
                    this._docking = dock_ref;
                }
                this._scene.PlayFx(0, this._data.begin_at_fx, dock_ref.position2d);
            }
            else
            {
                Vector3 cast_pos;
                if (this._target_v.TryGetPositionStrict(out cast_pos))
                {
                    this._scene.PlayFx(0, this._data.begin_at_fx, cast_pos);
                }
            }

            this._dispatcher.Dispatch("OnBegin", this);

            return true;
        }

        /// <summary>
        /// 施法中阶段.
        /// </summary>
        private void _OnCasting()
        {
            if (this._dispatcher != null)
            {
                this.InvokeScript("OnCasting");
            }
        }

        /// <summary>
        /// 施法完成阶段.
        /// </summary>
        private void _OnEnd()
        {
        }

        /// <summary>
        /// Plays the idle animation only without a cast-animation override and when castIdle
        /// exceeds 0.15 s.
        /// </summary>
        private void _OnIdle()
        {
            if (string.IsNullOrEmpty(_data.castAnim_ov) && this._phase.castIdle > 0.15f)
            {
                if (this._weaponAnim)
                {
                    this._animTag = AnimationHelper.SkillIdle(this._caster.weaponType);
                    this._caster.PlayAnim(this._animTag, this._speedFinal);
                }
                else if (!string.IsNullOrEmpty(this._phase.idleAnim))
                {
                    this._animTag = this._phase.idleAnim;
                    this._caster.PlayAnim(this._animTag, this._speedFinal);
                }
            }
        }

        /// <summary>
        /// Records when the interrupted animation would have ended. This is the remaining stage
        /// time plus the later stage times of the current phase, times _speedFinal. For example,
        /// Cast with 0.2 left, castEnd 0.3, castIdle 0.5 and speed 1 gives now + 1.0; later phases
        /// are not counted. It then stops the animation and undocks.
        /// </summary>
        private void _OnStop()
        {
            if (this._stage == ESkillStage.Cast)
            {
                // 计算剩余动画.
                this._delayTime = this._scene.now + Mathf.Max(this._stageTime + this._phase.castEnd + this._phase.castIdle, 0) * _speedFinal;
            }
            else if (this._stage == ESkillStage.End)
            {
                this._delayTime = this._scene.now + Mathf.Max(this._stageTime + this._phase.castIdle, 0) * _speedFinal;
            }
            else if (this._stage == ESkillStage.Idle)
            {
                this._delayTime = this._scene.now + Mathf.Max(this._stageTime, 0) * _speedFinal;
            }

            // 停止动画.
            this._caster.StopAnim(this._animTag);
            this._animTag = null;
            this._caster.SetSpellProgress(0f);

            if (this._docking != null)
            {
                this._docking.SetDocking();
                this._docking = null;
            }
        }

        /// <summary>
        /// Ends a completed or idle-interrupted cast. It grants the finish buff and launches the
        /// follow-up spell in the background at this level. It then resets casting state,
        /// dispatches OnFinish, stops animation and undocks. Finally it optionally kills or
        /// destroys the caster.
        /// </summary>
        private void _OnFinish()
        {
            this._caster.CreateBuff(this._levelData.finish_buff, this._caster);

            // 后续技能发布.
            this._caster.LaunchBackgroundSpell(this._data.finish_spell, this._level);
            this._isCasting = false;
            this._delayTime = 0;
            this._scene.PlayFx(0, this._data.finish_fx, this._caster);
            this._dispatcher.Dispatch("OnFinish", this);

            // 停止动画.
            this._caster.StopAnim(this._animTag);
            this._animTag = null;

            if (this._docking != null)
            {
                this._docking.SetDocking();
                this._docking = null;
            }

            if ((this._data.mode & ESkillMode.SelfDieAfterFinish) != 0)
            {
                this._caster.DieDelayed();
            }

            if ((_data.cmode & ESkillCombatMode.SelfDestroyAfterFinish) != 0)
            {
                _caster._DestroyDelayed(0, true);
            }
        }

        /// <summary>
        /// Sets the external speed term; the final speed never drops below 0.01, so _speedAdd 1
        /// with an external term of -1.5 gives 0.01.
        /// </summary>
        public void SetSpeedExt(float speed)
        {
            if (this._speedExt != speed)
            {
                this._speedExt = speed;
                this._speedFinal = Mathf.Max(this._speedAdd + this._speedExt, 0.01f);
            }
        }

        /// <summary>
        /// Adds to the accumulated speed term, so repeated calls stack; 0 is ignored.
        /// </summary>
        public void AmplifySpeed(float factor)
        {
            if (factor != 0)
            {
                this._speedAdd += factor;
                this._speedFinal = Mathf.Max(this._speedAdd + this._speedExt, 0.01f);
            }
        }

        public void AmplifyStrikePower(float factor)
        {
            this._powerScale += factor;
        }

        /// <summary>
        /// Lowers the cooldown multiplier. A factor of 0.3 gives 0.7, and totals of 1 or more make
        /// StartCooling start nothing.
        /// </summary>
        public void AmplifyCoolingTime(float factor)
        {
            this._coolingTime -= factor;
        }

        public void Discard()
        {
            this._target_v.Discard();
        }

        #region 检查目标

        /// <summary>
        /// Stores the point with the caster's normalized XZ direction toward it.
        /// </summary>
        private void _SetTargetPosition(Vector3 position2d)
        {
            this._target_v.SetPosition(position2d, Vector3.Normalize(this._caster.DirectionXZ(position2d)));
        }

        private void _SetTargetPosition(PlanetSoldier who)
        {
            this._target_v.SetPosition(who);
        }

        /// <summary>
        /// Stores a soldier target; a soldier of another force is also added to the caster's threat
        /// list with a value of -1.
        /// </summary>
        private bool _SetTargetSoldier(PlanetSoldier who)
        {
            if (who == null)
            {
                return false;
            }
            else
            {
                this._target_v.SetSoldier(who);
                if (who.forceId != this._caster.forceId)
                {
                    this._caster.threats.Add(who, -1f, true);
                }
                return true;
            }
        }

        /// <summary>默认技能施放简单AI. 在没有强制目标的情况下选择一个最优目标.</summary>
        /// <returns>不重要</returns>
        public PlanetSoldier TryGetTarget(Vector3 pos2d, float range, PlanetSoldier f_target = null, ESkillArgs args = ESkillArgs.None)
        {
            var locked = this._caster.locked;
            if (locked != null)
            {
                if (this._data.select.ValidateFilters(locked, this._caster.localId, this._caster.forceId))
                {
                    return locked;
                }
                else
                {
                    return null;
                }
            }

            if (this._caster.CheckStates(EVolatileState.FlagSeeker))
            {
                var flaged_who = default(PlanetSoldier);
                var flaged_dist = float.MaxValue;
                var general_who = default(PlanetSoldier);
                var general_dist = float.MaxValue;
                // One pass keeps the nearest flagged and the nearest unflagged soldier separately,
                // measured from the search centre.
                this._scene.ForRange(this._caster.localId, this._caster.forceId, this._data.select, pos2d, range, (Vector3 pos2dRef, PlanetSoldier one) =>
                {
                    var xz_dist = one.DistanceToPoint(pos2dRef);
                    if (one.CheckStates(EVolatileState.Flaged))
                    {
                        if (xz_dist < flaged_dist)
                        {
                            flaged_who = one;
                            flaged_dist = xz_dist;
                        }
                    }
                    else
                    {
                        if (xz_dist < general_dist)
                        {
                            general_who = one;
                            general_dist = xz_dist;
                        }
                    }
                });
                if (flaged_who != null)
                {
                    return flaged_who;
                }

                var strong_who = f_target;
                if (strong_who != null && this._data.select.ValidateFilters(strong_who, this._caster.localId, this._caster.forceId))
                {
                    return strong_who;
                }
                if ((args & ESkillArgs.FromIntent) != ESkillArgs.None)
                {
                    strong_who = this._caster.target;
                    if (strong_who != null && this._data.select.ValidateFilters(strong_who, this._caster.localId, this._caster.forceId))
                    {
                        return strong_who;
                    }
                }
                if ((args & ESkillArgs.FromThreat) != ESkillArgs.None)
                {
                    var target = this._caster.threats.SearchAuto(this._caster.favKind, (PlanetSoldier who) =>
                    {
                        return this._data.select.ValidateFilters(who, this._caster.localId, this._caster.forceId);
                    });
                    if (target != null)
                    {
                        return target;
                    }
                }
                return general_who;
            }

            if ((args & ESkillArgs.ByScript) != ESkillArgs.None)
            {
                var forcelets = this._caster.InvokeScript("TryGetTarget", this, range) as PlanetSoldier;
                if (forcelets != null)
                {
                    return forcelets;
                }
            }

            {
                var strong_who = f_target;
                if (strong_who != null && this._data.select.ValidateFilters(strong_who, this._caster.localId, this._caster.forceId))
                {
                    return strong_who;
                }
                if ((args & ESkillArgs.FromIntent) != ESkillArgs.None)
                {
                    strong_who = this._caster.target;
                    if (strong_who != null && this._data.select.ValidateFilters(strong_who, this._caster.localId, this._caster.forceId))
                    {
                        return strong_who;
                    }
                }

                if ((args & ESkillArgs.FromThreat) != ESkillArgs.None)
                {
                    var select = this._data.select;
                    var target = this._caster.threats.SearchAuto(this._caster.favKind, (PlanetSoldier who) =>
                    {
                        return select.ValidateFilters(who, this._caster.localId, this._caster.forceId);
                    });
                    if (target != null)
                    {
                        return target;
                    }
                }
            }

            if ((this.data.mode & ESkillMode.RandomSelect) != 0)
            {
                // The random pick searches around the caster within maxRange, not around pos2d
                // within range.
                var who = this._scene.GetRandom(this._caster.localId, this._caster.forceId, this._data.select, this._caster.position2d, this._levelData.maxRange);
                if (who != null)
                {
                    return who;
                }
            }
            {
                float distance;
                var who = this._scene.GetNearest(this._caster.localId, this._caster.forceId, this._caster.favKind, this._data.select, pos2d, range, pos2d, null, out distance);
                if (who != null)
                {
                    return who;
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Includes the data's id and name, or reports a skill without data.
        /// </summary>
        public override string ToString()
        {
            return this._data != null ? string.Format("Skill:{0}_{1}", this._data.id, this._data.name) : "Skill:Null";
        }
    }
}
