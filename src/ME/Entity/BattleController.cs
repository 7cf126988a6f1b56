/*
 * Turns player input during a battle into orders for the player's main soldier, and keeps the
 * on-screen hints in step with that soldier. Raycasts, clicks, drags and zooms are first offered
 * to, or checked against, the galaxy, friend-galaxy and nebulae switches on Controller. Input that
 * gets past them is then filtered by the touch freeze, the battle state and any pending scene wait
 * before it reaches the soldier as a move, skill or pickup intent. Entering the Ready state places
 * the main soldier; when a DeployPoint decorator exists, this runs through a coroutine that
 * freezes touch, plays a deploy effect and only then begins the scene and binds the soldier's
 * events. Those bindings drive the target ring, the click marker and the boss indicator, and
 * OnDestroy unregisters them.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using LuaInterface;
using ME.Media.Actor;

namespace ME.Entity
{
	using Scene;
	using Media.Fx;
	using Media.Helper;

	[LuaBind]
	public class BattleController : Controller, ISoundThread
	{
		/// <summary>
		/// Incremented by every call to OnPlayerClick, including clicks that are then ignored;
		/// OnDestroy reports the total to GameAnalytics.
		/// </summary>
		protected int _clickcounter;

		private int _reviveCount = 10;
		public int artAddHitpoint = 500;

		/// <summary>
		/// 相机的跟随使能
		/// </summary>
		protected bool _cameraLock;

		/// <summary>
		/// 目标指示
		/// </summary>
		protected PlanetTargetHint _targetHint;

		/// <summary>
		/// 点击出来的坐标
		/// </summary>
		protected PlanetStaticFx _mouseHint;

		/// <summary>
		/// boss指示
		/// </summary>
		protected PlanetIndicator _indeicatorHint;

		/// <summary>
		/// Set for the length of the deploy coroutine; while it is true, _IsClickAvailable returns
		/// false, so raycasts and clicks are dropped.
		/// </summary>
		private bool _touchFrozen;

		/// <summary>
		/// Soldier whose OnStateChanged event is subscribed for the target ring; it is swapped in
		/// _mainSoldier_TargetChanged and unsubscribed in OnDestroy.
		/// </summary>
		private PlanetSoldier _targetSoldier;
		/// <summary>
		/// Soldier the boss indicator points at, set by SetPlanetIndicatorTarget; it is kept so
		/// _BindMainSoldier can create the indicator later if no main soldier existed at first.
		/// </summary>
		private PlanetSoldier _bossSoldier;

		/// <summary>
		/// One-slot buffer reused by RaycastNonAlloc, so OnRaycast allocates nothing per ray and
		/// only ever reads a single hit.
		/// </summary>
		private RaycastHit[] _hitInfos;
		/// <summary>
		/// Preview capsule built by CreateTempCapsule; DestroyTempCapsule removes it and replays
		/// its position as a click.
		/// </summary>
		private PlanetSoldier _tempCapsule;


		public event Action<PlanetSoldier> soldierSpawnHandler;

		public event Action reviveCountHandler;
		/// <summary>
		/// Battle sounds are reported only from Run onward; this relies on every EBattleState value
		/// before Run comparing lower.
		/// </summary>
		public ESoundFlags soundFlags { get { return _scene.state < EBattleState.Run ? ESoundFlags.None : ESoundFlags.Battle; } }

		public bool cameraLocked
		{
			get
			{
				return _cameraLock;
			}
			set
			{
				// The value is compared first, so _OnEnableLockChanged, which refocuses the camera
				// and rewires the position handler, runs only on a real change.
				if (_cameraLock != value)
				{
					_cameraLock = value;
					_OnEnableLockChanged();
				}
			}
		}

		protected override void Awake()
		{
			base.Awake();

			GameAudio.Push(this);
			// Writes the field directly rather than going through cameraLocked, so no soldier
			// hookup runs here; the lock is applied once the soldier exists.
			_cameraLock = !GameInstance.GetOption(EGameOptions.FreeCamera);

			_targetHint = PlanetTargetHint.CreateTargetHint(this.gameObject, "red ring", 0xFFFFFF);

			_scene.RegisterEvt("StateChanged", this.OnSceneStateChange);

            _hitInfos = new RaycastHit[1];
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			GameAnalytics.BattleClick(_clickcounter);

			GameAudio.Pop(this);

			// 移除指示器
			if (_targetHint != null)
			{
				GameObject.DestroyImmediate(_targetHint);
				_targetHint = null;
			}
			if (_mouseHint != null)
			{
				GameObject.DestroyImmediate(_mouseHint.gameObject);
				_mouseHint = null;
			}
            if (_indeicatorHint != null)
            {
                GameObject.DestroyImmediate(_indeicatorHint.gameObject);
                _indeicatorHint = null;
            }

			if (_scene != null)
			{
				_scene.UnregisterEvt("StateChanged", this.OnSceneStateChange);
			}

			var soldier = _bPlayer.GetMainSoldier();
            if (soldier != null)
            {
                soldier.Unregister1("TargetChanged", this._mainSoldier_TargetChanged);
                soldier.Unregister2("IntentChanged", this._mainSoldier_IntentChanged);
                soldier.Unregister2("IntentExited", this.OnReachSoldier);
            }
            if (_targetSoldier != null)
            {
                _targetSoldier.Unregister1("OnStateChanged", OnTargetStateChanged);
            }
            if (_bossSoldier != null)
            {
                _bossSoldier.Unregister1("OnStateChanged", OnBossStateChanged);
            }

		}

		private void OnSceneStateChange(object sender)
		{
			if (_scene == null)
				return;

			switch (_scene.state)
			{
				// Ready is the only state handled: the preview capsule is dropped and the main
				// soldier is placed.
				case EBattleState.Ready:
					{
						GameAudio.Push(this);

						DestroyTempCapsule();

						// Places the soldier at a decorator flagged DeployPoint and dispatches the
						// put result as MainSoldierPut; the lambda returns true on a match.
						_scene.ForEachDecorator(decorator =>
						{
							if ((decorator.mode & EDecoratorMode.DeployPoint) != EDecoratorMode.NONE)
							{
								_scene.Dispatch("MainSoldierPut", (object)TryCreateMainSoldier(decorator.position2d, false));
								return true;
							}
							return false;
						});

						// If the soldier is still available after the decorator pass, no deploy
						// point placed it, so the scene's represent position is used instead.
						if (_bPlayer.IsMainSoldierAvailable())
						{
							Debug.LogWarning("场景没有出生点");
							_scene.Dispatch("MainSoldierPut", (object)TryCreateMainSoldier(_scene.represent.pos2dWrap, false));
						}
					}
					break;

			}
		}

		/// <summary>
		/// 在指定坐标生成玩家主角
		/// </summary>
		public EPutResult TryCreateMainSoldier(Vector3 wrap2d, bool check_collide)
		{
			// Returns Duplicated once the soldier is no longer available, Null when there is no
			// prototype or no main template, Collided when check_collide is set and the cell is
			// unreachable for the soldier's agent type, and Pass after creation has started.
			if (_bPlayer.IsMainSoldierAvailable())
			{
				// The cell comes from the x and z of the wrapped position; only the collision
				// check uses it.
				var planetCell = _scene.grid.GetPlanetCell(wrap2d.x, wrap2d.z);

				var player = _bPlayer.prototype;
				if (player != null)
				{
					var mainCapsule = player.GetMainSoldier();
					if (mainCapsule != null)
					{
						if (check_collide)
						{
							if (!_scene.grid.IsUnreachable(mainCapsule.data.agentType, planetCell))
							{
								CreateMainSoldierSandworm(wrap2d);
								return EPutResult.Pass;
							}
							return EPutResult.Collided;
						}
						else
						{
							CreateMainSoldierSandworm(wrap2d);
							return EPutResult.Pass;
						}
					}
				}
				return EPutResult.Null;
			}
			return EPutResult.Duplicated;
		}


		/// <summary>
		/// Shows a preview capsule at the clicked point; the capsule is built once and only moved
		/// on later calls, and an unreachable cell leaves it where it was.
		/// </summary>
		private void CreateTempCapsule(Vector3 wrap2d, Vector3 pos3d)
		{
			var planetCell = _scene.grid.GetPlanetCell(wrap2d.x, wrap2d.z);
			if (_scene.grid.IsUnreachable(planetCell.x, planetCell.y))
				return;
			if (_tempCapsule == null)
			{
				var go = ME.Utils.GameObjectEx.Create();
				_tempCapsule = go.AddComponent<PlanetSoldier>();

				var capsule_data = GameData.LoadSoldierDataByKind(ESoldierKind.Capsule);
				if (capsule_data != null)
				{
					_tempCapsule.OnCreated(_scene, _session);
					_tempCapsule.SetSoldierData(capsule_data);
					_tempCapsule.actorProxy.AddFilter(new Media.Fx.AlphaShaderReplacement());
				}
			}
			if (_tempCapsule != null)
			{
				// Without an enemy Home soldier, the capsule keeps the default direction
				// Vector3.left.
				var mainCapsuleDir = Vector3.left;

				var enemy = _bPlayer.enemy;
				if (enemy != null)
				{
					var mainCapsule = enemy.FindSoldierByKind(ESoldierKind.Home);
					if (mainCapsule != null)
					{
						mainCapsuleDir = Vector3.Normalize(mainCapsule.Direction(wrap2d));
					}
				}

				_tempCapsule.SetPosition2d(wrap2d);
				// The capsule is rotated to look along the negated direction computed from the
				// enemy Home.
				_tempCapsule.SetRotation(Quaternion.LookRotation(-mainCapsuleDir));

				_scene.Dispatch("TempCapsulePut", _tempCapsule);
			}
		}

		private void DestroyTempCapsule()
		{
			if (_tempCapsule != null)
			{
				var pos2d = _tempCapsule.position2d;
				var pos3d = _tempCapsule.position3d;
				GameObject.DestroyImmediate(_tempCapsule.gameObject);
				_tempCapsule = null;
				// eventData is null because no pointer event exists; OnPlayerClick uses only the
				// positions.
				OnPlayerClick(null, pos2d, pos3d);// 这里做个假的自动点击代替
			}
		}

		/// <summary>
		/// Gate shared by OnRaycast and OnPlayerClick; overrides can add conditions, while the base
		/// blocks only while touch is frozen.
		/// </summary>
		protected virtual bool _IsClickAvailable()
		{
			if (_touchFrozen)
				return false;
			return true;
		}

		protected override bool OnRaycast(Ray ray)
		{
			// Each switch gets the ray first, and a true result ends handling, so the switches
			// take priority over battle input.
			if (Controller.galaxySwitch != null)
			{
				if (Controller.galaxySwitch.OnRaycast(ray))
					return true;
			}

			if (Controller.friendGalaxySwitch != null)
			{
				if (Controller.friendGalaxySwitch.OnRaycast(ray))
					return true;
			}

			if (Controller.nebulaeSwitch != null)
			{
				if (Controller.nebulaeSwitch.OnRaycast(ray))
					return true;
			}

			if (!_IsClickAvailable())
				return false;

			// Orders from a direct hit are accepted only in the Run and Harvest states.
			if (_scene.state != EBattleState.Run && _scene.state != EBattleState.Harvest)
				return false;

			// While the scene has a PlayerClick wait pending, the raycast gives the soldier no
			// order.
			if (_scene.IsPending("PlayerClick"))
				return false;

			var soldier = _bPlayer.GetMainSoldier();
			if (soldier == null || soldier.isDead || soldier.isManaged)
				return false;

            // Only colliders on the SelectableSceneCollider layer are tested, and only the first
            // reported hit is read, because the buffer has one slot.
            if (Physics.RaycastNonAlloc(ray, _hitInfos, float.MaxValue, 1 << Consts.SelectableSceneCollider) > 0)
            {
                RaycastHit closetHit = _hitInfos[0];
                var closetCol = closetHit.collider;
                if (closetCol != null)
                {
                    var attackTarget = closetCol.GetComponentInParent<PlanetSoldier>();
                    if (attackTarget != null)
                    {
                        // Fragment pickup: threats are cleared, behaviour is restarted and
                        // Unclickable is set until OnReachSoldier clears it when the intent exits.
                        if ((attackTarget.data.mode & ESoldierMode.FragFlag) != 0)
                        {
                            soldier.threats.Clear();
                            soldier.RestartBehaviour();
                            soldier.SetInternalTags(ESoldierInternalTags.Unclickable);
                            soldier.SetIntentSoldier(attackTarget, 5f, false);
                            if (_targetHint != null)
                            {
                                _targetHint.SetTarget(attackTarget);
                            }
                            Debug.Log("找到碎片了");
                            GameAudio.PlayByName("战斗内选中目标");
                            return true;
                        }

                        // The hit soldier's position is treated as a point with precision 1.5; if
                        // an attack is already casting and resolves to the same target there, no
                        // new order is issued.
                        var pos2d = attackTarget.position2d;
                        var atk = soldier.shapes.GetAttack();
                        var bCastToGround = true;
                        float precision = 1.5f;
                        if (atk != null && atk.isCasting)
                        {
                            var target = atk.TryGetTarget(pos2d, precision, attackTarget);
                            if (atk.target.CompareTo(target))
                            {
                                bCastToGround = false;
                            }
                        }

                        if (bCastToGround)
                        {
                            // The current shape must cancel first; the attack is then tried at the
                            // point and becomes the skill intent on Pass, otherwise it is
                            // discarded and the soldier is ordered to move to the point.
                            if (soldier.shapes.Cancel())
                            {
                                if (atk != null)
                                {
                                    if (atk.UseAt(pos2d, precision, false) == ESkillUseResult.Pass)
                                    {
                                        soldier.threats.Clear();
                                        soldier.SetIntentSkill(atk);
                                        return true;
                                    }
                                    else
                                    {
                                        atk.Discard();
                                    }
                                }
                                // Holding LeftShift passes false as the second argument.
                                soldier.SetIntentPoint(pos2d, !Input.GetKey(KeyCode.LeftShift));
                            }
                            else
                            {
                                Debug.LogWarning("无法打断当前技能");
                                bCastToGround = false;
                            }
                        }

                        // Any hit on a soldier reports the ray as handled, even when the current
                        // skill could not be interrupted.
                        return true;
                    }
                }
            }
			return false;
		}

		protected override void OnPlayerDoubleClick(PointerEventData eventData)
		{
			// Focuses on the main soldier only with a two-finger touch or LeftControl held, and
			// never for a soldier tagged Recycled.
			if (Input.touchCount == 2 || Input.GetKey(KeyCode.LeftControl))
			{
				var soldier = _bPlayer.GetMainSoldier();
				if (soldier != null && (soldier.tags & ESoldierTags.Recycled) == ESoldierTags.NONE)
				{
					soldier.Focus(false);
				}
			}
		}

		protected override void OnPlayerClick(PointerEventData eventData, Vector3 wrap2d, Vector3 pos3d)
		{
			_clickcounter++;

			// A switch that is in the galaxy view, or moving to or from it, swallows the click;
			// other switch states fall through.
			if (Controller.galaxySwitch != null)
			{
				switch (Controller.galaxySwitch.state)
				{
					case SwitchBase.EState.InGalaxy:
					case SwitchBase.EState.ToGalaxy:
					case SwitchBase.EState.ToPlanet:
						return;
				}
			}

			if (Controller.friendGalaxySwitch != null)
			{
				switch (Controller.friendGalaxySwitch.state)
				{
					case SwitchBase.EState.InGalaxy:
					case SwitchBase.EState.ToGalaxy:
					case SwitchBase.EState.ToPlanet:
						return;
				}
			}

			if (Controller.nebulaeSwitch != null)
			{
				switch (Controller.nebulaeSwitch.state)
				{
					case SwitchBase.EState.InGalaxy:
					case SwitchBase.EState.ToGalaxy:
					case SwitchBase.EState.ToPlanet:
						return;
				}
			}

			if (!_IsClickAvailable())
				return;


			// In Prepare, a click only looks for a LegendaryLeader within radius 5 and dispatches
			// BossView for the first one found; in Ready, clicks are ignored.
			if (_scene.state == EBattleState.Prepare)
			{
				var results = _scene.FindInSphere(wrap2d, 5f);
				int i, results_cnt = results.Count;
				PlanetSoldier soldier = null;
				for (i = 0; i < results_cnt; ++i)
				{
					soldier = results[i];
					if (soldier.cat == ESoldierCat.LegendaryLeader)
					{
						_scene.Dispatch("BossView", soldier);
						break;
					}
				}
				return;
			}
			else if (_scene.state == EBattleState.Ready)
			{
				return;
			}

			// A pending PlayerClick wait receives the point, and a non-null result from the
			// OnPlayerClick script also consumes the click, before the soldier gets any order.
			if (_scene.IsPending("PlayerClick"))
			{
				_scene.Dispatch("PlayerClick", wrap2d);
				return;
			}
			if (_scene.InvokeScript("OnPlayerClick", wrap2d) != null)
			{
				return;
			}


			var soldier_ = _bPlayer.GetMainSoldier();
			if (soldier_ != null)
			{
				if (soldier_.isDead)
					return;
				if (soldier_.isManaged)
					return;

				// A fragment must lie within 0.1 of the click, and it gets the same pickup order
				// as in OnRaycast.
				var fragTarget = _scene.FindSoldier(wrap2d, 0.1f, soldier => ((soldier.data.mode & ESoldierMode.FragFlag) != ESoldierMode.NONE));
				if (fragTarget != null)
				{
					soldier_.threats.Clear();
					soldier_.RestartBehaviour();
					soldier_.SetInternalTags(ESoldierInternalTags.Unclickable);
					soldier_.SetIntentSoldier(fragTarget, 5f, false);
					if (_targetHint != null)
					{
						_targetHint.SetTarget(fragTarget);
					}
					Debug.Log("找到碎片了");
					GameAudio.PlayByName("战斗内选中目标");
					return;
				}

				// A ranged spell at the point comes first; any result other than Null, success or
				// failure alike, ends the click.
				var ss_result = soldier_.UseSpellWithRangeAt(wrap2d);
				switch (ss_result)
				{
					case ESkillUseResult.Null:
						break;
					default:
						return;
				}

				var atk = soldier_.shapes.GetAttack();
				var bCastToGround = true;
				float precision = 1.5f;
				// As in OnRaycast, an attack already casting whose target at this point matches
				// its current one is left alone.
				if (bCastToGround && atk != null && atk.isCasting)
				{
					var target = atk.TryGetTarget(wrap2d, precision);
					if (atk.target.CompareTo(target))
					{
						bCastToGround = false;
					}
				}
				if (bCastToGround)
				{
					// With StopAutoAttack set, the click is a plain move, without cancelling the
					// current shape or trying the attack.
					if (soldier_.CheckStates(EVolatileState.StopAutoAttack))
					{
						soldier_.SetIntentPoint(wrap2d, !Input.GetKey(KeyCode.LeftShift));
						return;
					}

					if (soldier_.shapes.Cancel())
					{
						if (atk != null)
						{
							if (atk.UseAt(wrap2d, precision, false) == ESkillUseResult.Pass)
							{
								soldier_.threats.Clear();
								soldier_.SetIntentSkill(atk);
								// The ground marker stops because the order is a skill rather than
								// a move to a point.
								_StopMouseFx();
								return;
							}
							else
							{
								atk.Discard();
							}
						}
						soldier_.SetIntentPoint(wrap2d, !Input.GetKey(KeyCode.LeftShift));
					}
					else
					{
						Debug.LogWarning("无法打断当前技能");
					}
				}
			}
			else
			{
				Debug.LogWarning("角色不存在或操作锁定");
			}
		}

		/// <summary>
		/// Removes the handler first, so repeated calls never subscribe twice; when locked, it
		/// focuses the soldier and refocuses on every move through _mainSoldier_PositionChanged. It
		/// does nothing while no main soldier exists.
		/// </summary>
		protected void _OnEnableLockChanged()
		{
			var soldier = _bPlayer.GetMainSoldier();
			if (soldier != null)
			{
				soldier.PositionChanged -= _mainSoldier_PositionChanged;
				if (_cameraLock)
				{
					soldier.Focus(true);
					soldier.PositionChanged += _mainSoldier_PositionChanged;
				}
			}

		}

		/// <summary>
		/// Uses the deploy coroutine while the soldier is still available; otherwise it only moves
		/// the existing soldier.
		/// </summary>
		public void CreateMainSoldierSandworm(Vector3 wrap2d)
		{
			if (_bPlayer.IsMainSoldierAvailable())
			{
				StartCoroutine(_CreateMainSoldierSandworm(_bPlayer, wrap2d));
			}
			else
			{
				_bPlayer.GetMainSoldier().SetPosition2d(wrap2d);
			}
		}

		/// <summary>
		/// Synchronous variant without the deploy effect; if the soldier is no longer available,
		/// the existing one is moved instead.
		/// </summary>
		public void CreateMainSoldier(Vector3 wrap2d)
		{
			if (_bPlayer.IsMainSoldierAvailable())
			{
				CreateMainSoldier(_bPlayer, wrap2d);
			}
			else
			{
				var mainSoldier = _bPlayer.GetMainSoldier();
				if (mainSoldier != null)
				{
					mainSoldier.SetPosition2d(wrap2d);
				}
				else
				{
					Debug.LogError("hero already sent, but instance is null");
				}
			}
		}

		protected void CreateMainSoldier(PlanetPlayer player, Vector3 wrap2d)
		{
			// SendMainSoldier runs before creation, and the scene begins only after the soldier is
			// positioned; binding comes last because it reads the soldier through GetMainSoldier.
			player.SendMainSoldier();

			_scene.HideArea();
			_scene.Focus(wrap2d);

			var prefs_bt = GameData.GetStrPref("手操BT");

			var mainSoldier_inst = player.CreateMainSoldierByTemplate(0, prefs_bt);
			mainSoldier_inst.SetInternalTags(ESoldierInternalTags.MainSoldierSCT);
			mainSoldier_inst.SetPosition2d(wrap2d);

			_scene.Begin();

			_BindMainSoldier();
		}

		protected IEnumerator _CreateMainSoldierSandworm(PlanetPlayer battlePlayer, Vector3 wrap2d)
		{
			PlanetDecorator sandworm = null;
			// Records a DeployPoint decorator; with none, the synchronous CreateMainSoldier path
			// runs instead.
			_scene.ForEachDecorator(decorator =>
			{
				if ((decorator.mode & EDecoratorMode.DeployPoint) != EDecoratorMode.NONE)
				{
					sandworm = decorator;
					return true;
				}
				return false;
			});
			if (sandworm == null)
			{
				CreateMainSoldier(battlePlayer, wrap2d);
			}
			else
			{
				// This runs before the first yield, so it happens inside the StartCoroutine call
				// itself, before OnSceneStateChange checks availability again.
				battlePlayer.SendMainSoldier();

				// Touch stays frozen until the soldier is created and the scene has begun, so
				// clicks during the effect are dropped.
				_touchFrozen = true;
				_scene.HideArea();
				{
					var asset = ME.Assets.RequestActivity.CreateAsset<GameObject>("battlefx/role play");
					if (asset != null)
					{
						// Each asset request is waited on until it is done, plus one more frame,
						// and its reference is then released; a null request skips the wait.
						while (!asset.isDone)
							yield return 1;
						yield return 1;

						asset.RemoveReference();
					}
				}
				{
					var asset = ME.Assets.RequestActivity.CreateAsset<GameObject>("battlefx/sandworm appear");
					if (asset != null)
					{
						while (!asset.isDone)
							yield return 1;
						yield return 1;

						asset.RemoveReference();
					}
				}

				// 原本应该是沙虫，现在把这个东西重用了
				var sandworm_proxy = sandworm.actorProxy;
				// The decorator's object is scheduled for destruction after 2 seconds while its
				// animation state "2" plays.
				WaitForDestroy.Setup(2f, sandworm_proxy.gameObject, sandworm_proxy.gameObject);
				sandworm_proxy.CrossFade("2");

				_scene.Focus(wrap2d);
				_scene.PlayFx(0, 90, wrap2d);

				// Short pause between the effect and the soldier's appearance.
				yield return new WaitForSeconds(0.3f);

				var prefs_bt = GameData.GetStrPref("手操BT");

				var mainSoldier_inst = battlePlayer.CreateMainSoldierByTemplate(0, prefs_bt);
				mainSoldier_inst.SetInternalTags(ESoldierInternalTags.MainSoldierSCT | ESoldierInternalTags.AlwaysLookAtTarget);
				mainSoldier_inst.Offset(wrap2d, 12);// 把高度提一下

				// Applies the camera lock now that the soldier exists.
				_OnEnableLockChanged();

				_scene.Dispatch("MainSoldierCreated", mainSoldier_inst, _bPlayer);
				_scene.InvokeScript("OnMainSoldierCreated", mainSoldier_inst, _bPlayer, this);

				// The scene's Begin and the event binding wait a further second after the creation
				// events.
				yield return new WaitForSeconds(1f);

				_touchFrozen = false;
				_scene.Begin();

				_BindMainSoldier();
			}
		}

		protected void _BindMainSoldier()
		{
			var soldier = _bPlayer.GetMainSoldier();
			if (soldier != null)
			{
				// These registrations are matched by the unregistrations in OnDestroy.
				soldier.Register1("TargetChanged", this._mainSoldier_TargetChanged);
				soldier.Register2("IntentChanged", this._mainSoldier_IntentChanged);
				soldier.Register2("IntentExited", this.OnReachSoldier);

				_scene.Dispatch("MainSoldierChanged", soldier, _bPlayer);

				// The boss indicator needs a main soldier, so a boss that was set earlier gets its
				// indicator here.
				if (_indeicatorHint == null && _bossSoldier != null)
				{
					SetPlanetIndicatorTarget(_bossSoldier);
				}
			}
			else
			{
				Debug.LogError("no hero for _BindMainSoldier()", this);
			}
		}

		/// <summary>
		/// Frees the click marker under memory pressure; _PlayMouseFx recreates it on its next use.
		/// </summary>
		[NoToLua]
		public override void OnMemorySuppress(EMemoryDrainType type)
		{
			base.OnMemorySuppress(type);

			if (_mouseHint != null)
			{
				GameObject.DestroyImmediate(_mouseHint.gameObject);
				_mouseHint = null;
			}
		}

		private void _StopMouseFx()
		{
			if (_mouseHint != null)
			{
				// The marker is disabled rather than destroyed, so the next click reuses it.
				_mouseHint.enabled = false;
				WaitForAction.Unsetup(_mouseHint.gameObject);
			}
		}

		private void _PlayMouseFx(Vector3 wrap2d)
		{
			// The marker is created lazily at 0.1 scale on the MEProjector layer.
			if (_mouseHint == null)
			{
				_mouseHint = PlanetStaticFx.CreateStaticFx(_scene, "battlefx/zuobiao");
				_mouseHint.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				_mouseHint.layerName = "MEProjector";
			}
			_mouseHint.enabled = true;
			_mouseHint.SetPosition2d(wrap2d);
			if (_mouseHint != null)
			{
				var animator = _mouseHint.GetComponentInChildren<Animator>();
				if (animator != null)
				{
					// Replays the animation from time 0 on every call, so repeated clicks restart
					// it.
					animator.Play("zuobiao", -1, 0f);
				}
			}
			GameAudio.PlayByName("点击地面");
		}

		protected void _mainSoldier_IntentChanged(object who_ctx, object intent)
		{
			// An intent with a soldier target hides the marker, a point intent shows it at that
			// point, and any other intent object is ignored.
			var iobject = intent as IIntention;
			if (iobject != null)
			{
				if (iobject.target_who != null)
				{
					_StopMouseFx();
				}
				else
				{
					_PlayMouseFx(iobject.target_point);
				}
			}
		}

		protected void _mainSoldier_TargetChanged(object who_ctx)
		{
			var who = who_ctx as PlanetSoldier;
			if (who != null)
			{
				var target = who.target;
				// Moves the OnStateChanged subscription from the previous target to the new one;
				// the ring is shown only for a living target.
				if (_targetSoldier != null)
				{
					_targetSoldier.Unregister1("OnStateChanged", OnTargetStateChanged);
				}
				if (target != null)
				{
					_targetHint.SetTarget(target.isAlive ? target : null);
					GameAudio.PlayByName("战斗内选中目标");
					_targetSoldier = target;
					_targetSoldier.Register1("OnStateChanged", OnTargetStateChanged);
				}
				else
				{
					_targetHint.SetTarget(null);
				}
			}
		}

		private void OnTargetStateChanged(object soldier)
		{
			// Hides the ring while the target is invisible or dead, and shows it again once it is
			// alive and visible.
			if (_targetSoldier.isInvisible)
            {
				_targetHint.SetTarget(null);
			}
            else
            {
				_targetHint.SetTarget(_targetSoldier.isAlive ? _targetSoldier : null);
			}
		}

		protected override bool OnDragProcess(PointerEventData eventData)
		{
			if (Controller.galaxySwitch != null)
			{
				if (Controller.galaxySwitch.OnDragProcess(eventData))
					return true;
			}

			if (Controller.friendGalaxySwitch != null)
			{
				if (Controller.friendGalaxySwitch.OnDragProcess(eventData))
					return true;
			}

			if (Controller.nebulaeSwitch != null)
			{
				if (Controller.nebulaeSwitch.OnDragProcess(eventData))
					return true;
			}

			// With the camera locked on an existing main soldier, the drag is reported as handled,
			// as the switches do when they take it.
			return _cameraLock && _bPlayer.GetMainSoldier() != null;
		}

		protected override bool OnZoomProcess(float deltaZoomMag)
		{
			// Zoom is passed on only while the nebulae switch is in its OnPlanet state.
			if (Controller.nebulaeSwitch != null && Controller.nebulaeSwitch.state == SwitchBase.EState.OnPlanet)
			{
				Controller.nebulaeSwitch.OnZoomProcess(deltaZoomMag);
				return true;
			}
			return false;
		}

		protected void _mainSoldier_PositionChanged(object sender, EventArgs e)
		{
			// Refocuses the camera on every position change while locked.
			if (_cameraLock)
			{
				var entity = sender as PlanetEntity;
				if (entity != null)
				{
					entity.Focus();
				}
			}
		}

		private void OnReachSoldier(object arg0, object arg1)
		{
			// Runs when an intent exits: the marker stops, and Unclickable, set for fragment
			// pickups, is cleared after any intent.
			_StopMouseFx();
			var mainSoldier = _bPlayer.GetMainSoldier();
			if (mainSoldier != null)
			{
				mainSoldier.ClearInternalTags(ESoldierInternalTags.Unclickable);
			}

			var intention = arg1 as IIntention;
			if (intention == null)
            {
				return;
            }
			PlanetSoldier soldier = intention.target_who;
			if (soldier == null)
            {
				return;
            }

			// Only fragment targets count; the count lives on a SkirmishSession, so under any
			// other session the pickup is skipped and the fragment stays.
			if ((soldier.data.mode & ESoldierMode.FragFlag) == ESoldierMode.NONE)
            {
				return;
			}

			// 捡到碎片
			var _session = this._session as SkirmishSession;
			if (_session == null)
            {
				return;
            }
			_session.fragCount++;
			Debug.Log("捡到碎片啦！！！！！");
			// Removes the collected fragment with no delay.
			soldier.DieDelayed(0f);
		}

		protected override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// 重生点数
		/// </summary>
		public int reviveCount
		{
			get { return _reviveCount; }
			// Fires reviveCountHandler on every assignment, even when the value is unchanged.
			set
			{
				_reviveCount = value;
				if (reviveCountHandler != null)
					reviveCountHandler();
			}
		}
		/// <summary>
		/// Creates the indicator once, anchored on the main soldier and only if that soldier
		/// exists; the boss is recorded either way, and its OnStateChanged subscription is moved
		/// over from the previous boss.
		/// </summary>
		public void SetPlanetIndicatorTarget(PlanetSoldier soldier)
        {
			var player = _bPlayer.GetMainSoldier();
            if (_indeicatorHint == null && player != null)
            {
				_indeicatorHint = PlanetIndicator.CreateIndicator(_scene, player, "battlefx/zhixiang01");
				_indeicatorHint.localScale = new Vector3(2f, 2f, 2f);
				_indeicatorHint.layerName = "MEProjector";
				_indeicatorHint.enabled = true;
				_indeicatorHint.SetNoneTarget();
			}

			if (_indeicatorHint != null)
			{
				_indeicatorHint.SetTarget(soldier);
			}
			if (_bossSoldier != null)
			{
				_bossSoldier.Unregister1("OnStateChanged", OnBossStateChanged);
			}
			_bossSoldier = soldier;
			_bossSoldier.Register1("OnStateChanged", OnBossStateChanged);
		}

		private void OnBossStateChanged(object soldier)
		{
			if (_indeicatorHint != null)
			{
				// The indicator is hidden while the boss is invisible.
				_indeicatorHint.enabled = !_bossSoldier.isInvisible;
			}
		}

	}
}
