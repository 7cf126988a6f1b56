/*
 * Replays a recorded skirmish report. Open imports both players from the report's digest, and
 * OnSceneLoaded starts the playback controller and reads the first event. Each frame, Update
 * advances a clock and hands every event whose time has come to ProcessEvent. ProcessEvent
 * dispatches by numeric id to a public _ProcessEvent overload, which the static constructor finds
 * by reflection from the EventIdAttribute on that overload's parameter type. When the report runs
 * out, game time is frozen and a result UI is loaded, and the report is closed when the session is
 * destroyed.
 */
namespace ME.Entity
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;
	using ME.UI;
	using pelvavio.battle;

	public class SkirmishPlaySession : Session
	{
		/// <summary>
		/// Single reusable argument array shared by every Invoke call. ProcessEvent fills it before
		/// each call and clears it afterwards so it does not keep the event alive.
		/// </summary>
		private static object[] _processorArgs;
		/// <summary>
		/// Handler table indexed by event id. Slots with no matching overload hold null.
		/// </summary>
		private static List<MethodInfo> _processorList;

		/// <summary>
		/// Starts at float.MaxValue so the Update loop cannot fire before the first event has been
		/// read.
		/// </summary>
		private float _nextTime = float.MaxValue;
		private bool _playing;
		private float _thisTime;
		private int _nextIndex;
		private object _nextEvent;
		private ClientBattleDigest _digest;
		private SkirmishReport _report;

		/// <summary>
		/// Scans the public methods for one-parameter _ProcessEvent overloads whose parameter type
		/// carries exactly one EventIdAttribute, and stores each at its id. If ids 0 and 3 are
		/// found, the list grows to four entries and slots 1 and 2 stay null. A later match for the
		/// same id overwrites the earlier one.
		/// </summary>
		static SkirmishPlaySession()
		{
			MethodInfo[] m = typeof(SkirmishPlaySession).GetMethods();
			_processorArgs = new object[1];
			_processorList = new List<MethodInfo>();
			for (int i = 0, n = m.Length; i < n; ++i)
			{
				MethodInfo k = m[i];
				if (k.Name == "_ProcessEvent")
				{
					ParameterInfo[] p = k.GetParameters();
					if (p.Length == 1)
					{
						Type t = p[0].ParameterType;
						object[] a = t.GetCustomAttributes(typeof(EventIdAttribute), false);
						if (a.Length == 1)
						{
							EventIdAttribute id = a[0] as EventIdAttribute;
							if (id != null)
							{
								int si = id.id;
								while (_processorList.Count <= si)
								{
									_processorList.Add(null);
								}
								_processorList[si] = k;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Ids outside the table, and ids whose slot is null, are logged as errors. A null event
		/// with a valid id is dropped without any log. An exception thrown by a handler reaches the
		/// catch wrapped by reflection, is logged, and playback continues with the next event.
		/// </summary>
		public void ProcessEvent(int id, object evt)
		{
			if (id >= 0 && id < _processorList.Count)
			{
				if (evt == null) return;

				MethodInfo m = _processorList[id];
				if (m != null)
				{
					_processorArgs[0] = evt;
					try
					{
						m.Invoke(this, _processorArgs);
					}
					catch (Exception e)
					{
						Debug.LogError(e);
					}
					_processorArgs[0] = null;
					return;
				}
			}
			Debug.LogErrorFormat("找不到事件处理器 id: {0} evt: {1}", id, evt);
		}

		public float thisTime
		{
			get { return _thisTime; }
		}

		public float nextTime
		{
			get { return _nextTime; }
		}

		public object nextEvent
		{
			get { return _nextEvent; }
		}

		public SkirmishReport report
		{
			get { return _report; }
		}

		public override string GetRootGUI()
		{
			return "战报回放界面";
		}

		/// <summary>
		/// Open must have set _report before this runs, because _ReadEvent reads from it.
		/// </summary>
		public override void OnSceneLoaded()
		{
			base.OnSceneLoaded();
			_scene.PreventNewId();
			// 主角
			CreateController<SkirmishPlayController>().Begin();
			_ReadEvent();
		}

		public void Open(SkirmishReport report)
		{
			// 数据包
			_report = report;
			_digest = _report.GetDigest();
			// 玩家
			_localPlayer.ImportReport(_digest.self);
			_enemyPlayer.ImportReport(_digest.enemy);
		}

		/// <summary>
		/// Loads the time, handler id and payload of the next event. _playing becomes false once
		/// the report has no more events.
		/// </summary>
		private void _ReadEvent()
		{
			_playing = _report.ReadEvent(out _nextTime, out _nextIndex, out _nextEvent);
		}

		/// <summary>
		/// Called by Unity every frame. All events that are due run in the same frame, in report
		/// order. For example, if _thisTime goes from 0.9 to 1.1, events stamped 1.0 and 1.05 both
		/// run before the frame ends.
		/// </summary>
		private void Update()
		{
			if (_scene.isDeferred) return;
			if (_playing)
			{
				_thisTime += Time.deltaTime;
				while (_thisTime >= _nextTime)
				{
					ProcessEvent(_nextIndex, _nextEvent);
					_ReadEvent();
					if (!_playing)
					{
						Debug.LogWarning("end of skirmish replay, do something here.");
						OpenSkirmishPlayResultUI();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Setting the time scale to zero stops the replay clock while the result UI is shown.
		/// </summary>
		private void OpenSkirmishPlayResultUI()
		{
			GameTime.SetTimeScale(0f);
			UIManager.LoadProxy("战报结果界面");
		}

		/// <summary>
		/// Releases the report when the session object is destroyed, if Open was ever called.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (_report != null) _report.Close();
		}

		// =========== Event Processor ===========
		public void _ProcessEvent(CommentEvt evt)
		{
			Debug.Log(evt.text);
		}

		/// <summary>
		/// If a decorator in deploy-point mode exists, the new main soldier is offset from that
		/// decorator's position, so moving the decorator moves the spawn point.
		/// </summary>
		public void _ProcessEvent(CreateMainSoldierByTemplateEvt evt)
		{
			PlanetPlayer p = GetPlayer(evt.player);
			PlanetSoldier s = null;
			if (p != null)
			{
				s = p.CreateMainSoldierByTemplate(evt.localId, string.Empty, string.Empty);

				// 动态获取部署节点并偏移出生点，让部署节点可动态移动其实生点而不修改战场设置
				_scene.ForEachDecorator(delegate (PlanetDecorator decorator)
				{
					if ((decorator.mode & EDecoratorMode.DeployPoint) != 0)
					{
						s.Offset(decorator.position2d, 12);
						return true;
					}
					return false;
				});

				// 主角需要抓焦
				s.Focus(true);
			}
			if (s == null)
			{
				Debug.LogWarningFormat("fail {0} localId {1} player {2}", evt.GetType().Name, evt.localId, evt.player);
			}
			else
			{
				// A soldier with force id 0 is announced to the scene as the new main soldier. The
				// deploy-point decorator is then removed by DeleteSandworm, which is started by
				// name, so renaming that method breaks this call.
				if (s.forceId == 0)
				{
					_scene.Dispatch("MainSoldierChanged", s, _controller.player);
					StartCoroutine("DeleteSandworm");
				}
			}
		}

		/// <summary>
		/// Checks every 0.1 seconds and destroys the first decorator found in deploy-point mode.
		/// The captured isBreak flag ends the loop at the top of the next pass, so the coroutine
		/// keeps polling until such a decorator has been destroyed.
		/// </summary>
		IEnumerator DeleteSandworm()
		{
			bool isBreak = false;
			while (true)
			{
				if (isBreak) break;
				yield return new WaitForSeconds(0.1f);

				_scene.ForEachDecorator(delegate(PlanetDecorator decorator)
				{
					if ((decorator.mode & EDecoratorMode.DeployPoint) != 0)
					{
						Destroy(decorator.gameObject);
						isBreak = true;
						return true;
					}
					return false;
				});
			}
		}

		/// <summary>
		/// Waits one second, then waits frame by frame until the scene state reaches Run, and
		/// finally releases the focus on the soldier.
		/// </summary>
		IEnumerator oo(PlanetSoldier soldier)
        {
			yield return new WaitForSeconds(1f);
			while (soldier.scene.state < ME.Scene.EBattleState.Run) yield return null;
			soldier.Focus(false);
		}

		public void _ProcessEvent(CreateSoldierByTemplateEvt evt)
		{
			PlanetPlayer p = GetPlayer(evt.player);
			PlanetSoldier s = null;
			if (p != null)
			{
				s = p.CreateSoldierByTemplate(evt.localId, evt.template, string.Empty, string.Empty);
			}
			if (s == null)
			{
				Debug.LogWarningFormat("fail {0} localId {1} player {2} template {3}", evt.GetType().Name, evt.localId, evt.player, evt.template);
			}
		}

		public void _ProcessEvent(CreateSoldierByIdEvt evt)
		{
			PlanetPlayer p = GetPlayer(evt.player);
			PlanetSoldier s = null;
			if (p != null)
			{
				s = _scene.CreateSoldierById(evt.localId, p, evt.id, evt.level, string.Empty, string.Empty, ESoldierInternalTags.None, Vector3.zero, Quaternion.identity, Vector3.zero, 1f);
			}
			if (s == null)
			{
				Debug.LogWarningFormat("fail {0} localId {1} player {2} id {3}", evt.GetType().Name, evt.localId, evt.player, evt.id);
			}
		}

		/// <summary>
		/// The handlers from here to WarningEvt find their soldier by local id and log a warning
		/// naming the event type when no soldier has that id.
		/// </summary>
		public void _ProcessEvent(SoldierPositionEvt evt)
		{
			PlanetSoldier s = _scene.FindSoldierByLocalId(evt.localId);
			if (s != null)
			{
				s.SetPosition2d(new Vector3(evt.x, evt.y, evt.z));
			}
			else 
			{
				Debug.LogWarningFormat("fail {0} localId {1} x {2} z {3}", evt.GetType().Name, evt.localId, evt.x, evt.z);
			}
		}

		public void _ProcessEvent(SetHitPointEvt evt)
		{
			PlanetSoldier s = _scene.FindSoldierByLocalId(evt.localId);
			if (s != null)
			{
				s.RE_SetHitPoint(evt.hitPoint);
			}
			else 
			{
				Debug.LogWarningFormat("fail {0} localId {1} hitPoint {2}", evt.GetType().Name, evt.localId, evt.hitPoint);
			}
		}

		public void _ProcessEvent(SoldierDieEvt evt)
		{
			PlanetSoldier s = _scene.FindSoldierByLocalId(evt.localId);
			if (s != null)
			{
				s.OnDie();
			}
			else 
			{
				Debug.LogWarningFormat("fail {0} localId {1}", evt.GetType().Name, evt.localId);
			}
		}

		/// <summary>
		/// DestroyImmediate removes the soldier at once instead of at the end of the frame. This
		/// matters because later events in the same Update pass may already be processed.
		/// </summary>
		public void _ProcessEvent(SoldierDestroyEvt evt)
		{
			PlanetSoldier s = _scene.FindSoldierByLocalId(evt.localId);
			if (s != null)
			{
				DestroyImmediate(s.gameObject);
			}
			else 
			{
				Debug.LogWarningFormat("fail {0} localId {1}", evt.GetType().Name, evt.localId);
			}
		}

		public void _ProcessEvent(PlayAnimEvt evt)
		{
			PlanetSoldier s = _scene.FindSoldierByLocalId(evt.localId);
			if (s != null)
			{
				// The event carries a clip id, which the soldier maps to its own clip name before
				// playing it.
				s.PlayAnim(s.GetClipName(evt.clipId));
			}
			else 
			{
				Debug.LogWarningFormat("fail {0} localId {1}", evt.GetType().Name, evt.localId);
			}
		}

		public void _ProcessEvent(PlayAnimSpeedEvt evt)
		{
			PlanetSoldier s = _scene.FindSoldierByLocalId(evt.localId);
			if (s != null)
			{
				s.PlayAnim(s.GetClipName(evt.clipId), evt.speed);
			}
			else 
			{
				Debug.LogWarningFormat("fail {0} localId {1}", evt.GetType().Name, evt.localId);
			}
		}

		public void _ProcessEvent(PlayAnimSpeedFadeEvt evt)
		{
			PlanetSoldier s = _scene.FindSoldierByLocalId(evt.localId);
			if (s != null)
			{
				// The third argument is passed as zero, and only the speed and fade come from the
				// event.
				s.PlayAnim(s.GetClipName(evt.clipId), evt.speed, 0f, evt.fade);
			}
			else 
			{
				Debug.LogWarningFormat("fail {0} localId {1}", evt.GetType().Name, evt.localId);
			}
		}

		public void _ProcessEvent(PlayMoveAnimEvt evt)
		{
			PlanetSoldier s = _scene.FindSoldierByLocalId(evt.localId);
			if (s != null)
			{
				s.RE_PlayMoveAnim(s.GetClipName(evt.clipId), evt.speed);
			}
			else 
			{
				Debug.LogWarningFormat("fail {0} localId {1}", evt.GetType().Name, evt.localId);
			}
		}

		public void _ProcessEvent(StopAnimEvt evt)
		{
			PlanetSoldier s = _scene.FindSoldierByLocalId(evt.localId);
			if (s != null)
			{
				s.StopAnim(s.GetClipName(evt.clipId));
			}
			else 
			{
				Debug.LogWarningFormat("fail {0} localId {1}", evt.GetType().Name, evt.localId);
			}
		}

		public void _ProcessEvent(StopAllAnimEvt evt)
		{
			PlanetSoldier s = _scene.FindSoldierByLocalId(evt.localId);
			if (s != null)
			{
				s.StopAnim();
			}
			else 
			{
				Debug.LogWarningFormat("fail {0} localId {1}", evt.GetType().Name, evt.localId);
			}
		}
		public void _ProcessEvent(SetForwardEvt evt)
		{
			PlanetSoldier s = _scene.FindSoldierByLocalId(evt.localId);
			if (s != null)
			{
				s.SetForward(new Vector3(evt.x,evt.y,evt.z), true);
			}
			else 
			{
				Debug.LogWarningFormat("fail {0} localId {1}", evt.GetType().Name, evt.localId);
			}
		}
		public void _ProcessEvent(WarningEvt evt)
		{
			Debug.LogWarning(evt.text);
			return;
		}

		// =========== FxEvent =========
		public void _ProcessEvent(PlayFx0Evt evt)
		{
			_scene.PlayFx(evt.localId, evt.id);
		}

		public void _ProcessEvent(PlayFx1Evt evt)
		{
			PlanetSoldier target = _scene.FindSoldierByLocalId(evt.who_r);
			if (target != null)
			{
				_scene.PlayFx(evt.localId, evt.id, target);
			}
		}

		public void _ProcessEvent(PlayFx2Evt evt)
		{
			PlanetSoldier startcontrol = _scene.FindSoldierByLocalId(evt.who_s);
			PlanetSoldier endcontrol = _scene.FindSoldierByLocalId(evt.who_r);
			// The end soldier is checked through Unity's object truth test, so an end soldier that
			// has already been destroyed also skips the effect.
			if (startcontrol != null && endcontrol)
			{
				_scene.PlayFx(evt.localId, evt.id, startcontrol, endcontrol);
			}
		}

		public void _ProcessEvent(PlayFx3Evt evt)
		{
			PlanetSoldier target = _scene.FindSoldierByLocalId(evt.who_r);
			if (target != null)
			{
				_scene.PlayFx(evt.localId, evt.id, new Vector3(evt.x_s,evt.y_s,evt.z_s), target);
			}
		}

		public void _ProcessEvent(PlayFx4Evt evt)
		{
			PlanetSoldier startcontrol = _scene.FindSoldierByLocalId(evt.who_s);
			if (startcontrol != null)
			{
				_scene.PlayFx(evt.localId, evt.id, startcontrol, new Vector3(evt.x_r,evt.y_r,evt.z_r));
			}
		}

		public void _ProcessEvent(PlayFx5Evt evt)
		{
			_scene.PlayFx(evt.localId, evt.id, new Vector3(evt.x_s, evt.y_s, evt.z_s));
		}
	}
}
