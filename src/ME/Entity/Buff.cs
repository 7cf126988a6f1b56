/*
 * Buff models an effect that a caster soldier puts on a receiver soldier. It is driven by BuffData
 * config and, for non-aura buffs, by a sandboxed Lua script. CreateBuff and CreateAuraBuff either
 * add a stack to a buff the receiver already has, or take an instance from a static free list and
 * run OnCreate or OnCreateAura and then _Start. _Start applies states, scaling, forces, a periodic
 * timer and the first stack. Timer ticks, shield exhaustion and receiver events call Active, which
 * applies damage, energy and callbacks and counts down the remaining activations. _End undoes the
 * setup, and the final RemoveRef resets the instance and returns it to the pool.
 */
namespace ME.Entity {
	using UnityEngine;
	using System.Collections.Generic;
	using System;
	using ME.Utils;
	using ME.Scripting.Lua;
	using ME.Media.Fx;
	using ME.Scene;
	using ME.Scripting;
	using LuaInterface;

	[LuaBind]
	public class Buff : IStateFactor {
		/// <summary>
		/// Starts true so that a pooled instance that was never started ignores _End. OnCreate
		/// clears it, and _End sets it again before tearing down, so a second _End call returns at
		/// once.
		/// </summary>
		private bool _isDisposed = true;

		/// <summary>
		/// _gSize counts instances handed out and not yet returned. _pool_size counts instances in
		/// the free list headed by _poolAvailable, which are chained through __nextptr.
		/// </summary>
		private static int _gSize = 0;
		private static int _pool_size = 0;
		private static Buff _poolAvailable;
		private Buff __nextptr = null;

		private int _localId;
		/// <summary>
		/// OnCreate and OnCreateAura take one reference and _End drops it. When the count reaches
		/// zero, RemoveRef calls _OnDestroy, which resets the fields and pools the instance.
		/// </summary>
		private int _refCount;
		private Aura		_aura;
		private Timer		_timer;
		private ScriptTable _script;
		private Force		_force;
		private PlanetSoldier _caster;
		private PlanetSoldier _receiver;
		private PlanetStaticFx _sfx;
		private BuffData _data;
		/// <summary>
		/// Activations left. The value -1 means unlimited: Active only decrements positive values,
		/// so such a buff never ends by count.
		/// </summary>
		private int _activeTimes;
		/// <summary>
		/// Damage multiplier. It starts at 1 and grows by data.accumValue after each damaging
		/// Active. With damageValue 10 and accumValue 0.5, the hits are 10, 15, 20.
		/// </summary>
		private float _accumValue;
		/// <summary>
		/// Per-stack factor computed in AddStack. It is passed to Damage.CreateTyped and multiplies
		/// the energy given in Active.
		/// </summary>
		private float _div;
		private int _stack;
		private PlanetScene	_scene;
		private LinkedList<PropertyRule> _rules;
		private float _interval;
		private float _absorbValueFull;
		/// <summary>
		/// The shield left from _absorbValueFull. OnApplyDamage lowers it, and Active refills it.
		/// </summary>
		private float _absorbValueRemain;
		/// <summary>
		/// Total extra model scale added by stacks so far, so that the whole amount can be taken
		/// off the receiver in one step.
		/// </summary>
		private float _sizeScaleStack;
		/// <summary>
		/// Sum of moveSpeed_active added by all activations; _End subtracts it once.
		/// </summary>
		private float _moveSpeedAcc;
		private EffectHandle _begin_fx;

		Buff() {
		}
		/// <summary>
		/// Releases any previously loaded script before loading the new sandboxed one. It then
		/// calls the script's OnInit with this buff.
		/// </summary>
		void _LoadScript(string scpt) {
			if(_script != null) {
				_script.Release();
				_script = null;
			}
			_script = ScriptEngine.DoFileSandbox(scpt);
			this.InvokeScript("OnInit");
		}
		/// <summary>
		/// Every overload passes this buff as the first script argument. When no script is loaded,
		/// each overload returns null.
		/// </summary>
		public object InvokeScript(string name) {
			return _script == null ? null : _script.Invoke(name, this);
		}
		public object InvokeScript(string name, object arg0) {
			return _script == null ? null : _script.Invoke(name, this, arg0);
		}
		public object InvokeScript(string name, object arg0, object arg1) {
			return _script == null ? null : _script.Invoke(name, this, arg0, arg1);
		}
		public object InvokeScript(string name, object arg0, object arg1, object arg2) {
			return _script == null ? null : _script.Invoke(name, this, arg0, arg1, arg2);
		}
		public int localId { get { return _localId; } }
		public int id { get { return _data.id; } }
		public string name { get { return _data.name; } }
		public float interval { get { return _interval; } }
		public bool isAbsorbable { get { return _data.absorbValue > 0; } }
		public bool isProfitable { get { return (_data.mode & EBuffMode.Profitable) != 0; } }
		public float absorbValueFull { get { return _absorbValueFull; } }
		public float absorbValueRemain { get { return _absorbValueRemain; } }
		public int count { get { return _activeTimes; } }
		public int stack { get { return _stack; } }
		public float div { get { return _div; } }
		public BuffData data { get { return _data; } }
		public bool isAura { get { return _aura != null; } }
		public float tick_Internal { get { return _timer != null ? _timer.remain : 0.0f; } }
		public PlanetSoldier caster { get { return _caster; } }
		public PlanetSoldier receiver { get { return _receiver; } }

		/// <summary>
		/// A null receiver gives null. If the receiver already has a buff with this id, that buff
		/// is returned. It gains a stack only when the apply filter passes; a null src or a null
		/// filter skips the check.
		/// </summary>
		internal static Buff CreateBuff(int localId, int buffId, PlanetSoldier src, PlanetSoldier rcv) {
			if(rcv == null) {
				return null;
			}
			// 若已有
			Buff buff = rcv.FindBuffById(buffId);
			if(buff != null) {
				var filter = buff._data.apply;
				if(src == null || filter == null || filter.ValidateFilters(rcv, src.localId, src.forceId)) {
					buff.AddStack();
				}
				return buff;
			}
			// New-instance path. A failed filter only logs and returns null. A missing config logs
			// an error and returns null.
			BuffData data = GameData.LoadBuffData(buffId);
			if(data != null) {
				var filter = data.apply;
				if(src == null || filter == null || filter.ValidateFilters(rcv, src.localId, src.forceId)) {
					buff = _CreateInstance();
					buff.OnCreate(localId, data, src, rcv);
					return buff;
				} else {
					Debug.LogFormat("buff filter failed: <{0}> {1} -> {2}", buffId, src, rcv);
				}
			} else {
				Debug.LogErrorFormat("找不到此Buff配置: {0}", buffId);
			}
			return null;
		}
		/// <summary>
		/// No filter is checked here. If the receiver finds a buff for this aura, that buff just
		/// gains a stack.
		/// </summary>
		internal static Buff CreateAuraBuff(int localId, Aura aura, BuffData buffData, PlanetSoldier src, PlanetSoldier rcv) {
			if(rcv == null || buffData == null) {
				return null;
			}
			// 若已有
			Buff buff = rcv.FindBuffByAura(aura);
			if(buff != null) {
				buff.AddStack();
				return buff;
			}
			buff = _CreateInstance();
			if(buff != null) {
				buff.OnCreateAura(localId, buffData, aura, src, rcv);
				return buff;
			}
			return null;
		}
		/// <summary>
		/// The buff is attached through _AddBuff before the script loads and before _Start. This
		/// means OnInit, OnStart and every step of _Start see it on the receiver. A count of 3
		/// gives _activeTimes 3, while a count of 0 gives -1 (unlimited).
		/// </summary>
		void OnCreate(int localId, BuffData data, PlanetSoldier src, PlanetSoldier rcv) {
			_isDisposed = false;
			this.AddRef();
			_localId = localId;
			_aura = null;
			_caster = src;
			_receiver = rcv;
			_scene = rcv.scene;
			_data = data;
			_stack = 0;
			_sizeScaleStack = 0;
			_accumValue = 1;
			_interval = _data.interval;
			_activeTimes = _data.count > 0 ? _data.count : -1;
			_receiver._AddBuff(this);
			this._LoadScript(_data.script);
			this._Start();
		}
		/// <summary>
		/// Same setup as OnCreate, but it keeps the aura and loads no script. For aura buffs, every
		/// InvokeScript call therefore returns null.
		/// </summary>
		void OnCreateAura(int localId, BuffData data, Aura aura, PlanetSoldier src, PlanetSoldier rcv) {
			_isDisposed = false;
			this.AddRef();
			_localId = localId;
			_aura = aura;
			_caster = src;
			_receiver = rcv;
			_scene = rcv.scene;
			_data = data;
			_stack = 0;
			_sizeScaleStack = 0;
			_accumValue = 1;
			_interval = _data.interval;
			_activeTimes = _data.count > 0 ? _data.count : -1;
			_receiver._AddBuff(this);
			this._Start();
		}
		public bool HasMode(EBuffMode mode) {
			return (_data.mode & mode) != 0;
		}
		public bool IsCreatedByAuraStrict(Aura aura) {
			return aura != null && _aura == aura;
		}
		/// <summary>
		/// The loose match also accepts a different Aura instance with the same id.
		/// IsCreatedByAuraStrict requires the same reference.
		/// </summary>
		public bool IsCreatedByAura(Aura aura) {
			return aura != null && (_aura == aura || _aura != null && aura.id == _aura.id);
		}
		public bool IsStandalone(int id) {
			return _aura == null && _data.id == id;
		}
		/// <summary>
		/// The stack grows up to Mathf.Max(data.stack, 1), so a config stack of 0 or 1 allows a
		/// single stack. With count 4 and two stacks, _activeTimes resets to 4 and _div becomes
		/// 0.5. Aura buffs use count 0, so they get -1 and _div equals the stack. The timer toggle,
		/// clearState and skill_begin run on every call, even at the cap. Scale and rules run only
		/// when a stack was actually added.
		/// </summary>
		public void AddStack() {
			int count = _aura == null ? _data.count : 0;
			// update stack
			bool b = false;
			if(_stack < Mathf.Max(_data.stack, 1)) {
				_stack += 1;
				b = true;
			}

			if(count > 0) {
				_activeTimes = count;
				_div = (float)_stack / (float)count;
			} else {
				_activeTimes = -1;
				_div = _stack;
			}

			// DoNotResetTimer skips this step. Otherwise each restack cycles the timer's enabled
			// flag and binds the tick handler again.
			if((_data.mode & EBuffMode.DoNotResetTimer) == 0) {
				if(_timer != null) {
					_timer.enabled = false;
					_timer.Ticked = this._timer_Ticked;
					_timer.enabled = true;
				}
			}

			// clear state
			if(_data.clearState != EVolatileState.None) {
				_receiver.ClearStates(_data.clearState);
			}
			// 开始技能
			if(_data.skill_begin != 0) {
				_receiver.LaunchBackgroundSpell(_data.skill_begin);
			}

			if(b) {
				// 改变缩放
				if(_data.sizeScaleStack != 0.0f) {
					// The old stacked scale is removed and the new total added, so the receiver
					// carries exactly _sizeScaleStack. With 0.1 per stack, the second stack
					// removes 0.1 and adds 0.2.
					_receiver.AddFloat("模型额外缩放", -_sizeScaleStack);
					_receiver.AddFloat("模型额外缩放", _sizeScaleStack += _data.sizeScaleStack);
					_receiver.PlayAnim(AnimationHelper.Ready(EWeaponType.None));
				}
				// 属性规则
				if(_data.rules != null) {
					int n = _data.rules.Length;
					if(_rules == null) {
						_rules = new LinkedList<PropertyRule>();
					}
					// Each new stack adds fresh copies of every rule. Only rules the receiver
					// accepted go into _rules, so _End removes exactly those.
					for(int i = 0; i < n; ++i) {
						PropertyRule rule = new PropertyRule(_data.rules[i]);
						if(_receiver.AddRule(rule, _caster)) {
							_rules.AddLast(rule);
						} else {
							Debug.LogErrorFormat("can not add rule for buff: {0}", _data.id);
						}
					}
				}
			}
		}
		/// <summary>
		/// Only positive intervals change, so buffs without an interval stay without a timer. The
		/// timer is built from _interval in _Start, and this code passes no later change to an
		/// existing timer.
		/// </summary>
		public void AddIntervalTime(float time) {
			if(_interval > 0) {
				_interval += time;
			}
		}
		/// <summary>
		/// Runs when a force created in _Start finishes. It runs code_force, then gives the
		/// receiver the follow-up buff and spell, with the same caster.
		/// </summary>
		void _OnForceFinished(object sender, EventArgs args) {
			if(_data.code_force != 0) {
				GameData.RunCodeSnippet(_data.code_force, this);
			}
			if(_receiver != null) {
				_receiver.CreateBuff(_data.buff_force, _caster);
				_receiver.LaunchBackgroundSpell(_data.skill_force);
			}
		}
		/// <summary>
		/// The order matters. The rule phase comes first, then effects, states, the shield, taunt,
		/// lock and forces. AddStack then applies the first stack, so stack is 1 before the
		/// script's OnStart and code_start run.
		/// </summary>
		void _Start() {
			_receiver.OnPropertyRulePhase(EPropertyRulePhase.Buff_Start, this);
			// 状态作用器
			_sfx = PlanetStaticFx.CreateStaticFx(_scene, GameData._ParseBattleFxPath(_data.static_fx));
			if(_sfx != null) {
				_sfx.SetSoldier(_receiver);
			}

			// 冷淬
			if((_data.mode & EBuffMode.Coldsnap) != 0) {
				_receiver.ColdSnap();
			}
			// 同步施法者等级
			if((_data.mode & EBuffMode.SynchronousCasterLevel) != 0
				&& _caster != null && _receiver != null) {
				_receiver.ChangeLevel(_caster.level);
			}
			// 改变缩放
			if(_data.sizeScale != 0.0f) {
				_receiver.AddFloat("模型额外缩放", _data.sizeScale);
			}

			// 动画上下文
			if(!string.IsNullOrEmpty(_data.anim_ctx)) {
				_receiver.SetAnimContext(_data.anim_ctx);
			}

			// 至少要开启时间片作用
			if(_timer == null && _interval > 0) {
				_timer = _scene.CreateTimer(Strings.Combine("BUFF", _data.id, "/", _localId), _interval);
				_timer.Ticked = this._timer_Ticked;
			}
			// 状态
			if(_data.state != EVolatileState.None) {
				// The buff registers itself as owner of the main state and both weak states, so
				// _End pulls the same three. OnStateAborted ends the buff when the main state is
				// aborted.
				_receiver.PushSingleState(_data.state, this);
				_receiver.PushSingleState(_data.weak_state1, this);
				_receiver.PushSingleState(_data.weak_state2, this);
				switch(_data.state) {
				case EVolatileState.NoCostAndCooling:
					// 注入角色事件
					_receiver.Register0("OnSkillSkipCostAndCooling", this._OnOnSkillSkipCostAndCooling);
					break;
				case EVolatileState.FlashMove:
					// 注入角色事件
					_receiver.Register0("FlashMove", this._OnFlashMove);
					// 瞬移最大距离
					_receiver.AddFloat("!!瞬移(状态)距离", _data.flashRange);
					break;
				default:
					break;
				}
			}
			// absorbValue is a fraction of max HP: 1000 max HP with 0.2 gives a 200-point shield.
			_absorbValueFull = _receiver.hitPointMax * _data.absorbValue;
			_absorbValueRemain = _absorbValueFull;
			
			// 嘲讽
			if(_data.tauntRange > 0 && _data.tauntValue != 0
				&& _caster != null && _caster != _receiver) {
				
				_receiver.BroadcastThreat(_receiver, _caster.forceId, _data.tauntValue, _data.tauntRange);
			}

			// 锁定目标
			if((_data.mode & EBuffMode.LockTarget) != 0
				&& _receiver != _caster && _caster != null) {
				
				_receiver.locked = _caster;
				_receiver.shapes.InterruptAny(null, true);
			}

			// 状态特效
			_begin_fx.Clear();
			_begin_fx = _scene.PlayFx(0, _data.begin_fx, _receiver);
			
			// 自己死亡结束buff
			if(_caster != null) {
				if((_data.mode & EBuffMode.CasterDieEnd) != 0) {
					_caster.Register0("Die", this._OnCasterDie, true);
				}
				// 自己的独立位移技能
				if(_data.force_speed > 0) {
					_force = _receiver.CreateForce(_caster.position2d, _data.force_speed, false);
					if(_force != null) {
						_force.Finished += this._OnForceFinished;
						DebugEx.Info("AddForce {0}", this);
					}
				}
			}
			// 角色独立位移技能
			if(_data.force_down_speed > 0) {
				// Lifts the receiver to a random height between two prefs. It then creates a force
				// aimed at the receiver's own x,z at height 0.
				_receiver.SetPosition2d(new Vector3(_receiver.position2d.x, UnityEngine.Random.Range(
						GameData.GetFloatPref("空中高度下限"), GameData.GetFloatPref("空中高度上限")), _receiver.position2d.z));
				_force = _receiver.CreateForce(new Vector3(_receiver.position2d.x, 0, _receiver.position2d.z), _data.force_down_speed, true);
				if(_force != null) {
					_force.Finished += this._OnForceFinished;
					DebugEx.Info("AddForce {0}", this);
				}
			}

			AddStack();

			this.InvokeScript("OnStart", _receiver);
			// 特殊buff
			if(0 != (_data.mode & EBuffMode.Special)) {
				_scene.OnSpecialBuffStarted(this);
			}
			// start code
			if(_data.code_start != 0) {
				GameData.RunCodeSnippet(_data.code_start, this);
			}
		}
		/// <summary>
		/// Returns true whenever any shield remained, even when this hit uses it up; Absorb returns
		/// what is left. When the shield runs out, Active refills it and launches skill_absorb with
		/// the amount absorbed.
		/// </summary>
		public bool OnApplyDamage(Damage dmg) {
			if(dmg.isDamage) {
				_receiver.PlayFxSrc(_data.damage_fx, dmg.caster);
			}
			// 吸收
			if(_absorbValueRemain > 0) {
				_absorbValueRemain = dmg.Absorb(_absorbValueRemain);
				this.InvokeScript("OnApplyDamage", _receiver);
				if(_absorbValueRemain <= 0) {
					Active();
				}
				return true;
			}
			return false;
		}
		void _OnOnSkillSkipCostAndCooling() {
			Active();
		}
		void _OnFlashMove() {
			Active();
		}
		/// <summary>
		/// Registered on the caster's Die event only for CasterDieEnd buffs.
		/// </summary>
		void _OnCasterDie() {
			if(_caster != null) {
				End();
			}
		}
		
		public void End() {
			this._End(false);
		}
		/// <summary>
		/// Undoes what _Start and AddStack applied. isDestroy skips end_fx. The buff node and its
		/// rules are removed before the OnEnd script and code_end run, so those see the buff
		/// already detached.
		/// </summary>
		void _End(bool isDestroy) {
			if(_isDisposed) {
				return;
			}
			_isDisposed = true;

			// 终结特效
			_begin_fx.Clear();

			// 解除光环关联
			if(_aura != null) {
				_aura = null;
			}
			// 释放持续触发计时器
			if(_timer != null) {
				_timer.Ticked = null;
				_timer.enabled = false;
				_timer = null;
			}
			// 释放状态器
			if(_sfx != null) {
				_sfx.SetSoldier(null);
				_sfx.Destroy();
				_sfx = null;
			}
			// 施法者处理
			if(_caster != null) {
				// 自己死亡结束buff
				if((_data.mode & EBuffMode.CasterDieEnd) != 0) {
					_caster.Unregister0("Die", this._OnCasterDie);
				}
				if(_data.skill_end_s != 0) {
					_caster.LaunchBackgroundSpell(_data.skill_end_s);
				}
			}
			// 承受者处理
			if(_receiver != null) {
				// 强制位移
				if(_force != null) {
					_force.Finished -= this._OnForceFinished;
					_receiver.RemoveForce(_force);
					DebugEx.Info("RemoveForce {0}", this);
					_force = null;
				}
				// 特殊buff
				if(0 != (_data.mode & EBuffMode.Special)) {
					_scene.OnSpecialBuffEnded(this);
				}
				// 缩放效果
				if(_data.sizeScale != 0.0f) {
					_receiver.AddFloat("模型额外缩放", -_data.sizeScale);
				}
				if(_data.sizeScaleStack != 0.0f) {
					_receiver.AddFloat("模型额外缩放", -_sizeScaleStack);
				}
				// 移速效果
				if(_moveSpeedAcc != 0) {
					_receiver.AddFloat("基础移动速度(abs)", -_moveSpeedAcc);
					_moveSpeedAcc = 0f;
				}
				// 动画上下文
				if(!string.IsNullOrEmpty(_data.anim_ctx)) {
					_receiver.SetAnimContext(null);
					_receiver.PlayAnim(AnimationHelper.SkillIdle(_receiver.weaponType));
				}

				// 锁定目标
				if((_data.mode & EBuffMode.LockTarget) != 0
					&& _caster == _receiver.locked) {
					
					_receiver.locked = null;
				}

				// 恢复状态
				if(_data.state != EVolatileState.None) {
					_receiver.PullSingleState(_data.state, this);
					_receiver.PullSingleState(_data.weak_state1, this);
					_receiver.PullSingleState(_data.weak_state2, this);
					switch(_data.state) {
					case EVolatileState.NoCostAndCooling:
						// 恢复角色事件
						_receiver.Unregister0("OnSkillSkipCostAndCooling", this._OnOnSkillSkipCostAndCooling);
						break;
					case EVolatileState.FlashMove:
						// 恢复角色事件
						_receiver.Unregister0("FlashMove", this._OnFlashMove);
						// 瞬移最大距离
						_receiver.AddFloat("!!瞬移(状态)距离", -_data.flashRange);
						break;
					default:
						break;
					}
				}

				// 闪现
				if(_data.flash_to_offset > 0) {
					// The target is the current position, plus half the scene size on x and z,
					// plus a random XZ offset within flash_to_offset. For example, scene size 100
					// adds 50 on each axis.
					Vector3 to = _receiver.position2d
						+ new Vector3(_scene.size * 0.5f, 0, _scene.size * 0.5f)
						+ MathUtils.RandomXZ(_data.flash_to_offset);
					_receiver.Offset(to, 40);
				}
				if(_data.force_offset > 0 && _caster != null) {
					Vector3 to = _caster.position2d
						+ MathUtils.RandomXZ(_data.force_offset);
					_receiver.Offset(to, 40);
				}
				// 结束buff
				if(_data.buff_end != 0) {
					_receiver.CreateBuff(_data.buff_end, _caster);
				}
				// 结束技能
				if(_data.skill_end != 0) {
					_receiver.LaunchBackgroundSpell(_data.skill_end);
				}
				// 终结特效
				if(!isDestroy) {
					_scene.PlayFx(0, _data.end_fx, _receiver);
				}
				// 移除Buff节点
				_receiver._RemoveBuff(_localId);
				// 销毁规则
				if(_rules != null) {
					for(var node = _rules.First; node != null; node = node.Next) {
						_receiver.RemoveRule(node.Value);
					}
					_rules.Clear();
					_rules = null;
				}
				// 结束脚本
				this.InvokeScript("OnEnd", _receiver);
				// 结束代码片段
				if(_data.code_end != 0) {
					GameData.RunCodeSnippet(_data.code_end, this);
				}
				_receiver = null;
			} else if(_force != null) {
				_force.Finished -= this._OnForceFinished;
				DebugEx.Info("RemoveForce {0}", this);
				_force = null;
			}
			// Drops the reference taken at creation. With no other references left, this calls
			// _OnDestroy and pools the instance, so nothing may use this buff afterwards.
			this.RemoveRef();
		}
		/// <summary>
		/// Releases the script and resets the state. Setting _localId to 0 makes pending
		/// InvokeAfter callbacks log a warning instead of running. _receiver was already cleared in
		/// _End.
		/// </summary>
		void _OnDestroy() {
			if(_script != null) {
				_script.Release();
				_script = null;
			}
			_caster = null;
			_data = null;
			_activeTimes = 0;
			_div = 0;
			_stack = 0;
			_scene = null;
			_rules = null;
			_interval = 0;
			_localId = 0;

			_DeleteInstance(this);
		}

		/// <summary>
		/// Captures the current _localId. When the delay fires, block runs only while the buff
		/// still has that same non-zero id.
		/// </summary>
		public void InvokeAfter(float delay_time, Action block) {
			if(_isDisposed || _localId == 0 || _scene == null) {
				return;
			}
			int cap_id = _localId;
			_scene.InvokeAfter_t(delay_time, (timer)=> {
				if(cap_id != 0 && cap_id == _localId) {
					block();
				} else {
					Debug.LogWarning("Buff.InvokeAfter: object already released");
				}
			});
		}
		public void AddRef() {
			++_refCount;
		}
		public void RemoveRef() {
			--_refCount;
			if(_refCount == 0) {
				this._OnDestroy();
			}
		}
		/// <summary>
		/// DamageByRel scales by max HP: 1000 max HP, damageValue 0.05 and _accumValue 1 give 50,
		/// capped by damageAbsMaxValue when it is non-zero. With count 3, the third activation
		/// brings _activeTimes to 0 and ends the buff. If _receiver became null during the earlier
		/// steps, the else branch calls _End(true), which returns at once if the buff is already
		/// disposed.
		/// </summary>
		public void Active() {
			if(_receiver == null) {
				this._End(false);
				return;
			}
			if(_activeTimes > 0) {
				_activeTimes -= 1;
			}
			// 造成伤害
			if(_data.damageValue != 0) {
				float dmg = (_data.mode & EBuffMode.DamageByRel) != 0
					? (_receiver.hitPointMax * _data.damageValue * _accumValue)
					: (_data.damageValue * _accumValue);
				if(_data.damageAbsMaxValue != 0 && dmg > _data.damageAbsMaxValue) {
					dmg = _data.damageAbsMaxValue;
				}
				_accumValue += _data.accumValue;
				Damage.CreateTyped(_caster, _receiver, EDamageAttr.None, _data.damageType, dmg, _data.exWeapon, _div, _data.damageThreat);
			}
			// 施法者回调
			if(_caster != null && _data.skill_active_s != 0) {
				_caster.LaunchBackgroundSpell(_data.skill_active_s);
			}
			if(_receiver != null) {
				if(_absorbValueFull > 0) {
					// v is the shield used since the last refill. It is passed to both absorb
					// spells, and the shield is reset to full.
					float v = _absorbValueFull - _absorbValueRemain;
					if(v > 0) {
						_absorbValueRemain = _absorbValueFull;
						// caster skill_absorb
						if(_data.skill_absorb != 0) {
							_receiver.LaunchBackgroundSpellEx(_data.skill_absorb, 0, false, v);
						}
						if(_data.skill_absorb_s != 0 && _caster != null) {
							_caster.LaunchBackgroundSpellEx(_data.skill_absorb_s, 0, false, v);
						}
					}
				}
				// 改变移速
				if(_data.moveSpeed_active != 0) {
					_moveSpeedAcc += _data.moveSpeed_active;
					_receiver.AddFloat("基础移动速度(abs)", _data.moveSpeed_active);
				}
				// 补充能量
				if(_data.energy != 0) {
					_receiver.ApplyEnergy(_data.energy * _div);
				}
				// 修改特殊值
				if(_data.special != 0) {
					_receiver.ApplySpecial(_data.special);
				}
				// 回调
				if(_data.skill_active != 0) {
					_receiver.LaunchBackgroundSpell(_data.skill_active);
				}
				// 作用后特效
				_scene.PlayFx(0, _data.active_fx, _receiver);
				this.InvokeScript("OnActive", _receiver);
				// active code
				if(_data.code_active != 0) {
					GameData.RunCodeSnippet(_data.code_active, this);
				}
				if(_activeTimes == 0) {
					this._End(false);
				}
			} else {
				this._End(true);
			}
		}
		/// <summary>
		/// Each tick of the timer made in _Start is one activation.
		/// </summary>
		void _timer_Ticked(Timer timer) {
			Active();
		}
		[NoToLua]
		public void OnStateAborted(EVolatileState state) {
			if(state == _data.state) {
				// 状态已用完则销毁buff
				this._End(false);
			}
		}
		[NoToLua]
		public void OnReceiverDie() {

			// caster skill_die_s
			if(_caster != null && _data.skill_die_s != 0) {
				_caster.LaunchBackgroundSpell(_data.skill_die_s);
			}
			// skill_die
			if(_receiver != null && _data.skill_die != 0) {
				_receiver.LaunchBackgroundSpell(_data.skill_die);
			}
			// ActiveReceiverDie
			if((_data.mode & EBuffMode.ActiveReceiverDie) != 0) {
				Active();
			}
			// NotEndReceiverDie
			if(!_isDisposed && (_data.mode & EBuffMode.NotEndReceiverDie) == 0) {
				this._End(false);
			}
		}
		[NoToLua]
		public void OnReceiverDestroy() {
			this._End(true);
		}

		/// <summary>
		/// Only the begin effect handle is rescaled.
		/// </summary>
		public void SetTimeScale(float timeScale) {
			_begin_fx.timeScale = timeScale;
		}

		/// <summary>
		/// Pops the head of the free list, or allocates a new instance when the list is empty.
		/// _gSize counts either case.
		/// </summary>
		static Buff _CreateInstance() {
			_gSize += 1;
			var ret = _poolAvailable;
			if(ret != null) {
				_pool_size--;
				_poolAvailable = ret.__nextptr as Buff;
				ret.__nextptr = null;
				return ret;
			}
			return new Buff();
		}
		/// <summary>
		/// Pushes the instance onto the head of the free list.
		/// </summary>
		static void _DeleteInstance(Buff buff) {
			_gSize -= 1;
			_pool_size += 1;
			buff.__nextptr = _poolAvailable;
			_poolAvailable = buff;
		}
		/// <summary>
		/// Adds instances to the pool until it holds prealloc. It does nothing if the pool is
		/// already that large, and it does not change _gSize.
		/// </summary>
		public static void Allocate(int prealloc) {
			while(_pool_size < prealloc) {
				Buff buff = new Buff();
				buff.__nextptr = _poolAvailable;
				_poolAvailable = buff;
				_pool_size += 1;
			}
		}

		public static int GetUsedSize() {
			return _gSize;
		}
		public static int GetPoolSize() {
			return _pool_size;
		}
		[NoToLua]
		public static void OnMemorySuppress(EMemoryDrainType type) {
		}

		public override string ToString() {
			return string.Format("BUFF:{0}/{1} {2} #{3}", _data.id, _data.name, _caster, _receiver);
		}
	}
}
