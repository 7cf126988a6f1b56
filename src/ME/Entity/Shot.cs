/*
 * Implements the shared lifetime of skill projectiles in a planet scene. Two static CreateShot
 * factories choose a concrete subclass from the shot data's move type, configure it and enable it,
 * which registers it as a scene logic unit. Each UpdateLogic tick scales the delta by a time-scale
 * amplifier and runs the subclass's OnUpdate, which moves the shot through _TrySetPosition2d and
 * _UpdatePosition. Hits go through _ApplyTo and _ExplodeAt, which spend hit and activation
 * counters. Release runs once and undoes in OnRelease the caster states, carried and pulled
 * soldiers, buffs and game object that OnCreate and hits set up.
 */
using LuaInterface;
using ME.AI.PF;
using ME.AI.QT;
using ME.Assets.Proxy;
using ME.Media.Actor;
using ME.Scene;
using ME.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ME.Entity
{
    /// <summary>
    /// Subclasses supply OnUpdate for movement and _OnTargetChanged to react to a new target;
    /// carrying, pulling, striking, buffs and teardown live here. The actor, shape, equip and level
    /// members return fixed empty values, so a shot can act as a rule actor and damage source
    /// without those features.
    /// </summary>
    [LuaInterface.LuaBind]
    public abstract class Shot : MonoBehaviour, IRuleActor, IDamageOps, ILogicUnit, IStateFactor, IObject
    {
        protected PlanetScene _scene;
        protected ShotData _shot_data;
        protected SkillData _skill_data;
        protected SkillLevelData _skill_leveldata;
        protected EntityFilterData _select;
        protected EntityFilterData _apply;
        protected Transform _transform;
        protected EEquipPart _part;
        /// <summary>
        /// Each constructed shot takes the next value of the static counter below, giving it a
        /// sequence number that ToString prints; released shots do not give their numbers back.
        /// </summary>
        protected int _instanceId = ++_instanceIdGen;
        protected static int _instanceIdGen = 0;
        protected int _localId;
        protected int _forceId;
        protected Skill _skill;
        /// <summary>
        /// The skill's power scale times one plus the shot's own bonus, set in OnCreate and passed
        /// with every strike.
        /// </summary>
        protected float _powerScale;
        /// <summary>
        /// Copied from the shot data; it sizes the bounding box and is the smallest range
        /// _ExplodeAt will search.
        /// </summary>
        protected float _radius;
        /// <summary>
        /// Real seconds the last OnUpdate call took, measured in UpdateLogic.
        /// </summary>
        protected float _profiling = 0;
        /// <summary>
        /// Last visibility given to SetVisible; it starts true so the first SetVisible(false) does
        /// reach the renderer.
        /// </summary>
        protected bool _inVision = true;
        protected PlanetSoldier _caster;
        protected TargetUnion _target;
        /// <summary>
        /// Created on the first AddBuff; null means the shot has never had a buff.
        /// </summary>
        protected LinkedList<ShotBuff> _buffs;
        protected PropertyRuleRuntime _rules;
        protected RefProperties _properties;
        /// <summary>
        /// Kept so the change handler can read the new value from the same reference it subscribed
        /// to.
        /// </summary>
        protected RefProperties.FloatRef _timeScaleRef;

        /// <summary>
        /// Strikes left in the current activation; each _ExplodeAt resets it to at least 1. The
        /// shot has no limit on hits across activations, only per activation.
        /// </summary>
        protected int _hitCount;
        /// <summary>
        /// Activations left; _ExplodeAt decrements it and releases the shot when it reaches zero.
        /// </summary>
        protected int _actCount;
        /// <summary>
        /// _pulling holds the soldiers currently dragged along with the shot and _pulled records
        /// who was taken, so nobody is pulled twice. Both are created together on the first pull
        /// and dropped in OnRelease.
        /// </summary>
        protected List<PlanetSoldier> _pulling;
        protected List<PlanetSoldier> _pulled;
        /// <summary>
        /// Soldier ridden in Taxi mode, and the height it had when picked up, which OnRelease
        /// restores.
        /// </summary>
        protected PlanetSoldier _take;
        protected float _takeOnHeight;
        /// <summary>
        /// Current logical position; _UpdatePosition always stores it after the scene has wrapped
        /// it.
        /// </summary>
        protected Vector3 _position2d;
        protected AABB _aabb;
        /// <summary>
        /// Spatial node that currently holds this shot; null before the first insert and after
        /// release.
        /// </summary>
        protected QuadNode<Shot> _node;
        /// <summary>
        /// Parallel lists: the buff id at index i is applied with the caster at index i to every
        /// receiver a strike hits.
        /// </summary>
        protected List<int> _receiverBuffs;
        protected List<PlanetSoldier> _receiverBuffCasters;
        /// <summary>
        /// Effects created by CreateBuffEffect, keyed by buff id; created on first use.
        /// </summary>
        protected Dictionary<int, GameObjectProxy> _buffFxs;

        /// <summary>
        /// Set once by Release; afterwards enabling, time scaling and 3D placement are ignored.
        /// </summary>
        protected bool _isDisposed;
        protected bool _isEnabled;

        // 逻辑速度
        private float _timeScaleAmp=0;

        public int id { get { return _shot_data.id; } }
        public int hitCount { get { return _hitCount; } }
        public int actCount { get { return _actCount; } }
        /// <summary>
        /// True while at least one activation is left.
        /// </summary>
        public bool isActive { get { return _actCount > 0; } }

        public int nodeType { get { return 0; } }
        public AABB aabb { get { return _aabb; } }

        protected abstract void OnUpdate(float deltaTime);

        protected abstract void _OnTargetChanged();
        public PlanetScene scene
        {
            get { return _scene; }
        }
        public int instLimit {
            get { return _shot_data.instance; }
        }

        public PlanetSoldier caster
        {
            get { return _caster; }
        }

        public float radius {
            get { return _radius; }
        }

        /// <summary>
        /// Always the world right vector, whatever direction the shot is travelling.
        /// </summary>
        public Vector3 forward
        {
            get { return Vector3.right; }
        }

        public float profiling
        {
            get { return _profiling; }
        }

        /// <summary>
        /// These two expose the pull lists directly; both are null until something has been pulled
        /// and after release.
        /// </summary>
        public List<PlanetSoldier> pulling_Internal
        {
            get { return _pulling; }
        }

        public List<PlanetSoldier> pulled_Internal
        {
            get { return _pulled; }
        }

        public int localId
        {
            get { return _localId; }
        }

        /// <summary>
        /// The members from here to _InvokeF answer the actor interfaces with fixed empty results:
        /// level 0, no actor proxy, equips or shapes, and the push and pop calls do nothing.
        /// </summary>
        public int level
        {
            get { return 0; }
        }

        public ActorProxy actorProxy
        {
            get { return null; }
        }

        public PropertyRuleRuntime rules
        {
            get { return _rules; }
        }

        public EquipRuntime equips
        {
            get { return null; }
        }

        public ShapeStack shapes { get { return null; } }
        public bool supportShape { get { return false; } }
        public void PushShape(Shape shape) { }
        public void PopShape(Shape shape) { }

        public bool supportActor { get { return false; } }

        public ActorStackEntry PushActorStack(ActorData data)
        {
            return null;
        }

        public void PopActorStack(ActorStackEntry entry) { }

        public RefProperties properties
        {
            get { return _properties; }
        }
        public int _InvokeF(string name, float arg0)
        {
            return 0;
        }

        public bool isDisposed
        {
            get { return _isDisposed; }
        }

        public bool isEnabled
        {
            get
            {
                return _isEnabled;
            }

            // Ignored after disposal and when the value does not change, so OnEnabled and
            // OnDisabled only run on a real transition and the scene never gets the same add or
            // remove twice in a row.
            set
            {
                if (!_isDisposed && _isEnabled != value)
                {
                    _isEnabled = value;
                    if (_isEnabled)
                    {
                        OnEnabled();
                    }
                    else
                    {
                        OnDisabled();
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the amplifier; the property change handler also lands here, so a property
        /// update discards anything added by AmplifyTimeScale.
        /// </summary>
        public void SetTimeScale(float value)
        {
            if (!_isDisposed)
            {
                _timeScaleAmp = value;
            }
        }

        /// <summary>
        /// Accumulates onto the amplifier: a 0.2 amplifier plus 0.3 gives 0.5, so later ticks run
        /// at 1.5 times speed.
        /// </summary>
        public void AmplifyTimeScale(float value)
        {
            if (!_isDisposed)
            {
                _timeScaleAmp += value;
            }
        }

        /// <summary>
        /// Sets _isDisposed before anything else, so the OnDestroy call that DestroyImmediate
        /// triggers at the end of OnRelease re-enters and returns at once. A still-enabled shot is
        /// first taken off the scene's logic units so it gets no more ticks during teardown.
        /// </summary>
        public void Release()
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
                if (_isEnabled)
                {
                    _isEnabled = false;
                    OnDisabled();
                }
                OnRelease();
            }
        }

        /// <summary>
        /// Registers with the scene's logic units; OnDisabled removes it. Both are reached only
        /// through isEnabled transitions or Release.
        /// </summary>
        protected virtual void OnEnabled()
        {
            _scene.AddLogicUnit(this);
        }

        protected virtual void OnDisabled()
        {
            _scene.RemoveLogicUnit(this);
        }

        public void UpdateLogic(float deltaTime)
        {
            // With an amplifier of 0.5, a 0.02 s tick becomes 0.03 s. Any amplifier at or below -1
            // is clamped so the factor is 0.000001, which keeps time creeping forward instead of
            // stopping or reversing.
            deltaTime *= 1 + (_timeScaleAmp <= -1 ? -0.999999f : _timeScaleAmp);
            // Zero or negative deltas skip OnUpdate and leave the previous profiling value in
            // place.
            if (deltaTime > 0)
            {
                float profileTick = Time.realtimeSinceStartup;
                OnUpdate(deltaTime);
                _profiling = Time.realtimeSinceStartup - profileTick;
            }
        }

        /// <summary>
        /// Teardown in a fixed order: the summon, spatial node and scene removal happen even when
        /// the scene is already disposed, while buffs, effects, states, carried soldiers and caster
        /// follow-ups only run for a live scene.
        /// </summary>
        protected void OnRelease()
        {
            // Summons at the shot's last ground position, with the height zeroed, before any scene
            // check.
            if (_shot_data.summon_id != 0)
            {
                Vector3 sp = _position2d;
                sp.y = 0;
                Skill._SummonAndClone(_skill_data, new Vector2(0, _shot_data.summon_range), _caster, _shot_data.summon_id, _shot_data.summon_level, _shot_data.summon_count, _shot_data.summon_life, _shot_data.summon_int, sp);
            }
            if (_node!=null)
            {
                _node.Delete(this);
                _node = null;
            }
            // A shot that never received a scene stops here, after the summon and node removal.
            if (_scene == null)
            {
                return;
            }
            _scene.RemoveShot(this);
            // Once the scene itself is disposed, the remaining effects and soldier updates are
            // skipped.
            if (_scene.isDisposed)
            {
                return;
            }

            // Goes through the copying iterator so a buff that removes itself during OnShotDestroy
            // does not disturb the walk.
            ForEachBuff_safe((buff) => {
                buff.OnShotDestroy();
            });
            _scene.PlayFx(0, _shot_data.destroy_fx, _position2d);

            // Pops the caster state that OnCreate pushed for the same shot.
            if (_shot_data.state != 0)
            {
                _caster.PullSingleState(_shot_data.state, this);
            }

            if (_pulling != null)
            {
                _pulled.Clear();
                for (int i = 0, n = _pulling.Count; i < n; i++)
                {
                    PlanetSoldier ps = _pulling[i];
                    if (ps != null)
                    {
                        // A pulled soldier is dropped at the shot's position only if that cell is
                        // reachable for it; otherwise it stays where the last pull update put it.
                        if (!ps.IsUnreachable((int)_position2d.x, (int)_position2d.z))
                        {
                            ps.SetPosition2d(_position2d);
                        }
                        // Pops the Managed state that _PullObject pushed, handing the soldier back
                        // to its own control.
                        ps.PullSingleState(EVolatileState.Managed, this);
                        if ((_shot_data.mode & EShotMode.DrivePull) != 0)
                        {
                            _DriveObject(ps);
                        }
                    }
                }
                _pulling.Clear();
                _pulled = null;
                _pulling = null;
            }
            if (_take != null)
            {
                // Puts the carried soldier at the shot's final ground position but at the height
                // it had when it boarded in OnCreate.
                _take.Offset(new Vector3(_position2d.x, _takeOnHeight, _position2d.z), 40);
                _take.StopAnim(_shot_data.taxion_anim);
                _take.PlayAnim(AnimationHelper.Ready(_take.weaponType));
                _take.PlayFx(_shot_data.taxioff_fx);
                _take.PullSingleState(EVolatileState.Managed, this);
                _take = null;
            }

            // The skill is null here if OnSkillDestroyed already ran, so a skill that went away
            // first is not called back.
            if (_skill != null)
            {
                _skill.OnShotDestroyed(this);
                _skill = null;
            }

            // Caster follow-ups chosen by mode flags: activate the next skill, zero energy, then
            // launch each listed background spell in order.
            if (_caster != null)
            {
                if ((_shot_data.mode & EShotMode.ActivateNext) != 0)
                {
                    _caster._ActivateNext();    // 激活下一技能
                }
                if ((_shot_data.mode & EShotMode.ZeroCasterEnergy) != 0)
                {
                    _caster.SetEnergy(0);
                }
                if (_shot_data.spells != null && _shot_data.spells.Length > 0)
                {
                    for (int i = 0, n = _shot_data.spells.Length; i < n; i++)
                    {
                        _caster.LaunchBackgroundSpell(_shot_data.spells[i], 0, false);
                    }
                }
            }

            // The resulting OnDestroy calls Release, which does nothing because _isDisposed is
            // already set.
            if (this.isActiveAndEnabled)
            {
                DestroyImmediate(gameObject);
            }
        }

        /// <summary>
        /// Covers destruction started from outside by running the same teardown; after an earlier
        /// Release it does nothing.
        /// </summary>
        void OnDestroy()
        {
            Release();
        }

        /// <summary>
        /// Builds the shot kinds that follow a soldier. A missing skill, data, source or target
        /// gives null, and move types not listed here go to the position overload, with the
        /// target's position as the point and its radius as the tolerance.
        /// </summary>
        public static Shot CreateShot(Skill skill, ShotData shotData, PlanetSoldier src, PlanetSoldier target, PlanetSoldier take)
        {
            if (shotData == null || src == null || skill == null || target == null)
            {
                return null;
            }
            Shot shot = null;
            PlanetScene scene = src.scene;
            switch (shotData.type)
            {
                case EMoveType.Target:
                    {
                        // Spawns on the target when CreateAtTarget is set, otherwise on the
                        // caster.
                        Vector3 ps = (shotData.mode & EShotMode.CreateAtTarget) != 0 ? target.position2d : src.position2d;
                        TargetShot pt = scene._CreateShot<TargetShot>(0, ps, skill, shotData, src, take);
                        if (pt != null)
                        {
                            shot = pt;
                            pt.speed = shotData.speed;
                            pt.spaceSlice = shotData.radius;
                            pt.SetTargetSoldier(target);
                            pt.ClearWait();
                            // Enabling comes last so the shot is only registered for ticks once
                            // speed, slice and target are set.
                            pt.isEnabled = true;
                        }
                    }
                    break;
                case EMoveType.ToCaster:
                    {
                        // This kind always starts at the target's position, whatever the
                        // CreateAtTarget flag says.
                        Vector3 ps = target.position2d;
                        CasterShot cs = scene._CreateShot<CasterShot>(0, ps, skill, shotData, src, take);
                        if (cs != null)
                        {
                            shot = cs;
                            cs.speed = shotData.speed;
                            cs.spaceSlice = shotData.radius;
                            cs.SetTargetSoldier(target);
                            cs.ClearWait();
                            cs.isEnabled = true;
                        }
                    }
                    break;
                case EMoveType.TargetPosition:
                    {
                        Vector3 ps = (shotData.mode & EShotMode.CreateAtTarget) != 0 ? target.position2d : src.position2d;
                        TargetPositionShot tps = scene._CreateShot<TargetPositionShot>(0, ps, skill, shotData, src, take);
                        if (tps != null)
                        {
                            shot = tps;
                            tps.speed = shotData.speed;
                            tps.spaceSlice = shotData.radius;
                            tps.SetTargetSoldier(target);
                            tps.ClearWait();
                            tps.isEnabled = true;
                        }
                    }
                    break;
                default:
                    {
                        return CreateShot(skill, shotData, src, target.position2d, target.radius, take);
                    }
            }
            return shot;
        }

        /// <summary>
        /// 创建飞行道具
        /// </summary>
        /// <param name="take">载具</param>
        public static Shot CreateShot(Skill skill, ShotData shotData, PlanetSoldier src, Vector3 target_pos, float tolerance, PlanetSoldier take)
        {
            // Builds the shot kinds that fly toward a point. The target soldier may be absent
            // here, and tolerance is handed on to SetTargetPosition.
            if (shotData == null || src == null || skill == null)
            {
                return null;
            }
            PlanetScene scene = src.scene;
            // Spawns on the target point when CreateAtTarget is set, otherwise on the caster.
            Vector3 at = (shotData.mode & EShotMode.CreateAtTarget) != 0 ? target_pos : src.position2d;
            Shot shot = null;
            switch (shotData.type)
            {
                case EMoveType.Straight:
                    {
                        StraightShot ss = scene._CreateShot<StraightShot>(0, at, skill, shotData, src, take);
                        if (ss != null)
                        {
                            shot = ss;
                            ss.speed = shotData.speed;
                            // Time needed to cover one radius: radius 2 at speed 10 gives 0.2; a
                            // speed of zero or less gives 0 instead of a division by zero.
                            ss.timeSlice = shotData.speed <= 0 ? 0 : (shotData.radius / shotData.speed);
                            ss.distanceMax = shotData.distance;
                            ss.SetTargetPosition(target_pos, tolerance);
                            ss.isEnabled = true;
                        }
                    }
                    break;
                case EMoveType.StraightTo:
                    {
                        StraightShot ss = scene._CreateShot<StraightShot>(0, at, skill, shotData, src, take);
                        if (ss != null)
                        {
                            shot = ss;
                            ss.speed = shotData.speed;
                            ss.timeSlice = shotData.speed <= 0 ? 0 : (shotData.radius / shotData.speed);
                            // Unlike Straight, the range is exactly the distance to the point, so
                            // the shot stops there rather than at the data's distance.
                            ss._set_vpos = true;
                            ss._set_vpos_val = target_pos;
                            ss.distanceMax = scene.Distance(at, target_pos);
                            ss.SetTargetPosition(target_pos, tolerance);
                            ss.isEnabled = true;
                        }
                    }
                    break;
                case EMoveType.IntervalStraightMove:
                    {
                        IntervalStraightShot iss = scene._CreateShot<IntervalStraightShot>(0, at, skill, shotData, src, take);
                        if (iss != null)
                        {
                            shot = iss;
                            iss.speed = shotData.speed;
                            iss.timeSlice = shotData.speed <= 0 ? 0 : (shotData.radius / shotData.speed);
                            iss.distanceMax = shotData.distance;
                            iss.SetTargetPosition(target_pos, tolerance);
                            iss.isEnabled = true;
                        }
                    }
                    break;
                case EMoveType.ManualStraight:
                    {
                        ManualStraightShot mss = scene._CreateShot<ManualStraightShot>(0, at, skill, shotData, src, take);
                        if (mss != null)
                        {
                            // Starts along the caster's current facing rather than toward the
                            // target point.
                            mss.SetDirection(src.forward);
                            shot = mss;
                            mss.Init();
                            mss.isEnabled = true;
                        }
                    }
                    break;
                case EMoveType.ManualLaser:
                    {
                        ManualLaserShot mls = scene._CreateShot<ManualLaserShot>(0, at, skill, shotData, src, take);
                        if (mls != null)
                        {
                            shot = mls;
                            mls.Init();
                            mls.isEnabled = true;
                        }
                    }
                    break;
                case EMoveType.Paracurve:
                    {
                        // The offset comes from the caster's "shoot" local position and is passed
                        // both at creation and through the offset property.
                        Vector3 offset = src.GetLocalPosition("shoot");
                        ParacurveShot ps = scene._CreateShot<ParacurveShot>(0, at, offset, skill, shotData, src, take);
                        if (ps != null)
                        {
                            shot = ps;
                            ps.height = shotData.height;
                            ps.offset = offset;
                            ps.speed = shotData.speed;
                            ps.timeSlice = shotData.speed <= 0 ? 0 : (shotData.radius / shotData.speed);
                            // The arc never goes past the point: distance 30 with the target 12
                            // away gives 12.
                            ps.distanceMax = Mathf.Min(shotData.distance, scene.Distance(at, target_pos));
                            ps.SetTargetPosition(target_pos, tolerance);
                            ps.isEnabled = true;
                        }
                    }
                    break;
                case EMoveType.Wave:
                // Target reaches this branch only when this overload is called directly, because
                // the soldier overload handles Target itself; all three kinds become timed
                // straight shots.
                case EMoveType.Target:
                case EMoveType.TimedStraight:
                    {
                        TimedStraightShot tss = scene._CreateShot<TimedStraightShot>(0, at, skill, shotData, src, take);
                        if (tss != null)
                        {
                            shot = tss;
                            tss.time = shotData.time;
                            tss.spaceSlice = shotData.radius;
                            tss.SetTargetPosition(target_pos, tolerance);
                            tss.isEnabled = true;
                        }
                    }
                    break;
                case EMoveType.IntervalLaser:
                    {
                        IntervalLaserShot ils = scene._CreateShot<IntervalLaserShot>(0, at, skill, shotData, src, take);
                        if (ils != null)
                        {
                            shot = ils;
                            ils.Init();
                            ils.isEnabled = true;
                        }
                    }
                    break;
            }
            // Unmatched move types and failed creations both give null.
            return shot;
        }

        /// <summary>
        /// Same as the full overload with no 3D offset.
        /// </summary>
        public void OnCreate(PlanetScene scene, Vector3 shot_at, Skill skill, ShotData shotData, PlanetSoldier src, PlanetSoldier take)
        {
            OnCreate(scene, shot_at, Vector3.zero, skill, shotData, src, take);
        }

        /// <summary>
        /// Copies everything the shot needs from the skill, data and caster, then boards the ridden
        /// soldier, creates the path effect, wires properties and places the shot. Placement has to
        /// follow _CreateEffect: that call hides the renderer, and _UpdatePosition shows it again
        /// once the position translates to 3D.
        /// </summary>
        public void OnCreate(PlanetScene scene, Vector3 shot_at, Vector3 offset, Skill skill, ShotData shotData, PlanetSoldier src, PlanetSoldier take)
        {
            _scene = scene;
            _position2d = shot_at;
            _shot_data = shotData;
            _rules = new PropertyRuleRuntime(this);
            _properties = new ME.Utils.RefProperties();


            _transform = base.transform;
            _caster = src;
            _scene = src.scene;
            _part = skill.part;
            _skill = skill;
            _skill_data = skill.data;
            _skill_leveldata = skill.levelData;
            _select = _shot_data.select;
            _apply = _shot_data.apply;
            _radius = _shot_data.radius;
            _localId = src.localId;
            _forceId = src.forceId;
            // For example, a skill scale of 1.2 and a data bonus of 0.5 give 1.2 * 1.5 = 1.8.
            _powerScale = skill.powerScale * (1 + _shot_data.powerScale);
            _aabb = AABB.FromSphere(_position2d, _radius);
            // The ridden soldier is kept only in Taxi mode; otherwise the take argument is
            // dropped.
            _take = (_shot_data.mode & EShotMode.Taxi) != 0 ? take : null;
            // Both counts are at least 1, so data with 0 still gives one hit per activation and
            // one activation.
            _hitCount = Mathf.Max(1, _shot_data.hitCount);
            _actCount = Mathf.Max(1, _shot_data.actCount);
            if (_take != null)
            {
                // Boarding clears the soldier's path and pushes Managed on it; OnRelease and
                // OnStateAborted undo this.
                _takeOnHeight = _take.position2d.y;
                _take.ClearPath();
                _take.PushSingleState(EVolatileState.Managed, this);
                _take.PlayAnim(_shot_data.taxion_anim);
                _take.PlayFx(_shot_data.taxion_fx);
            }
            _CreateEffect(_shot_data.path);
            _SetProperties();
            _UpdatePosition(_position2d, offset);
            // Pushed for this shot and popped in OnRelease.
            if (_shot_data.state != 0)
            {
                _caster.PushSingleState(_shot_data.state, this);
            }
        }

        // 运行时设置 时间缩放
        private void _SetProperties()
        {
            // Links the named float property to SetTimeScale, so rules that change it alter the
            // tick speed.
            _timeScaleRef = _properties.GetFloatRef("逻辑执行速度");
            _timeScaleRef.ValueChanged += _timeScaleRef_ValueChanged;
        }

        private void _timeScaleRef_ValueChanged(object sender, EventArgs args)
        {
            SetTimeScale(_timeScaleRef.value);
        }

        /// <summary>
        /// Pushes a soldier away using the data's drive distance and speed: away from the caster
        /// when DriveFromCaster is set, otherwise in a random horizontal direction.
        /// </summary>
        private void _DriveObject(PlanetSoldier pu)
        {
            if (pu != null)
            {
                // 驱动力矢量，若没设置driveFromCaster，则使用随机方向；否则用施法者身上指向pu的矢量
                Vector3 drv_force = (_shot_data.mode & EShotMode.DriveFromCaster) != 0 ? _caster.DirectionXZ(pu.position2d) : MathUtils.RandomXZ();
                pu.Drive(drv_force, _shot_data.drvDistance, _shot_data.drvSpeed);
            }
        }

        /// <summary>
        /// Same drive with a direction chosen by the caller, as _ApplyTo does.
        /// </summary>
        private void _DriveObject(PlanetSoldier pu, Vector3 drv_force)
        {
            if (pu != null)
            {
                pu.Drive(drv_force, _shot_data.drvDistance, _shot_data.drvSpeed);
            }
        }

        /// <summary>
        /// Drops the skill reference so OnRelease and OnDamageKilling do not call back into it.
        /// </summary>
        public void OnSkillDestroyed()
        {
            _skill = null;
        }

        /// <summary>
        /// Loads the effect from "battlefx/" plus the path under the shot's game object; an empty
        /// path creates nothing and leaves visibility alone.
        /// </summary>
        private GameObjectProxy _CreateEffect(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string path_id = "battlefx" + "/" + path;
            GameObjectProxy go_proxy = GameObjectProxy.CreateGameObject(gameObject, path_id, 1100);
            if (go_proxy != null)
            {
                go_proxy.isUniformScaled = true;
                // A scale of 0 in the data means 1.
                go_proxy.scale = _shot_data.fx_scale == 0 ? 1 : _shot_data.fx_scale;
            }
            // Hides the renderer on every effect creation, buff effects included, until the next
            // successful 3D translation shows it.
            SetVisible(false);
            return go_proxy;
        }

        /// <summary>
        /// Keeps one effect per buff id: an existing one is destroyed and replaced, and a new id is
        /// added.
        /// </summary>
        public void CreateBuffEffect(int id, string path)
        {
            if (_buffFxs == null)
            {
                _buffFxs = new Dictionary<int, GameObjectProxy>();
            }
            GameObjectProxy go_proxy;
            if (_buffFxs.TryGetValue(id, out go_proxy))
            {
                if (go_proxy != null)
                {
                    go_proxy.DestorySelf();
                }
                _buffFxs[id] = _CreateEffect(path);
            }
            else
            {
                _buffFxs.Add(id, _CreateEffect(path));
            }
        }

        /// <summary>
        /// Destroys the effect stored for the id if there is one; the dictionary entry itself
        /// stays.
        /// </summary>
        public void DestoryBuffEffect(int id)
        {
            if (_buffFxs == null)
            {
                return;
            }
            GameObjectProxy go_proxy;
            if (_buffFxs.TryGetValue(id, out go_proxy))
            {
                if (go_proxy != null)
                {
                    go_proxy.DestorySelf();
                }
            }
        }

        /// <summary>
        /// When the ridden soldier's Managed state is aborted, the shot lets go: later moves no
        /// longer carry it and OnRelease skips restoring it.
        /// </summary>
        public void OnStateAborted(EVolatileState state)
        {
            if (_take != null)
            {
                _take.StopAnim(_shot_data.taxion_anim);
                _take.PlayFx(_shot_data.taxioff_fx);
                _take = null;
            }
        }

        /// <summary>
        /// Only acts on a change, which avoids a GetComponent lookup every time the shot is placed.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (_inVision != visible)
            {
                _inVision = visible;
                Renderer r = GetComponent<Renderer>();
                if (r != null)
                {
                    r.enabled = visible;
                }
            }
        }

        public void SetPosition3d(Vector3 pos3d)
        {
            if (!_isDisposed)
            {
                if ((_shot_data.mode & EShotMode.NoRotation) == 0)
                {
                    // LookAt runs before the move, so the shot faces from its old position toward
                    // the new one, which is its direction of travel.
                    _transform.LookAt(pos3d);
                }
                _transform.position = pos3d;
            }
        }

        /// <summary>
        /// Points the shot along fwd, tilted by the scene's extra rotation at the current 2D
        /// position; the ridden soldier is turned even when NoRotation is set.
        /// </summary>
        protected void _SetRotation3d(Vector3 fwd)
        {
            if (!_isDisposed)
            {
                if ((_shot_data.mode & EShotMode.NoRotation) == 0)
                {
                    Vector3 trans = Vector3.zero;
                    Quaternion rotate = Quaternion.identity;
                    float scale = 0;
                    _scene.TranslatePositionExtra(_position2d, ref trans, ref rotate, ref scale);
                    Quaternion quat_flip = rotate * Quaternion.LookRotation(fwd);
                    _transform.rotation = quat_flip;
                }
                if (_take != null)
                {
                    _take.SetForward(fwd, true);
                }
            }
        }

        /// <summary>
        /// Places the shot with a rotation supplied by the caller, which NoRotation suppresses.
        /// </summary>
        public void SetPosition3d(Vector3 pos3d, Quaternion rot3d)
        {
            if (!_isDisposed)
            {
                _transform.position = pos3d;
                if ((_shot_data.mode & EShotMode.NoRotation) == 0)
                {
                    _transform.rotation = rot3d;
                }
            }
        }

        /// <summary>
        /// Rules apply only while a soldier is ridden; a shot without one may move anywhere.
        /// </summary>
        protected bool _GetAvailable(Vector3 pos2d)
        {
            if (_take != null)
            {
                PlanetGrid pg = _take.grid;
                PlanetCell pc = pg.GetPlanetCell(pos2d.x, pos2d.z);
                if ((_shot_data.mode & EShotMode.IgnoreBlock) == 0)
                {
                    // Unless IgnoreBlock is set, blocked cells and non-barrier cells the ridden
                    // soldier cannot reach are refused; barriers are refused separately unless
                    // IgnoreBarrier is set.
                    if (pc.isBlocked || (!pc.isBarrier && pg.IsUnreachable(_take, pc)))
                    {
                        return false;
                    }
                }
                if ((_shot_data.mode & EShotMode.IgnoreBarrier) == 0)
                {
                    if (pc.isBarrier)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Applies a new logical position and drags the spatial node, ridden soldier and pulled
        /// soldiers along before mapping it to 3D.
        /// </summary>
        protected void _UpdatePosition(Vector3 position2d, Vector3 offset3d)
        {
            _position2d = _scene.Wrap2d(position2d);
            _aabb.Update(_position2d);
            if (_node != null)
            {
                // Reinserts through the scene only when the box has left its current node; the
                // first call always inserts.
                if (!_node.Contains(_aabb))
                {
                    _node.Delete(this);
                    _node = _scene.Insert(this);
                }
            }
            else
            {
                _node = _scene.Insert(this);
            }

            if (_take != null)
            {
                _take.SetPosition2d(_position2d);
            }

            if (_pulling != null)
            {
                for (int i = 0, n = _pulling.Count; i < n; i++)
                {
                    PlanetSoldier ps = _pulling[i];
                    if (ps != null)
                    {
                        ps.SetPosition2d(_position2d);
                    }
                }
            }
            _OnTanslatePosition(offset3d);
            // With DestructDecorator, every move destroys decorators within the larger of cast
            // range and radius.
            if ((_shot_data.mode & EShotMode.DestructDecorator) != 0)
            {
                _scene._DecoratorDie(_position2d, Mathf.Max(_shot_data.castRange, _radius), int.MaxValue, _skill);
            }
        }

        protected void _OnTanslatePosition(Vector3 offset3d)
        {
            Vector3 pos = Vector3.zero;
            Vector3 normal = Vector3.zero;
            // When the scene cannot map the position to 3D, the shot stays put in 3D and is
            // hidden.
            if (_scene.TranslatePosition(_position2d, ref pos, ref normal))
            {
                SetPosition3d(pos + offset3d);
                SetVisible(true);
            }
            else
            {
                SetVisible(false);
            }
        }

        /// <summary>
        /// Refuses the move without changing anything if _GetAvailable rejects the cell, and
        /// reports that to the caller.
        /// </summary>
        protected bool _TrySetPosition2d(Vector3 position2d, Vector3 offset3d = default(Vector3))
        {
            if (!_GetAvailable(position2d))
            {
                return false;
            }
            _UpdatePosition(position2d, offset3d);
            return true;
        }

        /// <summary>
        /// Each of the three target setters ends with _OnTargetChanged so the subclass can react at
        /// once.
        /// </summary>
        public void SetTargetSoldier(PlanetSoldier who)
        {
            _target.SetSoldier(who);
            _OnTargetChanged();
        }

        public void SetTargetPosition(PlanetSoldier who)
        {
            _target.SetPosition(who);
            _OnTargetChanged();
        }

        public void SetTargetPosition(Vector3 pos, float tolerance = 0f)
        {
            // Also stores the normalized horizontal direction from the current position to the
            // point.
            _target.SetPosition(pos, Vector3.Normalize(_scene.DirectionXZ(_position2d, pos)), tolerance);
            _OnTargetChanged();
        }

        protected bool _ExplodeAt()
        {
            return _ExplodeAt(true);
        }

        /// <summary>
        /// Spends one activation: resets the hit budget, plays animations, effects and auras, and
        /// strikes every soldier within cast range. It returns false and releases the shot when no
        /// activation is left, either before or after this one.
        /// </summary>
        protected bool _ExplodeAt(bool release)
        {
            if (_actCount <= 0)
            {
                Release();
                return false;
            }
            // Each activation gets a fresh hit budget.
            _hitCount = Mathf.Max(1, _shot_data.hitCount);
            _actCount--;
            if (_caster != null && !string.IsNullOrEmpty(_shot_data.hitAnim))
            {
                if ((_shot_data.mode & EShotMode.UseSeqHitAnim) != 0)
                {
                    // The sequence name uses the activations left after this one: hitAnim "atk"
                    // with 3 left before the call plays "atk_2".
                    _caster.PlayAnim(string.Format("{0}_{1}", _shot_data.hitAnim, _actCount));
                }
                else
                {
                    _caster.PlayAnim(_shot_data.hitAnim);
                }
            }
            if (_shot_data.active_fx != 0)
            {
                _scene.PlayFx(0, _shot_data.active_fx, _position2d);
            }
            if (_caster != null)
            {
                _caster.CreateSoldierAura(_shot_data.aura_active);
                _caster.CreateSoldierAuraAt(_shot_data.aura_at_active, _position2d);
            }
            // Area strikes only happen with a positive cast range; the search radius is never
            // smaller than the shot's radius.
            if (_shot_data.castRange > 0)
            {
                Vector3 pos = _position2d;
                float range = Mathf.Max(_shot_data.castRange, _radius);
                ResultsPool<PlanetSoldier>.Results iter = _scene.FindInSphere(pos, range, (int)_apply.soldierType, (PlanetSoldier every) =>
                {
                    return _apply.ValidateFilters(every, _localId, _forceId);
                });
                try
                {
                    for (int i = 0, n = iter.Count; i < n; i++)
                    {
                        PlanetSoldier ps = iter[i];
                        // The sphere search is followed by an exact distance test, so only
                        // soldiers truly within range are struck.
                        float dist = ps.DistanceToPoint(pos, 0);
                        if (dist <= range)
                        {
                            _SendStrike(ps);
                        }
                    }
                }
                finally
                {
                    // The pooled results go back to the pool even if a strike throws.
                    iter.Release();
                }
                if ((_shot_data.mode & EShotMode.DestructDecorator) != 0)
                {
                    _scene._DecoratorDie(pos, range, int.MaxValue, _skill);
                }
            }
            // With one activation left, for example, this call takes it to 0 and the shot is
            // released here.
            if (_actCount <= 0)
            {
                Release();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deals the skill's damage through Skill.SendStrike, then follows up by result: on a hit
        /// it gives the caster energy, plays the critical or normal apply effect and hands out the
        /// receiver buffs; on a miss it plays the miss effect.
        /// </summary>
        protected void _SendStrike(PlanetSoldier receiver)
        {
            EDamageResult res = Skill.SendStrike(this, receiver, _skill_leveldata.power, _powerScale, _skill_data.threat, _skill_data, _skill_leveldata, _part, false);
            if ((res & EDamageResult.Hit) != 0)
            {
                if (_shot_data.self_energy != 0 && _caster != null)
                {
                    _caster.ApplyEnergy(_shot_data.self_energy);
                }
                if ((res & EDamageResult.Critical) != 0)
                {
                    _scene.PlayFx(0, _shot_data.capply_fx, _position2d, receiver);
                }
                else
                {
                    _scene.PlayFx(0, _shot_data.apply_fx, _position2d, receiver);
                }

                if (_receiverBuffs != null)
                {
                    for (int i = 0, n = _receiverBuffs.Count; i < n; i++)
                    {
                        // Uses the same index in both lists, so each buff is cast by the soldier
                        // recorded with it.
                        receiver.CreateBuff(_receiverBuffs[i], _receiverBuffCasters[i]);
                    }
                }
            }
            else
            {
                _scene.PlayFx(0, _shot_data.mapply_fx, _position2d, receiver);
            }
        }

        /// <summary>
        /// Fixed soldiers cannot be pulled. A new soldier has its path cleared and Managed pushed,
        /// and from then on follows the shot's position until OnRelease.
        /// </summary>
        protected void _PullObject(PlanetSoldier receiver)
        {
            if (receiver != null && !receiver.isFixed)
            {
                if (_pulling == null)
                {
                    _pulling = new List<PlanetSoldier>();
                    _pulled = new List<PlanetSoldier>();
                }
                if (!_pulled.Contains(receiver) && !_pulling.Contains(receiver))
                {
                    _pulling.Add(receiver);
                    _pulled.Add(receiver);
                    receiver.ClearPath();
                    receiver.PushSingleState(EVolatileState.Managed, this);
                }
            }
        }

        /// <summary>
        /// Handles one contact and returns whether hits remain: with hitCount 1 a strike takes it
        /// to 0 and returns false. Pull mode takes a hit on every contact and pulls instead of
        /// striking.
        /// </summary>
        protected bool _ApplyTo(PlanetSoldier receiver)
        {
            if (_isDisposed || receiver == null)
            {
                return false;
            }
            if ((_shot_data.mode & EShotMode.Pull) != 0)
            {
                _hitCount--;
                _PullObject(receiver);
            }
            else if (_hitCount > 0)
            {
                _hitCount--;
                _SendStrike(receiver);
                // 伤害后的驱动有随机性；若receiver与caster位置相同，则相减没有方向且方向应由caster传；未写死则带来unity警告
                if (receiver != null && (_shot_data.mode & EShotMode.DriveTarget) != 0 && !receiver.isFixed)
                {
                    // Pushes away from the caster when DriveFromCaster is set and a caster exists,
                    // otherwise away from the shot, keeping only the horizontal part.
                    Vector3 drv_force = receiver.position2d - ((_shot_data.mode & EShotMode.DriveFromCaster) != 0 && _caster != null ? _caster.position2d : _position2d);
                    if (drv_force != Vector3.zero)
                    {
                        drv_force.y = 0;
                    }
                    else
                    {
                        // 驱动力矢量不应由receiver与caster位置相减得0，应先只修复下面这样，而不能设定为(1,1,0)
                        drv_force = UnityEngine.Random.insideUnitSphere;
                        // Receiver and origin in the same spot give no direction, so a random
                        // horizontal one is used before normalizing.
                        drv_force.y = 0;
                    }
                    drv_force = Vector3.Normalize(drv_force);
                    _DriveObject(receiver, drv_force);
                }
            }
            return _hitCount > 0;
        }

        /// <summary>
        /// Calls cb on every buff, iterating over a copy so callbacks may add or remove buffs; a
        /// single buff is called directly without allocating.
        /// </summary>
        public void ForEachBuff_safe(Action<ShotBuff> cb)
        {
            if (_buffs == null)
            {
                return;
            }
            int n = _buffs.Count;
            if (n > 1)
            {
                var bufs = new ShotBuff[n];
                _buffs.CopyTo(bufs, 0);
                for (int i = 0; i < n; i++)
                {
                    cb(bufs[i]);
                }
                return;
            }
            else if (n == 1)
            {
                ShotBuff buff = _buffs.First.Value;
                cb(buff);
            }
        }

        public ShotBuff RemoveBuff(ShotBuff buff)
        {
            if (_buffs != null)
            {
                // Returns the buff passed in whether or not it was attached.
                _buffs.Remove(buff);
            }
            return buff;
        }
        public void AddBuff(ShotBuff buff)
        {
            if (buff != null)
            {
                if (_buffs == null)
                {
                    _buffs = new LinkedList<ShotBuff>();
                }
                // Duplicates are logged and ignored, so a buff is attached at most once.
                if (_buffs.Contains(buff))
                {
                    Debug.LogWarningFormat("已经存在ShotBuff {0}", buff);
                    return;
                }
                _buffs.AddLast(buff);
            }
        }

        public ShotBuff CreateBuff(BuffData buffData)
        {
            return ShotBuff.CreateBuff(buffData, this);
        }
        /// <summary>
        /// Allows at most one buff per aura; a second request for the same aura returns null.
        /// </summary>
        public ShotBuff CreateAuraBuff(Aura aura, BuffData buffData)
        {
            if (FindBuffByAura(aura) != null)
            {
                return null;
            }
            return ShotBuff.CreateAuraBuff(aura, buffData, this);
        }
        /// <summary>
        /// Linear search in attach order; returns the first buff whose aura matches, or null.
        /// </summary>
        public ShotBuff FindBuffByAura(Aura aura)
        {
            if (_buffs != null)
            {
                for (LinkedListNode<ShotBuff> p = _buffs.First; p != null; p = p.Next)
                {
                    ShotBuff buff = p.Value;
                    if (buff.aura == aura)
                    {
                        return buff;
                    }
                }
            }
            return null;
        }

        public bool AddRule(PropertyRule rule)
        {
            return _rules.Add(rule);
        }

        public bool RemoveRule(PropertyRule rule)
        {
            return _rules.Remove(rule);
        }

        public void OnPropertyRulePhase(EPropertyRulePhase phase, object arg0)
        {
            _rules.OnPropertyRulePhase(phase, arg0);
        }

        /// <summary>
        /// Grows the two parallel lists together so their indices stay aligned for _SendStrike.
        /// </summary>
        public void AddReceiverBuff(int buff, PlanetSoldier caster)
        {
            if (_receiverBuffs == null)
            {
                _receiverBuffs = new List<int>();
            }
            if (_receiverBuffCasters == null)
            {
                _receiverBuffCasters = new List<PlanetSoldier>();
            }
            _receiverBuffs.Add(buff);
            _receiverBuffCasters.Add(caster);
        }

        public void CombineActorProxy()
        {
        }

        /// <summary>
        /// Handles no events and always reports true.
        /// </summary>
        public bool Dispatch(string evt, object arg0, object arg1)
        {
            return true;
        }

        /// <summary>
        /// The pre, extra and post damage hooks do nothing for shots.
        /// </summary>
        [NoToLua]
        public void OnDamagePreRecv(Damage dmg)
        {
        }

        [NoToLua]
        public void OnDamageExtraRecv(Damage dmg)
        {
        }

        [NoToLua]
        public void OnDamagePostRecv(Damage dmg)
        {
        }

        /// <summary>
        /// Forwards kills made by this shot's damage to its skill, unless the skill has already
        /// been detached.
        /// </summary>
        [NoToLua]
        public void OnDamageKilling(Damage dmg)
        {
            if (_skill != null)
            {
                _skill.OnDamageKilling(dmg);
            }
        }

        public override string ToString()
        {
            // Prints the data id, the disposed and enabled flags, the hash code and the instance
            // sequence number.
            return string.Format("<Shot#{0}/isDisposed={1}/isEnabled={2}/{3}({4})>", _shot_data.id, _isDisposed, _isEnabled, GetHashCode(), _instanceId);
        }
    }
}
