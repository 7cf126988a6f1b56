using ME.AI.PF;
using ME.AI.QT;
using Actor = ME.Media.Actor;
using ME.Media;
using ME.Media.Actor;
using ME.Media.Fx;
using ME.Utils;
using ME.Scene;
using ME.Scripting.Lua;
using System;
using System.Collections;
using System.Collections.Generic;
using pelvavio;
using UnityEngine;
using LuaInterface;

namespace ME.Entity
{
	[LuaBind]
	public class PlanetSoldier : PlanetEntity, IAgent, IObject, IRuleActor
	{
		/// <summary>
		/// Cleared to empty at the start of every PlayMoveAnim(string) call and compared there
		/// against the new clip when deciding whether to queue a move-animation event.
		/// </summary>
		private string _last_clipname;

		/// <summary>
		/// Cleared together with _last_clipname in PlayMoveAnim(string) and compared against
		/// _animContext there.
		/// </summary>
		private string _last_animContext;

		/// <summary>
		/// Buffs currently attached to this soldier. _AddBuff takes a reference on each one and
		/// _RemoveBuff releases it. ForEachBuff_safe iterates over a copy, so its callbacks may
		/// remove entries.
		/// </summary>
		private LinkedList<Buff> _buffs = new LinkedList<Buff>();

		/// <summary>
		/// Service instances built from _data.services by AddServices. SetServicesFrist can swap an
		/// entry into index 0, and _RemoveServices destroys and clears them all.
		/// </summary>
		private List<Service> _services = new List<Service>();

		/// <summary>
		/// Set once at the start of OnDestroy. Timers, summons, clones, script callbacks, rule
		/// changes and position updates check it and do nothing afterwards.
		/// </summary>
		private bool _isDisposed;

		/// <summary>
		/// Side index copied from the player in SetPlayer. enemyPlayer treats 0 and 1 as the only
		/// two sides.
		/// </summary>
		private int _forceId;

		/// <summary>
		/// Animation context passed to every crossfade and clip-id lookup. SetAnimContext changes
		/// it and refreshes the actor.
		/// </summary>
		private string _animContext;

		/// <summary>
		/// Stack of shapes holding spells, attacks, specials, intentions and casting state. It is
		/// created in SetSoldierData, and almost every skill and intention method dereferences it
		/// directly.
		/// </summary>
		private ShapeStack _shapes;

		/// <summary>
		/// Signed angle in degrees between the current facing and the direction to the target, set
		/// by _UpdateRotation while AlwaysLookAtTarget applies and 0 otherwise. PlayMoveAnim() uses
		/// it to pick the run clip.
		/// </summary>
		private float _move_ang;

		/// <summary>
		/// Combat timer created with a 3-second interval on the first EnterCombat. Later combats
		/// re-enable the same timer instead of creating a new one.
		/// </summary>
		private Timer _combatTimer;

		/// <summary>
		/// Named timers managed through SetTimer. The list is allocated lazily, and every name is
		/// prefixed with this soldier's local id.
		/// </summary>
		private LinkedList<Timer> _timers;

		private bool _inCombat;

		/// <summary>
		/// Starts true. The isActived setter and _LoadBehaviour pass it on to the behaviour's
		/// isEnabled flag.
		/// </summary>
		private bool _isActived = true;

		/// <summary>
		/// Internal flag mask. It is set from data mode and creation tags, and it gates debug
		/// logging, chaining, summoning rules and which spells are added.
		/// </summary>
		private ESoldierInternalTags _iTags;

		private ESoldierDynamicTags _dTags;

		private PlanetPlayer _player;

		private SoldierHUD _hud;

		private ESoldierType _type;

		private ESoldierBehave _behave;

		private EWeaponType _weaponType;

		/// <summary>
		/// Sight radius used by HasOtherForceInView. It starts at the data value, and the first
		/// combat of a non-main soldier raises it to at least 100.
		/// </summary>
		private float _view;

		private SoldierTemplate _template;

		private PlayerSoldier _proto;

		/// <summary>
		/// Threat entries gathered from damage and broadcasts. Skill use can seed it directly, as
		/// UseSpellToEnemyHeroById does.
		/// </summary>
		private ThreatList _threatList;

		private int _level;

		private bool _asMain;

		/// <summary>
		/// Taken from the template when there is one, otherwise set to that enum's None value. It
		/// is passed along with the level whenever actor or corpse data is chosen.
		/// </summary>
		private pelvavio.Sex _socket;

		private Profession _clazz;

		private ERoutineType _routine;

		private SoldierData _data;

		private SoldierLevelData _levelData;

		/// <summary>
		/// Corpse actor entry pushed by _AutoFakeCorpse. Reborn pops it.
		/// </summary>
		private Actor.ActorStackEntry _dieActor;

		/// <summary>
		/// Handle of the damage-stage or scene-object effect. A new effect clears the old handle
		/// before replacing it, and OnDie clears it.
		/// </summary>
		private EffectHandle _breakFx;

		/// <summary>
		/// Position carried by the last SoldierPositionEvt. A new event is queued only after moving
		/// more than 0.1 away from it.
		/// </summary>
		private UnityEngine.Vector3 _last_position = UnityEngine.Vector3.zero;

		/// <summary>
		/// Forward vector carried by the last SetForwardEvt, with the same 0.1 change threshold.
		/// </summary>
		private UnityEngine.Vector3 _last_forward = UnityEngine.Vector3.zero;

		/// <summary>
		/// Makes _ActivateNext trigger the next chain link at most once per soldier.
		/// </summary>
		private bool _next_actived;

		/// <summary>
		/// Chain link set by _SetNext, which also points the next soldier's _previous back at this
		/// one.
		/// </summary>
		private PlanetSoldier _next;

		private PlanetSoldier _previous;

		private PlanetSoldier _target;

		private PlanetSoldier _locked;

		/// <summary>
		/// Owner set by _AddSlave and cleared when the master dies or this slave dies.
		/// </summary>
		private PlanetSoldier _master;

		/// <summary>
		/// Slaves in creation order. The list is allocated on the first _AddSlave, so it stays null
		/// for soldiers that never had one.
		/// </summary>
		private LinkedList<PlanetSoldier> _slaves;

		private PropertyRuleRuntime _propRuleRuntime;

		private EquipRuntime _equipRuntime;

		/// <summary>
		/// Skill waiting for a target point between OpenRange and UseSpellWithRangeAt or
		/// CloseRange.
		/// </summary>
		private Skill _rangeSkill;

		/// <summary>
		/// Scale of the range halo. 0 hides the halo.
		/// </summary>
		private float _rangeHintSize;

		private PlanetFx _rangeHint;

		private StatedShaderReplacement _statedSR;

		private OutlineFilter _outlineFT;

		/// <summary>
		/// Move-speed multiplier of the current grid layer. _OnCellChanged updates it and
		/// _moveSpeedProperty_ValueChanged folds it into move speed.
		/// </summary>
		private float _layerSpeed;

		/// <summary>
		/// Casting progress shown in the HUD. A value above 0 keeps the HUD open even at full
		/// health.
		/// </summary>
		private float _spell_progress;

		/// <summary>
		/// The property refs below are bound in _SetProperties, so reading them before
		/// SetSoldierData throws.
		/// </summary>
		private RefProperties.FloatRef _timeScaleRef;

		private RefProperties.FloatRef _sizeScaleRef;

		private RefProperties.FloatRef _hitPointRef;

		private RefProperties.FloatRef _hitPointMaxRef;

		private RefProperties.FloatRef _energyRef;

		private RefProperties.FloatRef _energyMaxRef;

		private RefProperties.FloatRef _specialRef;

		/// <summary>
		/// Current pean count. GetPeanSkill uses it to pick a replacement skill, ApplyPean clamps
		/// it to 0..peanMax, and peanMax defaults to 3.
		/// </summary>
		private RefProperties.IntegerRef _peanRef;

		private RefProperties.IntegerRef _peanMaxRef;

		private ESoldierTags _tags;

		/// <summary>
		/// Primary life state, either Alive or Dead here. OnDie and Reborn switch it.
		/// </summary>
		private EPrimaryState _pState;

		/// <summary>
		/// Bit mask of active volatile states. It changes only when _stateRegistry accepts a push,
		/// pull or clear.
		/// </summary>
		private EVolatileState _vState;

		/// <summary>
		/// Created in Awake. The results of its PushSingle, PullSingle and Clear calls decide
		/// whether the _vState bits and their side effects change.
		/// </summary>
		private StateRegistry _stateRegistry;

		/// <summary>
		/// Bounds updated on every 2D move and resized from _sizeRT in _WritePathInfo.
		/// _QuadNodeChanged uses them to decide whether to reinsert into the scene quad tree.
		/// </summary>
		private AABB _aabb;

		/// <summary>
		/// Scene quad-tree node that currently holds this soldier, or null before the first insert
		/// and after destroy.
		/// </summary>
		private QuadNode<PlanetSoldier> _node;

		/// <summary>
		/// Follows the bound path or flee direction. It is created anew in each SetSoldierData
		/// call.
		/// </summary>
		private PathTraveler _pathTraveler;

		/// <summary>
		/// Soldier that the last FindPathBySoldier aimed at. ClearPath resets it.
		/// </summary>
		private PlanetSoldier _pathTarget;

		private bool _isFixed;

		/// <summary>
		/// Current zone, kept in step with the cell's zoneId in _OnCellChanged, which calls the
		/// scene's enter and leave hooks.
		/// </summary>
		private PlanetZone _zone;

		private string _behaviourPath;

		/// <summary>
		/// Behaviour AI created by _LoadBehaviour only in scriptable scenes. It is released on
		/// reload and in OnDestroy.
		/// </summary>
		private PlanetSoldierAI _behaviour;

		private string _scriptPath;

		/// <summary>
		/// Sandboxed Lua table behind every InvokeScript overload. While it is null, all script
		/// calls return null.
		/// </summary>
		private ScriptTable _script;

		/// <summary>
		/// While set, Update turns this soldier toward the target every frame.
		/// </summary>
		private PlanetSoldier _lookFollowTarget;

		/// <summary>
		/// Facing saved by LookFollowTarget and restored by CleanFollowTarget.
		/// </summary>
		private Vector3 previousForward;

		private int _group;

		private int _decoratorCount;

		public PlanetSoldier()
			: base()
		{
		}

		/// <summary>
		/// Refreshes the actor only when the context really changes, so repeated calls with the
		/// same context cost nothing.
		/// </summary>
		public void SetAnimContext(string ctx)
		{
			if (_animContext != ctx)
			{
				_animContext = ctx;
				_actorProxy.RefreshAnim(_animContext);
			}
		}

		/// <summary>
		/// Crossfades locally first. Only when that succeeds does it queue a PlayAnimEvt whose clip
		/// id is resolved in the current context, so an empty clip, a missing actor or a failed
		/// crossfade produces no event and returns false.
		/// </summary>
		public bool PlayAnim(string clipName)
		{
			if (!string.IsNullOrEmpty(clipName) && _actorProxy != null && _actorProxy.CrossFade(clipName, _animContext))
			{
				// Per-soldier animation logging, switched on by the DebugAnimation internal tag.
				if ((_iTags & ESoldierInternalTags.DebugAnimation) != 0)
				{
					UnityEngine.Debug.LogFormat("Obj {0} Anim {1}", this, clipName);
				}
				_session.CreateEvent<PlayAnimEvt, PlanetSoldier, string>(this, clipName, (PlayAnimEvt evt, PlanetSoldier self, string the_name) =>
				{
					evt.localId = self._localId;
					evt.clipId = self._actorProxy.GetClipId(the_name, self._animContext);
				});
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same flow as PlayAnim(string), but the speed is passed to the crossfade and carried in a
		/// PlayAnimSpeedEvt.
		/// </summary>
		public bool PlayAnim(string clipName, float speed)
		{
			if (!string.IsNullOrEmpty(clipName) && _actorProxy != null && _actorProxy.CrossFade(clipName, _animContext, speed))
			{
				if ((_iTags & ESoldierInternalTags.DebugAnimation) != 0)
				{
					UnityEngine.Debug.LogFormat("Obj {0} Anim {1}/{2}", this, clipName, speed);
				}
				_session.CreateEvent<PlayAnimSpeedEvt, PlanetSoldier, string>(this, clipName, (PlayAnimSpeedEvt evt, PlanetSoldier self, string the_name) =>
				{
					evt.localId = self.localId;
					evt.clipId = _actorProxy.GetClipId(the_name, self._animContext);
					evt.speed = speed;
				});
				return true;
			}
			return false;
		}

		/// <summary>
		/// Passes both speed and length to the local crossfade, but queues the same
		/// PlayAnimSpeedEvt as the speed-only overload, whose payload has a speed and no length.
		/// </summary>
		public bool PlayAnim(string clipName, float speed, float length)
		{
			if (!string.IsNullOrEmpty(clipName) && _actorProxy != null && _actorProxy.CrossFade(clipName, _animContext, speed, length))
			{
				if ((_iTags & ESoldierInternalTags.DebugAnimation) != 0)
				{
					UnityEngine.Debug.LogFormat("Obj {0} Anim {1}/{2}/{3}", this, clipName, speed, length);
				}
				_session.CreateEvent<PlayAnimSpeedEvt, PlanetSoldier, string>(this, clipName, (PlayAnimSpeedEvt evt, PlanetSoldier self, string the_name) =>
				{
					evt.localId = self.localId;
					evt.clipId = _actorProxy.GetClipId(the_name, self._animContext);
					evt.speed = speed;
				});
				return true;
			}
			return false;
		}

		/// <summary>
		/// Passes speed, length and fade to the crossfade, and sends speed and fade in a
		/// PlayAnimSpeedFadeEvt.
		/// </summary>
		public bool PlayAnim(string clipName, float speed, float length, float fade)
		{
			if (!string.IsNullOrEmpty(clipName) && _actorProxy != null && _actorProxy.CrossFade(clipName, _animContext, speed, length, fade))
			{
				if ((_iTags & ESoldierInternalTags.DebugAnimation) != 0)
				{
					UnityEngine.Debug.LogFormat("Obj {0} Anim {1}/{2}/{3}/{4}", this, clipName, speed, length, fade);
				}
				_session.CreateEvent<PlayAnimSpeedFadeEvt, PlanetSoldier, string>(this, clipName, (PlayAnimSpeedFadeEvt evt, PlanetSoldier self, string the_name) =>
				{
					evt.localId = self.localId;
					evt.clipId = _actorProxy.GetClipId(the_name, self._animContext);
					evt.speed = speed;
					evt.fade = fade;
				});
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Chooses the run clip from the weapon type and _move_ang, so an off-axis target facing
		/// set by _UpdateRotation can select a different run clip.
		/// </summary>
		public bool PlayMoveAnim()
		{
			return PlayMoveAnim(AnimationHelper.Run(_weaponType, _move_ang));
		}

		/// <summary>
		/// Crossfades a run clip at the current move speed from _moveSpeedRef. It returns false for
		/// an empty clip, a missing actor or a failed crossfade. On success it may queue a
		/// PlayMoveAnimEvt carrying the clip id and the move speed.
		/// </summary>
		public bool PlayMoveAnim(string clipName)
		{
			_last_clipname = string.Empty;
			_last_animContext = string.Empty;

			if (!string.IsNullOrEmpty(clipName) && this._actorProxy != null)
			{
				// Looks up the animation info and state for the remembered clip, so a disabled
				// state can also count as a reason to send the event.
				var lastAnimInfo = _actorProxy.animActor.GetAnimInfoByName(_last_clipname, _last_animContext);
				AnimationState lastState = null;
				if (lastAnimInfo != null)
				{
					lastState = _actorProxy.animActor.GetStateByName(lastAnimInfo.name);
				}
				if (_actorProxy.CrossFadeRun(clipName, _animContext, _moveSpeedRef.value))
				{
					if (_last_clipname != clipName || _last_animContext != _animContext || (lastState != null && !lastState.enabled))
					{
						_session.CreateEvent<PlayMoveAnimEvt, PlanetSoldier, string>(this, clipName, (PlayMoveAnimEvt evt, PlanetSoldier self, string the_name) =>
						{
							evt.localId = self._localId;
							evt.clipId = self._actorProxy.GetClipId(the_name, self._animContext);
							evt.speed = self._moveSpeedRef.value;
						});
					}
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Same run crossfade with a speed given by the caller, but it queues no event.
		/// </summary>
		public bool RE_PlayMoveAnim(string clipName, float moveSpeed)
		{
			if (!string.IsNullOrEmpty(clipName) && _actorProxy != null && _actorProxy.CrossFadeRun(clipName, _animContext, moveSpeed))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Clips whose names start with "ready" are never stopped here. Other clips are stopped
		/// locally and then a StopAnimEvt is queued.
		/// </summary>
		public void StopAnim(string clipName)
		{
			if (!string.IsNullOrEmpty(clipName) && _actorProxy != null && !clipName.StartsWith("ready"))
			{
				if ((_iTags & ESoldierInternalTags.DebugAnimation) != 0)
				{
					UnityEngine.Debug.LogFormat("Obj {0} StopAnim {1}", this, clipName);
				}
				_actorProxy.StopAnimation(clipName);
				_session.CreateEvent(this, clipName, (StopAnimEvt evt, PlanetSoldier self, string the_name) =>
				{
					evt.localId = self._localId;
					evt.clipId = self._actorProxy.GetClipId(the_name, self._animContext);
				});
			}
		}

		/// <summary>
		/// Stops every animation on the actor and queues a StopAllAnimEvt. Nothing happens without
		/// an actor.
		/// </summary>
		public void StopAnim()
		{
			if (_actorProxy != null)
			{
				_actorProxy.StopAnimation();
				_session.CreateEvent(this, (StopAllAnimEvt evt, PlanetSoldier self) =>
				{
					evt.localId = self._localId;
				});
			}
        }

        public string GetClipName(int clipId)
		{
			return _actorProxy != null ? _actorProxy.GetClipName(clipId) : null;
		}

		/// <summary>
		/// Always stores the flag. The behaviour is enabled or disabled, and the script gets
		/// OnActived or OnDeactived, only when a behaviour is loaded.
		/// </summary>
		private void _SetActive(bool value)
		{
			_isActived = value;
			if (_behaviour != null)
			{
				_behaviour.isEnabled = _isActived;
				InvokeScript(_isActived ? "OnActived" : "OnDeactived");
			}
		}

		public void LoadBehaviour(string behaviourPath)
		{
			_LoadBehaviour(behaviourPath, true);
		}

		/// <summary>
		/// Keeps the current behaviour when isOverwrite is false or the path equals its name, and
		/// otherwise releases it. An empty path falls back to the scene path for _data.behaviour. A
		/// new behaviour is created only in scriptable scenes; it takes the current activation
		/// state, the script is told OnActived or OnDeactived, and the current time scale is
		/// applied through _OnBehaviourLoaded.
		/// </summary>
		internal void _LoadBehaviour(string behaviourPath, bool isOverwrite)
		{
			if (_behaviour != null)
			{
				if (isOverwrite == false || string.Equals(_behaviour.name, behaviourPath))
				{
					return;
				}
				_behaviour.Release();
				_behaviour = null;
			}
			if (string.IsNullOrEmpty(behaviourPath))
			{
				behaviourPath = _scene.GetBehaviourPath(_data.behaviour);
			}
			if (!string.IsNullOrEmpty(behaviourPath) && _scene != null && _scene.isScriptable)
			{
				_behaviour = _scene.CreateLogicUnit<PlanetSoldierAI>();
				_behaviour.Load(this, behaviourPath);
				_behaviourPath = behaviourPath;
				_behaviour.isEnabled = _isActived;
				InvokeScript(_isActived ? "OnActived" : "OnDeactived");
				_OnBehaviourLoaded();
			}
		}

		/// <summary>
		/// Restarts the loaded behaviour and then calls the script's OnRestart. Reborn relies on
		/// this.
		/// </summary>
		public void RestartBehaviour()
		{
			if (_behaviour != null)
			{
				_behaviour.Restart();
				InvokeScript("OnRestart");
			}
		}

		/// <summary>
		/// The file is expected to evaluate to a Lua function, which is called with this soldier as
		/// its argument. Any other result is ignored, and nothing runs outside scriptable scenes.
		/// </summary>
		public void RunScript(string file)
		{
			if (_scene != null && _scene.isScriptable)
			{
				var f = ScriptEngine.DoFile(file) as LuaFunction;
				if (f != null)
				{
					f.Call(this);
				}
			}
		}

		/// <summary>
		/// An empty path falls back to the scene path for _data.script. The old script is released
		/// only when a path was resolved, and in a non-scriptable scene it is released and nothing
		/// replaces it. A newly loaded script gets OnInit.
		/// </summary>
		public void LoadScript(string scriptPath)
		{
			if (string.IsNullOrEmpty(scriptPath))
			{
				scriptPath = _scene.GetScriptPath(_data.script);
			}
			if (!string.IsNullOrEmpty(scriptPath))
			{
				if (_script != null)
				{
					_script.Release();
					_script = null;
				}
				if (_scene != null && _scene.isScriptable)
				{
					_scriptPath = scriptPath;
					_script = ScriptEngine.DoFileSandbox(scriptPath);
					InvokeScript("OnInit");
				}
			}
		}

		/// <summary>
		/// Same as LoadScript, but the fallback is _data.script_upgrade. The upgrade script
		/// replaces the same _script slot, so the base script is released.
		/// </summary>
		public void LoadUpgradeScript(string scriptPath)
		{
			if (string.IsNullOrEmpty(scriptPath))
			{
				scriptPath = _scene.GetScriptPath(_data.script_upgrade);
			}
			if (!string.IsNullOrEmpty(scriptPath))
			{
				if (_script != null)
				{
					_script.Release();
					_script = null;
				}
				if (_scene != null && _scene.isScriptable)
				{
					_scriptPath = scriptPath;
					_script = ScriptEngine.DoFileSandbox(scriptPath);
					InvokeScript("OnInit");
				}
			}
		}

		/// <summary>
		/// The soldier is always passed as the first Lua argument, ahead of any extra ones. The
		/// call returns null while no script is loaded.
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
		/// Calls the named function on each slave's own script in list order and ignores the
		/// results. Slaves without a script do nothing.
		/// </summary>
		public void InvokeSlaveScript(string name)
		{
			if (_slaves != null)
			{
				for (var node = _slaves.First; node != null; node = node.Next)
				{
					var soldier = node.Value;
					if (soldier != null)
					{
						soldier.InvokeScript(name);
					}
				}
			}
		}

		public void InvokeSlaveScript(string name, object arg0)
		{
			if (_slaves != null)
			{
				for (var node = _slaves.First; node != null; node = node.Next)
				{
					var soldier = node.Value;
					if (soldier != null)
					{
						soldier.InvokeScript(name, arg0);
					}
				}
			}
		}

		public void InvokeSlaveScript(string name, object arg0, object arg1)
		{
			if (_slaves != null)
			{
				for (var node = _slaves.First; node != null; node = node.Next)
				{
					var soldier = node.Value;
					if (soldier != null)
					{
						soldier.InvokeScript(name, arg0, arg1);
					}
				}
			}
		}

		public void InvokeSlaveScript(string name, object arg0, object arg1, object arg2)
		{
			if (_slaves != null)
			{
				for (var node = _slaves.First; node != null; node = node.Next)
				{
					var soldier = node.Value;
					if (soldier != null)
					{
						soldier.InvokeScript(name, arg0, arg1, arg2);
					}
				}
			}
		}

		/// <summary>
		/// Forwards to the master's script and returns its result, or null when there is no master.
		/// </summary>
		public object InvokeMasterScript(string name)
		{
			return _master != null ? _master.InvokeScript(name) : null;
		}

		public object InvokeMasterScript(string name, object arg0)
		{
			return _master != null ? _master.InvokeScript(name, arg0) : null;
		}

		public object InvokeMasterScript(string name, object arg0, object arg1)
		{
			return _master != null ? _master.InvokeScript(name, arg0, arg1) : null;
		}

		public object InvokeMasterScript(string name, object arg0, object arg1, object arg2)
		{
			return _master != null ? _master.InvokeScript(name, arg0, arg1, arg2) : null;
		}

		public void OnPostAddSpell()
		{
		}

		/// <summary>
		/// Raises the level by one, reloads level data, swaps the actor stack to the new level's
		/// actor data and plays the upgrade effect. Properties built in _SetProperties are left
		/// untouched.
		/// </summary>
		public void Upgrade()
		{
			_level++;
			_levelData = _data.GetLevelData(_level);
			ReplaceActorStack(_data.GetActorData(_level, _socket));
			PlayFx(_data.upgrade_fx);
		}

		/// <summary>
		/// Reads the upgrade state from the PlayerSoldier prototype, or false when there is none.
		/// </summary>
		public bool isUpgrading
		{
			get { return (_proto != null) ? _proto.isUpgrading : false; }
		}
        #region Invoker

        /// <summary>
        /// Schedules the block on a scene timer. Nothing is scheduled without a scene or after
        /// disposal, and if the soldier is disposed before the timer fires, the block is skipped
        /// and a warning is logged.
        /// </summary>
        public void InvokeAfter(float delay_time, Action block)
        {
            if (_scene == null || _isDisposed)
            {
                return;
            }
            _scene.InvokeAfter_t(delay_time, (ME.Utils.Timer timer) =>
            {
                if (!_isDisposed)
                {
                    block();
                }
                else
                {
                    UnityEngine.Debug.LogWarning("PlanetSoldier.InvokeAfter: object already released");
                }
            });
        }

		/// <summary>
		/// Named timer that calls the script function with the same name. It uses loop count 0, the
		/// same value the recovery timers use.
		/// </summary>
		public void AddTask(string name, float time)
		{
			SetTimer(name, (Timer timer) =>
			{
				InvokeScript(name);
			}, time, 0);
		}

		/// <summary>
		/// Like AddTask, but it runs a C# callback with an explicit loop count.
		/// </summary>
		public void AddTaskEx(string name, float time, int loop, Action callback)
		{
			SetTimer(name, (Timer timer) =>
			{
				callback();
			}, time, loop);
		}

		/// <summary>
		/// A null callback makes SetTimer disable the named timer and drop it from the list.
		/// </summary>
		public void StopTask(string name)
		{
			SetTimer(name, null, 0, 0);
		}
		#endregion

		public void StartCoolingForce(float time)
		{
			_shapes.StartCoolingForce(time);
		}

		public bool IsCasting()
		{
			return _shapes.isCasting;
		}

		public bool IsAnyCasting()
		{
			return _shapes.isAnyCasting;
		}

		public bool HasPlayerSoldierKind(ESoldierKind kind)
		{
			return (_player != null) ? _player.HasSoldierKind(kind) : false;
		}

		public bool HasPlayerMoonWell()
		{
			return (_player != null) ? _player.HasSoldierKind(ESoldierKind.MoonWell) : false;
		}

		/// <summary>
		/// Checks the player's kind registry first as a quick filter, then searches for a MoonWell
		/// whose shapes report selectable.
		/// </summary>
		public bool HasPlayerSelectableMoonWell()
		{
			if (_player != null && _player.HasSoldierKind(ESoldierKind.MoonWell))
			{
				var sd = player.FindSoldier((PlanetSoldier each) =>
				{
					if (each.kind == ESoldierKind.MoonWell && each.shapes.isSelectable)
					{
						return true;
					}
					return false;
				});
				return sd != null;
			}
			return false;
		}

		/// <summary>
		/// Measures from the enemy hero's edge (its DistanceToPoint) to this soldier's centre. It
		/// returns false when there is no enemy player or hero.
		/// </summary>
		public bool HasEnemyHeroByRange(float range)
		{
			var player = enemyPlayer;
			if (player != null)
			{
				var hero = player.GetMainSoldier();
				if (hero != null)
				{
					return (hero.DistanceToPoint(_position2d, 0) <= range);
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true at once when this soldier is itself the main soldier. Otherwise the main
		/// soldier's edge must be within range of this soldier's centre.
		/// </summary>
		public bool HasFriendHeroByRange(float range)
		{
			var hero = _player.GetMainSoldier();
			if (hero == this)
			{
				return true;
			}
			if (hero != null && hero.DistanceToPoint(_position2d, 0) <= range)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns 0 when there is no enemy player or hero, so callers cannot tell that case apart
		/// from a dead hero.
		/// </summary>
		public float GetEnemyHeroHitPointRel()
		{
			var player = enemyPlayer;
			if (player != null)
			{
				var hero = player.GetMainSoldier();
				if (hero != null)
				{
					return hero.hitPointRel;
				}
			}
			return 0;
		}


		/// <summary>
		/// Passes 0 as the id argument, where the ById variants pass the caller's id.
		/// </summary>
		public int GetEnemyCount(float range)
		{
			var player = enemyPlayer;
			return (player != null) ? player.GetSoldierCountByRange(0, _position2d, range) : 0;
		}

		public int GetEnemyCountById(float range, int id)
		{
			var player = enemyPlayer;
			return (player != null) ? player.GetSoldierCountByRange(id, _position2d, range) : 0;
		}

		public int GetEnemyFood(float range)
		{
			var player = enemyPlayer;
			return (player != null) ? player.GetSoldierFoodByRange(_position2d, range) : 0;
		}

		public int GetFriendCount(float range)
		{
			var player = _player;
			return (player != null) ? player.GetSoldierCountByRange(0, _position2d, range) : 0;
		}

		public int GetFriendCountById(float range, int id)
		{
			var player = _player;
			return (player != null) ? player.GetSoldierCountByRange(id, _position2d, range) : 0;
		}

		public int GetFriendFood(float range)
		{
			var player = _player;
			return (player != null) ? player.GetSoldierFoodByRange(_position2d, range) : 0;
		}

		/// <summary>
		/// Food value of the current target's data, or 0 without a target.
		/// </summary>
		public int GetTargetFood()
		{
			var tar = target;
			return tar != null ? tar.data.food : 0;
		}

		/// <summary>
		/// Counts enemy soldiers around the target's position rather than this soldier's own
		/// position. It returns 0 when either the target or the enemy player is missing.
		/// </summary>
		public int GetEnemyCountAtTarget(float range)
		{
			var tar = target;
			var player = enemyPlayer;
			return (player != null && tar != null) ? player.GetSoldierCountByRange(0, tar.position2d, range) : 0;
		}

		/// <summary>
		/// Asks the scene whether any soldier of another force lies within this soldier's view
		/// radius.
		/// </summary>
		public bool HasOtherForceInView()
		{
			return _scene.FindForceExcept(_position2d, _view, _forceId, 0);
        }

		public float DistanceToPosition(Vector3 pos)
		{
			return DistanceToPoint(pos, 0f);
		}

		/// <summary>
		/// Returns 100000 as a far-away sentinel when there is no target. Otherwise it measures
		/// from the target's edge to this soldier's centre.
		/// </summary>
		public float DistanceToTarget()
		{
			var tar = target;
			return tar != null ? tar.DistanceToPoint(_position2d, 0f) : 100000f;
		}

		/// <summary>
		/// Uses the same 100000 sentinel when there is no enemy player or hero.
		/// </summary>
		public float DistanceToEnemyHero()
		{
			var player = enemyPlayer;
			if (player != null)
			{
				var tar = player.GetMainSoldier();
				return tar != null ? tar.DistanceToPoint(_position2d, 0f) : 100000f;
			}
			return 100000f;
		}
		
		/// <summary>
		/// Returns -1 when there is no player or no Home soldier, which cannot be confused with a
		/// real distance because DistanceToPoint never goes below 0.
		/// </summary>
		public float DistanceToHome()
		{
			var home = _player != null ? _player.FindSoldierByKind(ESoldierKind.Home) : null;
			return home != null ? home.DistanceToPoint(_position2d, 0f) : -1f;
		}

		public void CancelSpell()
		{
			_shapes.Cancel();
		}

		public bool UseSpellById(int id)
		{
			return UseSpellByIdEx(id, false);
        }

		/// <summary>
		/// Resolves the spell by id, swaps in its pean variant, and tries it against the threat
		/// list. Only the Null result, which these methods treat as success, pushes the skill as an
		/// auto-moving intention; is_clear decides whether earlier intentions are dropped.
		/// </summary>
		public bool UseSpellByIdEx(int id, bool is_clear)
		{
			var skill = _shapes.GetSpellById(id);
			if (skill != null)
			{
				skill = GetPeanSkill(skill);
				var res = skill.UseWithThreat(null);
				if (res == ESkillUseResult.Null)
				{
					_shapes.PushSkillIntention(is_clear, skill, true);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same as UseSpellByIdEx, but the given target is passed to UseWithThreat and queued
		/// intentions are kept.
		/// </summary>
		public bool UseSpellByIdWithTarget(int id, PlanetSoldier target)
		{
			var skill = _shapes.GetSpellById(id);
			if (skill != null)
			{
				skill = GetPeanSkill(skill);
				var res = skill.UseWithThreat(target);
				if (res == ESkillUseResult.Null)
				{
					_shapes.PushSkillIntention(false, skill, true);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Lets the caller pick the clear, auto-move and stoppable flags of the pushed intention.
		/// </summary>
		public bool UseSpellByIdWithTargetEx(int id, PlanetSoldier target, bool isClear, bool isAutoMove, bool isStoppable)
		{
			var skill = _shapes.GetSpellById(id);
			if (skill != null)
			{
				skill = GetPeanSkill(skill);
				var result = skill.UseWithThreat(target);
				if (result == ESkillUseResult.Null)
				{
					_shapes.PushSkillIntention(isClear, skill, isAutoMove, isStoppable);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Empties the threat list and seeds it with only the enemy hero before trying the skill.
		/// The list stays that way even when the skill fails. On success the intention replaces
		/// earlier ones.
		/// </summary>
		public bool UseSpellToEnemyHeroById(int id)
		{
			var player = enemyPlayer;
			if (player != null)
			{
				var tar = player.GetMainSoldier();
				if (tar != null)
				{
					var skill = _shapes.GetSpellById(id);
					if (skill != null)
					{
						skill = GetPeanSkill(skill);
						_threatList.Clear();
						_threatList.Add(tar, -1f, false);
						if (skill.UseWithThreat(tar) == ESkillUseResult.Null)
						{
							_shapes.PushSkillIntention(true, skill, true);
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Picks a random point in a square of ±range around the current position on X and Z,
		/// without clearing other intentions. Terrified uses range 50, so each axis is offset by up
		/// to 50.
		/// </summary>
		public void SetIntentPoint(float range)
		{
			SetIntentPoint(_position2d + new Vector3(UnityEngine.Random.Range(-range, range), 0, UnityEngine.Random.Range(-range, range)), false);
		}

		public void MoveToPoint(Vector3 pos)
		{
			SetIntentPoint(pos, false);
		}

		/// <summary>
		/// Only records the Return behave mode and always reports success. Acting on the mode
		/// happens elsewhere.
		/// </summary>
		public bool Return()
		{
			_behave = ESoldierBehave.Return;
			return true;
		}

		public void Standby()
		{
			_behave = ESoldierBehave.None;
		}

		#region BackgroundSpells

		/// <summary>
		/// Does nothing for spell id 0 or after disposal. It refuses to start a second background
		/// instance while the scene still holds one for this soldier and spell.
		/// </summary>
		public bool LaunchBackgroundSpell(int spellId, int level = 0, bool cosume = false)
		{
			if (_isDisposed || spellId == 0)
			{
				return false;
			}
			if (_scene.QueryBackgroundSpell(this, spellId) != null)
			{
				return false;
			}
			return _scene.LaunchBackgroundSpell(this, spellId, new SkillLaunchParameter(level, cosume));
        }

		public bool LaunchBackgroundSpellEx(int spellId, int level, bool cosume, float power_override)
		{
			if (_isDisposed || spellId == 0)
			{
				return false;
			}
			if (_scene.QueryBackgroundSpell(this, spellId) != null)
			{
				return false;
			}
			return _scene.LaunchBackgroundSpell(this, spellId, new SkillLaunchParameter(level, cosume, power_override));
		}
		#endregion

		/// <summary>
		/// Keeps the scene's candidate only when its hit point fraction is at or below rel. For
		/// example, rel 0.3 rejects a candidate at 0.5 and returns null.
		/// </summary>
		public PlanetSoldier GetMoribundSoldierByRange(EntityFilterData filter, float range, float rel)
		{
			var soldier = _scene.GetMoribund(_localId, _forceId, filter, _position2d, range);
			if (soldier != null && soldier.hitPointRel > rel)
			{
				return null;
			}
			return soldier;
		}

		/// <summary>
		/// Matches through IsStandalone, so buffs matched only by aura are not found here.
		/// </summary>
		public bool ContainsBuff(int id)
		{
			return FindBuffById(id) != null;
		}

		/// <summary>
		/// Resets cooldowns through the shape stack, then notifies listeners and the script, in
		/// that order.
		/// </summary>
		public void ColdSnap()
		{
			_shapes.ColdSnap();
			_dispatcher.Dispatch("ColdSnap", this, null);
			InvokeScript("OnColdSnap");
		}

		/// <summary>
		/// Sets current hit points and energy as fractions of their maxima without raising events.
		/// For example, hp 0.5 with a maximum of 800 gives 400.
		/// </summary>
		public void SetBasePoints(float hp, float ep)
		{
			_hitPointRef.value = (_hitPointMaxRef.value * hp);
			_energyRef.value = (_energyMaxRef.value * ep);
		}

		/// <summary>
		/// Id 0 adds an empty slot instead of a spell, so later slot indexes used by GetSpell and
		/// UseSpell keep their positions.
		/// </summary>
		public void AddSpell(int spell_id)
		{
			if (spell_id != 0)
			{
				_shapes.AddSpell(spell_id, _level);
			}
			else
			{
				_shapes.AddEmptySpell();
			}
		}

		public void AddSpecial(int spell_id)
		{
			if (spell_id != 0)
			{
				_shapes.AddSpecial(Skill.CreateSkill(this, spell_id, 0));
			}
		}

		/// <summary>
		/// Clears every queued intention before removing the skill.
		/// </summary>
		public void RemoveSpell(int spell_id)
		{
			var skill = _shapes.GetSpellById(spell_id);
			if (skill != null)
			{
				_shapes.ClearIntention();
				_shapes.RemoveSpell(skill);
			}
		}

		public void InterruptSpell(PlanetSoldier byWho)
		{
			_shapes.InterruptSpell(byWho, false);
		}
		#region 近战

		/// <summary>
		/// Jumps directly to the main soldier's position. It throws when there is no player.
		/// </summary>
		public void ReturnToMainSoldier()
		{
			var sd = _player.GetMainSoldier();
			if (sd != null)
			{
				SetPosition2d(sd._position2d);
			}
		}

		/// <summary>
		/// Pushes a clearing follow intention on the main soldier with tolerance 5.
		/// </summary>
		public void FollowMainSoldier()
		{
			var sd = _player.GetMainSoldier();
			if (sd != null)
			{
				_shapes.PushSoldierIntention(true, sd, 5f, true);
			}
		}
		#endregion

		#region Summon

		/// <summary>
		/// Delay 0 means the clone is created at once and returned.
		/// </summary>
		public PlanetSoldier Clone(float range, float life_time, float hp_ratio)
		{
			return _CloneAt(_position2d, hp_ratio, range, life_time, 0);
		}

		public PlanetSoldier Summon(int typeId, int level, float range, float life_time)
		{
			return _SummonAt(_position2d, typeId, level, range, life_time, 0, null);
		}

		public PlanetSoldier SummonAtMainSoldier(int typeId, int level, float minRange, float maxRange, float life_time)
		{
			var sd = _player.GetMainSoldier();
			if (sd != null)
			{
				// Places the summon in a ring between minRange and maxRange around the main
				// soldier.
				return _SummonAt(sd._position2d, typeId, level, new Vector2(minRange, maxRange), life_time, 0, null);
			}
			return null;
		}

		public PlanetSoldier SummonAt(Vector3 pos, int typeId, int level, float range, float life_time)
		{
			return _SummonAt(pos, typeId, level, range, life_time, 0, null);
		}

		/// <summary>
		/// Same as Summon, but the initializer sets isChainable on the new soldier before it is
		/// returned.
		/// </summary>
		public PlanetSoldier SummonChainable(int typeId, int level, float range, float life_time)
		{
			if (typeId != 0)
			{
				return _SummonAt(_position2d, typeId, level, range, life_time, 0, (PlanetSoldier obj) =>
				{
					obj.isChainable = true;
				});
			}
			return null;
		}

		/// <summary>
		/// Range 0 takes the exact-position branch in _SummonAt, so the summon lands at (x, 0, z).
		/// </summary>
		public PlanetSoldier SummonAt(int typeId, int level, float x, float z, float life_time)
		{
			return _SummonAt(new Vector3(x, 0, z), typeId, level, 0, life_time, 0, null);
		}

		public PlanetSoldier SummonChainableAt(int typeId, int level, float x, float z, float life_time)
		{
			return _SummonAt(new Vector3(x, 0, z), typeId, level, 0, life_time, 0, (PlanetSoldier obj) =>
			{
				obj.isChainable = true;
			});
		}

		/// <summary>
		/// Looks up one of four counters by name for callers that pass a string. Unknown names
		/// return 0.
		/// </summary>
		public int _InvokeF(string name, float arg0)
		{
			switch (name)
			{
				case "GetEnemyCount": return GetEnemyCount(arg0);
				case "GetEnemyFood": return GetEnemyFood(arg0);
				case "GetFriendCount": return GetFriendCount(arg0);
				case "GetFriendFood": return GetFriendFood(arg0);
			}
			return 0;
		}
		#endregion
		#region 装饰物

		public Vector3 FindNearestDecoratorPosition(float range)
		{
			// Returns Vector3.zero when no tree is in range, which looks the same as a tree
			// standing at the origin.
			var decorator = _scene.FindDecoratorByType(_position2d,range, EDecoratorType.Tree);
			return decorator != null ? decorator.position2d : Vector3.zero;
		}
		#endregion

		public ESceneKind sceneKind
		{
			get { return _scene.data.kind; }
		}

		public PlanetSoldier GetNearestSoldierByType(ESoldierType type)
		{
			return GetNearestSoldierByType(_position2d, type);
		}

		/// <summary>
		/// Linear scan over every scene soldier. It keeps the nearest alive one of the type, keeps
		/// the first found on ties through the strict comparison, can return this soldier itself,
		/// and returns null when nothing matches.
		/// </summary>
		public PlanetSoldier GetNearestSoldierByType(Vector3 pos, ESoldierType type)
		{
			PlanetSoldier best_sd = null;
			float best_dis = float.MaxValue;
			_scene.ForEachSoldier_unsafe((PlanetSoldier soldier) =>
			{
				if (soldier.type == type && soldier.isAlive)
				{
					float dis = _scene.Distance(pos, soldier.position2d);
					if (dis < best_dis)
					{
						best_dis = dis;
						best_sd = soldier;
					}
				}
			});
			return best_sd;
		}

		public PlanetSoldier GetNearestSoldierById(int id)
		{
			return GetNearestSoldierById(_position2d, id);
		}

		/// <summary>
		/// Same nearest search, matching on data id instead of type.
		/// </summary>
		public PlanetSoldier GetNearestSoldierById(Vector3 pos, int id)
		{
			PlanetSoldier best_sd = null;
			float best_dis = float.MaxValue;
			_scene.ForEachSoldier_unsafe((PlanetSoldier soldier) =>
			{
				if (soldier.id == id && soldier.isAlive)
				{
					float dis = _scene.Distance(pos, soldier.position2d);
					if (dis < best_dis)
					{
						best_dis = dis;
						best_sd = soldier;
					}
				}
			});
			return best_sd;
		}

		public void ClearLookAtTarget()
		{
			if (HasInternalTags(ESoldierInternalTags.AlwaysLookAtTarget))
			{
				ClearInternalTags(ESoldierInternalTags.AlwaysLookAtTarget);
			}
		}

		public void SetView(int view)
		{
			_view = view;
		}

		public void OnDieImmediately()
		{
			OnDie();
		}

		/// <summary>
		/// Destroys the GameObject immediately, which goes through OnDestroy and OnDie.
		/// </summary>
		public void OnDestroyImmediately()
		{
			_AutoDestroy(null);
		}

		/// <summary>
		/// Drops both queued intentions and threat entries, without leaving combat.
		/// </summary>
		public void ClearThreat()
		{
			_shapes.ClearIntention();
			_threatList.Clear();
		}

		public PlanetSoldier GetNearestEnemySoldier()
		{
			PlanetSoldier best_sd = null;
			float best_dis = float.MaxValue;
			// Any alive soldier whose force differs from this one counts, and the nearest by grid
			// distance wins.
			_scene.ForEachSoldier_unsafe((PlanetSoldier soldier) =>
			{
				if (soldier.forceId != forceId && soldier.isAlive)
				{
					float dis = _scene.Distance(_position2d, soldier.position2d);
					if (dis < best_dis)
					{
						best_dis = dis;
						best_sd = soldier;
					}
				}
			});
			return best_sd;
		}

		public void SetIntentNone()
		{
			_shapes.ClearIntention();
		}

		public void SetIntentRange(float min_range,float max_range)
		{
			// Picks a random point in the ring between min_range and max_range, and it replaces
			// existing intentions.
			SetIntentPoint(MathUtils.RandomXZ(_position2d,min_range,max_range), true);
		}

		public Vector3 SetIntentPoint(Vector3 pos2d)
		{
			// WarpPoint may move the point in place. The intention is pushed only when it
			// succeeds, and the possibly adjusted point is returned either way.
			if (_grid.WarpPoint(this, ref pos2d))
			{
				_shapes.PushPointIntention(true, pos2d, 0.0f);
			}
			return pos2d;
		}

		public Vector3 SetIntentPoint(Vector3 pos2d, bool clear)
		{
			if (_grid.WarpPoint(this, ref pos2d))
			{
				_shapes.PushPointIntention(clear, pos2d, 0f);
			}
			return pos2d;
		}
		/// <summary>
		/// Follows a soldier with zero tolerance and without follow mode, replacing earlier
		/// intentions.
		/// </summary>
		[LuaInterface.NoToLua]
		public void SetIntentSoldier(PlanetSoldier target)
		{
			_shapes.PushSoldierIntention(true, target, 0.0f, false);
		}

		public void SetIntentFollowWithSpell(int spell_id, float spell_time)
		{
			_shapes.PushSoldierIntention(true, spell_id, spell_time, 0.0f);
        }

		public void SetIntentLeaveSoldier(PlanetSoldier target, float range)
		{
			_shapes.PushLeaveSoldierIntention(true, target, range);
		}

		public void SetIntentSoldier(PlanetSoldier target, float tolerance, bool isFollow = false)
		{
			_shapes.PushSoldierIntention(true, target, tolerance,isFollow);
		}

		public void SetIntentSkill(Skill skill, bool auto_move = true)
		{
			_shapes.PushSkillIntention(true, skill, auto_move);
		}

		#region Query

		/// <summary>
		/// Thin wrappers over the grid so scripts can run cell queries as this agent.
		/// </summary>
		public bool Wrap2d(int x, int y, out int ox, out int oy)
		{
			return _grid.Wrap2d(x, y, out ox, out oy);
		}

		public bool LineOfSight(int x0, int y0, int x1, int y1)
		{
			return _grid.LineOfSight(this, x0, y0, x1, y1);
		}

		/// <summary>
		/// A soldier target takes precedence over a position target. It returns None when the union
		/// holds neither.
		/// </summary>
		[LuaInterface.NoToLua]
		public EPathResult FindPathLeave(TargetUnion target, float minRange)
		{
			if (target.TryGetSoldierStrict(out var targetSoldier))
			{
				return FindPathBySoldier_Leave(targetSoldier, 0, 0, minRange);
			}

			if (target.TryGetPositionStrict(out var targetPos))
			{
				return FindPathByPosition_Leave(targetPos, 0, minRange);
			}
			return EPathResult.None;
		}
		
		[LuaInterface.NoToLua]
		public EPathResult FindPath(TargetUnion target)
		{
			if (target.TryGetSoldierStrict(out var targetSoldier))
			{
				return FindPathBySoldier(targetSoldier, 0, 0);
			}

			if (target.TryGetPositionStrict(out var targetPos))
			{
				return FindPathByPosition(targetPos, 0);
			}
			return EPathResult.None;
		}
		/// <summary>
		/// Warps the goal onto the grid and first tries to retarget the existing path (Old).
		/// Otherwise it snaps its own position and searches. Searches draw on the shared
		/// GameInstance._pf_available budget: main and leader soldiers search even when it is used
		/// up, and still decrement it, while others get Busy. A path flagged isNull is deleted and
		/// the call ends with None.
		/// </summary>
		[LuaInterface.NoToLua]
		public EPathResult FindPathByPosition(Vector3 target_pos2d, int expand_node)
		{
			if (_grid.WarpPoint(this, ref target_pos2d))
			{
				if (TryModifyPath(target_pos2d))
				{
					return EPathResult.Old;
				}
				Vector3 self_pos = _position2d;
				if (_grid.FixPoint(this, ref self_pos))
				{
					Path path = null;
					if (GameInstance._pf_available > 0 || isMain || isLeader)
					{
						--GameInstance._pf_available;
						path = _grid.FindPath(this, self_pos, target_pos2d, expand_node);
						if (path != null)
						{
							if (path.isNull)
							{
								path.Delete();
							}
							else
							{
								// Pins the path start to the exact current position before the
								// traveler follows it.
								path.FixPoint(_position2d);
								_pathTraveler.BindPath(path);
								return EPathResult.New;
							}
						}
					}
					else
					{
						return EPathResult.Busy;
					}
				}
			}
			return EPathResult.None;
		}
		/// <summary>
		/// Records _pathTarget before any check, even when the search later fails. The goal is
		/// validated within at least 8 cells, or the target's size plus expand_cell when that is
		/// larger. For example, a size of 3 with expand 2 still uses 8, and a size of 12 uses 12.
		/// </summary>
		[LuaInterface.NoToLua]
		public EPathResult FindPathBySoldier(PlanetSoldier target_obj, int expand_cell, int expand_node)
		{
			var raw_target_pos2d = target_obj.position2d;
			var target_pos2d = raw_target_pos2d;
			_pathTarget = target_obj;
			if (_grid.ValidatePoint(this, ref target_pos2d, Mathf.Max(8, target_obj.size + expand_cell)))
			{
				if (TryModifyPath(target_pos2d))
				{
					return EPathResult.Old;
				}
				Vector3 self_pos = _position2d;
				if (_grid.FixPoint(this, ref self_pos))
				{
					Path path = null;
					if (GameInstance._pf_available > 0 || isMain || isLeader)
					{
						--GameInstance._pf_available;
						// The custom goal test accepts the exact end node, or any node within the
						// target's footprint (size for buildings, radius otherwise) where the
						// target's edge distance is 0. This lets the search stop at the target's
						// side instead of its centre.
						if (target_obj.type == ESoldierType.Building)
						{
							path = _grid.FindPathCustomized(this, self_pos, target_pos2d, expand_node, (SearchNode c_node, SearchNode e_node) =>
							{
								var tar = new Vector3(c_node.x, 0, c_node.y);
								return c_node.index == e_node.index ||
								       (_grid.Distance(raw_target_pos2d, tar) <= target_obj.size &&
								        target_obj.DistanceToPoint(tar, 0) <= 0);
							});
						}
						else
						{ 
							path = _grid.FindPathCustomized(this, self_pos, target_pos2d, expand_node, (SearchNode c_node, SearchNode e_node) =>
							{
								var tar = new Vector3(c_node.x, 0, c_node.y);
								return c_node.index == e_node.index ||
								       (_grid.Distance(raw_target_pos2d, tar) <= target_obj.radius &&
								        target_obj.DistanceToPoint(tar, 0) <= 0);
							});
						}
						
						if (path != null)
						{
							if (path.isNull)
							{
								path.Delete();
							}
							else
							{
								path.FixPoint(_position2d);
								_pathTraveler.BindPath(path);
								return EPathResult.New;
							}
						}
					}
					else
					{
						return EPathResult.Busy;
					}
				}
			}
			return EPathResult.None;
		}
		
		/// <summary>
		/// When the goal is already at least min_range away, it paths toward it normally. Otherwise
		/// it picks a flee direction through _FindPath_Leave.
		/// </summary>
		[LuaInterface.NoToLua]
		public EPathResult FindPathByPosition_Leave(Vector3 target_pos2d, int expand_node, float min_range)
		{
			if (DistanceToPoint(target_pos2d, 0.0f) >= min_range)
			{
				return FindPathByPosition(target_pos2d, expand_node);
			}
			return _FindPath_Leave(target_pos2d, min_range);
        }

		[LuaInterface.NoToLua]
		public EPathResult FindPathBySoldier_Leave(PlanetSoldier target_obj, int expand_cell, int expand_node, float min_range)
		{
			if (DistanceToSoldier(target_obj, 0.0f) >= min_range)
			{
				return FindPathBySoldier(target_obj, expand_cell, expand_node);
			}
			return _FindPath_Leave(target_obj.position2d, min_range);
        }

		/// <summary>
		/// Searches a cell radius of (int)min_range + 1. For example, 4.5 gives 5. It binds a start
		/// position and a direction to the traveler instead of a path.
		/// </summary>
		EPathResult _FindPath_Leave(Vector3 target_pos2d, float min_range)
		{
			Vector3 best_dir;
			if (_GetBestDirection(DirectionXZ(target_pos2d), (int)min_range + 1, out best_dir))
			{
				_pathTraveler.BindPosition(_position2d, best_dir);
				return EPathResult.New;
			}
			return EPathResult.None;
		}
		/// <summary>
		/// Scans cells at offsets from -range up to range-1 around the current cell, skipping the
		/// cell itself. It keeps reachable cells in line of sight and picks the lowest weight. dir
		/// points toward the threat, and best_dir starts as its opposite. It returns false only
		/// when no cell qualified.
		/// </summary>
		bool _GetBestDirection(Vector3 dir, int range, out Vector3 best_dir)
		{
			int cell_x = _cell.x;
			int cell_y = _cell.y;
			float best_w = float.MaxValue;
			best_dir = -dir;
			for (int dx = -range; dx < range; ++dx)
			{
				for (int dy = -range; dy < range; ++dy)
				{
					if (dx != 0 || dy != 0)
					{
						var cX = dx + cell_x;
						var cY = dy + cell_y;
						
						var cell = _grid.GetPlanetCell(cX, cY);
						if (!cell.IsUnreachable(this) && _grid.LineOfSight(this,cell_x,cell_y,cell.x,cell.y))
						{
							var cur_dir = _grid.DirectionXZ(_position2d, new Vector3(cell.x, 0, cell.y));
							var angle = MathUtils.DeltaXZAngleRad(dir, cur_dir);
							// When the cell cost exceeds the angle, the weight is the angle.
							// Otherwise it is the negated angle times a random factor between 0
							// and 5000.
							float w = _grid.GetCost(cell, this) - angle > 0f ? angle : -angle * UnityEngine.Random.Range(0f, 5000f);
							if (w < best_w)
							{
								best_w = w;
								best_dir = cur_dir;
							}
						}
					}
				}
			}
			if (best_w != float.MaxValue)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Drops the path target and unbinds the traveler.
		/// </summary>
		public void ClearPath()
		{
			_pathTarget = null;
			_pathTraveler.BindPath(null);
		}
		[LuaInterface.NoToLua]
		public bool TryModifyPath(Vector3 pos2d)
		{
			if (_pathTraveler.TryModifyPath(pos2d))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Step length is deltaTime times move speed. For example, 0.02 s at speed 5 moves 0.1.
		/// Docked, Frozen and non-positive speeds return true without moving. Only a traveler
		/// result other than Move or Jump returns false, which the code marks as waiting in place.
		/// </summary>
		public bool MovePath(float deltaTime)
		{
			if (_docked != null)
			{

				return true;
			}
			if ((_vState & EVolatileState.Frozen) != 0)
			{
				return true;
			}
			var dis = deltaTime * _moveSpeedRef.value;
			if (dis <= 0)
			{
				return true;
			}
			switch (_pathTraveler.Move(dis))
			{
			case PathTraveler.EMoveResult.Move:
				// A normal step turns the soldier along its displacement before moving it. Jump
				// relocates it without turning.
				SetForward(_pathTraveler.position - _position2d, false);
				SetPosition2d(_pathTraveler.position);
				return true; //走
			case PathTraveler.EMoveResult.Jump:
				SetPosition2d(_pathTraveler.position);
				return true; //走
			}
			return false; //原地等
		}

		/// <summary>
		/// Keeps rotation and an enabled range halo in step with the new 3D position.
		/// </summary>
		protected override void OnPosition3dChanged()
		{
			base.OnPosition3dChanged();

			_UpdateRotation();

			if (_rangeHint != null && _rangeHint.enabled)
			{
				_rangeHint.SetPosition2d(_position2d);
			}
		}

		/// <summary>
		/// Updates the bounds and quad-tree node before the base call, which per the note raises
		/// the cell change that writes barriers and may resize the bounds again.
		/// </summary>
		protected override void OnPosition2dChanged()
		{
			_aabb.Update(_position2d);
			_QuadNodeChanged();

			// /Note:会调用OnCellChanged
			base.OnPosition2dChanged();
		}

		/// <summary>
		/// Reinserts only when the bounds no longer intersect the current node. The first call just
		/// inserts.
		/// </summary>
		void _QuadNodeChanged()
		{
			if (_node != null)
			{
				if (!_node.Intersect(_aabb))
				{
					_node.Delete(this);
					_node = _scene.Insert(this);
				}
			}
			else
			{
				_node = _scene.Insert(this);
			}
		}
		#region FlashMove

		/// <summary>
		/// Works only while the FlashMove state is active. The destination is validated within 40
		/// cells, and FlashMove is dispatched.
		/// </summary>
		public bool TryFlashMoveTo(Vector3 pos2d)
		{
			if ((_vState & EVolatileState.FlashMove) != 0)
			{
				Offset(pos2d, 40);
				Dispatch("FlashMove", this);
				return true;
			}
			return false;
		}

		/// <summary>
		/// ValidatePoint may pull the point to a usable cell within expand_cell. Its result is
		/// ignored, so the soldier is placed whether or not validation succeeded.
		/// </summary>
		public void Offset(Vector3 pos2d, int expand_cell = 40)
		{
			_grid.ValidatePoint(this, ref pos2d, expand_cell);
			SetPosition2d(pos2d);
		}
		#endregion

		/// <summary>
		/// World-space offset of the named bind point from the soldier's root, or zero when there
		/// is no actor, bind point or transform.
		/// </summary>
		public Vector3 GetLocalPosition(string bindPoint)
		{
			var bp = (_actorProxy != null) ? _actorProxy.GetBindPoint(bindPoint) : null;
			return ((bp != null) && (bp.transform != null)) ? (bp.transform.position - _transform.position) :
				UnityEngine.Vector3.zero;
		}

		#region IAgent

		[LuaInterface.NoToLua]
		public bool IsUnreachable(ICell cell)
		{
			return _grid.IsUnreachable(this, cell);
		}

		public bool IsUnreachable()
		{
			return _grid.IsUnreachable(this, _cell);
		}

		public bool IsUnreachable(int x, int y)
		{
			return _grid.IsUnreachable(this, x, y);
		}

		[LuaInterface.NoToLua]
		public bool IsUnreachable(float x, float y)
		{
			return _grid.IsUnreachable(this, x, y);
		}
		#endregion // IAgent
		#region IObject

		public override bool HasBarrier(Vector3 pos2d)
		{
			// The position is truncated to integer cell coordinates, for example (12.7, 0, 3.2)
			// becomes cell 12, 3. The check uses this soldier's agent type, local id, size and
			// extent.
			return _grid.HasBarrier(_data.agentType, _localId, (int)pos2d.x, (int)pos2d.z, _sizeRT, _extendRT);
		}
		#endregion

		#region Distance

		/// <summary>
		/// For buildings, the footprint is a square of side _sizeRT around the position, and the
		/// result is the shortest distance to its four edges, measured from the lower corner going
		/// right and forward and from the upper corner going left and back. Other soldiers use
		/// centre distance minus radius. Tolerance is subtracted and the result is clamped at 0.
		/// For example, radius 1, grid distance 5 and tolerance 0.5 give 3.5.
		/// </summary>
		public float DistanceToPoint(Vector3 wrap2d, float tolerance = 0f)
		{
			if (_data.type == ESoldierType.Building)
			{
				float dist = _sizeRT;
				float half_dist = dist * 0.5f;
				// Corners are wrapped through the grid and take the query point's y, so the
				// segment tests run in the same plane as the point.
				var start2d = _grid.Wrap2d(_position2d.x - half_dist, wrap2d.y, _position2d.z - half_dist);
				var _target = _grid.Wrap2d(_position2d.x + half_dist, wrap2d.y, _position2d.z + half_dist);
				float d0 = _grid.PointToSegmentSquared(wrap2d, start2d, Vector3.right, dist);
				float d1 = _grid.PointToSegmentSquared(wrap2d, start2d, Vector3.forward, dist);
				float d2 = _grid.PointToSegmentSquared(wrap2d, _target, Vector3.left, dist);
				float d3 = _grid.PointToSegmentSquared(wrap2d, _target, Vector3.back, dist);
				float delta = Mathf.Sqrt(Mathf.Min(d0, d1, d2, d3)) - tolerance;
				return delta <= 0.0f ? 0.0f : delta;
			}
			var delta_value = _grid.Distance(_position2d, wrap2d) - _radius - tolerance;
			return delta_value <= 0.0f ? 0.0f : delta_value;
		}

		/// <summary>
		/// A soldier target takes precedence over a position target. It returns false with a
		/// distance of 0 when the union holds neither.
		/// </summary>
		[LuaInterface.NoToLua]
		public bool DistanceTo(TargetUnion target, float tolerance, out float out_dist)
		{

			if (target.TryGetSoldierStrict(out var targetSoldier))
			{
				out_dist = DistanceToSoldier(targetSoldier, tolerance);
				return true;
			}

			if (target.TryGetPositionStrict(out var targetPos))
			{
				out_dist = DistanceToPoint(targetPos, tolerance);
				return true;
			}

			out_dist = 0.0f;
			return false;
		}

		/// <summary>
		/// When this soldier is a building, both branches measure from its square's edges to the
		/// other's centre and subtract the other's radius. When only the other is a building, its
		/// square is measured to this soldier's centre minus this soldier's radius. Two
		/// non-buildings use centre distance minus both radii, for example 10 - 1 - 2 = 7. All
		/// results are clamped at 0.
		/// </summary>
		public float DistanceToSoldier(PlanetSoldier who, float tolerance = 0f)
		{
			ESoldierType self_type = _type;
			ESoldierType who_type = who._type;
			if (self_type == ESoldierType.Building)
			{
				if (who_type != ESoldierType.Building)
				{
					var who_pos = who._position2d;
					float dist = _sizeRT;
					float half_dist = dist * 0.5f;
					var start_pos = _grid.Wrap2d(_position2d.x - half_dist, who_pos.y, _position2d.z - half_dist);
					var _target = _grid.Wrap2d(_position2d.x + half_dist, who_pos.y, _position2d.z + half_dist);
					float d0 = _grid.PointToSegmentSquared(who_pos, start_pos, Vector3.right, dist);
					float d1 = _grid.PointToSegmentSquared(who_pos, start_pos, Vector3.forward, dist);
					float d2 = _grid.PointToSegmentSquared(who_pos, _target, Vector3.left, dist);
					float d3 = _grid.PointToSegmentSquared(who_pos, _target, Vector3.back, dist);
					float delta = Mathf.Sqrt(Mathf.Min(d0, d1, d2, d3))- who._radius - tolerance;
					return delta <= 0.0f ? 0.0f : delta;
				}
				else
				{
					var who_pos = who._position2d;
					float dist = _sizeRT;
					float half_dist = dist * 0.5f;
					var start_pos = _grid.Wrap2d(_position2d.x - half_dist, who_pos.y, _position2d.z - half_dist);
					var _target = _grid.Wrap2d(_position2d.x + half_dist, who_pos.y, _position2d.z + half_dist);
					float d0 = _grid.PointToSegmentSquared(who_pos, start_pos, Vector3.right, dist);
					float d1 = _grid.PointToSegmentSquared(who_pos, start_pos, Vector3.forward, dist);
					float d2 = _grid.PointToSegmentSquared(who_pos, _target, Vector3.left, dist);
					float d3 = _grid.PointToSegmentSquared(who_pos, _target, Vector3.back, dist);
					float delta = Mathf.Sqrt(Mathf.Min(d0, d1, d2, d3)) - who._radius - tolerance;
					return delta <= 0.0f ? 0.0f : delta;
				}
			}
			if (who_type == ESoldierType.Building)
			{
				var self_pos = _position2d;
				float dist = who._sizeRT;
				float half_dist = dist * 0.5f;
				var start_pos = _grid.Wrap2d(who._position2d.x - half_dist, self_pos.y, who._position2d.z - half_dist);
				var _target = _grid.Wrap2d(who._position2d.x + half_dist, self_pos.y, who._position2d.z + half_dist);
				float d0 = _grid.PointToSegmentSquared(self_pos, start_pos, Vector3.right, dist);
				float d1 = _grid.PointToSegmentSquared(self_pos, start_pos, Vector3.forward, dist);
				float d2 = _grid.PointToSegmentSquared(self_pos, _target, Vector3.left, dist);
				float d3 = _grid.PointToSegmentSquared(self_pos, _target, Vector3.back, dist);
				float delta = Mathf.Sqrt(Mathf.Min(d0, d1, d2, d3)) - _radius - tolerance;
				return delta <= 0f ? 0f : delta;
			}
			else
			{
				float delta_value = _grid.Distance(_position2d, who._position2d) - _radius - who._radius - tolerance;
				return delta_value <= 0.0f ? 0.0f : delta_value;
			}
			
		}
		#endregion

		public void PlayCloudFx(Color color, float time, float delay)
		{
			PlanetSoldierCloudFx.Setup(this, color, time, delay);
		}

		/// <summary>
		/// Writes hit points directly, without clamping, rule phases or events, and refreshes only
		/// the HUD.
		/// </summary>
		internal void RE_SetHitPoint(float value)
		{
			_hitPointRef.value = value;
			_RefreshHud();
		}

		public int GetServiceCount()
		{
			return _services.Count;
		}

		/// <summary>
		/// Returns null for an index out of range instead of throwing.
		/// </summary>
		public Service GetService(int index)
		{
			var o = ((index >= 0) && (index < _services.Count)) ? _services[index] : null;
			return o;
		}

		public Service FindService(int id)
		{
			for (int i = 0, n = _services.Count; i < n; ++i)
			{
				var service = _services[i];
				if (service != null && service.id == id)
				{
					return service;
				}
			}
			return null;
		}
		/// <summary>
		/// Skips service ids that are already present, so repeated calls add nothing twice. A
		/// creation that returns null is also skipped.
		/// </summary>
		[LuaInterface.NoToLua]
		public void AddServices()
		{
			if (_data.services != null)
			{
				for (int i = 0, n = _data.services.Length; i < n; i++)
				{
					var service_id = _data.services[i];
					if (FindService(service_id) == null)
					{
						var service_data = GameData.LoadServiceData(service_id);
						var service_inst = Service.CreateService(this, service_data);
						if (service_inst != null)
						{
							_services.Add(service_inst);
						}
					}
				}
			}
		}

		/// <summary>
		/// Swaps the chosen service with index 0. For example, [A, B, C] with C moved first becomes
		/// [C, B, A].
		/// </summary>
		public void SetServicesFrist(int id)
		{
			var service = FindService(id);
			// 插入最优先
			if (service != null && _services.Count > 1 && _services[0] != service)
			{
				var index = _services.IndexOf(service);
				_services[index] = _services[0];
				_services[0] = service;
			}
		}

		/// <summary>
		/// Calls OnDestroy on every service before the list is emptied.
		/// </summary>
		void _RemoveServices()
		{
			for (int i = 0, n = _services.Count; i < n; ++i)
			{
				var service = _services[i];
				if (service != null)
				{
					service.OnDestroy();
				}
			}
			_services.Clear();
		}

		public Skill GetSpell(int index)
		{
			return _shapes.GetSpell(index);
		}

		public Skill GetSpellById(int id)
		{
			return _shapes.GetSpellById(id);
		}

		public Skill GetSpecial(int index)
		{
			return _shapes.GetSpecial(index);
		}

		/// <summary>
		/// Unlike the ById methods, there is no pean substitution. Cancel is tried only after a
		/// Null result, because the &amp;&amp; stops early, and the intention is pushed only when
		/// Cancel also succeeds.
		/// </summary>
		public bool UseSpell(int index)
		{
			var skill = _shapes.GetSpell(index);
			if (skill != null)
			{
				var result = skill.UseWithThreat(null);
				if (result == ESkillUseResult.Null && _shapes.Cancel())
				{
					_shapes.PushSkillIntention(true, skill, true);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns Null on success and also when there is no special. When the NoSpellUseResults
		/// option is on, any other result becomes _NoPrompt. A Null use whose Cancel fails falls
		/// through and returns Null without queueing anything.
		/// </summary>
		public ESkillUseResult UseSpecial(int index = 0)
		{
			ESkillUseResult result = ESkillUseResult.Null;
			var skill = _shapes.GetSpecial(index);
			if (skill != null)
			{
				result = skill.UseWithThreat(null);
				if (result == ESkillUseResult.Null && _shapes.Cancel())
				{
					_shapes.PushSkillIntention(true, skill, true,false);
					return result;
				}
			}
			if (result != ESkillUseResult.Null && GameInstance.GetOption(EGameOptions.NoSpellUseResults))
			{
				return ESkillUseResult._NoPrompt;
			}
			return result;
		}

		public bool UseAny()
		{
			var skill = _shapes.UseAny();
			if (skill != null)
			{
				_shapes.PushSkillIntention(true, skill, true);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Instant skills run at once, and a Pass result queues the skill as an intention. Point
		/// skills open range selection and return OpenRange or the check that failed. Other usages
		/// report NotSupported. The _NoPrompt mapping also covers Pass and OpenRange.
		/// </summary>
		public ESkillUseResult UseSpellWithUsage(int index)
		{
			var skill = _shapes.GetSpell(index);
			ESkillUseResult result = ESkillUseResult.Null;
			if (skill != null)
			{
				skill = GetPeanSkill(skill);
				switch (skill.usage)
				{
				case ESkillUsage.Instant:
					result = skill.Use();
					if (result == ESkillUseResult.Pass && _shapes.Cancel())
					{
						_shapes.PushSkillIntention(true, skill, true);
					}
					break;
				case ESkillUsage.Point:
					result = OpenRange(skill);
					break;
				default:
					result = ESkillUseResult.NotSupported;
					break;
				}
			}
			if (result != ESkillUseResult.Null && GameInstance.GetOption(EGameOptions.NoSpellUseResults))
			{
				return ESkillUseResult._NoPrompt;
			}
			return result;
		}

		/// <summary>
		/// Tries the pean-resolved skill on the current target. It queues the skill only when the
		/// result is Null and Cancel succeeds.
		/// </summary>
		public ESkillUseResult UseSpellWithTarget(int index)
		{
			var skill = _shapes.GetSpell(index);
			ESkillUseResult result = ESkillUseResult.Null;
			if (skill != null)
			{
				skill = GetPeanSkill(skill);
				result = skill.UseWithTarget();
				if (result == ESkillUseResult.Null && _shapes.Cancel())
				{
					_shapes.PushSkillIntention(true, skill, true);
				}
			}
			if (result != ESkillUseResult.Null && GameInstance.GetOption(EGameOptions.NoSpellUseResults))
			{
				return ESkillUseResult._NoPrompt;
			}
			return result;
		}

		/// <summary>
		/// Uses the pending range skill at the point and turns toward it on success. The range is
		/// closed afterwards whatever the result.
		/// </summary>
		public ESkillUseResult UseSpellWithRangeAt(Vector3 wrap2d)
		{
			if (_rangeSkill != null)
			{
				var result = _rangeSkill.UseAt(wrap2d, true);
				if (result == ESkillUseResult.Null && _shapes.Cancel())
				{
					_shapes.PushSkillIntention(true, _rangeSkill, true);
					LookAtPosition(wrap2d, true);
				}
				CloseRange(null);
				return result;
			}
			return ESkillUseResult.Null;
		}

		/// <summary>
		/// For pean-cost skills with refSpells, a pean count p from 2 to refSpells.Length + 1 picks
		/// refSpells[p - 2], created fresh at the original level. With 3 refSpells, pean 2 gives
		/// refSpells[0] and pean 4 gives refSpells[2]. Pean 0 or 1, counts past the range, and a
		/// failed creation all keep the original skill.
		/// </summary>
		Skill GetPeanSkill(Skill spell)
		{
			Skill skill = spell;
			if (spell.data.costType == ESkillCostType.Pean && spell.data.refSpells != null)
			{
				if (pean > 1 && pean <= spell.data.refSpells.Length + 1)
				{
					var skillId = spell.data.refSpells[pean - 2];
					var newSkill = Skill.CreateSkill(this, skillId, spell.level,EEquipPart.Count);
					if (newSkill != null)
					{
						skill = newSkill;
					}
				}
			}
			return skill;
		}

		/// <summary>
		/// Checks in order: casting, cooling, affordability, then Managed or Terrified control. The
		/// first failure is returned and no halo is shown.
		/// </summary>
		public ESkillUseResult OpenRange(Skill skill)
		{
			if (skill == null)
			{
				return ESkillUseResult.Null;
			}
			if (skill.isCasting)
			{
				return ESkillUseResult.Casting;
			}
			if (skill.isCooling)
			{
				return ESkillUseResult.NotReady;
			}
			if (!skill.IsConsumable())
			{
				return ESkillUseResult.NoEnergy;
			}
			if (isManaged)
			{
				return ESkillUseResult.Managed;
			}
			_rangeSkill = skill;
			// The halo scale is half the skill's maximum range, so a range of 20 gives 10.
			_rangeHintSize = skill.maxRange * .25f * 2f;
			_ShowRangeHint();

			_dispatcher.Dispatch("RangeHint", skill, null);
			return ESkillUseResult.OpenRange;
		}

		/// <summary>
		/// Null closes any pending range. A specific skill closes only its own range.
		/// </summary>
		public void CloseRange(Skill skill)
		{
			if (_rangeSkill == skill || skill == null)
			{
				_rangeSkill = null;
				_rangeHintSize = 0.0f;
				_ShowRangeHint();

				_dispatcher.Dispatch("RangeHint", (Skill)null, null);
			}
		}

		/// <summary>
		/// Creates the halo effect on first use with a fixed flipped rotation, then rescales,
		/// enables and positions it. A size of 0 only disables an existing halo.
		/// </summary>
		void _ShowRangeHint()
		{
			if (_rangeHintSize > 0)
			{
				if (_rangeHint == null)
				{
					_rangeHint = PlanetFx.CreateFx(_scene, "base/halo_spell");
					_rangeHint.localRotation = Quaternion.Euler(0, -180f, -180f);
				}
				_rangeHint.scale = _rangeHintSize;
				_rangeHint.enabled = true;
				_rangeHint.SetPosition2d(_position2d);
			}
			else if (_rangeHint != null)
			{
				_rangeHint.enabled = false;
			}
		}
		#region SoldierTags

		/// <summary>
		/// Adding Recycled clears this soldier's barrier or crowd footprint from the current cell,
		/// and clearing Recycled writes it back; that write happens only while alive.
		/// </summary>
		public void SetSoldierTags(ESoldierTags tags)
		{
			_tags |= tags;
			if ((tags & ESoldierTags.Recycled) != 0)
			{
				if (_cell != null)
				{
					_ClearPathInfo(_cell.x, _cell.y);
				}
			}
		}

		public void ClearSoldierTags(ESoldierTags tags)
		{
			_tags = (ESoldierTags)((int)_tags & ~(int)tags);
			if ((tags & ESoldierTags.Recycled) != 0)
			{
				if (_cell != null)
				{
					_WritePathInfo(_cell.x, _cell.y);
				}
			}
		}
		#endregion
		#region SoldierStates

		/// <summary>
		/// Side effects run only when the registry accepts the push. Stun interrupts everything,
		/// clears intentions and plays the stun clip. Silent interrupts spells. Terrified moves
		/// toward a random point up to 50 away. Deactived grows the model by data.deactiveScaleAdd
		/// and plays deactive_fx. Invisible calls ClearRef on the threat list.
		/// </summary>
		public void PushSingleState(EVolatileState state, IStateFactor factor)
		{
			if (state != EVolatileState.None && _stateRegistry.PushSingle(state, factor))
			{
				_vState |= state;
				switch (state)
				{
				case EVolatileState.Stun:
					_shapes.InterruptAny(null, true);
					_shapes.ClearIntention();
					PlayAnim(AnimationHelper.Stun());
					break;
				case EVolatileState.Silent:
					_shapes.InterruptSpell(null, true);
					break;
				case EVolatileState.Terrified:
					SetIntentPoint(50f);
					break;
				case EVolatileState.Deactived:
					_sizeScaleRef.value += data.deactiveScaleAdd;
					PlayFx(_data.deactive_fx);
					break;
				case EVolatileState.Invisible:
					_threatList.ClearRef();
					break;
				}
				
				OnVolatileStateChanged(state);
			}
		}

		/// <summary>
		/// Reverses the matching push effects when the registry accepts the pull. Stun returns to
		/// idle, Terrified picks one more random point, and Deactived shrinks the model back and
		/// plays active_fx.
		/// </summary>
		public void PullSingleState(EVolatileState state, IStateFactor factor)
		{
			if (state != EVolatileState.None && _stateRegistry.PullSingle(state, factor))
			{
				_vState = (EVolatileState) ((int) _vState & ~(int) state);
				switch (state)
				{
					case EVolatileState.Stun:
						PlayAnim(AnimationHelper.Idle());
						break;
					case EVolatileState.Terrified:
						SetIntentPoint(50f);
						break;
					case EVolatileState.Deactived:
						_sizeScaleRef.value -= data.deactiveScaleAdd;
						PlayFx(_data.active_fx);
						break;
				}

				OnVolatileStateChanged(state);
			}
		}

		/// <summary>
		/// state may hold several bits at once, and each side effect is tested by its own bit.
		/// ApplyDamage uses this to end Doze and Invisible.
		/// </summary>
		public void ClearStates(EVolatileState state)
		{
			if (state != EVolatileState.None && _stateRegistry.Clear(state))
			{
				_vState = (EVolatileState)((int)_vState & ~(int)state);

				if ((state & EVolatileState.Stun) != 0)
				{
					PlayAnim(AnimationHelper.Idle());
				}
				if ((state & EVolatileState.Terrified) != 0)
				{
					SetIntentPoint(50f);
				}
				if ((state & EVolatileState.Deactived) != 0)
				{
					_sizeScaleRef.value -= data.deactiveScaleAdd;
					PlayFx(_data.active_fx);
				}
				
				OnVolatileStateChanged(state);
			}
		}

		/// <summary>
		/// True when any bit of the given mask is active.
		/// </summary>
		public bool CheckStates(EVolatileState state)
		{
			return ((_vState & state) != 0);
		}
#endregion

		/// <summary>
		/// Reapplies the shader filter on every change. A change that touches Burrow or _Hidden
		/// also stops the spark effect.
		/// </summary>
		void _ProcessStatedShaderReplacement(EVolatileState change_state)
		{
			if (_statedSR != null && _actorProxy != null)
			{
				_actorProxy.ApplyFilter(_statedSR);
				UpdateDecals();
			}
			if ((change_state & EVolatileState.Burrow) != 0
				|| (change_state & EVolatileState._Hidden) != 0)
			{
				StopSpark();
			}
		}

		protected void OnVolatileStateChanged(EVolatileState change_state)
		{
			_ProcessStatedShaderReplacement(change_state);
			Dispatch("OnStateChanged", this);
		}

		public string behaviourPath
		{
			get { return _behaviourPath; }
		}

		public string scriptPath
		{
			get { return _scriptPath; }
		}

		public bool isIgnoreTask
		{
			get { return ((_iTags & ESoldierInternalTags.IgnoreTask) != 0); }
		}

		public bool isScriptable
		{
			get { return _scene.isScriptable; }
		}

		public bool isCombatLogic
		{
			get { return _scene.isCombatLogic; }
		}

		public PlanetSoldierAI behaviourAI
		{
			get { return _behaviour; }
		}

		public PlanetSoldier target
		{
			get { return _target; }
		}

		public PlanetSoldier locked
		{
			get { return _locked; }
			set
			{
				_locked = value;
			}
		}

		public PlanetSoldier next
		{
			get { return _next; }
		}

		public PlanetSoldier previous
		{
			get { return _previous; }
		}
		
		public PlanetSoldier master
		{
			get { return _master; }
		}

		/// <summary>
		/// First slave in creation order, or null when there are none.
		/// </summary>
		public PlanetSoldier slave
		{
			get { return ((_slaves != null) && (_slaves.Count > 0)) ? _slaves.First.Value : null; }
		}

		public int slaveCount
		{
			get { return (_slaves != null) ? _slaves.Count : 0; }
		}

		#region PathFinding
		[LuaInterface.NoToLua]
		public Path _path
		{
			get { return _pathTraveler.path; }
		}
		[LuaInterface.NoToLua]
		public AABB aabb
		{
			get { return _aabb; }
		}
		[LuaInterface.NoToLua]
		public int nodeType
		{
			get { return (int)_data.type; }
		}

		public PlanetSoldier pathTarget
		{
			get { return _pathTarget; }
		}

		public PlanetZone zone
		{
			get { return _zone; }
		}

		public bool isFixed
		{
			get { return _isFixed; }
		}

		public bool isCrowded
		{
			get
			{
				return _grid.IsCrowded(this, _sizeRT, _cell);
			}
		}
		#endregion

		#region Primary States

		public bool isAlive
		{
			get { return _pState == EPrimaryState.Alive; }
		}

		/// <summary>
		/// False when any bit of BEHAVIOUR_DISABLED is active.
		/// </summary>
		public bool isEnabled
		{
			get { return (_vState & EVolatileState.BEHAVIOUR_DISABLED) == 0; }
		}

		public bool isActived
		{
			get { return _isActived; }
			set
			{
				if (_isActived != value)
				{
					_SetActive(value);
				}
			}
		}

		public bool isDead
		{
			get { return _pState == EPrimaryState.Dead; }
		}
		#endregion

		#region Volatile States

		public bool isInvicible
		{
			get { return ((_vState & EVolatileState.Invincible) != 0); }
		}
		#endregion

		public ESoldierTags tags
		{
			get { return _tags; }
		}

		public ESoldierInternalTags iTags
		{
			get { return _iTags; }
		}

		public ESoldierDynamicTags dTags
		{
			get { return _dTags; }
			set { _dTags = value; }
		}

		public EPrimaryState primaryState
		{
			get { return _pState; }
		}

		public EVolatileState volatileState
		{
			get { return _vState; }
		}

		public bool isEnemy
		{
			get { return _session != null ? _session.IsEnemyBySoldier(this) : false; }
		}

		/// <summary>
		/// Terrified counts as managed as well, so OpenRange refuses both.
		/// </summary>
		public bool isManaged
		{
			get { return ((_vState & EVolatileState.Managed) != 0 || (_vState & EVolatileState.Terrified) != 0); }
		}

		public bool isSilent
		{
			get { return ((_vState & EVolatileState.Silent) != 0); }
		}

		public bool isBurrow
		{
			get { return ((_vState & EVolatileState.Burrow) != 0); }
		}

		public bool isStun
		{
			get { return ((_vState & EVolatileState.Stun) != 0); }
		}

		public bool isFlaged
		{
			get { return ((_vState & EVolatileState.Flaged) != 0); }
		}

		/// <summary>
		/// Inverted flag: auto-spell is on unless StopAutoSpell is active.
		/// </summary>
		public bool isAutoSpell
		{
			get { return ((_vState & EVolatileState.StopAutoSpell) == 0); }
		}

		public bool isAutoAttack
		{
			get { return ((_vState & EVolatileState.StopAutoAttack) == 0); }
		}

		public bool isInvisible
		{
			get { return ((_vState & EVolatileState.Invisible) != 0); }
		}

		public bool isSemiTransparent
		{
			get { return ((_actorProxy != null) ? _actorProxy.isSemiTransparent : false); }
		}

		public bool isFlashMove
		{
			get { return ((_vState & EVolatileState.FlashMove) != 0); }
		}

		public bool isCasting
		{
			get { return _shapes.isCasting; }
		}

		/// <summary>
		/// int.MinValue stands for "no player".
		/// </summary>
		public int playerId
		{
			get { return (_player != null) ? _player.id : int.MinValue; }
		}

		public int forceId
		{
			get { return _forceId; }
		}

		public Profession clazz
		{
			get { return _clazz; }
		}

		public pelvavio.Sex socket
		{
			get { return _socket; }
		}

		public bool isIntented
		{
			get { return _shapes.isIntented; }
		}

		public bool isMain
		{
			get { return _asMain; }
		}

		public bool isLeader
		{
			get { return _data.kind == ESoldierKind.Leader; }
		}

		public bool isChainable
		{
			get { return ((_iTags & ESoldierInternalTags.Chainable) != 0); }
			set
			{
				if (value)
				{
					_iTags |= ESoldierInternalTags.Chainable;
				}
				else
				{
					_iTags &= ~ESoldierInternalTags.Chainable;
				}
			}
		}

		public bool isTaunting
		{
			get { return (_vState & EVolatileState.Taunting) != 0; }
		}

		public bool isOutlined
		{
			get
			{
				return _outlineFT != null && _outlineFT.enabled;
			}
		}

		public EWeaponType weaponType
		{
			get { return _weaponType; }
		}

		public int id
		{
			get { return _data.id; }
		}

		public PropertyRuleRuntime rules
		{
			get { return _propRuleRuntime; }
		}

		public EquipRuntime equips
		{
			get { return _equipRuntime; }
		}

		public bool inCombat
		{
			get { return _inCombat; }
		}

		public Skill rangeSkill
		{
			get { return _rangeSkill; }
		}

		/// <summary>
		/// Returns the runtime size _sizeRT, the same value used for barriers and bounds.
		/// </summary>
		public float brushfire
		{
			get { return _sizeRT; }
		}

		public float hitPoint
		{
			get { return _hitPointRef.value; }
		}

		public float hitPointMax
		{
			get { return _hitPointMaxRef.value; }
		}

		public float hitPointRel
		{
			get { return _hitPointRef.value / _hitPointMaxRef.value; }
		}

		public float timeScale
		{
			get { return _timeScaleRef.value; }
		}

		public float sizeScale
		{
			get { return _sizeScaleRef.value; }
		}

		/// <summary>
		/// Specialpoint
		/// </summary>
		public float special
		{
			get { return _specialRef.value; }
		}

		public float energy
		{
			get { return _energyRef.value; }
		}

		public float energyMax
		{
			get { return _energyMaxRef.value; }
		}

		public int pean
		{
			get { return _peanRef.value; }
		}

		public int peanMax
		{
			get { return _peanMaxRef.value; }
		}

		public float energyConversion
		{
			get { return _levelData.energyConversion; }
		}

		public float recover
		{
			get { return _levelData.recover; }
		}

		public float energyRecover
		{
			get { return _levelData.energyRecover; }
		}

		public float specialRecover
		{
			get { return _levelData.specialRecover; }
		}

		public ShapeStack shapes
		{
			get { return _shapes; }
		}

		public bool supportShape
		{
			get { return true; }
		}

		public bool supportActor
		{
			get { return true; }
		}

		public int buffCount
		{
			get { return _buffs.Count; }
		}

		public PlanetPlayer player
		{
			get { return _player; }
		}

		/// <summary>
		/// Sides are 0 and 1. Force 0 looks up player 1, and any other force looks up player 0.
		/// </summary>
		public PlanetPlayer enemyPlayer
		{
			get
			{
				return _session.GetPlayer(_forceId == 0 ? 1 : 0);
			}
		}

		public uint forceColor
		{
			// The preference holds the colour bits, and the OR forces full alpha.
			get { return (uint)(0xff000000 | ((forceId == 0) ? GameData.GetIntPref("PC0") : GameData.GetIntPref("PC1"))); }
		}

		public int agentType
		{
			get { return _data.agentType; }
		}

		public ESoldierKind kind
		{
			get { return _data.kind; }
		}

		public ESoldierKind favKind
		{
			get { return _data.favKind; }
		}

		public ESoldierType type
		{
			get { return _type; }
		}

		public ESoldierStyle style
		{
			get { return _data.style; }
		}

		public ESoldierBehave behave
		{
			get { return _behave; }
		}

		public ESoldierRace race
		{
			get { return _data.race; }
		}

		public ESoldierCat cat
		{
			get { return _data.cat; }
		}

		public float view
		{
			get { return _view; }
		}

		public SoldierData data
		{
			get { return _data; }
		}

		public ERoutineType routine
		{
			// While Flying is set, the routine reports Air regardless of the configured routine.
			get { return ((_vState & EVolatileState.Flying) != 0) ? ERoutineType.Air : _routine; }
		}

		public SoldierTemplate template
		{
			get { return _template; }
		}

		public PlayerSoldier prototype
		{
			get { return _proto; }
		}

		public int level
		{
			get { return _level; }
		}

		public SoldierLevelData levelData
		{
			get { return _levelData; }
		}

		public ThreatList threats
		{
			get { return _threatList; }
		}

		public bool isSummoned
		{
			get { return (_iTags & ESoldierInternalTags.Summoned) != 0; }
		}

		public int group
		{
			get { return _group; }
		}

		public int decoratorCount
		{
			get { return _decoratorCount; }
		}
		#endregion

		#region UnityEngine

		/// <summary>
		/// The registry exists from Awake, ahead of SetSoldierData.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			_stateRegistry = new StateRegistry();
		}

		/// <summary>
		/// Runs once. _isDisposed is set first, so the OnDie call below skips every SetTimer and
		/// does not schedule its destroy or corpse timers. Then buffs are notified, the runtimes
		/// are shut down, a destroy event is queued, player, zone, timers, scene and quad tree are
		/// detached, behaviour and script are released, path, threats, services and halo are
		/// dropped, and finally panoply hooks are removed.
		/// </summary>
		protected override void OnDestroy()
		{
			if (_isDisposed)
			{
				return;
			}
			_isDisposed = true;

			OnDie();

			// Iterates over a copy, because buff handlers may detach themselves from _buffs.
			ForEachBuff_safe((Buff buff) =>
			{
				buff.OnReceiverDestroy();
			});

			_propRuleRuntime.OnDestroy();
			_equipRuntime.OnDestroy();
			_shapes.OnDestroy();
			_session.CreateEvent<SoldierDestroyEvt, PlanetSoldier>(this, (evt, self) =>
			{
				evt.localId = self.localId;
			});
            
			SetPlayer(null);

            if (_zone != null)
			{
				var zone = _zone;
				_zone = null;
				_scene.OnLeaveZone(this, zone);
			}

			if (_timers != null)
			{
				// Scene-owned timers are disabled and lose their callback, so none can tick into
				// this destroyed soldier.
				for (var node = _timers.First; node != null; node = node.Next)
				{
					var t = node.Value;
					t.enabled = false;
					t.Ticked = null;
				}
				_timers.Clear();
			}

			if (_scene != null)
			{
				_scene.RemoveSoldier(this);
				if (_node != null)
				{
					_node.Delete(this);
					_node = null;
				}
			}

			if (_behaviour != null)
			{
				_behaviour.Release();
				_behaviour = null;
			}

			if (_script != null)
			{
				_script.Release();
				_script = null;
			}

			ClearPath();

			_threatList.OnDestroy();
			_RemoveServices();

			if (_rangeHint != null)
			{
				Destroy(_rangeHint.gameObject);
				_rangeHint = null;
			}

			// Undoes the panoply hooks added in SetSoldierData for main soldiers. The prototype
			// handlers are removed only when a prototype exists.
			if (_asMain)
			{
				PlayerManager.equipWardrobeRefreshEvent -= HandleOnEquipedPanoplyRefreshEvent;
				if (_proto != null)
				{
					_proto.Unregister0("ChangeProfession", HandleOnEquipedPanoplyRefreshEvent);
					_proto.Unregister0("PanoplyChange", HandleOnEquipedPanoplyRefreshEvent);
				}
			}
			base.OnDestroy();
		}
		#endregion

		#region InternalTags

		/// <summary>
		/// True when any bit of the mode mask is set in the data.
		/// </summary>
		public bool HasMode(ESoldierMode mode)
		{
			return ((_data.mode & mode) != 0);
		}
		/// <summary>
		/// Overwrites the whole mask, where SetInternalTags only adds bits.
		/// </summary>
		[LuaInterface.NoToLua]
		public void _AssignInternalTags(ESoldierInternalTags tags)
		{
			_iTags = tags;
		}

		public void SetInternalTags(ESoldierInternalTags tags)
		{
			_iTags |= tags;
		}

		public void ClearInternalTags(ESoldierInternalTags tags)
		{
			_iTags = (ESoldierInternalTags)((int)_iTags & ~(int)tags);
		}

		public bool HasInternalTags(ESoldierInternalTags tags)
		{
			return ((_iTags & tags) != 0);
		}
		#endregion

		/// <summary>
		/// Keeps the HUD bar at the rescaled model height.
		/// </summary>
		protected override void OnScaleChanged()
		{
			base.OnScaleChanged();

			if (_hud != null)
			{
				_hud.SetHeight(_height);
			}
		}

		public EffectHandle PlayFx(int id)
		{
			// Returns EffectHandle.Empty for id 0 or a missing scene, so callers can store the
			// result unconditionally.
			return (_scene != null && id != 0) ? _scene.PlayFx(0, id, this) : EffectHandle.Empty;
		}

		public EffectHandle PlayFxSrc(int id, PlanetSoldier src)
		{
			return ((_scene != null) && (id != 0) && (src != null)) ? _scene.PlayFx(0, id, src, this) :
				EffectHandle.Empty;
		}

		public void StopFx(int id)
		{
			_scene.StopFx(id);
		}

		/// <summary>
		/// The NoOutline option suppresses turning the outline on, but turning it off always works.
		/// The filter component is added on first use and reset to red each time it is enabled.
		/// Processing the shader with None reapplies the filter without stopping the spark.
		/// </summary>
		public void SetOutline(bool isOutlined)
		{
			if (isOutlined)
			{
				if (!GameInstance.GetOption(EGameOptions.NoOutline))
				{
					if (_outlineFT == null)
					{
						_outlineFT = gameObject.AddComponent<OutlineFilter>();
						_outlineFT.Bind(_actorProxy); 
						_outlineFT.SetVisible(_finalVisible);
					}
					_outlineFT.enabled = true;
					_outlineFT.Reset(Color.red);
				}
			}
			else if (_outlineFT != null)
			{
				_outlineFT.enabled = false;
			}

			_ProcessStatedShaderReplacement(EVolatileState.None);
		}
		#region Visibility

		/// <summary>
		/// Re-shows the halo if a range is pending, and passes the final visibility to the outline.
		/// </summary>
		protected override void OnProcessVisible()
		{
			base.OnProcessVisible();
			_ShowRangeHint();
			if (_outlineFT != null)
			{
				_outlineFT.SetVisible(_finalVisible);
			}
		}

		protected override void OnProcessInvisible()
		{
			base.OnProcessInvisible();

			if (_rangeHint != null)
			{
				_rangeHint.enabled = false;
			}
			if (_outlineFT != null)
			{
				_outlineFT.SetVisible(_finalVisible);
			}
		}
		#endregion

		/// <summary>
		/// Self-targeting and unchanged values are ignored. Without isOverwrite, only an empty slot
		/// can be filled, and only with a non-null soldier, so clearing the target needs
		/// isOverwrite. TargetChanged carries the previous target.
		/// </summary>
		public void SetTarget(PlanetSoldier value, bool isOverwrite)
		{
			if ((_target != value) && (value != this))
			{
				if (isOverwrite || ((value != null) && (_target == null)))
				{
					var old = _target;
					_target = value;
					Dispatch("TargetChanged", this, old);
				}
			}
		}

		/// <summary>
		/// Ignored unless the Alive bit is set. While already in combat, it only resets the timer's
		/// accumulation, which extends combat. The first entry raises a non-main soldier's view to
		/// at least 100 and creates a 3-second timer; later entries re-enable it. Combat buff and
		/// effects follow, plus a global effect for enemy soldiers.
		/// </summary>
		public void EnterCombat()
		{
			if ((_pState & EPrimaryState.Alive) == 0)
			{
				return;
			}
			if (_inCombat)
			{
				if (_combatTimer != null)
				{
					_combatTimer.ClearAccumulate();
				}
				return;
			}
			if (_combatTimer == null)
			{
				if (!isMain)
				{
					_view = UnityEngine.Mathf.Max(_view, 100f);
				}
				_combatTimer = _scene.CreateTimer(string.Format("CT#{0}", _localId), 3f, 0, _combatTimer_OnTicked);
			}
			else
			{
				_combatTimer.Ticked = _combatTimer_OnTicked;
				_combatTimer.enabled = true;
			}
			_inCombat = true;
			_dispatcher.Dispatch("EnterCombat", this, null);
			CreateBuff(_data.combat_buff, this);
			PlayFx(_data.combat_fx);
			if (_session != null && _session.IsEnemyBySoldier(this))
			{
				PlayFx(GameData.combat_fx);
			}
		}

		/// <summary>
		/// Drops intentions and threats before leaving, so combat logic does not pick the fight up
		/// again at once.
		/// </summary>
		public void LeaveCombat()
		{
			_shapes.ClearIntention();
			_threatList.Clear();
			_OnLeaveCombat();
		}

		void _OnLeaveCombat()
		{
			if (!_inCombat)
			{
				return;
			}
			if (_combatTimer != null)
			{
				_combatTimer.enabled = false;
			}

			_inCombat = false;
			_dispatcher.Dispatch("LeaveCombat", this, null);
			PlayFx(_data.decombat_fx);
			if (_session != null && _session.IsEnemyBySoldier(this))
			{
				PlayFx(GameData.decombat_fx);
			}
		}

		/// <summary>
		/// Leaves combat once the timer's accumulation reaches 6, a value that EnterCombat resets
		/// through ClearAccumulate.
		/// </summary>
		void _combatTimer_OnTicked(Timer timer)
		{
			if (_combatTimer.accumulate >= 6.0f)
			{
				_threatList.Clear();
				_OnLeaveCombat();
			}
		}
		
		/// <summary>
		/// Stores the pushed actor entry on the shape, so PopShape removes exactly that entry even
		/// if others were pushed after it.
		/// </summary>
		public void PushShape(Shape shape)
		{
			shape.actorEntry = PushActorStack(shape.data.GetActorData(_level,_socket));
			_shapes.Push(shape);
			OnShapeChanged();
		}

		public void PopShape(Shape shape)
		{
			PopActorStack(shape.actorEntry);
			shape.actorEntry = null;
			_shapes.Pop(shape);
			OnShapeChanged();
		}

		/// <summary>
		/// Recomputes the weapon type from the hand equipment whenever the actor stack changes.
		/// </summary>
		protected override void OnActorStackChanged()
		{
			var equipInst = _equipRuntime != null ? _equipRuntime.GetEquipInstanceByPart(EEquipPart.Hand) : null;
			_OnWeaponTypeChanged(equipInst);
		}

		/// <summary>
		/// Order matters here. _SetProperties runs after _shapes, _levelData and _data exist,
		/// because its initial handler calls use all three. Spells, attacks and equipment are added
		/// last, after the actor proxy exists.
		/// </summary>
		public void SetSoldierData(SoldierData setData, int level = 0, SoldierTemplate template = null, PlayerSoldier proto = null)
		{
			OnEntityDataApplied(setData);
			// A fresh traveler on each call, so any path from an earlier data set is dropped.
			_pathTraveler = new PathTraveler(this);
			_isActived = true;

			_template = template;
			_proto = proto;

			_data = setData;
			_level = level;
			_levelData = _data.GetLevelData(_level);
			_routine = _data.routine;
			// The template supplies socket and class. Without one, the socket is None and the
			// class comes from data.
			if (_template != null)
			{
				this._socket = _template.socket;
				this._clazz = _template.clazz;
			}
			else
			{
				this._socket = Sex.enmSex_None;
				this._clazz = _data.clazz;
			}

			if ((_data.mode & ESoldierMode.AlwaysLookAtTarget) != 0)
			{
				_iTags |= ESoldierInternalTags.AlwaysLookAtTarget;
			}

			_shapes = new ShapeStack(this);
			// The base shape built from data is pushed first, under any shapes pushed later by
			// PushShape.
			_shapes.Push(new Shape(this, _data, _levelData));

			_tags = _data.tags;

			_type = _data.type;
			_view = _data.view;
			
			_layerSpeed = 1.0f;

			_threatList = new ThreatList(this);
			_propRuleRuntime = new PropertyRuleRuntime(this);
			_equipRuntime = new EquipRuntime(this);

			_pState = EPrimaryState.Alive;
			_vState = EVolatileState.None;
			// The bounds start as a sphere of _sizeRT around the current position.
			_aabb = AABB.FromSphere(position2d, _sizeRT);

			_isFixed = _data.Check(ESoldierMode.Fixed);
			_SetProperties();

			_scene.AttachToSoldierHierarchy(gameObject, _data.type);

			// A building whose id appears in any stepwise unlock entry that the player has not
			// unlocked uses level-0 actor data. Otherwise it uses the actor data for its level.
			if (_data.type == ESoldierType.Building)
			{ 
				ServiceData service_data = null;
				if (data.services != null && data.services.Length > 0)
				{
					service_data = GameData.LoadServiceData(data.services[0]);
				}
				// 高级建筑，新建筑默认为0级，在未达到解锁条件时进行判定
				var stepwiseList = GameData.GetStepwiseUnlockDatas(1);
				bool isUnlock = true;
				for (int i = 0, isc = stepwiseList.Count; i < isc; i++)
				{
					var sd = stepwiseList[i];

					if (sd.buildingID == _data.id)
					{
						if (!PlayerManager.IsUnlockSystem(sd.id))
						{
							isUnlock = false;
						}
					}
				}
				if (!isUnlock)
				{
					CreateActorProxy(_data.GetActorData(0, _socket));
				}
				else
				{
					CreateActorProxy(_data.GetActorData(_level, _socket));
				}
			}
			else
			{
				CreateActorProxy(_data.GetActorData(_level, _socket));
			}

			// Equip handlers are registered before the template equipment is created below.
			Register2("EquipOn", _self_EquipOn);
            Register2("EquipOff",_self_EquipOff);
			// With UseProtoMain, the main flag comes from the prototype, then from the template,
			// and is an error when neither exists. Otherwise it comes from data unless
			// IgnoreDataMain is set; clones set that tag, so it keeps its default of false.
			if (HasInternalTags(ESoldierInternalTags.UseProtoMain))
			{
				if (_proto != null)
				{
					_asMain = _proto.isMainSoldier;
				}
				else if (template != null)
				{
					_asMain = template.asMain;
				}
				else
				{
					Debug.LogErrorFormat("proto and template are null: {0}/{1}", _localId, _data.id);
				}
			}
			else if (!HasInternalTags(ESoldierInternalTags.IgnoreDataMain))
			{
				_asMain = ((_data.mode & ESoldierMode.AsMainSoldier) != 0);
			}
			// Summons and clones get IgnoreConfigSpells, so they skip the data's spells and
			// attacks.
			if (!HasInternalTags(ESoldierInternalTags.IgnoreConfigSpells))
			{
				_AddSpells();
				_AddAttacks();
			}
			// Template spells are added at level 0. Id 0 adds an empty slot so the slot indexes
			// match the template.
			if (!HasInternalTags(ESoldierInternalTags.IgnoreProtoSpells) && template != null)
			{
				if (template.special != 0)
				{
					_shapes.AddSpecial(Skill.CreateSkill(this, template.special, 0));
				}

				if (template.spells != null)
				{
					for (int i = 0, n = template.spells.Count; i < n; i++)
					{
						int skill_id = template.spells[i];
						if (skill_id == 0)
						{
							_shapes.AddEmptySpell();
						}
						else
						{
							_shapes.AddSpell(skill_id, 0);
						}
					}
				}
            }
		    if (template?.equips != null)
		    {
			    for (int i = 0,n=template.equips.Count;i<n;i++)
			    {
				    var equipData = template.equips[i];
				    if (equipData != null)
					    _equipRuntime.CreateByTemplate(equipData);
			    }
		    }

			// Main soldiers with a prototype re-combine their equipment on wardrobe, profession
			// and panoply changes. OnDestroy undoes this.
			if (_asMain && _proto != null)
			{
				PlayerManager.equipWardrobeRefreshEvent += HandleOnEquipedPanoplyRefreshEvent;
				_proto.Register0("ChangeProfession", HandleOnEquipedPanoplyRefreshEvent);
				_proto.Register0("PanoplyChange",HandleOnEquipedPanoplyRefreshEvent);
			}
		}

		public void _AddAttacks()
		{
			if (_data.attacks != null)
			{
				for (int i = 0, n = _data.attacks.Length; i < n; i++)
				{
					_shapes.AddAttack(_data.attacks[i], _level);
				}
			}
		}

		public void _AddSpells()
		{
			if (_data.spells != null)
			{
				for (int i = 0, n = _data.spells.Length; i < n; i++)
				{
					_shapes.AddSpell(_data.spells[i], _level);
				}
			}
		}

		public void AddSpell(int spell_id,int level)
		{
			_shapes.AddSpell(spell_id,level);
		}

		/// <summary>
		/// Swaps only the level data. The actor and properties built from the old level stay as
		/// they were.
		/// </summary>
		public void ChangeLevel(int level)
		{
			_level = level;
			_levelData = data.GetLevelData(_level);
		}

		/// <summary>
		/// Only hand equipment matters. The weapon type is updated, existing attacks are replaced
		/// by the weapon's attack, and the ready pose for the new weapon plays.
		/// </summary>
		void _self_EquipOn(object sender, object equipObj)
		{
			var equipInst = equipObj as EquipInstance;
			if (equipInst != null && equipInst.part == EEquipPart.Hand)
			{
				_OnWeaponTypeChanged(equipInst);
				
				//清空攻击并装备新一把武器，需要更改为新一把武器的动画
				_shapes.ClearAttacks();
				_shapes.AddAttack(equipInst);
				PlayAnim(AnimationHelper.Ready(weaponType));
			}
		}

		void _self_EquipOff(object sender, object equipObj)
		{
			var equipInst = equipObj as EquipInstance;
			if (equipInst != null && equipInst.part == EEquipPart.Hand)
			{
				_OnWeaponTypeChanged(null);
			}
		}
		

		/// <summary>
		/// Precedence: the equipped item's weapon type, then Hand for a TwoHands actor, then None.
		/// </summary>
		void _OnWeaponTypeChanged(EquipInstance equipInst)
		{
			if (equipInst != null)
			{
				_weaponType = equipInst.weaponType;
			}
			else if (_actorProxy != null && ((_actorProxy.mode & Actor.EActorMode.TwoHands) != 0))
			{
				_weaponType = EWeaponType.Hand;
			}
			else
			{
				_weaponType = EWeaponType.None;
			}
		}

		/// <summary>
		/// Applies data auras and buffs, marks a main soldier with a hint in its force colour,
		/// fills hit points to the maximum, and sets energy to max × (1 + energyInit), written
		/// without clamping. For example, a max of 100 with -0.5 gives 50. Then it adds services
		/// and notifies the player and the staging snippet.
		/// </summary>
		public override void SetStaging()
		{
			base.SetStaging();

			CreateSoldierAura(_data.aura);
			CreateSoldierAura(_data.aura2);
			CreateSoldierAura(_data.aura3);

			CreateBuff(_data.buff, this);
			CreateBuff(_data.buff2, this);

			if (_data.auras != null)
			{
				for (int i = 0, len = _data.auras.Length; i < len; i++)
				{
					CreateSoldierAura(_data.auras[i]);
				}
			}

			if (_data.buffs != null)
			{
				for (int i = 0, len = _data.buffs.Length; i < len; i++)
				{
					CreateBuff(_data.buffs[i], this);
				}
			}

			if (_asMain)
			{
				PlanetHint.CreateHintEx(this, "guanghuan", this.forceColor, true, 1.2f, 0.3f, 0.55f, 0.0f);
			}
			_hitPointRef.value = _hitPointMaxRef.value;
			_energyRef.value = (_energyMaxRef.value * (1.0f + _data.energyInit));
			PlayFx(_data.basic_fx);
			AddServices();

			if (_player != null)
			{
				_player.OnSoldierBorned(this);
			}
			if (_data.code_staging != 0)
			{
				GameData.RunCodeSnippet(_data.code_staging, this);
			}
		}
		#region Create&Combine Actor

		/// <summary>
		/// Resets animations, installs the stated shader filter and renderable once per soldier,
		/// combines equipment and plays the stage effect. Actors that have random idles also get a
		/// 10-second idle timer.
		/// </summary>
		protected override void OnCreateActorProxy()
		{
			if (_actorProxy != null)
			{
				StopAnim();
				PlayAnim(AnimationHelper.Idle());
				PlayAnim(AnimationHelper.Ready(EWeaponType.None));
				if (_statedSR == null)
				{
					_statedSR = new StatedShaderReplacement(this);
					_actorProxy.AddFilter(_statedSR);
					_actorProxy.SetRenderable(new StatedIsRenderable(this));
				}

				CombineActorProxy();
				PlayFx(_data.stage_fx);
				if (_actorProxy.data != null && _actorProxy.data.random_idle > 0)
				{
					//最短时间不可低于10s
					SetTimer("random_idle", _Task_RandomIdle, 10.0f, 0);
				}
			}
		}

		/// <summary>
		/// Plays a random idle on about 40% of ticks, since the roll must exceed 0.6, and only out
		/// of combat with no intention queued.
		/// </summary>
		void _Task_RandomIdle(Timer timer)
		{
			if (!_inCombat && _shapes != null && !_shapes.isIntented && _actorProxy != null && _actorProxy.data != null &&
				UnityEngine.Random.value > 0.6f)
			{
				PlayAnim(AnimationHelper.RandomIdle(_actorProxy.data.random_idle));
			}
		}

		/// <summary>
		/// For each panoply, in order, it re-attaches the weapon for the class after clearing the
		/// hand, and combines body and head models. Later panoplies therefore override earlier
		/// ones.
		/// </summary>
		private void _CombinePanoplys(List<int> equipedPanoplys, int classInt)
		{
			if (_actorProxy != null && equipedPanoplys != null)
			{
				for (var i = 0; i < equipedPanoplys.Count; i++)
				{
					var p = GameData.LoadPanoplyData(equipedPanoplys[i]);
					if (p != null)
					{
						if (p.equipWeaponDic.ContainsKey(classInt))
						{
							var weaponId = p.equipWeaponDic[classInt];
							var weapon = GameData.LoadEquipData(weaponId);
							ActorHelper.Attach(_actorProxy, EEquipPart.Hand, null);
							ActorHelper.Attach(_actorProxy, EEquipPart.Hand, weapon);
						}
						
						var body = GameData.LoadEquipData(Int32.Parse(p.equipBody));
						ActorHelper.Combine(_actorProxy, EEquipPart.Body, body.model);

						var head = GameData.LoadEquipData(Int32.Parse(p.equipHead));
						ActorHelper.Combine(_actorProxy, EEquipPart.Head, head.model);
						
					}
				}
			}
		}
		
		/// <summary>
		/// The hand attaches equipment data, while other parts combine a model. A missing instance
		/// passes null to that part.
		/// </summary>
		private void _CombineEquip(EEquipPart part)
		{
			if (_actorProxy != null && _equipRuntime != null)
			{
				var equipInst = _equipRuntime.GetEquipInstanceByPart(part);
				if (part == EEquipPart.Hand)//Handle part use attach
				{
					ActorHelper.Attach(_actorProxy, part,equipInst != null ? equipInst.data : null);
				}
				else
				{
					ActorHelper.Combine(_actorProxy, part, equipInst != null ? equipInst.model : null);
				}
			}
		}

		/// <summary>
		/// Main soldiers use the prototype panoplies (only when usePanoply is set) or the template
		/// panoplies, with class 1 when neither exists. Without panoplies, they and all other
		/// soldiers combine per-part equipment.
		/// </summary>
		public void CombineActorProxy()
		{
			if (_asMain)
			{
				//equipedPanoplys from protoData
				List<int> equipedPanoplys = null;
				int classInt = 1;
			
				if (_proto != null)
				{
					//usePanoply决定是否使用装备窗口的装备
					equipedPanoplys = _proto.usePanoply?_proto.equipedPanoplys:null;
					//兵种，剑士、弓箭手、牧师
					classInt = (int)_proto.clazz;
				}
				else if(_template != null){
					equipedPanoplys = _template.panoplys;
					classInt = (int)_template.clazz;
				}
				//装备的套装列表大于0
				if (equipedPanoplys != null && equipedPanoplys.Count > 0)
				{
					_CombinePanoplys(equipedPanoplys, classInt);
				}
				else
				{
					_CombineEquip(EEquipPart.Hand);
					_CombineEquip(EEquipPart.Head);
					_CombineEquip(EEquipPart.Body);
				}
			}
			else // panoply forever
			{
				_CombineEquip(EEquipPart.Hand);
				_CombineEquip(EEquipPart.Head);
				_CombineEquip(EEquipPart.Body);
			}
		}
		#endregion
		/// <summary>
		/// Handlers are hooked before the base attribute values are written at the SetInteger calls
		/// below. Each group that those writes do not cover is seeded by calling its handler once
		/// with null sender and empty arguments.
		/// </summary>
		void _SetProperties()
		{
			_timeScaleRef = _properties.GetFloatRef("逻辑执行速度", 0.0f);
			_timeScaleRef.ValueChanged += _timeScaleRef_ValueChanged;

			_sizeScaleRef = _properties.GetFloatRef("模型额外缩放", 0f);
			_sizeScaleRef.ValueChanged += _sizeScaleRef_ValueChanged;

			// Current and maximum hit points both default to the level's hit points when not yet
			// present.
			_hitPointRef = _properties.GetFloatRef("@@当前生命总值", _levelData.hitPoint);
			_hitPointMaxRef = _properties.GetFloatRef("@@当前生命上限", _levelData.hitPoint);
			
			_properties.GetIntegerRef("基础力量").ValueChanged += Strength_ValueChanged;
			_properties.GetIntegerRef("基础敏捷").ValueChanged += Agility_ValueChanged;
			_properties.GetIntegerRef("基础智力").ValueChanged += Intelligence_ValueChanged;
			_properties.GetIntegerRef("基础体质").ValueChanged += Stamina_ValueChanged;

			_properties.GetIntegerRef("增加力量").ValueChanged += Strength_ValueChanged;
			_properties.GetIntegerRef("增加敏捷").ValueChanged += Agility_ValueChanged;
			_properties.GetIntegerRef("增加智力").ValueChanged += Intelligence_ValueChanged;
			_properties.GetIntegerRef("增加体质").ValueChanged += Stamina_ValueChanged;

			_properties.GetFloatRef("力量加成%").ValueChanged += Strength_ValueChanged;
			_properties.GetFloatRef("敏捷加成%").ValueChanged += Agility_ValueChanged;
			_properties.GetFloatRef("智力加成%").ValueChanged += Intelligence_ValueChanged;
			_properties.GetFloatRef("体质加成%").ValueChanged += Stamina_ValueChanged;

			_properties.AddFloat("物理伤害", _levelData.physical);
			_properties.AddFloat("魔法伤害", _levelData.magic);

			_properties.SetInteger("基础力量", _levelData.strength);
			_properties.SetInteger("基础敏捷", _levelData.agility);
			_properties.SetInteger("基础智力", _levelData.intelligence);
			_properties.SetInteger("基础体质", _levelData.stamina);

			_properties.SetFloat("力量对伤害的加成", _data.strengthScale);
			_properties.SetFloat("敏捷对伤害的加成", _data.agilityScale);
			_properties.SetFloat("智力对伤害的加成", _data.intelligenceScale);
			_properties.SetFloat("体质对血量的加成", _data.staminaScale);
			
			if (_template != null)
			{
				_properties.SetFloat("战斗.金币拥有", _template.gold);
				_properties.SetFloat("战斗.原质拥有", _template.elixir);
			}
			_properties.GetFloatRef("基础生命上限(%)").ValueChanged += _hitPointFactorProperty_ValueChanged;
			_properties.GetFloatRef("基础生命上限(abs)").ValueChanged += _hitPointFactorProperty_ValueChanged;
			// Computes the initial maximum hit points from the formula.
			_hitPointFactorProperty_ValueChanged(null, EventArgs.Empty);

			_specialRef = _properties.GetFloatRef("当前SP(EX)", 0f);
			// A level energy of 0 falls back to 100 for both current and maximum energy.
			_energyRef = _properties.GetFloatRef("当前能量",
				(_levelData.energy == 0f) ? 100f : _levelData.energy);
			_energyMaxRef = _properties.GetFloatRef("当前能量上限",
				(_levelData.energy == 0f) ? 100f : _levelData.energy);
			_peanRef = _properties.GetIntegerRef("当前豆豆", 0);
			_peanMaxRef = _properties.GetIntegerRef("当前豆豆上限", 3);

			_properties.GetFloatRef("基础移动速度(abs)", 0f).ValueChanged += _moveSpeedProperty_ValueChanged;
			_properties.GetFloatRef("基础移动速度(%)").ValueChanged += _moveSpeedProperty_ValueChanged;
			_moveSpeedProperty_ValueChanged(null, EventArgs.Empty);

			_properties.AddFloatRef("护甲基础", 0f).ValueChanged += _armorProperty_ValueChanged;
			_properties.AddFloatRef("护甲加成(%)", 0f).ValueChanged += _armorProperty_ValueChanged;
			_armorProperty_ValueChanged(null, EventArgs.Empty);

			_properties.AddFloatRef("魔法护甲基础", 0f).ValueChanged += _magicArmorProperty_ValueChanged;
			_properties.AddFloatRef("魔法护甲加成(%)", 0f).ValueChanged += _magicArmorProperty_ValueChanged;
			_magicArmorProperty_ValueChanged(null, EventArgs.Empty);

			_properties.GetFloatRef("武器(普攻)速度").ValueChanged += _weaponSpeedProperty_ValueChanged;
			_weaponSpeedProperty_ValueChanged(null, EventArgs.Empty);

			_properties.GetFloatRef("@@生命恢复", 0.0f).ValueChanged += recoverIntRef_ValueChanged;
			_properties.GetFloatRef("生命恢复加成(%)", 0.0f).ValueChanged += recoverIntRef_ValueChanged;
			_properties.GetFloatRef("@@生命恢复间隔", 0.0f).ValueChanged += recoverIntRef_ValueChanged;
			
			_properties.GetFloatRef("@@能量恢复", 0.0f).ValueChanged += energyRecoverIntRef_ValueChanged;
			_properties.GetFloatRef("能量恢复加成(%)", 0.0f).ValueChanged += energyRecoverIntRef_ValueChanged;
			_properties.GetFloatRef("@@能量恢复间隔", 0.0f).ValueChanged += energyRecoverIntRef_ValueChanged;

			_properties.GetFloatRef("@@SP恢复", 0.0f).ValueChanged += specialRecoverIntRef_ValueChanged;
			_properties.GetFloatRef("SP恢复加成(%)", 0.0f).ValueChanged += specialRecoverIntRef_ValueChanged;
			_properties.GetFloatRef("@@SP恢复间隔", 0.0f).ValueChanged += specialRecoverIntRef_ValueChanged;

			// Arms or clears the three recovery timers from the initial values.
			recoverIntRef_ValueChanged(null, EventArgs.Empty);
			energyRecoverIntRef_ValueChanged(null, EventArgs.Empty);
			specialRecoverIntRef_ValueChanged(null, EventArgs.Empty);
		}

		/// <summary>
		/// Amount is the property plus the level's recover. When positive, the named timer is
		/// re-armed with an interval of the interval property plus 1 second, for example 0 gives 1
		/// s and 2 gives 3 s. Otherwise the timer is cleared.
		/// </summary>
		void recoverIntRef_ValueChanged(object sender, EventArgs e)
		{
			var hp = _properties.GetFloat("@@生命恢复") + recover;
			if (hp > 0.0f)
			{
				var t = _properties.GetFloat("@@生命恢复间隔") + 1f;
				SetTimer("@@生命恢复间隔", _OnHitPointRecover, t, 0);
			}
			else
			{
				ClearTimer("@@生命恢复间隔");
			}
		}

		/// <summary>
		/// Same timer rule as hit point recovery, for energy.
		/// </summary>
		void energyRecoverIntRef_ValueChanged(object sender, EventArgs e)
		{
			var en = _properties.GetFloat("@@能量恢复") + energyRecover;
			if (en > 0.0f)
			{
				var t = _properties.GetFloat("@@能量恢复间隔") + 1f;
				SetTimer("@@能量恢复间隔", _OnEnergyRecover, t, 0);
			}
			else
			{
				ClearTimer("@@能量恢复间隔");
			}
		}

		/// <summary>
		/// Same timer rule as hit point recovery, for special points.
		/// </summary>
		void specialRecoverIntRef_ValueChanged(object sender, EventArgs e)
		{
			var sp = _properties.GetFloat("@@SP恢复") + specialRecover;
			if (sp > 0.0f)
			{
				var t = _properties.GetFloat("@@SP恢复间隔") + 1f;
				SetTimer("@@SP恢复间隔", _OnSpecialRecover, t, 0);
			}
			else
			{
				ClearTimer("@@SP恢复间隔");
			}
		}

		/// <summary>
		/// Heal per tick is (property + recover) × (1 + heal bonus + regen bonus). For example, 10
		/// × (1 + 0.2 + 0.3) = 15. It is applied as a hidden heal damage.
		/// </summary>
		void _OnHitPointRecover(Timer timer)
		{
			float k = 1f + _properties.GetFloat("治疗效果加成%") + _properties.GetFloat("生命恢复加成(%)");
			var hp = (_properties.GetFloat("@@生命恢复") + recover) * k;
			Damage.CreateHealAttr(this,this,EDamageAttr.Hidden, hp);
		}

		/// <summary>
		/// Energy per tick is (property + energyRecover) × (1 + bonus), for example 4 × 1.5 = 6.
		/// ApplyEnergy clamps the result to the maximum.
		/// </summary>
		void _OnEnergyRecover(Timer timer)
		{
			float p = _properties.GetFloat("@@能量恢复") + energyRecover;
			float en = p * (1f + _properties.GetFloat("能量恢复加成(%)"));
			ApplyEnergy(en);
		}

		/// <summary>
		/// Special per tick uses the same formula, and _ApplySpecial applies its own efficiency and
		/// the 0..100 clamp.
		/// </summary>
		void _OnSpecialRecover(Timer timer)
		{
			float p = _properties.GetFloat("@@SP恢复") + specialRecover;
			float sp = p * (1f + _properties.GetFloat("SP恢复加成(%)"));
			ApplySpecial(sp);
		}

		public PlanetSoldierBubble GetBubble()
		{
			return GetComponent<PlanetSoldierBubble>();
		}

		public PlanetSoldierName GetName()
		{
			return GetComponent<PlanetSoldierName>();
		}
		#region Parameters

		/// <summary>
		/// Thin pass-throughs to this soldier's property table for scripts.
		/// </summary>
		public float AddFloat(string pName, float val)
		{
			return _properties.AddFloat(pName, val);
		}

		public float SetFloat(string pName, float val)
		{
			return _properties.SetFloat(pName, val);
		}

		public float GetFloat(string pName)
		{
			return _properties.GetFloat(pName);
		}

		public int AddInteger(string pName, int val)
		{
			return _properties.AddInteger(pName, val);
		}

		public int SetInteger(string pName, int val)
		{
			return _properties.SetInteger(pName, val);
		}

		public int GetInteger(string pName)
		{
			return _properties.GetInteger(pName);
		}

		public string SetString(string pName, string val)
		{
			return _properties.SetString(pName, val);
		}

		public string GetString(string pName)
		{
			return _properties.GetString(pName);
		}
		#endregion

		/// <summary>
		/// Current value is (base + added) × (1 + percent), for example (20 + 5) × 1.1 = 27.5. The
		/// agility and intelligence handlers below follow the same formula.
		/// </summary>
		void Strength_ValueChanged(object sender, EventArgs e)
		{
			_properties.SetFloat("当前力量", (_properties.GetInteger("基础力量") + _properties.GetInteger("增加力量"))
				* (1.0f + _properties.GetFloat("力量加成%")));
		}

		void Agility_ValueChanged(object sender, EventArgs e)
		{
			_properties.SetFloat("当前敏捷", (_properties.GetInteger("基础敏捷") + _properties.GetInteger("增加敏捷"))
				* (1.0f + _properties.GetFloat("敏捷加成%")));
		}

		void Intelligence_ValueChanged(object sender, EventArgs e)
		{
			_properties.SetFloat("当前智力", (_properties.GetInteger("基础智力") + _properties.GetInteger("增加智力"))
				* (1.0f + _properties.GetFloat("智力加成%")));
		}

		/// <summary>
		/// Also recomputes maximum hit points, which depend on stamina.
		/// </summary>
		void Stamina_ValueChanged(object sender, EventArgs e)
		{
			_properties.SetFloat("当前体质", (_properties.GetInteger("基础体质") + _properties.GetInteger("增加体质"))
				* (1.0f + _properties.GetFloat("体质加成%")));
			_hitPointFactorProperty_ValueChanged(sender, e);
		}

		void _sizeScaleRef_ValueChanged(object sender, EventArgs e)
		{
			OnScaleChanged();
		}

		protected override float _GetAddScale()
		{
			return _sizeScaleRef.value;
		}

		/// <summary>
		/// Pushes the logic time scale to the behaviour, actor animation, every buff and the break
		/// effect.
		/// </summary>
		void _timeScaleRef_ValueChanged(object sender, EventArgs e)
		{
			_OnBehaviourLoaded();
			if (_actorProxy != null)
			{
				_actorProxy.timeScale = _timeScaleRef.value;
			}
			ForEachBuff_unsafe((Buff buff) =>
			{
				buff.SetTimeScale(_timeScaleRef.value);
			});
			_breakFx.timeScale = _timeScaleRef.value;
        }

		void _OnBehaviourLoaded()
		{
			if (_behaviour != null)
			{
				_behaviour.SetTimeScale(_timeScaleRef.value);
			}
		}

		/// <summary>
		/// Recomputes maximum hit points from the formula. Growth adds the same amount to current
		/// hit points, so damage already taken is kept. A shrink only clamps current hit points to
		/// the new maximum. For example, 80/100 raised to 120 gives 100, and lowered to 60 gives
		/// 60.
		/// </summary>
		void _hitPointFactorProperty_ValueChanged(object sender, EventArgs e)
		{
			float old_max_hp = _hitPointMaxRef.value;
			float new_max_hp = FormulaUtils.CalcHitPoint(_properties, _data, _levelData);
			_hitPointMaxRef.value = new_max_hp;
			var max_hp = new_max_hp;
			float delta_max_hp = max_hp - old_max_hp;
			if (delta_max_hp > 0)
			{
				_hitPointRef.value += delta_max_hp;
			}
			//越界
			if (_hitPointRef.value > max_hp)
			{
				_hitPointRef.value = max_hp;
			}
			else if (_hitPointRef.value < 0.0f)
			{
				_hitPointRef.value = 0.0f;
			}
			_OnHitPointChanged(true, old_max_hp, _hitPointRef.value);
		}

		/// <summary>
		/// Passes the weapon speed property to the shape stack.
		/// </summary>
		void _weaponSpeedProperty_ValueChanged(object sender, EventArgs e)
		{
			var weaponSpeed = _properties.GetFloat("武器(普攻)速度");
			_shapes.SetAttackSpeedExt(weaponSpeed);
		}

		/// <summary>
		/// Armor is (base + level armor) × (1 + percent). Magic armor below uses the same form.
		/// </summary>
		void _armorProperty_ValueChanged(object sender, EventArgs e)
		{
			_properties.SetFloat("当前护甲", (_properties.GetFloat("护甲基础") + _levelData.armor)
				* (1.0f + _properties.GetFloat("护甲加成(%)")));
		}

		void _magicArmorProperty_ValueChanged(object sender, EventArgs e)
		{
			_properties.SetFloat("魔法护甲当前", (_properties.GetFloat("魔法护甲基础") + _levelData.magicArmor)
				* (1.0f + _properties.GetFloat("魔法护甲加成(%)")));
		}

		/// <summary>
		/// Move speed is (data speed + flat bonus) × (1 + percent) × layer speed. For example, (5 +
		/// 1) × 1.5 × 0.8 = 7.2.
		/// </summary>
		void _moveSpeedProperty_ValueChanged(object sender, EventArgs e)
		{
			_moveSpeedRef.value = ((_data.speed + _properties.GetFloat("基础移动速度(abs)"))
				* (1.0f + _properties.GetFloat("基础移动速度(%)"))) * _layerSpeed;
		}
		#region override Entity

		protected override void _OnCellChanged(PlanetCell oldCell, PlanetCell newCell)
		{
			// Clears the footprint from the old cell and writes it to the new one. Entering a new
			// layer happens only while alive and refreshes the layer speed. The zone is
			// re-evaluated only when the cell changes. OnDie calls this with the same cell: the
			// clear runs, the write is skipped because the soldier is dead, the layer ids match
			// and the zone is left alone, so the net effect is removing the footprint.
			int old_layerId = -1;
			int new_layerId = -1;

			if (_grid != null)
			{
				if (oldCell != null)
				{
					old_layerId = oldCell.layerId;
					_ClearPathInfo(oldCell.x, oldCell.y);
				}
				if (newCell != null)
				{
					new_layerId = newCell.layerId;
					_WritePathInfo(newCell.x, newCell.y);
				}
			}

			if (old_layerId != new_layerId)
			{
				if (old_layerId != -1)
				{
					_scene.OnLeaveLayer(old_layerId, this);
				}
				if (new_layerId != -1 && _pState == EPrimaryState.Alive)
				{
					_scene.OnEnterLayer(new_layerId, this);
					_layerSpeed = _grid.GetLayerSpeed(new_layerId, _data.agentType);
					_moveSpeedProperty_ValueChanged(null, EventArgs.Empty);
				}
			}

			// While in a zone, a move onto a cell with a different zoneId leaves the zone and then
			// enters the new one if the scene finds it. While outside any zone, it enters the
			// cell's zone unless the zoneId is Int32.MinValue.
			if (oldCell != newCell)
			{
				if (_zone != null)
				{
					if (_cell == null || _cell.zoneId != _zone.id)
					{
						if (_zone != null)
						{
							var oldZone = _zone;
							_zone = null;
							_scene.OnLeaveZone(this, oldZone);
						}
						if (_cell != null)
						{
							var newZone = _scene.FindZoneById(_cell.zoneId);
							if (newZone != null)
							{
								_zone = newZone;
								_scene.OnEnterZone(this, newZone);
							}
						}
					}
				}
				else if (_cell != null && _cell.zoneId != Int32.MinValue)
				{
					var newZone = _scene.FindZoneById(_cell.zoneId);
					if (newZone != null)
					{
						_zone = newZone;
						_scene.OnEnterZone(this, newZone);
					}
				}
			}
		}

		/// <summary>
		/// ExBarrier takes precedence over ExCrowd. Nothing is cleared when the footprint size is
		/// zero.
		/// </summary>
		protected override void _ClearPathInfo(int cell_x, int cell_y)
		{
			if ((_type & ESoldierType.ExBarrier) != 0)
			{
				if (_sizeRT + _extendRT > 0)
				{
					_grid.ClearBarrier(_localId, cell_x, cell_y, _sizeRT, _extendRT);
				}
			}
			else if ((_type & ESoldierType.ExCrowd) != 0)
			{
				if (_sizeRT > 0)
				{
					_grid.ClearCrowd(_localId, cell_x, cell_y, _sizeRT);
				}
			}
		}

		/// <summary>
		/// Writes only while alive, and also resizes the bounds to _sizeRT and rechecks the
		/// quad-tree node.
		/// </summary>
		protected override void _WritePathInfo(int cell_x, int cell_y)
		{
			if (_pState == EPrimaryState.Alive)
			{
				if ((_type & ESoldierType.ExBarrier) != 0)
				{
					if (_sizeRT + _extendRT > 0)
					{
						_grid.WriteBarrier(_localId, cell_x, cell_y, _sizeRT, _extendRT);
						_aabb.UpdateSphereSize(_sizeRT);
						_QuadNodeChanged();
					}
				}
				else if ((_type & ESoldierType.ExCrowd) != 0)
				{
					if (_sizeRT > 0)
					{
						_grid.WriteCrowd(_localId, cell_x, cell_y, _sizeRT);
						_aabb.UpdateSphereSize(_sizeRT);
						_QuadNodeChanged();
					}
				}
			}
		}
		#endregion
		#region Soldiers

		/// <summary>
		/// Moves the soldier from the old player's list to the new one and takes the force from the
		/// new player. Passing null detaches it and keeps the old _forceId.
		/// </summary>
		public void SetPlayer(PlanetPlayer newPlayer)
		{
			if (_player != newPlayer)
			{
				if (_player != null)
				{
					_player.RemoveSoldier(this);
				}

				_player = newPlayer;

				if (_player != null)
				{
					_forceId = _player.forceId;
					_player.AddSoldier(this);
				}
			}
		}

		/// <summary>
		/// The relation is expressed from the other soldier's side. The next link reports Previous,
		/// the previous link Next, the master Slave, and a slave Master. Self is checked before
		/// force, and any other force is Enemy.
		/// </summary>
		public ERelationType GetRelation(int localId, int force)
		{
			if (localId == _localId)
			{
				return ERelationType.Self;
			}
			if (_forceId == force)
			{
				if (_next != null && _next._localId == localId)
				{
					return ERelationType.Previous;
				}
				if (_previous != null && _previous._localId == localId)
				{
					return ERelationType.Next;
				}
				if ((_master != null) && (_master._localId == localId))
				{
					return ERelationType.Slave;
				}

				if (_slaves != null)
				{
					for (var node = _slaves.First; node != null; node = node.Next)
					{
						var slave = node.Value;
						if ((slave != null) && (slave.localId == localId))
						{
							return ERelationType.Master;
						}
					}
				}
				return ERelationType.Friend;
			}
			return ERelationType.Enemy;
		}

		public void ForEachSlave(Action<PlanetSoldier> callback)
		{
			// Copies slaves into a pooled list first, so callbacks may change _slaves, for example
			// through _OnSlaveDie.
			if (_slaves != null && _slaves.Count > 0)
			{
				var results = ResultsPool<PlanetSoldier>.Results.New();
				results.AddRange(_slaves);
				results.ForEach(callback);
				results.Release();
			}
		}
		[LuaInterface.NoToLua]
		public void _AddSlave(PlanetSoldier who)
		{
			// Rejects null and soldiers that already have a master, logging an error.
			if ((who == null) || (who._master != null))
			{
				Debug.LogErrorFormat("fail to _AddSlave: {0}", who);
				return;
			}
			if (_slaves == null)
			{
				_slaves = new LinkedList<PlanetSoldier>();
			}
			who._master = this;
			_slaves.AddLast(who);

			// Cross-registers Die handlers: this soldier's death reaches the slave's _OnMasterDie,
			// and the slave's death reaches this soldier's _OnSlaveDie.
			Register1("Die", who._OnMasterDie);
			who.Register1("Die", _OnSlaveDie);

			InvokeScript("OnSlaveCreate", who);
		}

		/// <summary>
		/// Acts only when the sender is still the current master. It unhooks, forgets the master
		/// and then tells the script.
		/// </summary>
		void _OnMasterDie(object sender)
		{
			var masterNow = sender as PlanetSoldier;
			if (masterNow != null && _master == masterNow)
			{
				_master.Unregister1("Die", _OnMasterDie);
				_master = null;

				InvokeScript("OnMasterDie", masterNow);
			}
		}

		/// <summary>
		/// The script hears OnSlaveDie while the link still exists, and only after that is the
		/// slave detached.
		/// </summary>
		void _OnSlaveDie(object sender)
		{
			var slave = sender as PlanetSoldier;
			if (slave != null && _slaves != null && _slaves.Contains(slave))
			{
				slave.Unregister1("Die", _OnSlaveDie);
				InvokeScript("OnSlaveDie", slave);

				slave._master = null;
				_slaves.Remove(slave);
			}
		}

		/// <summary>
		/// Chainable summon at the exact position. Life -1 means no automatic death timer.
		/// </summary>
		[LuaInterface.NoToLua]
		public PlanetSoldier _SummonBoss(int id, int level)
		{
			return SummonChainable(id, level, 0, -1);
		}
		#region 锁链

		[LuaInterface.NoToLua]
		public void _StartChainObjects()
		{
			// The previous link receives prev_buff with this soldier as its source. Then the chain
			// code snippet runs.
			if (_previous != null)
			{
				if (_data.prev_buff != 0)
				{
					_previous.CreateBuff(_data.prev_buff, this);
				}
			}
			if (_data.code_chain != 0)
			{
				GameData.RunCodeSnippet(_data.code_chain, this);
			}
		}

		[LuaInterface.NoToLua]
		public void _SetNext(PlanetSoldier next)
		{
			// Also sets the back link on the new next soldier.
			_next = next;
			if (_next != null)
			{
				_next._previous = this;
			}
		}

		public void _ActivateSelf()
		{
			// A deactivated slave asks its master to cast a fixed spell id.
			if (!_isDisposed && CheckStates(EVolatileState.Deactived) && _master != null)
			{
				_master.UseSpellById(20212);
			}
		}

		public void _ActivateNext()
		{
			// Fires at most once. The next link must be alive and Deactived, and its master, if
			// any, casts the same fixed spell id.
			if (!_isDisposed && !_next_actived && _next != null && _next.isAlive && _next.CheckStates(EVolatileState.Deactived))
			{
				var owner2 = _next._master;
				_next_actived = true;
				if (owner2 != null)
				{
					owner2.UseSpellById(20212);
				}
			}
		}
		#endregion
		#region Summon
		[LuaInterface.NoToLua]
		public PlanetSoldier _SummonAt(Vector3 pos2d, int type_id, int summon_level, float range, float life_time, float delay_time, Action<PlanetSoldier> initializer)
		{
			// Wraps a single range into a ring from 0 to range.
			return _SummonAt(pos2d, type_id, summon_level, new Vector2(0, range), life_time, delay_time, initializer);
		}
		[LuaInterface.NoToLua]
		public PlanetSoldier _SummonAt(Vector3 pos2d, int type_id, int summon_level, Vector2 range, float life_time, float delay_time, Action<PlanetSoldier> initializer)
		{
			// Refused after disposal, for type 0, under the NoSummon option, or when the limit
			// check fails.
			if (_isDisposed || type_id == 0 || GameInstance.GetOption(EGameOptions.NoSummon))
			{
				return null;
			}
			if (_IsOverSummonLimit(type_id, pos2d))
			{
				return null;
			}
			Func<PlanetSoldier> soldierCreator = () =>
			{
				// Summons of a summoned soldier stay tagged Summoned. Every summon skips config
				// spells.
				ESoldierInternalTags summonFromITags = isSummoned ? ESoldierInternalTags.IgnoreConfigSpells | ESoldierInternalTags.Summoned : ESoldierInternalTags.IgnoreConfigSpells;
				// A negative summon_level uses this soldier's level. The spawn point here is
				// replaced just below.
				PlanetSoldier slave = _scene.CreateSoldierById(0, _player, type_id, (summon_level >= 0) ? summon_level : _level, null, null, summonFromITags, MathUtils.RandomXZ(pos2d, range.y, range.y), Quaternion.identity, Vector3.right, 1.0f);
				if (slave != null)
				{
					_AddSlave(slave);

					slave.CreateBuff(_data.slave_buff, this);
					slave.CreateBuff(_data.slave_buff2, this);
					slave.AddSpell(_data.slave_spell);
					// Range y of 0 or less places the summon exactly. Otherwise it picks a random
					// point in the ring and validates it within (y - x) cells, for example a range
					// of (2, 6) gives 4 cells.
					if (range.y <= 0.0f)
					{
						slave.SetPosition2d(pos2d);
					}
					else
					{
						slave.Offset(MathUtils.RandomXZ(pos2d, range.x, range.y), (int)(range.y - range.x));
					}
					// Inherits this soldier's target without overwriting one the summon already
					// has, then uses any available skill.
					if (_target != null)
					{
						slave.SetTarget(_target, false);
						slave.UseAny();
					}
					// A positive life_time schedules one automatic death. Zero or less keeps the
					// summon.
					if (life_time > 0.0f)
					{
						slave.SetTimer("@@自动死亡", slave._AutoDie, life_time, 1);
					}
					if (initializer != null)
					{
						initializer(slave);
					}
				}
				return slave;
			};
			//延迟召唤
			if (delay_time > 0.0f)
			{
				// Delayed summons return null at once. The creator runs later from a coroutine
				// without repeating the checks above.
				StartCoroutine(_Invoke_Delayed(soldierCreator, delay_time));
				return null;
			}
			else
			{
				return soldierCreator();
			}
		}
		
		/// <summary>
		/// Only GroundMark_Empty types are limited. Any alive empty or filled mark within 10 units
		/// blocks the summon, and the search stops at the first match.
		/// </summary>
		bool _IsOverSummonLimit(int type_id,Vector3 pos2d)
		{
			var soldierData = GameData.LoadSoldierData(type_id);
			if (soldierData!=null)
			{
				switch (soldierData.type)
				{
					case ESoldierType.GroundMark_Empty:
					{
						bool find = false;
						_scene.ForEachSoldier_unsafe_func((PlanetSoldier soldier) =>
						{
							if (soldier.isAlive)
							{
								if (soldier.type == ESoldierType.GroundMark_Empty
								    || soldier.type == ESoldierType.GroundMark_Filled)
								{
									if (_grid.Distance(pos2d, soldier.position2d) < 10f)
									{
										find = true;
										return true;
									}
								}
							}
							return false;
						});
						return find;
					}
				}
			}
			return false;
		}
		IEnumerator _Invoke_Delayed(Func<PlanetSoldier> invocation, float delay_time)
		{
			yield return new WaitForSeconds(delay_time);
			invocation();
		}
		#endregion
		#region Clone
		[LuaInterface.NoToLua]
		public PlanetSoldier _Clone(float hp_ratio, float range, float life_time)
		{
			return _CloneAt(_position2d, hp_ratio, range, life_time, 0);
		}
		[LuaInterface.NoToLua]
		public PlanetSoldier _CloneAt(Vector3 pos2d, float hp_ratio, float range, float life_time, float delay_time)
		{
			return _CloneAt(pos2d, hp_ratio, new Vector2(0, range), life_time, delay_time);
		}
		/// <summary>
		/// With a template, it copies it, tags the copy IgnoreDataMain, Summoned and
		/// IgnoreConfigSpells, and clears asMain. Without one, it creates by id with this soldier's
		/// tags plus those three. Clones are pushed into ShadowObject, get the clone buff and
		/// spell, and start with this soldier's hit points × hp_ratio, for example 500 × 0.4 = 200.
		/// </summary>
		[LuaInterface.NoToLua]
		public PlanetSoldier _CloneAt(Vector3 pos2d, float hp_ratio, Vector2 range, float life_time, float delay_time)
		{
			if (_isDisposed || GameInstance.GetOption(EGameOptions.NoSummon))
			{
				return null;
			}
			Func<PlanetSoldier> soldierCreator = () =>
			{
				PlanetSoldier slave = null;
				if (_template != null)
				{
					SoldierTemplate template = SoldierTemplate.Create(_template);
					template.tags |= ESoldierInternalTags.IgnoreDataMain | ESoldierInternalTags.Summoned | ESoldierInternalTags.IgnoreConfigSpells;
					template.asMain = false;
					slave = _scene.CreateSoldierByTemplate(0, _player, template, "general/角色", null);
				}
				else
				{
					ESoldierInternalTags summonITags = _iTags;
					summonITags |= ESoldierInternalTags.IgnoreDataMain | ESoldierInternalTags.Summoned | ESoldierInternalTags.IgnoreConfigSpells;
					slave = _scene.CreateSoldierById(0, _player, _data.id, _level, "general/角色", null, summonITags, pos2d, Quaternion.identity, Vector3.right, 1.0f);
				}
				if (slave != null)
				{
					_AddSlave(slave);

					new StateFactor(EVolatileState.ShadowObject).PushTo(slave);
					slave.CreateBuff(_data.clone_buff, this);
					slave.AddSpell(_data.clone_spell);
					slave._hitPointRef.value = (_hitPointRef.value * hp_ratio);
					if (range.y <= 0.0f)
					{
						slave.SetPosition2d(pos2d);
					}
					else
					{
						slave.Offset(MathUtils.RandomXZ(pos2d, range.x, range.y), (int)(range.y - range.x));
					}
					// Clones with a lifetime are destroyed when it runs out, while summons die
					// instead.
					if (life_time > 0.0f)
					{
						slave.DestroyDelayed(life_time);
					}
				}
				return slave;
			};
			//延迟召唤
			if (delay_time > 0.0f)
			{
				StartCoroutine(_Invoke_Delayed(soldierCreator, delay_time));
				return null;
			}
			else
			{
				return soldierCreator();
			}
		}
		#endregion

		#region Driver

		/// <summary>
		/// _shapes.CreateForceTo
		/// </summary>
		[LuaInterface.NoToLua]
		public Force CreateForce(Vector3 dest, float speed, bool isY)
		{
			// Returns null when there is no shape stack.
			return (_shapes != null) ? _shapes.CreateForceTo(dest, speed, isY) : null;
		}

		[LuaInterface.NoToLua]
		public void RemoveForce(Force force)
		{
			if (_shapes != null)
			{
				_shapes.RemoveForce(force);
			}
		}

		[LuaInterface.NoToLua]
		public void Drive(Vector3 force, float distance, float speed)
		{
			// The this != null test uses Unity's overloaded comparison, so a destroyed component
			// is skipped. Dead or invincible soldiers, non-positive distance or speed, and a zero
			// force are ignored too.
			if ((this != null) && isAlive && !isInvicible && (distance > 0.0f) && (speed > 0.0f) &&
				(force.sqrMagnitude > 0.0f))
			{
				Driven.CreateDriven(this, force, distance, speed, 0.0f);
			}
		}
		#endregion

		//创建光环
		public SoldierAura CreateSoldierAura(int aura_id)
		{
			// Id 0 creates nothing and returns null.
			return (aura_id != 0) ? SoldierAura.CreateSoldierAura(this, aura_id) : null;
		}

		public SoldierAura CreateSoldierAuraAt(int aura_id, Vector3 pos2d)
		{
			return (aura_id != 0) ? SoldierAura.CreateSoldierAura(this, aura_id, pos2d) : null;
		}

		/// <summary>
		/// Only dispatches RemoveAura to listeners and always returns true, whether or not the aura
		/// existed.
		/// </summary>
		public bool RemoveSoldierAura(int aura_id)
		{
			_dispatcher.Dispatch("RemoveAura", this, aura_id);
			return true;
		}
		#endregion
		#region Buff

		[LuaInterface.NoToLua]
		public SoldierAura CreateSoldierAura(AuraData aura_data, BuffData buff_data)
		{
			return SoldierAura.CreateSoldierAura(this, aura_data, buff_data);
		}

		public Buff CreateBuff(int buffId, PlanetSoldier src)
		{
			return _scene.CreateBuff(0, buffId, src, this);
		}
		/// <summary>
		/// Allows one buff per aura. A second one for the same aura returns null.
		/// </summary>
		[LuaInterface.NoToLua]
		public Buff CreateAuraBuff(Aura aura, PlanetSoldier src, BuffData buffData)
		{
			if (FindBuffByAura(aura) != null)
			{
				return null;
			}
			return _scene.CreateAuraBuff(0, aura, buffData, src, this);
		}
		/// <summary>
		/// Ignores null and duplicate buffs, the latter with a warning. AddRef here is balanced by
		/// RemoveRef in _RemoveBuff.
		/// </summary>
		[LuaInterface.NoToLua]
		public void _AddBuff(Buff buff)
		{
			if (buff == null)
			{
				return;
			}
			if (_buffs.Contains(buff))
			{
				GameLog.Warning(ELogCat.Skirmish, "已经存在 {0}", buff);
				return;
			}
			buff.AddRef();
			_buffs.AddLast(buff);
			_dispatcher.Dispatch("AddBuff", this, buff);
		}

		public Buff FindBuffByAura(Aura aura)
		{
			for (var node = _buffs.First; node != null; node = node.Next)
			{
				var buff = node.Value;
				if (buff.IsCreatedByAura(aura))
				{
					return buff;
				}
			}
			return null;
		}

		/// <summary>
		/// Same search as FindBuffByAura, using the stricter aura match of the buff.
		/// </summary>
		public Buff FindBuffByAuraStrict(Aura aura)
		{
			for (var node = _buffs.First; node != null; node = node.Next)
			{
				var buff = node.Value;
				if (buff.IsCreatedByAuraStrict(aura))
				{
					return buff;
				}
			}
			return null;
		}

		public Buff FindBuffById(int id)
		{
			for (var node = _buffs.First; node != null; node = node.Next)
			{
				var buff = node.Value;
				if (buff.IsStandalone(id))
				{
					return buff;
				}
			}
			return null;
		}

		/// <summary>
		/// Int32.MinValue acts as a wildcard and returns the first buff.
		/// </summary>
		public Buff FindBuffByLocalId(int localId)
		{
			for (var node = _buffs.First; node != null; node = node.Next)
			{
				var buff = node.Value;
				if (localId == Int32.MinValue || buff.localId == localId)
				{
					return buff;
				}
			}
			return null;
		}
		/// <summary>
		/// The same wildcard removes the first buff. The node is unlinked before RemoveBuff is
		/// dispatched and the reference is released.
		/// </summary>
		[LuaInterface.NoToLua]
		public Buff _RemoveBuff(int localId)
		{
			for (var node = _buffs.First; node != null; node = node.Next)
			{
				var buff = node.Value;
				if (localId == Int32.MinValue || buff.localId == localId)
				{
					_buffs.Remove(node);
					_dispatcher.Dispatch("RemoveBuff", this, buff);
					buff.RemoveRef();
					return buff;
				}
			}
			return null;
		}
		#endregion

		public void LookAt(PlanetSoldier who)
		{
			if (who != null)
			{
				LookAtPosition(who.position2d, true);
			}
		}
		/// <summary>
		/// 使gmaeObject的transform面向渐进过程中面向指定的方向，区别于SetForward
		/// </summary>
		/// <param name="forward"></param>
		/// <param name="immediately"></param>
		public void LookAtForward(Vector3 forward, bool immediately)
		{
			// Fixed soldiers turn only while _shoot_handle is set.
			if (((_data.mode & ESoldierMode.Fixed) != 0) && _shoot_handle == null)
			{
				return;
			}

			SetForward(forward, immediately);
		}

		public void LookFollowTarget(PlanetSoldier target)
		{
			// Saves the facing and enables the component so Update turns toward the target every
			// frame.
			previousForward = forward;
			_lookFollowTarget = target;
			enabled = true;
		}

		public void CleanFollowTarget()
		{
			// Restores the saved facing at once and disables the component, which also stops base
			// Update calls.
			_lookFollowTarget = null;
			if (transform != null)
			{
				LookAtForward(previousForward, true);
			}
			enabled = false;
		}
		[LuaInterface.NoToLua]
		public void LookAtPosition(Vector3 pos2d, bool immediately = false)
		{
			if (((_data.mode & ESoldierMode.Fixed) != 0) && _shoot_handle == null)
			{
				return;
			}

			SetForward(_grid.Direction(position2d, pos2d), immediately);
		}

		public void RebornDelayed(float time)
		{
			// An existing revive timer can only be shortened. For example, a pending 5 s with a
			// call of 2 becomes 2, and a call of 8 leaves it alone.
			var t = FindTimer("@@自动复活");
			if (t != null)
			{
				if (t.interval > time)
				{
					t.interval = time;
					t.enabled = true;
				}
			}
			else
			{
				SetTimer("@@自动复活", _AutoReborn, time, 1);
			}
		}

		public void DieDelayed(float time = 0f)
		{
			_DieDelayed(time, false);
		}

		public void DestroyDelayed(float time)
		{
			_DestroyDelayed(time, false);
		}
		/// <summary>
		/// Like RebornDelayed, except that overwrite also allows a longer delay.
		/// </summary>
		[LuaInterface.NoToLua]
		public void _DestroyDelayed(float time, bool overwrite)
		{
			var t = FindTimer("@@自动销毁");
			if (t != null)
			{
				if (overwrite || t.interval > time)
				{
					t.interval = time;
					t.enabled = true;
				}
			}
			else
			{
				SetTimer("@@自动销毁", _AutoDestroy, time, 1);
			}
		}
		[LuaInterface.NoToLua]
		public void _DieDelayed(float time, bool overwrite)
		{
			var t = FindTimer("@@自动死亡");
			if (t != null)
			{
				if (overwrite || t.interval > time)
				{
					t.interval = time;
					t.enabled = true;
				}
			}
			else
			{
				SetTimer("@@自动死亡", _AutoDie, time, 1);
			}
		}
		[LuaInterface.NoToLua]
		public void _OnSlavesDie()
		{
			// Each slave dies through an immediate overwriting death timer, not synchronously
			// here.
			if (_slaves != null)
			{
				for (var node = _slaves.First; node != null; node = node.Next)
				{
					var slave = node.Value;
					if (slave != null)
					{
						slave._DieDelayed(0f, true);
					}
				}
			}
		}

		[LuaInterface.NoToLua]
		public void OnExplode()
		{
			PlayFx(_data.boom_fx);
			OnDie();
		}
		[LuaInterface.NoToLua]
		public void OnDie()
		{
			// Returns at once when already dead. Otherwise it queues the die event, marks the
			// soldier dead, then tears down path, casting, HUD, break effect, threats, footprint,
			// combat and buffs. After that it starts the destroy countdown and dispatches Die to
			// linked soldiers.
			if (_pState == EPrimaryState.Dead)
			{
				return;
			}
			_session.CreateEvent<SoldierDieEvt, PlanetSoldier>(this, (evt, self) =>
			{
				evt.localId = self.localId;
			});
            _pState = EPrimaryState.Dead;

			InvokeScript("OnDie");

			ClearPath();
			_shapes.InterruptAny(this, true);
			_CloseHud_hp();

			_breakFx.Clear();

			_threatList.ClearRef();
			_threatList.Clear();

			//clear all pass table info
			_OnCellChanged(_cell, _cell);
			_OnLeaveCombat();
			ForEachBuff_safe((Buff buff) =>
			{
				buff.OnReceiverDie();
			});

			///销毁倒计时
			if (_data.destroyTime > 0f)
			{
				// A positive destroyTime starts the automatic destroy. It never shortens an
				// existing countdown here, because overwrite is false.
				_DestroyDelayed(_data.destroyTime, false);
			}
			
			_propRuleRuntime.OnPropertyRulePhase(EPropertyRulePhase.Die, this);
			_dispatcher.Dispatch("Die", this, null);
			// Death animation, effect and corpse are skipped for inactive GameObjects.
			if (gameObject.activeInHierarchy)
			{
				PlayAnim(AnimationHelper.Death(weaponType));
				PlayFx(_data.die_fx);
				//Delay Corpse
				if (_data.corpse_delay > 0.0f)
				{
					// A positive corpse_delay postpones the corpse actor. Otherwise it is pushed
					// at once.
					SetTimer("@@临时做法_尸体延迟", _AutoFakeCorpse, _data.corpse_delay, 1);
				}
				else
				{
					_AutoFakeCorpse(null);
				}
			}

			StopFx(_data.stage_fx);

			CreateSoldierAura(_data.die_aura);

			// Up to three background death spells run. Id 0 entries are skipped by
			// LaunchBackgroundSpell.
			LaunchBackgroundSpell(_data.die_spell, 0, false);
			LaunchBackgroundSpell(_data.die_spell2, 0, false);
			LaunchBackgroundSpell(_data.die_spell3, 0, false);

			// DieSyncToSlaves and DieSyncToMaster spread the death through zero-delay overwriting
			// death timers.
			if ((_data.mode & ESoldierMode.DieSyncToSlaves) != 0)
			{
				_OnSlavesDie();
			}

			if ((_data.mode & ESoldierMode.DieSyncToMaster) != 0 && _master != null)
			{
				_master._DieDelayed(0, true);
			}
			
			
			// Death summons and the player's OnSoldierDead run only when the soldier has a player.
			if (_player != null)
			{
				var slave = _data.die_summon;
				if (slave != 0)
				{
					float lifeTime = _data.die_summon_life;
					// Count is max(int(base × (1 + bonus)), 1). For example, 3 with a 0.5 bonus
					// gives 4, since 4.5 is truncated, and a base of 0 still gives 1. Each summon
					// is skipped on its own when the random value falls below missRatio.
					int count = Mathf.Max((int)(_data.die_summon_count
					                            * (1f + GetFloat("召唤数量加成(%)"))), 1);
					int range = _data.die_summon_range;
					int level = (_data.die_summon_level < 0) ? _level : _data.die_summon_level;
					float missRatio = _data.die_summon_miss_ratio;
					for (int i = 0; i < count; ++i)
					{
						if (UnityEngine.Random.value >= missRatio)
						{
							_SummonAt(_position2d, slave, level, range, lifeTime, 0, null);
						}
					}
				}
				_player.OnSoldierDead(this);
			}

			_scene.OnSoldierDie(this);
			// Chain activation runs unless the data sets DontActivateNext.
			if ((_data.mode & ESoldierMode.DontActivateNext) == 0)
			{
				_ActivateNext();
			}
			if (_data.code_die != 0)
			{
				GameData.RunCodeSnippet(_data.code_die, this);
			}
		}
		[LuaInterface.NoToLua]
		public void _AutoReborn(Timer t)
		{
			// Revives with full hit points under the current player.
			Reborn(_player, 1.0f);
		}
		[LuaInterface.NoToLua]
		public void _AutoDie(Timer t)
		{
			OnDie();
		}
		[LuaInterface.NoToLua]
		public void _AutoDestroy(Timer timer)
		{
			// Immediate destruction runs OnDestroy, and with it OnDie, right away.
			if (gameObject != null)
			{
				DestroyImmediate(gameObject);
			}
		}
		[LuaInterface.NoToLua]
		public void _AutoFakeCorpse(Timer timer)
		{
			// Plays the crash clip and pushes corpse actor data. Reborn pops it.
			PlayAnim(AnimationHelper.Crash());
			_dieActor = PushActorStack(_data.GetCorpseActorData(_level, _socket));
		}
		[LuaInterface.NoToLua]
		public void ForEachBuff_safe(Action<Buff> cb)
		{
			// Snapshots the buffs, so callbacks may add or remove buffs. A single buff takes a
			// path with no array allocation.
			var buffCount = _buffs.Count;
			if (buffCount > 1)
			{
				var buffs = new Buff[buffCount];
				_buffs.CopyTo(buffs, 0);
				for (int k = 0; k < buffCount; ++k)
				{
					cb(buffs[k]);
				}
			}
			else if (buffCount == 1)
			{
				var buff = _buffs.First.Value;
				cb(buff);
			}
		}
		[LuaInterface.NoToLua]
		public void ForEachBuff_unsafe(Action<Buff> cb)
		{
			// Walks the live list, so callbacks must not remove buffs.
			for (var node = _buffs.First; node != null; node = node.Next)
			{
				cb(node.Value);
			}
		}
		
		
		protected override void ProcessVisibility()
		{
			base.ProcessVisibility();
			// HUD visibility follows the final visibility computed by the base.
			_RefreshHud();
		}

		public void BroadcastThreat(PlanetSoldier who)
		{
			// Non-positive threatRange disables broadcasting. Otherwise the soldier alerts its own
			// force with value -1.
			float range = _data.threatRange;
			if (range <= 0)
			{
				return;
			}
			BroadcastThreat(who, _forceId, -1f, range);
		}

		public void BroadcastThreat(PlanetSoldier who, int forceId, float threatVal, float range)
		{
			// Skipped for non-positive range, when dead, or while BROADCAST_DISABLED is active.
			// The sphere query is narrowed by exact grid distance, and self, who and other forces
			// are excluded. The pooled results are released before the threat effect plays.
			if (range <= 0 || _pState != EPrimaryState.Alive)
			{
				return;
			}
			if ((_vState & EVolatileState.BROADCAST_DISABLED) != 0)
			{
				return;
			}
			var results = _scene.FindInSphere(_position2d, range, (int)_data.type);
			for (int i = 0, n = results.Count; i < n; ++i)
			{
				PlanetSoldier other = results[i];
				if (other == this || other == who || other._forceId != forceId ||
					_grid.Distance(other._position2d, _position2d) > range)
				{
					continue;
				}
				other._threatList.Add(who, threatVal, false);
			}
			results.Release();
			PlayFx(_data.threat_fx);
		}
		#region Energy&Special
		public void SetEnergy(float value)
		{
			// Writes without clamping and dispatches only on a real change.
			if (_energyRef.value != value)
			{
				_energyRef.value = value;
				Dispatch("OnEnergyChanged", this);
			}
		}

		public void ApplySpecial(float spValue)
		{
			_ApplySpecial(spValue, false);
		}

		public void _ApplySpecial(float spValue, bool ignore_vstate)
		{
			// Gains are blocked by SpecialPointUnavailable unless ignore_vstate is set. Gains are
			// scaled by the gain-efficiency property and losses by the cost-efficiency property,
			// and the result is clamped to 0..100. For example, 90 plus 20 at a 0.5 bonus is 120,
			// stored as 100, with an event unless it was already 100.
			if (spValue != 0.0f)
			{
				if (spValue > 0.0f)
				{
					if (!ignore_vstate && (_vState & EVolatileState.SpecialPointUnavailable) != 0)
					{
						return;
					}
					spValue *= (1.0f + _properties.GetFloat("SP获取增效"));
				}
				else
				{
					spValue *= (1.0f + _properties.GetFloat("SP消耗增效"));
				}

				float sp1 = _specialRef.value, sp2 = sp1 + spValue;
				if (sp2 < 0f)
				{
					_specialRef.value = 0f;
					if (sp1 != 0f)
					{
						Dispatch("OnSpecialChanged", this);
					}
				}
				else if (sp2 > 100f)
				{
					_specialRef.value = 100f;
					if (sp1 != 100f)
					{
						Dispatch("OnSpecialChanged", this);
					}
				}
				else
				{
					_specialRef.value = sp2;
					Dispatch("OnSpecialChanged", this);
				}
			}
		}

		public void ApplyEnergy(float value)
		{
			_ApplyEnergy(value, false);
		}
		[LuaInterface.NoToLua]
		public void _ApplyEnergy(float value, bool doRulePhase)
		{
			_ApplyEnergy(value, doRulePhase, false);
		}
		[LuaInterface.NoToLua]
		public void _ApplyEnergy(float value, bool doRulePhase, bool doExtraSCT)
		{
			// Clamps to 0..max and notifies only on a real change. The extra floating-text
			// callback, which needs EnergySCT mode and doExtraSCT, fires for gains and capped
			// gains but not when the value clamps to 0.
			if (value != 0.0f)
			{
				float oldValue = _energyRef.value, newValue = oldValue + value;
				if (newValue < 0.0f)
				{
					_energyRef.value = 0.0f;
					if (oldValue != 0.0f)
					{
						_OnEnergyChanged(doRulePhase, oldValue, 0.0f);
					}
				}
				else if (newValue > _energyMaxRef.value)
				{
					_energyRef.value = _energyMaxRef.value;
					if (oldValue != _energyMaxRef.value)
					{
						_OnEnergyChanged(doRulePhase, oldValue, _energyRef.value);

						if (doExtraSCT && (_data.mode & ESoldierMode.EnergySCT) != 0)
						{
							_session.OnSoldierOnApplyEnergy(this, _energyRef.value - oldValue);
						}
					}
				}
				else
				{
					_energyRef.value = newValue;
					_OnEnergyChanged(doRulePhase, oldValue, newValue);

					if (doExtraSCT && (_data.mode & ESoldierMode.EnergySCT) != 0)
					{
						_session.OnSoldierOnApplyEnergy(this, newValue - oldValue);
					}
				}
			}
		}

		/// <summary>
		/// Runs the EnergyChanged rule phase only when asked, but always dispatches and calls the
		/// script.
		/// </summary>
		void _OnEnergyChanged(bool doRulePhase, float oldValue, float newValue)
		{
			if (doRulePhase)
			{
				_propRuleRuntime.OnPropertyRulePhase(EPropertyRulePhase.EnergyChanged, oldValue, newValue);
			}
			Dispatch("OnEnergyChanged", this);
			InvokeScript("OnEnergyChanged");
		}

		void _OnHitPointChanged(bool doRulePhase, float oldValue, float newValue)
		{
			// Break effects need break0_fx set. Falling past 50% plays break0_fx and falling past
			// 25% plays break2_fx. A drop from 60% straight to 20% passes both, but the else-if
			// plays only the 25% effect.
			int fx_id = _data.break0_fx;
			if (fx_id != 0)
			{
				float max_value = _hitPointMaxRef.value;
				if (max_value != 0.0f)
				{
					float oldRate = oldValue / max_value, newRate = newValue / max_value;
					if (newRate <= 0.25f && oldRate > 0.25f)
					{
						_breakFx.Clear();
						_breakFx = PlayFx(_data.break2_fx);
					}
					else if (newRate <= 0.50f && oldRate > 0.50f)
					{
						_breakFx.Clear();
						_breakFx = PlayFx(fx_id);
					}
				}
			}
			if (doRulePhase)
			{
				_propRuleRuntime.OnPropertyRulePhase(EPropertyRulePhase.HitPointChanged, oldValue, newValue);
			}
			Dispatch("OnHitPointChanged", this);
			InvokeScript("OnHitPointChanged");
		}

		public void SendHealingSCT(float value)
		{
			_session.OnSoldierHealing_SCT(this, value);
		}

		/// <summary>
		/// Clamps to 0..max and runs the rule phase. Unlike ApplyDamage, it does not call OnDie,
		/// refresh the HUD or queue a SetHitPointEvt.
		/// </summary>
		public void ApplyHitPoint(float value)
		{
			if (value != 0.0f)
			{
				float oldValue = _hitPointRef.value, newValue = oldValue + value;
				if (newValue < 0f)
				{
					_hitPointRef.value = 0f;
				}
				else if (newValue > _hitPointMaxRef.value)
				{
					_hitPointRef.value = _hitPointMaxRef.value;
				}
				else
				{
					_hitPointRef.value = newValue;
				}
				_OnHitPointChanged(true, oldValue, _hitPointRef.value);
			}
		}
		#endregion
		#region Pean
		public void SetPean(int value)
		{
			SetPean(value, false);
		}
		[LuaInterface.NoToLua]
		public void SetPean(int value, bool isSCT)
		{
			// Writes without clamping. Only real changes notify.
			if (_peanRef.value != value)
			{
				int before = _peanRef.value;
				_peanRef.value = value;
				_OnPeanChanged(before, _peanRef.value, isSCT);
			}
		}

		public void ApplyPean(int value)
		{
			ApplyPean(value, false);
		}
		[LuaInterface.NoToLua]
		public void ApplyPean(int value, bool isSCT)
		{
			// Clamps to 0..peanMax. For example, 2 + 3 with a max of 3 stores 3, and the reported
			// delta is the applied change, 1.
			if (value != 0)
			{
				int oldValue = _peanRef.value, newValue = oldValue + value;
				if (newValue < 0f)
				{
					_peanRef.value = 0;
				}
				else if (newValue > _peanMaxRef.value)
				{
					_peanRef.value = _peanMaxRef.value;
				}
				else
				{
					_peanRef.value = newValue;
				}
				_OnPeanChanged(oldValue, _peanRef.value, isSCT);
			}
		}

		void _OnPeanChanged(int before, int after, bool isSCT)
		{
			// Event name is spelled OnPeanyChanged. Listeners must use that exact string.
			Dispatch("OnPeanyChanged", this);

			if (isSCT)
			{
				_session.OnSoldierOnApplyPean(this, after - before);
			}
		}
		#endregion
		#region DamageProcessing

		private ResultsPool<Buff>.Results _GrabBuffResults()
		{
			// Returns null when there are no buffs. Otherwise each buff gets an extra reference,
			// so it stays valid if it is removed during OnApplyDamage.
			if (_buffs.Count == 0)
			{
				return null;
			}
			var res = ResultsPool<Buff>.Results.New();
			for (var node = _buffs.First; node != null; node = node.Next)
			{
				var buff = node.Value;
				buff.AddRef();
				res.Add(buff);
			}
			return res;
		}

		public bool ApplyDamage(Damage dmg)
		{
			// Returns false only for null damage or a dead receiver. Every other call returns
			// true, hit or not, and ends in _session.OnSoldierOnPostStriken.
			if ((dmg == null) || (_pState == EPrimaryState.Dead))
			{
				return false;
			}
			bool canHit = !dmg.isDodged;
			// The burrow, invincibility and buff checks apply only to damage, so heals skip them.
			// Burrow misses silently, Invincible records its result, and buffs that bring hitPoint
			// to 0 mark the damage Absorbed. Otherwise Doze ends.
			if (canHit && dmg.isDamage)
			{
				if ((_vState & EVolatileState.Burrow) != 0)
				{
					canHit = false;
				}
				else if ((_vState & EVolatileState.Invincible) != 0)
				{
					canHit = false;
					dmg.AddResult(EDamageResult.Invincible);
				}
				else
				{
					ResultsPool<Buff>.Results results = _GrabBuffResults();
					if (results != null)
					{
						for (int i = 0, len = results.Count; i < len; i++)
						{
							var buff = results[i];
							buff.OnApplyDamage(dmg);
							buff.RemoveRef();
						}
						results.Release();
						if (dmg.hitPoint == 0f)
						{
							canHit = false;
							dmg.AddResult(EDamageResult.Absorbed);
						}
						else
						{
							ClearStates(EVolatileState.Doze);
						}
					}
					else
					{
						ClearStates(EVolatileState.Doze);
					}
					
				}
			}

			if (canHit)
			{
				dmg.AddResult(EDamageResult.Hit);
				dmg.Truncate();
				// Fire and Soil skill hits launch this soldier's matching background spell lists.
				if (dmg.skillData != null)
				{
					var sd = dmg.skillData;
					if (sd.attribute == ESkillAttribute.Fire)
					{
						for (int i = 0, len = data.spells_hit_fire.Length; i < len; i++)
						{
							LaunchBackgroundSpell(data.spells_hit_fire[i], 0, false);
						}
					}
					if (sd.attribute == ESkillAttribute.Soil)
					{
						for (int i = 0, len = data.spells_hit_soil.Length; i < len; i++)
						{
							LaunchBackgroundSpell(data.spells_hit_soil[i], 0, false);
						}
					}
				}
				float hitPoint = dmg.hitPoint;
				if (hitPoint != 0.0f)
				{
					float oldValue = _hitPointRef.value, newValue = (oldValue + hitPoint);
					// Negative hit point changes start combat and end Invisible. A lethal result
					// stops at 1 under SkipFatalStrike, otherwise it is stored as 0 and the damage
					// is told the receiver died. Overheal is clamped to the maximum.
					if (hitPoint < 0.0f)
					{
						EnterCombat();

						ClearStates(EVolatileState.Invisible);
					}
					if (newValue <= 0.0f)
					{
						if ((_vState & EVolatileState.SkipFatalStrike) != 0)
						{
							newValue = 1.0f;
							_hitPointRef.value = newValue;
						}
						else
						{
							newValue = 0.0f;
							_hitPointRef.value = newValue;
							dmg.OnReceiverDie();
						}
					}
					else if (newValue > _hitPointMaxRef.value)
					{
						newValue = _hitPointMaxRef.value;
						_hitPointRef.value = newValue;
					}
					else
					{
						_hitPointRef.value = newValue;
					}
					_OnHitPointChanged(true, oldValue, newValue);
					_RefreshHud();
					_session.CreateEvent<SetHitPointEvt, PlanetSoldier>(this, (evt, self) =>
					{
						evt.localId = self.localId;
						evt.hitPoint = self.hitPoint;
					});
				}
				// The caster's strike hooks and RecvDamage run before any death here. Damage from
				// another living caster adds threat equal to dmg.threat × dmg.hitPoint.
				PlanetSoldier who = dmg.caster;
				if (who != null)
				{
					who.OnPostStrike(dmg, this);
					Dispatch("RecvDamage", this, dmg);

					_propRuleRuntime.OnPropertyRulePhase(EPropertyRulePhase.Striken_Post, dmg, who);

					if (who != this && who.isAlive && dmg.isDamage)
					{
						_threatList.Add(who, dmg.threat * dmg.hitPoint, true);
					}
				}
				// OnDie runs last, after every notification for this hit.
				if (_hitPointRef.value <= 0.0f)
				{
					OnDie();
				}
			}
			_session.OnSoldierOnPostStriken(this, dmg);
			return true;
		}

		public void SetHitPoint_Internal(float newHitPoint)
		{
			// Applies only while alive. It writes without clamping and notifies only on a real
			// change.
			if (_pState == EPrimaryState.Alive)
			{
				float hitPoint = _hitPointRef.value;
				if (hitPoint != newHitPoint)
				{
					_hitPointRef.value = newHitPoint;
					_OnHitPointChanged(true, hitPoint, newHitPoint);
					_RefreshHud();

					_session.CreateEvent<SetHitPointEvt, PlanetSoldier>(this, (evt, self) =>
					{
						evt.localId = self.localId;
						evt.hitPoint = self.hitPoint;
					});
				}
			}
		}

		public void SetSlaveHitPoint_Internal(float newHitPoint)
		{
			// Forces the same hit point value on every slave through a snapshot iteration.
			ForEachSlave((PlanetSoldier soldier) =>
			{
				soldier.SetHitPoint_Internal(newHitPoint);
			});
		}
		#endregion

		/// <summary>
		/// 重生
		/// </summary>
		public void Reborn(PlanetPlayer newPlayer, float hRatio)
		{
			// Works only on a dead soldier that is not disposed. It restarts behaviour, clears
			// intentions and the three automatic timers, switches the player, turns the soldier
			// into a Zombie-type living unit and removes the corpse actor. Hit points become max ×
			// hRatio, at least 1; for example, 0.1 × 5 gives 1.
			if ((_pState == EPrimaryState.Dead) && !_isDisposed) 
			{
				StopAnim();

				RestartBehaviour();
				_shapes.ClearIntention();

				ClearTimer("@@自动死亡");
				ClearTimer("@@自动销毁");
				ClearTimer("@@自动复活");

				SetPlayer(newPlayer);
				_type = ESoldierType.Zombie;
				_pState = EPrimaryState.Alive;
				if (_dieActor != null)
				{
					PopActorStack(_dieActor);
					_dieActor = null;
				}
				PlayAnim(AnimationHelper.Ready(weaponType));

				_hitPointRef.value = Mathf.Max(_hitPointMaxRef.value * hRatio, 1f);
				_scene.AttachToSoldierHierarchy(gameObject, _type);
			}
		}
		#region Behavior: Post Stroking

		void OnPostStrike(Damage dmg, PlanetSoldier rcv)
		{
			// Caster side of a hit. Damage starts combat, ends Invisible and, for weapon damage,
			// heals the caster by dmg.hitPoint times the lifesteal property. SendDamage and the
			// Strike_Post rule phase run for every strike.
			if (dmg.isDamage)
			{
				EnterCombat();

				ClearStates(EVolatileState.Invisible);

				if (dmg.isWeapon)
				{
					float lifestealValue = GetFloat("武器吸血");
					if (lifestealValue > 0.0f && dmg.hitPoint != 0f)
					{
						Damage.CreateHeal(this, this, dmg.hitPoint * lifestealValue);
					}
				}
			}
			Dispatch("SendDamage", this, dmg);
			_propRuleRuntime.OnPropertyRulePhase(EPropertyRulePhase.Strike_Post, dmg, rcv);
		}
		#endregion //Behavior: Post Stroking

		void _CloseHud_hp()
		{
			// Requires a scene. The HUD reference is dropped afterwards so _RefreshHud can create
			// a new one.
			if (_scene != null)
			{
				_scene.DestroySoldierHUD(_hud);
				_hud = null;
			}
		}

		void _RefreshHud()
		{
			// Shown only for visible Creature soldiers. The hit point fraction is capped at 1. The
			// HUD is created while the fraction is strictly between 0 and 1 or a spell is in
			// progress, updated after that, and closed at full health with no spell.
			// LegendaryLeader and showHead soldiers also mirror both values into properties.
			if (_finalVisible && _type == ESoldierType.Creature)
			{
				float value = Mathf.Min(_hitPointRef.value / _hitPointMaxRef.value, 1f);

				if (cat == ESoldierCat.LegendaryLeader || data.showHead)
				{
					_properties.SetFloat("HitPointProgress", value);
					_properties.SetFloat("SpellProgress", _spell_progress);
				}
				if (_hud == null)
				{
					if ((value < 1.0f && value > 0f) || _spell_progress > 0f)
					{
						_hud = _scene.CreateSoldierHUD(this, value, _spell_progress, _height);
					}
				}
				else if (value < 1.0f || _spell_progress > 0f)
				{
					_hud.SetProgress(value, _spell_progress);
				}
				else
				{
					_CloseHud_hp();
				}
			}
			else
			{
				_CloseHud_hp();
			}
		}

		public void HideHud_hp()
		{
			_CloseHud_hp();
		}
		[LuaInterface.NoToLua]
		public void SetSpellProgress(float time_progress)
		{
			// Refreshes the HUD only when the progress really changes.
			if (_spell_progress != time_progress)
			{
				_spell_progress = time_progress;
				_RefreshHud();
			}
		}

		public Timer FindTimer(string name)
		{
			// Linear search of _timers that compares each timer's name with the given string
			// exactly.
			if (_timers != null)
			{
				for (var node = _timers.First; node != null; node = node.Next)
				{
					var t = node.Value;
					if (t.name == name) return t;
				}
			}
			return null;
		}

		public void ClearTimer(string name)
		{
			SetTimer(name, null, 0.0f, 0);
		}

		/// <summary>
		/// Names are prefixed, for example local id 42 with "random_idle" gives "T#42:random_idle".
		/// A matching timer is disabled and gets the new callback; a non-null callback resets it
		/// with the new seconds and loops, and null unlinks it. New timers are created through the
		/// scene. Nothing happens after disposal.
		/// </summary>
		public void SetTimer(string name, Action<Timer> func, float secs, int loops)
		{
			if (_isDisposed)
			{
				return;
			}
			string timer_name = string.Format("T#{0}:{1}", _localId, name);
			if (_timers != null)
			{
				for (var node = _timers.First; node != null; node = node.Next)
				{
					var t = node.Value;
					if (t.name == timer_name)
					{
						t.enabled = false;
						t.Ticked = func;
						if (func != null)
						{
							t.Reset(secs, loops);
						}
						else
						{
							_timers.Remove(node);
						}
						return;
					}
				}
			}
			else
			{
				_timers = new LinkedList<Timer>();
			}

			if (func != null)
			{
				Timer t = _scene.CreateTimer(timer_name, secs, loops, null);
				t.Ticked = func;
				_timers.AddLast(t);
			}
		}

		#region PlanetSoldier Callbacks
		/// <summary>
		/// The skill callbacks below are ignored after disposal. Otherwise they dispatch to
		/// listeners and then call the script with the skill.
		/// </summary>
		public void OnSkillStarted(Skill skill)
		{
			if (_isDisposed)
			{
				return;
			}
			_dispatcher.Dispatch("OnSkillStarted", this, skill);
			InvokeScript("OnSkillStarted", skill);
		}

		public void OnSkillSkipCostAndCooling(Skill skill)
		{
			if (_isDisposed)
			{
				return;
			}
			_dispatcher.Dispatch("OnSkillSkipCostAndCooling", this, skill);
			InvokeScript("OnSkillSkipCostAndCooling", skill);
		}

		public void OnSkillCasting(Skill skill)
		{
			if (_isDisposed)
			{
				return;
			}
			_dispatcher.Dispatch("OnSkillCasting", this, skill);
			InvokeScript("OnSkillCasting", skill);
		}

		public void OnShapeChanged()
		{
			if (_isDisposed)
			{
				return;
			}
			_dispatcher.Dispatch("ShapeChanged", this, null);
		}

		/// <summary>
		/// Rules are refused after disposal and return false.
		/// </summary>
		public bool AddRule(PropertyRule rule, PlanetSoldier caster)
		{
			if (_isDisposed)
			{
				return false;
			}
			return _propRuleRuntime.Add(rule, caster);
		}

		public bool AddRule(PropertyRule rule)
		{
			return AddRule(rule, null);
		}

		public bool RemoveRule(PropertyRule rule)
		{
			if (_isDisposed)
			{
				return false;
			}
			return _propRuleRuntime.Remove(rule);
		}

		public void OnPropertyRulePhase(EPropertyRulePhase phase, object arg0)
		{
			if (_isDisposed)
			{
				return;
			}
			_propRuleRuntime.OnPropertyRulePhase(phase, arg0);
		}

		public override void SetPosition2d(Vector3 pos2d)
		{
			// Queues a position event only after moving more than 0.1 from the last one sent. For
			// example, going from the origin to (0.05, 0, 0.05), a move of about 0.07, sends
			// nothing. The stored position is read back after the base call.
			if (_isDisposed)
			{
				return;
			}
			base.SetPosition2d(pos2d);
			if ((_last_position - pos2d).magnitude > 0.1f)
			{
				_last_position = position2d;
				_session.CreateEvent<SoldierPositionEvt, PlanetSoldier>(this, (evt, self) =>
				{
					Vector3 p2d = self.position2d;
					evt.localId = self.localId;
					evt.x = p2d.x;
					evt.y = p2d.y;
					evt.z = p2d.z;
				});
			}
		}

		protected override void _UpdateRotation()
		{
			// Faces the target directly when AlwaysLookAtTarget is set, the target is alive and
			// visible, this soldier is not Managed, and the edge gap is at most 40. Otherwise
			// _move_ang goes back to 0 and base rotation applies.
			if (((_iTags & ESoldierInternalTags.AlwaysLookAtTarget) != 0) && target!=null && target.isAlive
				&& (_vState & EVolatileState.Managed) == 0 && target.finalVisible && target.DistanceToSoldier(this, 40.0f) <= 0.0f)
			{
				var dir = Vector3.Normalize(DirectionXZ(target._position2d));
				float ang = MathUtils.DeltaXZAngleRad(_forward_c, dir) * Mathf.Rad2Deg;

				//左正右负
				_move_ang = ang;
				// Rotation combines the surface tilt with a look toward the target on the grid.
				_transform.rotation = _surfaceAngle * Quaternion.LookRotation(Vector3.Normalize(_grid.Direction(_position2d, _target.position2d)));
			}
			else
			{
				_move_ang = 0.0f;
				base._UpdateRotation();
			}
		}

		public override void SetForward(Vector3 forward, bool immediately)
		{
			base.SetForward(forward, immediately);

			// Like SetPosition2d, it sends a SetForwardEvt only when the forward vector moved more
			// than 0.1 from the last one sent.
			if ((_last_forward - forward).magnitude > 0.1f)
			{
				_last_forward = forward;
				_session.CreateEvent<SetForwardEvt, PlanetSoldier, Vector3>(this, forward, (evt, self, fwd_re) =>
				{
					evt.localId = self._localId;
					evt.x = fwd_re.x;
					evt.y = fwd_re.y;
					evt.z = fwd_re.z;
				});
			}
		}

		public void SetGroup(int group)
		{
			_group = group;
		}

		public void AddDecratorCount(int count)
		{
			_decoratorCount += count;
		}
		#endregion

		public override string ToString()
		{
			// Uses the disposed form whenever _data is null, which includes the time before
			// SetSoldierData.
			if (_data != null)
			{
				return string.Format("<{0}:{1}&{2}#{3}>", GetType().Name, _data.id, _data.name, localId);
			}
			return string.Format("<{0}:{1}!DISPOSED>", GetType().Name, _localId);
		}

		protected override void Update()
		{
			// The follow-look runs before the base update each frame.
			if(_lookFollowTarget != null && transform!=null)
			{
				LookAtPosition(_lookFollowTarget.position2d, false);
			}
			base.Update();
		}

		#region SceneObject特效

		public void PlaySceneObjectEffect(int effectID)
		{
			// Replaces the break effect handle, so damage-stage effects and this effect clear each
			// other.
			_breakFx.Clear();
			_breakFx = PlayFx(effectID);
		}
		#endregion
		#region Panoply

		//更新衣服事件
		private void HandleOnEquipedPanoplyRefreshEvent()
		{
			//穿戴更新显示
			Debug.Log("场景刷新avator");
			// Rebuilds equipment visuals. SetSoldierData hooks this handler for main soldiers to
			// the global wardrobe event and to the prototype's profession and panoply events.
			CombineActorProxy();
		}
		#region IAgent implementations
		int IAgent.localId
		{
			get
			{
				return localId;
			}
		}
		#endregion       
		#region IRuleActor implementations
		/// <summary>
		/// The IRuleActor members below forward to the entity's own stack, dispatch and property
		/// accessors.
		/// </summary>
		Actor.ActorStackEntry IRuleActor.PushActorStack(Actor.ActorData data)
		{
			return PushActorStack(data);
		}

		void IRuleActor.PopActorStack(Actor.ActorStackEntry entry)
		{
			PopActorStack(entry);
		}

		bool IRuleActor.Dispatch(string evt, object arg0, object arg1)
		{
			return Dispatch(evt, arg0, arg1);
		}

		int IRuleActor.localId
		{
			get
			{
				return localId;
			}
		}

		UnityEngine.Vector3 IRuleActor.forward
		{
			get
			{
				return forward;
			}
		}

		Actor.ActorProxy IRuleActor.actorProxy
		{
			get
			{
				return actorProxy;
			}
		}

		RefProperties IRuleActor.properties
		{
			get
			{
				return properties;
			}
		}
		#endregion
		#endregion
	}
}
