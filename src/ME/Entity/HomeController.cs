/*
 * Drives player input on the home planet scene: selecting creatures, picking and placing
 * buildings, routing drags and zooms, and running the sandworm transfer animations. Raycasts,
 * clicks, drags and zooms go first to the galaxy, friend-galaxy and nebulae switches, and fall
 * through to local handling only when no switch consumes them. Selection state (focusedNPC,
 * focusLoseEvent, _targetHint) is set on a click and torn down by CleanFocus. When the main
 * soldier reaches a clicked creature, that creature's first service decides what happens. Awake
 * registers scene, UI and soldier events that OnDestroy removes, and the one-time OnSceneLoaded
 * spawns snorches, task items and mission bubbles.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ME.Scene;
using ME.Utils;
using pelvavio.game;

namespace ME.Entity
{
    using Localization;

	[LuaInterface.LuaBind]
	public class HomeController : Controller, ISoundThread
	{
		/// <summary>
		/// Player prototype taken from _bPlayer in Awake; used for adding bought soldiers, reading
		/// snorch properties and the snorch production schedule.
		/// </summary>
		protected Player _pPlayer;
        /// <summary>
        /// Set by OnDragStart only when a drag begins within 8 grid units of the held picker;
        /// OnDragProcess moves the picker only while it is true.
        /// </summary>
        private bool _isDraging=false;
        /// <summary>
        /// Guards both sandworm coroutines so only one runs at a time; each coroutine sets it on
        /// entry and clears it on exit.
        /// </summary>
        private bool _isTransmiting=false;
        /// <summary>
        /// Ring shown under the currently selected creature; CleanFocus clears its target.
        /// </summary>
        protected PlanetTargetHint  _targetHint;
        /// <summary>
        /// Ground marker created lazily by _PlayMouseFx on the first point move and then reused.
        /// </summary>
        protected global::ME.Media.Fx.PlanetStaticFx _mouseHint;
        /// <summary>
        /// Single-slot buffer for Physics.RaycastNonAlloc, allocated once in Awake, so at most one
        /// hit is read per raycast.
        /// </summary>
        private RaycastHit[] _hitInfos;
        // 选中的剧情角色丢失焦点时的回调函数
        public Action focusLoseEvent;
        /// <summary>
        /// Creature selected by the last click; released by OnLoseInterctedNPCFocus.
        /// </summary>
        private PlanetSoldier focusedNPC;
        /// <summary>
        /// Target of the intention the main soldier just completed; SetInteractUIInfo reads it
        /// later, possibly after the UI finishes loading.
        /// </summary>
        private PlanetSoldier _reachBuilding;
        public ESoundFlags soundFlags { get { return ESoundFlags.Home | ESoundFlags.Universe; } }
        public bool isDraging{get{return _isDraging;}}
        /// <summary>
        /// Returns false rather than throwing when no scene is attached.
        /// </summary>
        public bool isPicking { get { return _scene != null ? _scene.IsPicking() : false; } }

		protected override void Awake()
		{
			base.Awake();
			// Paired with GameAudio.Pop in OnDestroy.
			GameAudio.Push(this);

			_pPlayer = _bPlayer.prototype;
			_scene.PreventHud();
            _hitInfos = new RaycastHit[1];

			// main soldier
            var main = _bPlayer.GetMainSoldier();
            if (main != null)
            {
                // IntentExited fires when the main soldier finishes an intention; OnReachSoldier
                // then runs the reached creature's service.
                main.Register2("IntentExited", OnReachSoldier);
            }
            // Adds the IntentChanged and Levelup listeners that OnDestroy removes.
            _BindMainSoldier();

            _targetHint = PlanetTargetHint.CreateTargetHint(gameObject, "green ring", 10157831);

            // OnSceneLoaded unregisters itself, so it runs once per controller.
            _scene.RegisterEvt("OnLoaded", OnSceneLoaded);

            // Refreshes scene objects whenever any UI closes; the handler filters by UI name.
            UI.UIManager.RegisterEvt("OnClose", RefreshSceneObjectState);
		}

        protected override void Start()
        {
            base.Start();
            // A nebulae switch still in the OnPlanet state at start is reset.
            if(nebulaeSwitch != null && nebulaeSwitch.state == SwitchBase.EState.OnPlanet)
            {
                nebulaeSwitch.Reset();
            }
        }

        /// <summary>
        /// Undoes everything Awake and _BindMainSoldier registered, and destroys the hint objects
        /// immediately.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

			GameAudio.Pop(this);
            
            if (_targetHint != null)
            {
                // Destroys the hint component held in _targetHint.
                DestroyImmediate(_targetHint);
                _targetHint = null;
            }

            if(_mouseHint != null)
            {
                DestroyImmediate(_mouseHint.gameObject);
                _mouseHint = null;
            }

            var main = _bPlayer.GetMainSoldier();
            if (main != null)
            {
                main.Unregister2("IntentExited", OnReachSoldier);
                main.Unregister2("IntentChanged", _mainSoldier_IntentChanged);
            }
            if (PlayerManager.mainSoldier != null)
            {
                PlayerManager.mainSoldier.Unregister0("Levelup", _mainSoldier_LevelUp);
            }
            if(_mouseHint != null)
            {
                DestroyImmediate(_mouseHint.gameObject);
                _mouseHint = null;
            }
            UI.UIManager.UnregisterEvt("OnClose", RefreshSceneObjectState);
		}

        /// <summary>
        /// Each switch gets the ray first and consumes it if it handles it. Otherwise the old focus
        /// is cleared and one collider on the SelectableSceneCollider layer is tested. A
        /// targetable, clickable creature becomes the hero's intent and the new focus. Returns true
        /// only when a switch or a creature took the ray.
        /// </summary>
        protected override bool OnRaycast(Ray ray)
        {
            if(galaxySwitch != null && galaxySwitch.OnRaycast(ray))
            {
                return true;
            }
            if(friendGalaxySwitch != null && friendGalaxySwitch.OnRaycast(ray))
            {
                return true;
            }
            if(nebulaeSwitch != null && nebulaeSwitch.OnRaycast(ray))
            {
                return true;
            }
            // Clearing before the test fires focusLoseEvent, whose handler unsubscribes itself, so
            // the subscription added below does not pile up.
            CleanFocus();
            var hero = _bPlayer.GetMainSoldier();
            // The mask 1 << layer restricts the cast to that single layer, and the range is
            // unlimited.
            if (Physics.RaycastNonAlloc(ray, _hitInfos, float.MaxValue, 1 << Consts.SelectableSceneCollider) > 0)
            {
                var hit = _hitInfos[0];

                var collider = hit.collider;
                if (collider != null)
                {
                    // Searches the hit collider's own object and its ancestors, so the collider
                    // may sit on a child of the soldier.
                    var soldier = collider.GetComponentInParent<PlanetSoldier>();
                    if (soldier != null && soldier.type == ESoldierType.Creature && (soldier.data.mode & ESoldierMode.CantBeTarget) == 0 && !soldier.HasInternalTags(ESoldierInternalTags.Unclickable))
                    {
                        hero.SetIntentSoldier(soldier, 4f);
                        soldier.PlayAnim("work");
                        // 有特殊处理的npc
                        if (soldier.HasMode(ESoldierMode.NPCFlag))
                        {
                            soldier.LookFollowTarget(hero);
                        }
                        focusedNPC = soldier;
                        focusLoseEvent += OnLoseInterctedNPCFocus;
                        if (_targetHint != null)
                        {
                            _targetHint.SetTarget(soldier);
                        }
                        GameAudio.PlayByName("战斗内选中目标");
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tap order: while in buy mode, a tap places the held data. Otherwise, any switch in or
        /// moving between galaxy and planet swallows the tap. Then, with a live, unmanaged hero,
        /// the tap selects a creature within 0.1, else picks an owned building within 1, else moves
        /// the hero to the tapped point.
        /// </summary>
        protected override void OnPlayerClick(PointerEventData eventData, Vector3 wrap2d, Vector3 pos3d)
		{
            // A tap while a bought building is held places it there.
            if (InBuyMode())
            {
                // Moves the picker to the tapped point before committing, so the new soldier is
                // created where the player tapped.
                _scene.picker.SetPosition(wrap2d);
                PutandAdd();
                return;
            }
            // Fires focusLoseEvent and clears the ring before any new selection.
            CleanFocus();
            
            if (galaxySwitch != null && (galaxySwitch.state == SwitchBase.EState.InGalaxy
                || galaxySwitch.state == SwitchBase.EState.ToGalaxy
                || galaxySwitch.state == SwitchBase.EState.ToPlanet))
            {
                return;
            }
            if (friendGalaxySwitch != null && (friendGalaxySwitch.state == SwitchBase.EState.InGalaxy
                || friendGalaxySwitch.state == SwitchBase.EState.ToGalaxy
                || friendGalaxySwitch.state == SwitchBase.EState.ToPlanet))
            {
                return;
            }
            if(nebulaeSwitch != null && (nebulaeSwitch.state == SwitchBase.EState.InGalaxy
                || nebulaeSwitch.state == SwitchBase.EState.ToGalaxy
                || nebulaeSwitch.state == SwitchBase.EState.ToPlanet))
            {
                return;
            }

			var hero = _bPlayer.GetMainSoldier();
			if (hero != null)
			{
				if (hero.isDead)
					return;

                if (hero.isManaged)
                    return;

				// The creature filter matches the one used by OnRaycast, minus the Unclickable
				// tag, which is checked separately below.
				var soldier = _scene.FindSoldier(wrap2d, 0.1f,
					(s) => { return (s.type == ESoldierType.Creature) && (s.data.mode & ESoldierMode.CantBeTarget) == 0; });
				if (soldier != null)
				{
                    if (!soldier.HasInternalTags(ESoldierInternalTags.Unclickable))
                    {
                        hero.SetIntentSoldier(soldier, 4f);

                        // Creatures with BuyExtraTraining still become the hero's intent and the
                        // focus, but they skip the work animation and the look-follow.
                        if (!soldier.HasMode(ESoldierMode.BuyExtraTraining))
                        {
                            soldier.PlayAnim("work");
                            // 有特殊处理的npc
                            if (soldier.HasMode(ESoldierMode.NPCFlag))
                            {
                                soldier.LookFollowTarget(hero);
                            }
                        }

                        focusedNPC = soldier;
                        focusLoseEvent += OnLoseInterctedNPCFocus;
                        if (_targetHint != null)
                        {
                            _targetHint.SetTarget(soldier);
                        }

                        GameAudio.PlayByName("战斗内选中目标");


                    }
                }
				else if ((soldier = _scene.FindSoldier(wrap2d, 1f, (s) => { return s.type == ESoldierType.Building && s.prototype != null; })) != null)
				{
					// A tap on one of the player's buildings picks it, and the main screen shows its menu.
					Pick(soldier);
				}
				else
                {
                    // Holding Left Shift passes false as the second argument.
                    hero.SetIntentPoint(wrap2d, !Input.GetKey(KeyCode.LeftShift));
                }
			}
			else
			{
				Debug.LogWarning("角色不存在或操作锁定");
			}
		}

		protected override void OnPlayerClickNothing(PointerEventData eventData)
		{
		}

		protected override void OnPlayerDoubleClick(PointerEventData eventData)
		{
			// A double tap counts only with exactly two touches, or with Left Control held on
			// desktop.
			if (Input.touchCount == 2 || Input.GetKey(KeyCode.LeftControl))
			{
				var main = _bPlayer.GetMainSoldier();
				// The camera is not focused on a main soldier tagged Recycled.
				if (main != null && (main.tags & ESoldierTags.Recycled) == 0)
                {
					main.Focus(false);
				}
			}
		}

		protected void ClickUI()
		{
			// Commits the held object only while the battle state is Run, and never in buy mode,
			// which is committed through PutandAdd instead.
			if (_scene.state == ME.Scene.EBattleState.Run && !InBuyMode())
			{
				Put();
			}
		}

		public void Pick(PlanetSoldier who)
		{
			var picker = _scene.Pick(who);
			// The placement area is shown for every picked building except the Home kind.
			if (picker != null && picker.target != null && picker.target.kind != ESoldierKind.Home)
			{
				_scene.ShowArea();
			}
		}

		public bool Pick(SoldierData data, Vector3 pos2d)
		{
			// Commits whatever the picker currently holds before it is reused for the new data.
			PutBack(false);

			var picker = _scene.Pick(data, pos2d);
			if (picker != null)
			{
				_scene.ShowArea();
				_scene.Focus(pos2d, false);
				return true;
			}

            // Reached when the scene returns no picker; the earlier PutBack has already run.
            GameLog.Error(ELogCat.Scene, "无法创建picker");
			return false;
		}

		public bool Pick(SoldierData data)
		{
			var pos = Vector3.zero;
			// pos keeps Vector3.zero unless a free spot is found, and in that case Pick is not
			// called.
			if (GetAvailable(data, ref pos))
			{
				return Pick(data, pos);
			}

            GameLog.Error(ELogCat.Scene, "找不到位置摆放建筑");
			return false;
		}

		public bool GetAvailable(SoldierData data, ref Vector3 pos2d)
		{
			// Searches only around the Home soldier, within the radius given by its level data;
			// returns false when there is no Home.
			var home = _bPlayer.FindSoldierByKind(ESoldierKind.Home);
			if (home != null)
			{
				return GetAvailable(data, home.position2d, home.levelData.area, ref pos2d);
			}

			return false;
		}

		/// <summary>
		/// Looks for a free spot for the building within area of center, ring by ring outward on
		/// the even grid pickers snap to; the first spot without a barrier wins.
		/// </summary>
		public bool GetAvailable(SoldierData data, Vector3 center, float area, ref Vector3 pos2d)
		{
			if (data == null)
			{
				return false;
			}
			// Truncates toward zero, then rounds to an even cell. For example, x 7.3 gives 7 - 1 =
			// 6, and z -5.6 gives -5 - (-1) = -4, because C# % keeps the sign of the dividend.
			int cx = (int)center.x - ((int)center.x % 2);
			int cz = (int)center.z - ((int)center.z % 2);
			// Cells are 2 units apart, so area 5 gives 3 rings: r = 0 is the center cell, and r =
			// 1 is the eight cells at offsets of ±2.
			int rings = Mathf.CeilToInt(area / 2f);
			for (int r = 0; r <= rings; ++r)
			{
				for (int dx = -r; dx <= r; ++dx)
				{
					for (int dz = -r; dz <= r; ++dz)
					{
						// Only the cells on ring r; the inner ones were tried before.
						if (Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dz)) != r)
						{
							continue;
						}
						// Within a ring, cells are visited with dx ascending, then dz ascending,
						// so ties go to the lowest offsets.
						var spot = new Vector3(cx + dx * 2, 0f, cz + dz * 2);
						// Corner cells of the square ring can lie beyond area; those are skipped.
						if (_scene.Distance(center, spot) > area)
						{
							continue;
						}
						// pos2d is written only on success; on false it keeps the caller's value.
						if (!_scene.HasBarrier(data.agentType, 0, (int)spot.x, (int)spot.z, data.size, data.extend))
						{
							pos2d = spot;
							return true;
						}
					}
				}
			}
			return false;
		}

		public bool Put()
		{
			return Put(null);
		}

		/// <summary>
		/// Commits the picker without a position, using PutImmediate when immediate is true. The
		/// area is hidden and PickerPut dispatched only if the commit succeeded; on failure nothing
		/// changes.
		/// </summary>
		public bool PutBack(bool immediate)
		{
			var picker = _scene.picker;
			var target = picker.target;

			if (immediate ? picker.PutImmediate() : picker.Put())
			{
                if (target!= null)
                {
                    target.Putdown();
                }
				_scene.HideArea();
				_scene.Dispatch("PickerPut");
				return true;
			}

			return false;
		}

		/// <summary>
		/// The callback argument is not read in this body.
		/// </summary>
		public bool Put(Action<PlayerSoldier> callback)
		{
			var picker = _scene.picker;
			var target = picker.target;

			// The position is read before picker.Put() and used afterward for Putdown and the
			// sync.
			var pos2d = picker.position2d;
			if (picker.Put())
			{
				if (target != null)
				{
                    // Putting down the Home swaps the shown area through ReplaceArea; any other
                    // building just hides it.
                    var destroy = target.kind == ESoldierKind.Home;
                    if (destroy)
                    {
                        _scene.ReplaceArea(target);
                    }
                    else
                    {
                        _scene.HideArea();
                    }

                    var player = target.prototype as PlayerSoldier;
					// Syncs only when Putdown reports success, the prototype is a PlayerSoldier,
					// and the soldier lacks the NoSyncPos tag.
					if (target.Putdown(pos2d) && player != null && (target.tags & ESoldierTags.NoSyncPos) == 0)
					{
						player.TrySyncPosition(pos2d);
					}
				}

				_scene.Dispatch("PickerPut");
				return true;
			}

			return false;
		}
		/// <summary>
		/// Buy-mode commit: the picker's data and position are captured, the picker is committed
		/// through Put, and a new soldier is added if the spot is inside the area. Returns true
		/// whenever Put succeeded, even if no soldier was added.
		/// </summary>
		private bool PutandAdd()
		{
			var picker = _scene.picker;
			var data = picker.data;

			var pos2d = picker.position2d;
			if (Put())
			{
				if (data!= null)
				{
					// In buy mode the picker has no target, so Put skipped its own area handling;
					// the area is hidden here instead.
					_scene.HideArea();

					if (_scene.IntersectArea(pos2d))
					{
                        // Coordinates are truncated toward zero, so (12.7, -3.2) adds the soldier
                        // at x 12, z -3.
                        _pPlayer.AddSoldier(data.id, (int)pos2d.x, (int)pos2d.z, null);
					}
					else
					{
						GameLog.Verbose(ELogCat.Scene, "out of area");
					}
				}

				return true;
			}

			return false;
		}

        protected override bool OnDragProcess(PointerEventData eventData)
        {
            if (galaxySwitch != null && galaxySwitch.OnDragProcess(eventData))
            {
                return true;
            }
            if (friendGalaxySwitch != null && friendGalaxySwitch.OnDragProcess(eventData))
            {
                return true;
            }
            if(nebulaeSwitch != null && nebulaeSwitch.OnDragProcess(eventData))
            {
                return true;
            }
            // While dragging a held object, the drag is always consumed (returns true), even when
            // the ray misses the planet and the picker stays put.
            if (_isDraging && _scene.picker.isPicking)
            {
                Vector3 oripos = Vector3.zero;
                var indice = 0;
                var face = 0;
                var represent = _scene.represent;
                Ray ray;
                if(_camera.GetScreenPointRay(out ray) && represent.RaycastEx(ray, ref oripos, ref indice, ref face))
                {
                    // Maps the hit on the planet representation back to flat scene coordinates; y
                    // is forced to 0 because the picker works on the ground plane.
                    var pos = represent.InversedTranslate(oripos, indice, face);
                    pos.y = 0;
                    _scene.picker.SetPosition(pos);
                }
                return true;
            }
            return false;
        }

        protected override bool OnZoomProcess(float deltaZoomMag)
        {
            // Zoom is swallowed without action while either galaxy switch is in or moving between
            // galaxy and planet.
            if(galaxySwitch!= null && (galaxySwitch.state == SwitchBase.EState.InGalaxy
                    || galaxySwitch.state == SwitchBase.EState.ToGalaxy
                    || galaxySwitch.state == SwitchBase.EState.ToPlanet))
            {
                return true;
            }
            if (friendGalaxySwitch != null && (friendGalaxySwitch.state == SwitchBase.EState.InGalaxy
                || friendGalaxySwitch.state == SwitchBase.EState.ToGalaxy
                || friendGalaxySwitch.state == SwitchBase.EState.ToPlanet))
            {
                return true;
            }
            if(nebulaeSwitch != null)
            {
                var snstate = nebulaeSwitch.state;
                // The nebulae switch takes the zoom only in OnPlanet; in any other state the zoom
                // falls through to the base handling.
                if (snstate == SwitchBase.EState.OnPlanet)
                {
                    nebulaeSwitch.OnZoomProcess(deltaZoomMag);
                    return true;
                }
            }

            return false;
        }
        // 沙虫回宝管理处
        public void TryGoHome()
        {
            // Ignored while a transfer is already running.
            if (_isTransmiting) return;
            StartCoroutine(_CreateSandworm_out());
        }

        /// <summary>
        /// Returns true as soon as the coroutine starts; callback runs partway through the
        /// animation and must not be null, because it is invoked without a check.
        /// </summary>
        public bool TryGotoGalaxy(Action callback)
        {
            if (_isTransmiting) return false;
            StartCoroutine(_CreateSandworm_in(callback));
            return true;
        }
        /// <summary>
        /// Sandworm exit: touch is frozen and the hero hidden while a sandworm spawns at a random
        /// point from RandomXZ around the hero, facing the hero. The hero is shown again partway
        /// through the "2" animation, and the worm is removed afterward. If there is no main
        /// soldier, only the flag and the touch freeze are toggled.
        /// </summary>
        protected IEnumerator _CreateSandworm_out()
        {
            _isTransmiting = true;
            ME.UI.EventFallback.FreezeTouch();
            PlanetSoldier main_so = _bPlayer.GetMainSoldier() ;
            if (main_so != null)
            {
                StateFactor state = new StateFactor(EVolatileState._Hidden);
                GameObject go_sandworm = GameObjectEx.Create("sandworm", transform);
                Media.Actor.ActorData sandworm_actorData = GameData.LoadActorData(9906);
                Media.Actor.ActorProxy sandworm_proxy = Media.Actor.ActorProxy.CreateActorProxy(go_sandworm,sandworm_actorData);
                Vector3 sandworm_pos2d = MathUtils.RandomXZ(main_so.position2d,16.0f,16.0f);
                // Pushes the _Hidden state onto the hero; state.Pull() below removes it.
                state.PushTo(main_so);

                sandworm_proxy.isUniformScaled = true;
                sandworm_proxy.scale = sandworm_actorData.scale;
                
                sandworm_proxy.localPosition = Vector3.zero;
                sandworm_proxy.localRotation = Quaternion.LookRotation(main_so.position2d-sandworm_pos2d);

                sandworm_proxy.enabled = true;
                _scene.PlayFx(0,91,sandworm_pos2d);
                _scene.Focus(main_so.position2d, false);

                // 位置朝向信息处理
                PlanetPositionSync.Setup(sandworm_proxy.gameObject, sandworm_pos2d, false, (visible) => { sandworm_proxy.visible = visible; });

                // The two waits run back to back, so the pause lasts twice SANDWORM_END_DELAY.
                yield return new WaitForSeconds(GameData.GetFloatPref("SANDWORM_END_DELAY"));
                yield return new WaitForSeconds(GameData.GetFloatPref("SANDWORM_END_DELAY"));
                sandworm_proxy.CrossFade("2");
                float outdelay = GameData.GetFloatPref("SANDWORM_OUT_DELAY");
                yield return new WaitForSeconds(outdelay);
                state.Pull();
                // Waiting SANDWORM_OUT - outdelay makes the worm vanish SANDWORM_OUT seconds after
                // the "2" crossfade. For example, OUT 3 and OUT_DELAY 1 show the hero at 1 s and
                // destroy the worm at 3 s.
                yield return new WaitForSeconds(GameData.GetFloatPref("SANDWORM_OUT")-outdelay);
                Destroy(sandworm_proxy.gameObject);
            }
            _isTransmiting = false;
            // The touch freeze is lifted only when the coroutine runs to its end.
            ME.UI.EventFallback.UnfreezeTouch();
        }

        /// <summary>
        /// Sandworm entry: the worm rises ("1"), then eats ("eat"), then the hero is hidden. After
        /// 0.1 s callback fires, and after SANDWORM_END_DELAY the hero is shown again and the worm
        /// destroyed. The random spawn range is wider than in the exit.
        /// </summary>
        protected IEnumerator _CreateSandworm_in(Action callback)
        {
            _isTransmiting = true;
            ME.UI.EventFallback.FreezeTouch();
            PlanetSoldier main_so = _bPlayer.GetMainSoldier();
            
            if (main_so != null)
            {
                GameObject go_sandworm = GameObjectEx.Create("sandworm", transform);
                Media.Actor.ActorData sandworm_actorData = GameData.LoadActorData(9906);
                Media.Actor.ActorProxy sandworm_proxy = Media.Actor.ActorProxy.CreateActorProxy(go_sandworm,sandworm_actorData);
                Vector3 sandworm_pos2d = MathUtils.RandomXZ(main_so.position2d,22.0f,22.0f);

                sandworm_proxy.isUniformScaled = true;
                sandworm_proxy.scale = sandworm_actorData.scale;
                
                sandworm_proxy.localPosition = Vector3.zero;
                sandworm_proxy.localRotation = Quaternion.LookRotation(main_so.position2d-sandworm_pos2d);

                sandworm_proxy.enabled = true;
                _scene.PlayFx(0,91,sandworm_pos2d);
                _scene.Focus(main_so.position2d, false);

                // 位置朝向信息处理
                PlanetPositionSync.Setup(sandworm_proxy.gameObject, sandworm_pos2d, false, (visible) => { sandworm_proxy.visible = visible; });
                // 动作信息处理
                sandworm_proxy.CrossFade("1");
                yield return new WaitForSeconds(GameData.GetFloatPref("SANDWORM_UP"));
                sandworm_proxy.CrossFade("eat");
                float eat_time = GameData.GetFloatPref("SANDWORM_EAT_DELAY");
                yield return new WaitForSeconds(eat_time);
                var state = new StateFactor(EVolatileState._Hidden);
                state.PushTo(main_so);
                yield return new WaitForSeconds(0.1f);
                // Runs while the hero is still hidden, so the scene change it triggers happens
                // under the animation.
                callback();
                yield return new WaitForSeconds(GameData.GetFloatPref("SANDWORM_END_DELAY"));
                state.Pull();
                Destroy(sandworm_proxy.gameObject);
            }
            _isTransmiting = false;
            ME.UI.EventFallback.UnfreezeTouch();
        }

        #region listener

        void OnDragStart(PointerEventData eventData)
        {
            if (!enabled)
                return;

            // Starts a drag only on the held object: a hit within 8 grid units of the picker
            // enables dragging, a farther hit disables it, and a missed ray leaves the previous
            // value.
            if (_scene.picker.isPicking)
            {
                Vector3 oripos = Vector3.zero;
                var indice = 0;
                var face = 0;
                var represent = _scene.represent;
                Ray ray;
                if(_camera.GetScreenPointRay(out ray) && represent.RaycastEx(ray, ref oripos, ref indice, ref face))
                {
                    var pos = represent.InversedTranslate(oripos, indice, face);
                    var distance = _scene.grid.Distance(pos, _scene.picker.position2d);
                    if(distance< 8f)
                    {
                        _isDraging = true;
                    } else
                    {
                        _isDraging = false;
                    }
                }
            }
        }

        void OnDragEnd(PointerEventData eventData)
        {
        }

        /// <summary>
        /// Buy mode means the scene is picking but the picker has no target soldier; the picker
        /// then carries only SoldierData, which PutandAdd turns into a new soldier.
        /// </summary>
        private bool InBuyMode()
        {
            var picker = _scene.picker;
            var target = picker.target;
            if(_scene.IsPicking() && target == null)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region focusedNPC

        /// <summary>
        /// IntentExited handler for the main soldier. The ground marker is always stopped; then
        /// only targetable creatures are handled, and the type of their first service chooses the
        /// action.
        /// </summary>
        private void OnReachSoldier(object arg0, object arg1)
        {
            _StopMouseFx();
            IIntention intention =arg1 as IIntention;
            if (intention == null)
                return;
            
            _reachBuilding = intention.target_who;

            if (_reachBuilding == null)
                return;
            if (_reachBuilding.type != ESoldierType.Creature)
                return;
            if ((_reachBuilding.data.mode & ESoldierMode.CantBeTarget) != 0)
                return;
            var service = _reachBuilding.GetService(0);
            if (service == null)
            {
                // A creature without services acts through its bubble (the storekeeper's opens 仓库界面).
                var bubble = _reachBuilding.GetBubble();
                if (bubble != null)
                    bubble.DoAction();
                return;
            }

            switch (service.data.serviceType)
            {
                // Only NPCFlag creatures open 交互界面. If its asset is not instanced yet, the info is
                // filled in through AssetInstanced once it loads.
                case ServiceData.ServiceType.开界面:
                    if (_reachBuilding.HasMode(ESoldierMode.NPCFlag))
                    {
                        var ui = UI.UIManager.LoadProxy("交互界面");
                        if (ui == null)
                            return;
                        if (ui.isInstanced)
                        {
                            SetInteractUIInfo(ui, EventArgs.Empty);
                        }
                        else
                        {
                            ui.AssetInstanced += SetInteractUIInfo;
                        }

                        // Closing a UI then clears the selection ring and the NPC focus.
                        UI.UIManager.RegisterEvt("OnClose", CleanFocus, true);
                    }
                    break;
                case ServiceData.ServiceType.弹对话:
                    var dialog = PlanetSoldierDialog.Setup(_reachBuilding);
                    if (dialog != null)
                    {
                        dialog.SetText(Strings.GetServiceVars(service.data, "desc"));
                    }
                    break;
                case ServiceData.ServiceType.采蛇兰:
                    // At or above the 蛇兰 cap, a message is shown and the creature stays.
                    if (_pPlayer.properties.GetInteger("蛇兰") >= _pPlayer.properties.GetInteger("蛇兰上限"))
                    {
                        UI.Messages.Show(StringProvider.LoadString("ui","@蛇兰已满"));
                    }
                    else
                    {
                        // Tagged Unclickable and removed at once, so it cannot be collected twice
                        // while the request is in flight.
                        _reachBuilding.SetInternalTags(ESoldierInternalTags.Unclickable);
                        _reachBuilding.DieDelayed(0);
                        int handle = GameConnection.Send(new pelvavio.game.MessageCollectSnorchInfoReq());

                        GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(handle, (object msg) => 
                        {
                            var res = msg as pelvavio.MessageResponse;
                            // Only error code 0 triggers a fresh snorch info request.
                            if (res.error_code == 0u)
                            {
                                RequestSnorchInfo();
                            }
                        }, true);
                    }
                    break;
                case ServiceData.ServiceType.生产信息:
                    var produceDialog = PlanetSoldierProduce.Setup(_reachBuilding);
                    if (produceDialog != null)
                    {
                        produceDialog.SetText();
                    }
                    break;
                case ServiceData.ServiceType.任务物品:
                    // The task item is tagged and removed before PlayerManager is told its id.
                    _reachBuilding.SetInternalTags(ESoldierInternalTags.Unclickable);
                    _reachBuilding.DieDelayed(0);
                    PlayerManager.GetTaskItem(_reachBuilding.id);
                    break;
                case ServiceData.ServiceType.场景交互:
                    var obj = _reachBuilding.gameObject.GetComponent<PlanetSceneObject>();
                    if(obj != null)
                    {
                        obj.Interact();
                    }
                    break;
            }
        }

        /// <summary>
        /// Used both directly and as the AssetInstanced handler, so it fills the UI for whichever
        /// creature _reachBuilding holds at call time.
        /// </summary>
        private void SetInteractUIInfo(object sender,EventArgs args)
        {
            var proxy = sender as UI.UIProxy;
            if (proxy == null)
                return;
            if (_reachBuilding == null)
                return;
            var comp = proxy.GetComponentInChildren<UI.NPCInteractUI>();
            if (comp != null)
            {
                comp.Init(_reachBuilding);
            }
        }

        #endregion

        #region binding events

        /// <summary>
        /// 绑定角色相关
        /// </summary>
        protected void _BindMainSoldier()
        {
            var main = _bPlayer.GetMainSoldier();
            if (main != null)
            {
                main.Register2("IntentChanged", _mainSoldier_IntentChanged);
                // Tells scene listeners about the main soldier together with its owning player.
                _scene.Dispatch("MainSoldierChanged", main, _bPlayer);

                PlayerManager.mainSoldier.Register0("Levelup", _mainSoldier_LevelUp);
            }
            else
            {
                Debug.LogError("no hero for _BindMainSoldier()", this);
            }
        }

        /// <summary>
        /// Scans questionnaire data for one not yet done whose level is at or below the main
        /// player's level. For a match, the soldier with id 63 gets a PlanetSoldierNewTask unless
        /// it already has one, and the callback returns true.
        /// </summary>
        protected void _mainSoldier_LevelUp()
        {
            GameData.ForEachQuestionnaireData((data) =>
            {
                if (!PlayerManager.IsQuestionDone(data.id) && data.level <= PlayerManager.mainPlayer.level)
                {
                    var main2 = _scene.FindSoldierById(63);
                    if (main2 != null && main2.GetComponent<PlanetSoldierNewTask>() == null)
                    {
                        PlanetSoldierNewTask.Setup(main2);
                    }
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// 主角意图
        /// </summary>
        protected void _mainSoldier_IntentChanged(object who_ctx, object intent)
        {
            IIntention point = intent as IIntention;

            if(point != null)
            {
                 if (point.target_who != null)
                 {
                    _StopMouseFx();
                 }
                 else
                 {
                    _PlayMouseFx(point.target_point);
                 }
            }
        }

        private void _StopMouseFx()
        {
            if (_mouseHint != null)
            {
                _mouseHint.enabled = false;
                Media.Helper.WaitForAction.Unsetup(_mouseHint.gameObject);
            }
        }

        private void _PlayMouseFx(Vector3 wrap2d)
        {
            //给鼠标点击位置上添加动效
            if (_mouseHint == null)
            {
                // Created once, then scaled down and put on the MEProjector layer; later calls
                // only reposition it.
                _mouseHint = global::ME.Media.Fx.PlanetStaticFx.CreateStaticFx(_scene, "battlefx/zuobiao");
                if(_mouseHint != null)
                {
                    _mouseHint.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    _mouseHint.layerName = "MEProjector";
                }
            }
            if (_mouseHint != null)
            {
                _mouseHint.enabled = true;
                _mouseHint.SetPosition2d(wrap2d);
                var anim = _mouseHint.GetComponentInChildren<Animator>();
                if (anim != null)
                {
                    // Layer -1 with normalized time 0 restarts the state from the start, so
                    // repeated taps replay the animation.
                    anim.Play("zuobiao", -1, 0.0f);
                }
            }
            // The click sound plays even if the marker could not be created.
            GameAudio.PlayByName("点击地面");
        }

        private void OnSceneLoaded()
        {
            if (_scene == null)
                return;
            _scene.UnregisterEvt("OnLoaded", OnSceneLoaded);
            // Order: snorches first, then task items, then the mission bubbles on NPCs already in
            // the scene.
            CreateSnorches(_pPlayer.snorchCount);
            CreateAllTaskItems();
            BindAllNpcTaskBubble();
        }

        #endregion

        // 当玩家在对剧情角色进行了操作但未完成操作而离开了界面时的处理。  （例如点击了剧情角色会有对话框，但是未点击确认）
        private void OnLoseInterctedNPCFocus()
        {
            // Unsubscribes first, so each selection's subscription fires at most once.
            focusLoseEvent -= OnLoseInterctedNPCFocus;
            if (focusedNPC != null)
            {
                focusedNPC.CleanFollowTarget();
                focusedNPC = null;
            }
        }

        /// <summary>
        /// Clears the ring and fires focusLoseEvent, whose handlers may unsubscribe themselves
        /// during the call.
        /// </summary>
        private void CleanFocus()
        {
            if (_targetHint != null)
            {
                _targetHint.SetTarget(null);
            }
            if (focusLoseEvent != null)
            {
                focusLoseEvent();
            }
        }

        /// <summary>
        /// Only in a HomeSession. It tops up snorches (soldier id 29) to count: with 3 present and
        /// count 5, two are created. It never removes extras. Each new one is placed up to ±20 on x
        /// and z from the "Snorch" point, or from the origin, with a random heading.
        /// </summary>
        public void CreateSnorches(int count)
        {
            if (! (_session is HomeSession))
                return;
            int hasCount = 0;
            _scene.ForEachSoldier_unsafe((soldier) =>
            {
                if (soldier.id == 29)
                    hasCount++;
            });
            var homeTown = _scene.FindPointByName("Snorch");
            Vector3 initSnorchPos = homeTown != null ? new Vector3(homeTown.x,0.0f, homeTown.z):Vector3.zero;
            for (int i = hasCount; i < count; i++)
            {
                PlanetSoldier snorch = _scene.CreateSoldierById(0, _bPlayer, 29, 0);
                if (snorch != null)
                {
                    snorch.SetPosition2d(initSnorchPos + new Vector3(UnityEngine.Random.Range(-20.0f, 20.0f), 0, UnityEngine.Random.Range(-20.0f, 20.0f)));
                    snorch.SetRotation(Quaternion.Euler(0, UnityEngine.Random.Range(0.0f, 360.0f), 0));
                }
            }
            // Replaces any earlier schedule. For example, next 1000 and now 940 invoke
            // RequestSnorchInfo after 60 s; a time already past is logged and nothing is
            // scheduled.
            if (_pPlayer.nextProduceSnorchTime > 0)
            {
                CancelInvoke("RequestSnorchInfo");
                if (_pPlayer.nextProduceSnorchTime <= GameTime.seconds)
                {
                    Debug.LogError("RequestSnorchInfo: " + _pPlayer.nextProduceSnorchTime + "<=" + GameTime.seconds);
                    return;
                }
                Invoke("RequestSnorchInfo", _pPlayer.nextProduceSnorchTime - GameTime.seconds);
            }
        }

        public void CreateTaskItem(int itemID)
        {
            if (!(_session is HomeSession))
                return;
            // Uses the same "Snorch" spawn point and ±20 scatter as the snorches.
            var homeTown = _scene.FindPointByName("Snorch");
            Vector3 initSnorchPos = homeTown != null ? new Vector3(homeTown.x, 0.0f, homeTown.z) : Vector3.zero;
            PlanetSoldier taskItem = _scene.CreateSoldierById(0, _bPlayer, itemID, 0);

            if (taskItem != null)
            {
                taskItem.SetPosition2d(initSnorchPos + new Vector3(UnityEngine.Random.Range(-20.0f, 20.0f), 0, UnityEngine.Random.Range(-20.0f, 20.0f)));
                taskItem.gameObject.name = "taskItem";
            }
        }

        public void CreateAllTaskItems()
        {
            List<int> taskIDs = PlayerManager.GetProcessingTaskIDs();
            for (int i = 0, len = taskIDs.Count; i < len; i++)
            {
                var taskData = GameData.LoadTaskData(taskIDs[i]);
                if (taskData != null
                    && taskData.GetTaskTarget() == TaskData.TaskTarget.TaskItem)
                {
                    // int.Parse throws if tarParam is not an integer.
                    int itemID = int.Parse(taskData.tarParam);
                    // The item is created through the controller GameStory returns, not
                    // necessarily this instance.
                    HomeController home = GameStory.GetController<HomeController>();
                    if (home != null)
                    {
                        home.CreateTaskItem(itemID);
                    }
                }
            }
        }

        private void RequestSnorchInfo()
        {
            // Sends the request without waiting for a reply here.
            GameConnection.Send(new pelvavio.game.MessageGetSnorchInfoReq());
        }
        //关闭某界面后调用(保证最新场景状态)
        private void RefreshSceneObjectState(System.Object name,System.Object frame)
        {
            var s_name = name as string;
            // Only closing 石板界面 refreshes the scene; other UI names are ignored.
            if(s_name == "石板界面")
            {
                _scene.ForEachSoldier_unsafe((_soldier) =>
                {
                    //修改场景中的冥想石板状态
                    var service = _soldier.GetService(0);
                    if (service != null && service.data.serviceType == ServiceData.ServiceType.场景交互)
                    {
                        var scenObj = _soldier.gameObject.GetComponent<PlanetSceneObject>();
                        if (scenObj != null)
                            scenObj.RefreshState();
                    }
                });
            }
        }

        /// <summary>
        /// 获取场景中固定id的PlanetSoldier
        /// </summary>
        public PlanetSoldier GetPlanetSoldier(int id)
        {
            // Scans every soldier: if several share the id, the last one visited wins; if none
            // matches, returns null.
            PlanetSoldier soldier = null;
            _scene.ForEachSoldier_unsafe((_soldier) =>
            {
                if(_soldier.id == id)
                {
                    soldier = _soldier;
                }
            });
            return soldier;
        }

        /// <summary>
        /// 绑定所有临时剧情NPC
        /// </summary>
        public void BindAllNpcTaskBubble()
        {
            // Groups unfinished tasks by accept NPC and hand-in NPC, where 0 means no NPC. For
            // example, task 101 (accept 5, hand-in 7) and 102 (accept 5, hand-in 0) give accept
            // {5: [101, 102]} and hand-in {7: [101]}. Each scene soldier whose id appears then
            // gets a mission bubble, true for accept and false for hand-in.
            List<int> _unFinishedtaskIDs = PlayerManager.GetUnFinishedTaskIDs();

            TaskData _taskData = null;
            //设置NPC-交付任务关系
            Dictionary<int,List<int>> npc2AcceptTaskIDs = new Dictionary<int, List<int>>();
            Dictionary<int, List<int>> npc2HandinTaskIDs = new Dictionary<int, List<int>>();

            int _handinNPC = 0;
            int _acceptNPC = 0;

            for (int i = 0, len = _unFinishedtaskIDs.Count; i < len; i++)
            {
                _taskData = GameData.LoadTaskData(_unFinishedtaskIDs[i]);
                _handinNPC = _taskData.handinNPC;
                _acceptNPC = _taskData.acceptNPC;
                if (_handinNPC != 0)
                {
                    if (!npc2HandinTaskIDs.ContainsKey(_handinNPC))
                    {
                        npc2HandinTaskIDs.Add(_handinNPC,new List<int>());
                    }
                    npc2HandinTaskIDs[_handinNPC].Add(_taskData.id);
                }
                if (_acceptNPC != 0)
                {
                    if (!npc2AcceptTaskIDs.ContainsKey(_acceptNPC))
                    {
                        npc2AcceptTaskIDs.Add(_acceptNPC,new List<int>());
                    }
                    npc2AcceptTaskIDs[_acceptNPC].Add(_taskData.id);
                }
            }

            // Key snapshots used for the id lookups inside the per-soldier callback.
            List<int> acceptNpcs = new List<int>(npc2AcceptTaskIDs.Keys);
            List<int> handinNpcs = new List<int>(npc2HandinTaskIDs.Keys);

           //查找临时任务NPC
           
            _scene.ForEachSoldier_unsafe((_soldier) =>
            {
                if(acceptNpcs.IndexOf(_soldier.id)>=0)
                {
                    PlanetSoldierBubbleMission.SetupMissionBubble(_soldier, npc2AcceptTaskIDs[_soldier.id], true);
                }
                if(handinNpcs.IndexOf(_soldier.id) >= 0)
                {
                    PlanetSoldierBubbleMission.SetupMissionBubble(_soldier, npc2HandinTaskIDs[_soldier.id], false);
                }
            });

        }

    }

}
