/*
 * Keeps one scene GameObject, its PlanetContext and an optional actor-stage object in static
 * fields, and exposes them to Lua as the entry points for the game's modes. The query methods read
 * through GetContext, so they return null or false when no context exists. Most Start methods
 * follow the same order: reject if IsError, tear down with End, reuse or build the context with
 * _CreateContext, create the typed session, then log an analytics event. End unloads the scene but
 * keeps the context object alive. Exit also destroys that object and clears the cache.
 */
using UnityEngine;
using ME.Assets;
using ME.Entity;
using ME.Scene;
using ME.Localization;
using ME.UI;
using ME.Utils;
using ME.Diagnostics;
using LuaInterface;

namespace ME
{
	[LuaBind]
	public class GameStory
	{
		#region 基本

		/// <summary>
		/// Cached component of _active. _CreateContext sets it, End keeps it, and only Exit clears
		/// it. IsSceneLoading reads it directly, without the lazy lookup in GetContext.
		/// </summary>
		static private PlanetContext _ctx = null;
		static private GameObject _active = null;
		/// <summary>
		/// A separate object for the actor stage, created by StartActorStage and destroyed by both
		/// End and Exit.
		/// </summary>
		static private GameObject _actor_creator = null;

		/// <summary>
		/// 获取当前Ctx
		/// </summary>
		static public PlanetContext GetContext()
		{
			// Lazily rebinds the cache from _active. When neither is set, the result stays null.
			if (_ctx == null)
			{
				_ctx = (_active != null) ? _active.GetComponent<PlanetContext>() : null;
			}
			return _ctx;
		}

		/// <summary>
		/// 获取当前Ctx上的场景
		/// </summary>
		static public PlanetScene GetScene()
		{
			PlanetContext ctx = GetContext();
			return (ctx != null) ? ctx.scene : null;
		}

		/// <summary>
		/// 获取当前运行着的Scene
		/// </summary>
		static public PlanetScene GetActiveScene()
		{
			PlanetScene scene = GetScene();
			// A scene that exists but is not playing yet, for example one that is still loading,
			// gives null here while GetScene still returns it.
			return (scene != null && scene.isPlaying) ? scene : null;
		}

		/// <summary>
		/// 获取当前使用的摄象机
		/// </summary>
		static public PlanetCamera GetCamera()
		{
			PlanetScene scene = GetScene();
			return (scene != null) ? scene.planetCamera : null;
		}

		/// <summary>
		/// 获取当前Session的Controller
		/// </summary>
		static public Controller GetController()
		{
			Session session = GetSession();
			return (session != null) ? session.GetController() : null;
		}

		/// <summary>
		/// 获取当前Session的Controller
		/// </summary>
		[NoToLua]
		static public T GetController<T>() where T : Controller
		{
			Session session = GetSession();
			return (session != null) ? session.GetController<T>() : null;
		}

		/// <summary>
		/// 星云状态
		/// </summary>
		static public bool IsAtNebulaeSwitch()
		{
			// Reads the static switch on Controller, not the current context. A missing switch
			// counts as false.
			return ((Controller.nebulaeSwitch != null) ? Controller.nebulaeSwitch.state == SwitchBase.EState.InGalaxy : false);
		}

		/// <summary>
		/// 当前是否在基地
		/// </summary>
		static public bool IsAtHome()
		{
			// The typed lookup returns null for any other session type, so this is false in every
			// other mode and when no context exists.
			return GetSession<HomeSession>() != null;
		}


		/// <summary>
		/// 当前是否正在PVP
		/// </summary>
		static public bool IsInPvP()
		{
			return GetSession<SkirmishSession>() != null;
		}

		#endregion

		#region 会话

		/// <summary>
		/// 获取场景运行Session
		/// </summary>
		static public Session GetSession()
		{
			PlanetContext ctx = GetContext();
			return (ctx != null) ? ctx.session : null;
		}

		/// <summary>
		/// Session是否存在且未释放
		/// </summary>
		static public bool IsSessionAvailable()
		{
			Session session = GetSession();
			// A session object can still be reached after it is disposed, so presence alone is not
			// enough. A null session and a disposed one both give false.
			return (session != null) ? !session.isDisposed : false;
		}

		/// <summary>
		/// 获取场景运行Session中的玩家
		/// </summary>
		static public PlanetPlayer GetPlayer(int playerId)
		{
			Session session = GetSession();
			return (session != null) ? session.GetPlayer(playerId) : null;
		}

		/// <summary>
		/// 获取场景运行Session中的玩家的MainSoldier
		/// </summary>
		static public PlanetSoldier GetMainSoldier(int playerId = 0)
		{
			Session session = GetSession();
			return (session != null) ? session.GetMainSoldier(playerId) : null;
		}

		/// <summary>
		/// 检查章节是否通关
		/// </summary>
		static public bool IsPassed(int ch, int ep)
		{
			// Reads progress from the main player's record rather than from the running session,
			// so it does not depend on a scene being loaded.
			return PlayerManager.mainPlayer.story.IsPassed(ch, ep);
		}

		/// <summary>
		/// 星用品的数量是否够用
		/// </summary>
		static public bool IsConsumable()
		{
			// The counter is only checked when the option is on. With the option off, or with no
			// main player, the result is true. For example, with the option on, a count of 0 gives
			// false and a count of 3 gives true.
			if (GameInstance.GetOption(EGameOptions.UseSnorch))
			{
				Player main_player = PlayerManager.mainPlayer;
				if (main_player != null)
				{
					int snorchNumber = main_player.GetInteger("蛇兰");
					if (snorchNumber <= 0) return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 获取场景运行Session并转换类型
		/// </summary>
		[NoToLua]
		static public T GetSession<T>() where T : Session
		{
			PlanetContext ctx = GetContext();
			// The as-cast gives null when the session is of another type, so callers cannot tell a
			// missing context from a mismatched session.
			return (ctx != null) ? (ctx.session as T) : null;
		}

		/// <summary>
		/// 替换当前生效的Session对象
		/// </summary>
		[NoToLua]
		static public T ReplaceSession<T>() where T : Session
		{
			PlanetContext ctx = GetContext();
			// Delegates to the context. With no context nothing is created and null is returned.
			return (ctx != null) ? ctx.ReplaceSession<T>() : null;
		}

		#endregion

		#region 剧情

		static public void OnStoryEntered(StorySession session)
		{
			// Forwards session lifecycle points to global listeners by event name. The three
			// handlers differ only in the name they dispatch.
			GameInstance.Dispatch("StoryEntered", session);
		}

		static public void OnStoryResulted(StorySession session)
		{
			GameInstance.Dispatch("StoryResulted", session);
		}

		static public void OnStoryPassed(StorySession session)
		{
			GameInstance.Dispatch("StoryPassed", session);
		}
		#endregion

		#region 状态

		/// <summary>
		/// 场景加载中
		/// </summary>
		static public bool IsSceneLoading()
		{
			// Loading means any state ordered before Ready in EBattleState. With no context or no
			// scene this is false.
			return _ctx != null && _ctx.scene != null && _ctx.scene.state < EBattleState.Ready;
		}

		/// <summary>
		/// 场景处于异常状态
		/// </summary>
		static public bool IsError()
		{
			// Guards the Start methods, so no new mode begins while game data is not ready or a
			// scene is still loading.
			return !GameData.isReady || IsSceneLoading();
		}

		#endregion

		#region 控制

		/// <summary>
		/// 直接在当前清理掉当前带有的Session对象
		/// </summary>
		static public void End()
		{
			// Unloads the scene but leaves _active and _ctx alive, so the _CreateContext call that
			// follows reuses the same object.
			if (_ctx != null)
			{
				PlanetScene scene = _ctx.scene;
				if (scene != null) scene.Unload();
			}

			if (_actor_creator != null)
			{
				GameObject.DestroyImmediate(_actor_creator);
				_actor_creator = null;
			}

			// Memory is suppressed only here, not in Exit, and only when the option is set.
			if (GameInstance.GetOption(EGameOptions.ManualMemorySuppress))
			{
				GameMonitor.SuppressMemory(EMemoryDrainType.Optional);
			}
		}

		/// <summary>
		/// 退出退回到"空白"的主状态
		/// </summary>
		static public void Exit()
		{
			// The scene is unloaded before its host object is destroyed. Both fields are then
			// cleared so that GetContext cannot rebind to a destroyed object.
			if (_ctx != null)
			{
				PlanetScene scene = _ctx.scene;
				if (scene != null) scene.Unload();

				GameObject.DestroyImmediate(_active);
				_active = null;
				_ctx = null;
			}

			if (_actor_creator != null)
			{
				GameObject.DestroyImmediate(_actor_creator);
				_actor_creator = null;
			}
		}

		/// <summary>
		/// Builds the host only when none is cached. After End it returns the existing context, so
		/// the new session is created on it.
		/// </summary>
		static private PlanetContext _CreateContext()
		{
			if (_ctx == null)
			{
				GameObject go = GameObjectEx.Create("scene");
				_active = go;
				_ctx = go.AddComponent<PlanetContext>();
				_ctx.isUniformScaled = true;
			}

			return _ctx;
		}

		/// <summary>
		/// 查看人物形象(开局召唤机器人排成一行那种)
		/// </summary>
		static public void StartActorStage()
		{
			if (IsError()) return;

			// Exit is used here instead of End, so the whole context is destroyed and the actor
			// stage runs with no session.
			Exit();

			_actor_creator = GameObjectEx.Create("actor_creator");
			// The stage is queued on GameLoad as a proxy bound to the new object rather than being
			// loaded here.
			GameLoad.AddEntry(Assets.Proxy.GameObjectProxy.CreateGameObject(_actor_creator, "scenes/actor_stage", 1200));
			GameAnalytics.SimpleEvent("GAMESTORY_START_ACTOR_STAGE");
		}

		/// <summary>
		/// 开始关卡战斗(设置useSnorch为0不核查道具)
		/// </summary>
		static public bool StartStoryBattle(int ch, int ep)
		{
			if (IsError()) return false;

			// The episode is looked up before End. A missing chapter and episode pair logs an
			// error and leaves the current scene running.
			EpisodeData episode = GameData.LoadStory(ch, ep);
			if (episode == null)
			{
				Debug.LogErrorFormat("StartBattle 找不到关卡: {0}-{1}", ch, ep);
				return false;
			}

			End();
			_CreateContext();
			// The session is created on the episode's planet, then told which chapter and episode
			// it runs.
			_ctx.CreateSession<StorySession>(episode.planet).Set(ch, ep);
			GameAnalytics.SimpleEvent("GAMESTORY_START_STORY_BATTLE");
			return true;
		}

        /// <summary>
        /// 游戏引导
        /// </summary>
        static public bool StartGuide(int planet)
        {
            if (IsError()) return false;

            End();
            _CreateContext();
            _ctx.CreateSession<GuideSession>(planet);
            GameAnalytics.SimpleEvent("GAMESTORY_START_GUIDE");
            return true;
        }

        /// <summary>
        /// 游戏引导(守卫萝卜村)
        /// </summary>
        static public bool StartGuideDefense()
        {
            if (IsError() || PlayerManager.mainPlayer == null) return false;

            // The planet is read before End, while the main player is known to be non-null.
            int planet = PlayerManager.mainPlayer.scene;
            End();
            _CreateContext();
            _ctx.CreateSession<GuideDefenseSession>(planet);
            GameAnalytics.SimpleEvent("GAMESTORY_START_GUIDE_DEFENSE");
            return true;
        }

		/// <summary>
		/// 开始跨服竞技(PVP)
		/// </summary>
		static public bool StartSkirmish()
		{
			if (IsError()) return false;

			// The consumable check runs before End, so a failed check keeps the current scene.
			if (!IsConsumable()) return false;

			End();
			_CreateContext();
			_ctx.CreateSession<SkirmishSession>().MatchPlayer();
			GameAnalytics.SimpleEvent("GAMESTORY_START_SKIRMISH");
			return true;
		}

		/// <summary>
		/// 开始重现跨服竞技(客户端重放)
		/// </summary>
		static public bool StartSkirmishPlay(SkirmishReport report = null)
		{
			if (IsError()) return false;

			// Without a report, one is created from CreateReader(null). A null reader or a scene
			// id of 0 rejects the replay before anything is torn down.
			if (report == null)
			{
				report = SkirmishReport.CreateReader(null);
				if (report == null || report.sceneId == 0) return false;
			}

			End();
			_CreateContext();
			// The session is created on the report's scene and then opened with that report.
			_ctx.CreateSession<SkirmishPlaySession>(report.sceneId).Open(report);
			GameAnalytics.SimpleEvent("GAMESTORY_START_SKIRMISH_PLAY");
			return true;
		}

		/// <summary>
		/// 从备战面板开始访问, 只能使用主基地数据
		/// </summary>
		static public bool StartVisit(int planet, int player_guid)
		{
			if (IsError()) return false;

			// Visiting the main player's own guid, or having no main player, returns false before
			// any teardown.
			if (PlayerManager.mainPlayer == null || player_guid == PlayerManager.mainPlayer.guid) return false;

			End();
			_CreateContext();
			GameAnalytics.SimpleEvent("GAMESTORY_START_VISIT");
			return true;
		}
        
		/// <summary>
		/// 测试代码
		/// </summary>
		static public bool TestStartVisit(int starID)
		{
			if (IsError()) return false;

            if (!IsConsumable()) return false;

			End();
			_CreateContext();
			// Creates a VisitSession and matches a player by the given star id.
			_ctx.CreateSession<VisitSession>().MatchPlayer(starID);
			GameAnalytics.SimpleEvent("GAMESTORY_START_VISIT");
			return true;
		}

		/// <summary>
		/// 进入游戏训练
		/// </summary>
		static public bool StartPlayground()
		{
			if (IsError()) return false;

			End();
			_CreateContext();
			_ctx.CreateSession<PlaygroundSession>(1);
			GameAnalytics.SimpleEvent("GAMESTORY_START_PLAYGROUND");
			return true;
		}

		/// <summary>
		/// 开发辅助
		/// </summary>
		static public bool StartSandbox()
		{
			if (IsError()) return false;

			End();
			_CreateContext();
			// Sandbox, home, planet and home editor all pass the main player's scene as the
			// planet.
			_ctx.CreateSession<SandboxSession>(PlayerManager.mainPlayer.scene);
			GameAnalytics.SimpleEvent("GAMESTORY_START_SANDBOX");
			return true;
		}

		/// <summary>
		/// 直接进入基地
		/// </summary>
		static public bool StartHome()
		{
			if (IsError()) return false;

			End();
			_CreateContext();
			_ctx.CreateSession<HomeSession>(PlayerManager.mainPlayer.scene);
			GameAnalytics.SimpleEvent("GAMESTORY_START_HOME");
			return true;
		}

		/// <summary>
		/// 直接进入星球
		/// </summary>
		static public bool StartPlanet()
		{
			if (IsError()) return false;

			End();
			_CreateContext();
			_ctx.CreateSession<PlanetSession>(PlayerManager.mainPlayer.scene);
			GameAnalytics.SimpleEvent("GAMESTORY_START_PLANET");
			return true;
		}

		/// <summary>
		/// 进入基地编辑器
		/// </summary>
		static public bool StartHomeEditor()
		{
			if (IsError()) return false;

			End();
			_CreateContext();
			_ctx.CreateSession<HomeEditorSession>(PlayerManager.mainPlayer.scene);
			GameAnalytics.SimpleEvent("GAMESTORY_START_HOME_EDITOR");
			return true;
		}

		/// <summary>
		/// 进入编辑器战斗
		/// </summary>
		static public bool StartEditorBattle(int planet)
		{
			if (IsError()) return false;

			End();
			_CreateContext();
			_ctx.CreateSession<EditorBattleSession>(planet);
			GameAnalytics.SimpleEvent("GAMESTORY_START_EDITOR_BATTLE");
			return true;
		}

		/// <summary>
		/// 进入通关编辑器
		/// </summary>
		static public bool StartEditor(int planet)
		{
			if (IsError()) return false;

			End();
			_CreateContext();
			_ctx.CreateSession<EditorSession>(planet);
			GameAnalytics.SimpleEvent("GAMESTORY_START_EDITOR");
			return true;
		}

		/// <summary>
		/// 视察狂魔入侵进程
		/// </summary>
		static public bool StartInsane()
		{
			if (IsError()) return false;

			End();
			_CreateContext();
			_ctx.CreateSession<InsaneSession>(2100101);
			GameAnalytics.SimpleEvent("GAMESTORY_START_INSANE");
			return true;
		}
		#endregion
	}
}
