/*
 * Maintains an area effect owned by a caster soldier, either following the caster or fixed at a
 * given 2D point, and reports its start and end to the scene. Once enabled it spawns a static
 * effect, plays begin effects and subscribes to the caster's Die, Destroy and RemoveAura events.
 * Each update it counts down an optional lifetime, grows or shrinks the radius, and at each
 * interval rescans soldiers and shots in range or across the scene to apply buffs and run enter
 * and leave script hooks. Disabling runs the leave hooks first, then undoes the subscriptions and
 * effects.
 */
namespace ME.Entity {
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class SoldierAura : Aura {
		/// <summary>
		/// Caps how many soldiers or shots a ranged scan collects per pass, so at most 50 are
		/// buffed per interval.
		/// </summary>
		private const int AURA_AFFECTED_LIMIT = 50;

		private float									   _radius;
		private bool									   _global;
		private bool									   _temporary;
		private bool									   _sync_pos;
		private bool									   _continue;
		private EAuraSourceType							   _sourceType;
		private float									   _interval;
		private float									   _interval_chk;
		private float									   _runtime;
		private BuffData								   _buffData;
		private Vector3									   _pos2d;
		private PlanetSoldier							   _caster;
		private ME.Scene.PlanetScene					   _scene;
		private LinkedList<PlanetSoldier>				   _soldier_list;
		/// <summary>
		/// Both temp lists are static and shared by every aura, so each scan clears them before and
		/// after use and must finish before another scan starts.
		/// </summary>
		private static List<PlanetSoldier>				   _soldier_temp = new List<PlanetSoldier>(AURA_AFFECTED_LIMIT);
		private LinkedList<Shot>						   _shot_list;
		private static List<Shot>						   _shot_temp = new List<Shot>(AURA_AFFECTED_LIMIT);
		private ME.Media.Fx.PlanetStaticFx				   _sfx;

		public SoldierAura() {
			_soldier_list = new LinkedList<PlanetSoldier>();
			_shot_list = new LinkedList<Shot>();
		}

		public PlanetSoldier caster {
			get { return _caster; }
		}

		public BuffData buffData {
			get { return _buffData; }
		}

		public static SoldierAura CreateSoldierAura(PlanetSoldier caster, int auraId) {
			AuraData data = GameData.LoadAuraData(auraId);

			if (data != null) {
				BuffData buff = GameData.LoadBuffData(data.buff);

				if (buff != null) {
					return CreateSoldierAura(caster, data, buff);
				} else {
					Debug.LogErrorFormat("no buff {0} for aura {1}", data.buff, auraId);
				}
			}

			return null;
		}

		public static SoldierAura CreateSoldierAura(PlanetSoldier caster, AuraData aura_data, BuffData buff_data) {
			if (caster != null && aura_data != null) {
				ME.Scene.PlanetScene scene = caster.scene;

				if (scene != null) {
					// Initialization happens before isEnabled is set because OnEnabled reads
					// _caster, _data and _scene.
					SoldierAura instance = scene.CreateLogicUnit<SoldierAura>();

					instance._OnCreateBySoldier(caster, aura_data, buff_data);

					instance.isEnabled = true;

					return instance;
				}
			}

			return null;
		}

		public static SoldierAura CreateSoldierAura(PlanetSoldier caster, int auraId, Vector3 pos2d) {
			AuraData data = GameData.LoadAuraData(auraId);

			if (data != null) {
				BuffData buff = GameData.LoadBuffData(data.buff);

				if (buff != null) {
					return CreateSoldierAura(caster, data, buff, pos2d);
				} else {
					Debug.LogErrorFormat("no buff {0} for aura {1}", data.buff, auraId);
				}
			}

			return null;
		}

		public static SoldierAura CreateSoldierAura(PlanetSoldier caster, AuraData aura_data, BuffData buff_data, Vector3 pos2d) {
			if (caster != null && aura_data != null) {
				ME.Scene.PlanetScene scene = caster.scene;

				if (scene != null) {
					SoldierAura instance = scene.CreateLogicUnit<SoldierAura>();

					instance._OnCreateBySoldier(caster, aura_data, buff_data, pos2d);

					instance.isEnabled = true;

					return instance;
				}
			}

			return null;
		}

		public void SetPosition2d(Vector3 pos2d) { _pos2d = pos2d; }

		private void _SetRadius(float new_radius) {
			// A maxRadius of 0 means no upper clamp; negative radii become 0.
			if (new_radius > _data.maxRadius && _data.maxRadius != 0) {
				new_radius = _data.maxRadius;
			} else if (new_radius <= 0) {
				new_radius = 0;
			}

			if (new_radius != _radius) {
				_radius = new_radius;
				// The aura is global once the radius reaches half the diagonal of a square scene:
				// for size 100, 100*100<<1 is 20000, its root is about 141.42, so radius 70.71 or
				// more is global. A starting radius of 0 equals the initial _radius, so this line
				// is skipped and _global keeps its default false.
				_global = _radius <= 0 || _radius >= Mathf.Sqrt(_scene.size * _scene.size << 1) * .5f;
			}
		}

		/// <summary>
		/// _data and _scene must be assigned before _SetRadius, which reads maxRadius and scene
		/// size.
		/// </summary>
		private void _OnCreateBySoldier(PlanetSoldier caster, AuraData data, BuffData buffData) {
			_caster = caster;
			_pos2d = _caster.position2d;
			_sync_pos = true;

			_data = data;
			_buffData = buffData;
			_runtime = _data.time;
			_scene = _caster.scene;
			_temporary = _runtime > 0;
			_continue = data.isContinue;
			// The interval is floored at 0.1 seconds, so a zero or tiny configured interval still
			// rescans at most about ten times a second.
			_interval_chk = Mathf.Max(_data.interval, .1f);

			_SetRadius(_data.radius);
			_LoadScript(_data.script);

			_addAura();
		}

		private void _OnCreateBySoldier(PlanetSoldier caster, AuraData data, BuffData buffData, Vector3 pos2d) {
			_caster = caster;
			_pos2d = pos2d;
			_sync_pos = false;

			_data = data;
			_buffData = buffData;
			_runtime = _data.time;
			_scene = _caster.scene;
			_temporary = _runtime > 0;
			_continue = data.isContinue;
			_interval_chk = Mathf.Max(_data.interval, .1f);

			_SetRadius(_data.radius);
			_LoadScript(_data.script);

			_addAura();
		}

		private void _caster_Destroy() { _scene.OnSoldierAuraEnded(this); Release(); }

		private void _caster_Die() {
			// The aura survives its caster's death only when its mode includes AffectDead.
			if ((_data.mode & EAuraMode.AffectDead) == 0) {
				_scene.OnSoldierAuraEnded(this);
				Release();
			}
		}

		private void _addAura() { _scene.OnSoldierAuraStarted(this); }

		private void _removeAura(object caster, object auraId) {
			// RemoveAura is raised with an aura id; only the aura whose id matches ends itself.
			if ((int)auraId == id) {
				_scene.OnSoldierAuraEnded(this);
				Release();
			}
		}

		private void _caster_Position2dChanged() {
			_pos2d = _caster.position2d;

			if (_sfx != null) _sfx.SetPosition2d(_pos2d);
		}

		override protected void OnEnabled() {
			base.OnEnabled();

			InvokeScript("OnEnabled");

			if (_caster != null) {
				_sfx = ME.Media.Fx.PlanetStaticFx.CreateStaticFx(_scene, GameData._ParseBattleFxPath(_data.static_fx));
				if (_sfx != null) _sfx.sizeScale = _caster.fxScale;

				// A following aura subscribes to the caster's moves and syncs once immediately; a
				// fixed aura keeps the position it was created with.
				if (_sync_pos) {
					_scene.PlayFx(0, _data.begin_fx, _caster);
					_caster.Register0("Position2dChanged", _caster_Position2dChanged, false);
					_caster_Position2dChanged();
				} else {
					_scene.PlayFx(0, _data.begin_fx, _pos2d);
				}

				_caster.Register0("Die", _caster_Die, false);
				_caster.Register0("Destroy", _caster_Destroy, false);
				_caster.Register2("RemoveAura", _removeAura, false);
			}

			// The first scan runs now; later scans wait for the interval timer in OnUpdate.
			_OnEnterAura();
		}

		override protected void OnDisabled() {
			// Leave hooks run before _caster is cleared because the scans and script calls still
			// refer to it; nulling _caster afterwards keeps a second disable from repeating the
			// teardown.
			_OnLeaveAura();

			if (_caster != null) {
				if (_sfx != null) {
					_sfx.SetSoldier(null);
					_sfx.Destroy();
					_sfx = null;
				}

				if (_sync_pos) {
					_scene.PlayFx(0, _data.end_fx, _caster);
					_caster.Unregister0("Position2dChanged", _caster_Position2dChanged);
				} else {
					_scene.PlayFx(0, _data.end_fx, _pos2d);
				}

				_caster.Unregister0("Die", _caster_Die);
				_caster.Unregister0("Destroy", _caster_Destroy);
				_caster.Unregister2("RemoveAura", _removeAura);
				_caster = null;
			}

			InvokeScript("OnDisabled");

			base.OnDisabled();
		}

		private void _OnEnterAura() {
			if ((_data.mode &EAuraMode.AffectSoldier) != 0) _OnEnterAura_Soldier();

			if ((_data.mode &EAuraMode.AffectShot) != 0) _OnEnterAura_Shot();
			if ((_data.mode &EAuraMode.AffectShotReceiver) != 0) _OnEnterAura_ShotReceiver();
		}

		private void _OnLeaveAura() {
			// Shot receivers keep no membership list, so only soldiers and shots get leave hooks.
			if ((_data.mode &EAuraMode.AffectSoldier) != 0) _OnLeaveAura_Soldier();

			if ((_data.mode &EAuraMode.AffectShot) != 0) _OnLeaveAura_Shot();
		}

		private void _OnLeaveAura_Soldier() {
			{
				LinkedListNode<PlanetSoldier> i = _soldier_list.First;

				while (i != null) {
					PlanetSoldier one = i.Value;

					if (one != null) {
						InvokeScript("OnLeaveAura", one);
					}

					i = i.Next;
				}

				_soldier_list.Clear();
			}
		}

		private void _OnLeaveAura_Shot() {
			{
				LinkedListNode<Shot> i = _shot_list.First;

				while (i != null) {
					Shot one = i.Value;

					if (one != null) {
						InvokeScript("OnShotLeaveAura", one);
					}

					i = i.Next;
				}

				_shot_list.Clear();
			}
		}

		/// <summary>
		/// Membership is tracked by diffing against _soldier_list. Each soldier found now is
		/// removed from the list, and OnEnterAura fires only if it was not there. Every one found
		/// gets the buff again on each scan. Example: list {A,B}, scan finds {B,C}; B is removed
		/// silently, C gets OnEnterAura, leaving {A}, then B and C are appended.
		/// </summary>
		private void _OnEnterAura_Soldier() {
			int count = 0;

			_soldier_temp.Clear();

			// With a radius of 0 nothing is collected and count stays 0, so for a non-continuous
			// aura every previous member receives OnLeaveAura below.
			if (_radius > 0) {
				if (_global) {
					_scene.CopySoldierTo(_soldier_temp, _data.apply, _caster.localId, _caster.forceId, 0);
				} else {
					_scene.ForRangeAccurate(_caster.localId, _caster.forceId, _data.apply, _pos2d, _radius,
											(one) => {
												if (_soldier_temp.Count < AURA_AFFECTED_LIMIT)
													_soldier_temp.Add(one);
											});
				}

				count = _soldier_temp.Count;

				for (int i = 0; i < count; ++i) {
					PlanetSoldier one = _soldier_temp[i];

					if (!_soldier_list.Remove(one)) {
						InvokeScript("OnEnterAura", one);
					}

					one.CreateBuff(_buffData.id, _caster);
				}
			}

			// For a non-continuous aura the soldiers still left in the list were not found this
			// scan, so they get OnLeaveAura and are dropped. A continuous aura keeps them, so they
			// leave only on disable and get no new enter hook if they come back.
			if (!_continue) {
				_OnLeaveAura_Soldier();
			}

			for (int i = 0; i < count; ++i) {
				_soldier_list.AddLast(_soldier_temp[i]);
			}

			_soldier_temp.Clear();
		}

		/// <summary>
		/// Follows the same diff as the soldier scan, with shot hooks and without the
		/// positive-radius guard.
		/// </summary>
		private void _OnEnterAura_Shot() {
			_shot_temp.Clear();

			if (_global) {
				_scene.CopyShotTo(_shot_temp, _data.apply, _caster.localId, _caster.forceId, 0);
			} else {
				_scene.ForShotRangeAccurate(_caster.localId, _caster.forceId, _data.apply, _pos2d, _radius,
											(one) => {
												if (_shot_temp.Count < AURA_AFFECTED_LIMIT)
													_shot_temp.Add(one);
											});
			}

			int count = _shot_temp.Count;

			for (int i = 0; i < count; ++i) {
				Shot one = _shot_temp[i];

				if (!_shot_list.Remove(one)) {
					InvokeScript("OnShotEnterAura", one);
				}

				one.CreateBuff(_buffData);
			}

			if (!_continue) {
				_OnLeaveAura_Shot();
			}

			for (int i = 0; i < count; ++i) {
				_shot_list.AddLast(_shot_temp[i]);
			}

			_shot_temp.Clear();
		}

		/// <summary>
		/// Adds the receiver buff to every shot in range on each scan, with no enter or leave
		/// tracking.
		/// </summary>
		private void _OnEnterAura_ShotReceiver() {
			_shot_temp.Clear();

			if (_global) {
				_scene.CopyShotTo(_shot_temp, _data.apply, _caster.localId, _caster.forceId, 0);
			} else {
				_scene.ForShotRangeAccurate(_caster.localId, _caster.forceId, _data.apply, _pos2d, _radius,
											(one) => {
												if (_shot_temp.Count < AURA_AFFECTED_LIMIT)
													_shot_temp.Add(one);
											});
			}

			int count = _shot_temp.Count;

			for (int i = 0; i < count; ++i) {
				Shot one = _shot_temp[i];

				one.AddReceiverBuff(_buffData.id, _caster);
			}

			_shot_temp.Clear();
		}

		override protected void OnUpdate(float deltaTime) {
			if (_temporary) {
				// When the lifetime runs out, the aura ends and returns before the radius and
				// interval work.
				if ((_runtime -= deltaTime) <= 0) {
					_scene.OnSoldierAuraEnded(this);
					Release();
					return;
				}
			}

			if (_data.radiusSpeed != 0) {
				_SetRadius(_radius + _data.radiusSpeed * deltaTime);
			}

			// The timer resets to 0 rather than subtracting the period, so remainders are dropped:
			// with a 0.5 check and 0.2 frames it fires at 0.6, and the extra 0.1 is lost.
			if ((_interval += deltaTime) > _interval_chk) {
				_interval = 0;

				_OnEnterAura();
			}
		}

		override protected void OnRelease() {}

		public override string ToString() {
			return string.Format("<SAura#{0}/{1}>", _data.id, _data.name);
		}
	}
}
