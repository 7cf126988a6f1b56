/*
 * Holds Lua-bound cheat helpers that do one of three things: send a test asset request carrying a
 * type code and a value, send a text command, or, when offline, change local player state
 * directly. Composite helpers such as BatchCommand and GetEquip chain these calls. As a component,
 * it forwards game log messages to the in-game console while enabled. When the FPS option is on,
 * it also draws a frame-rate label fed by an FPSCounter. SendCommand dispatches a few fixed
 * keywords and runs text starting with ":" as a Lua chunk.
 */
using System;
using System.Text;
using UnityEngine;
using ME.Localization;
using ME.UI;
using ME.Entity;
using ME.Scene;
using ME.Scripting;
using ME.Scripting.Lua;
using ME.Utils;
using ME.Diagnostics;
using pelvavio;
using pelvavio.game;
using LuaInterface;
using ME.Assets;

namespace ME
{
	[LuaBind]
	public class GameTrace : MonoBehaviour
	{
		#region 主控制_Global

		static public void AddGold(int count)
		{
			SendGmResquest(301, count);
		}

		static public void AddElixir(int count)
		{
			SendGmResquest(302, count);
		}

		static public void AddSnorch(int count)
		{
			SendGmResquest(304, count);
		}

		static public void AddGem(int count)
		{
			SendGmResquest(303, count);
		}

		static public void ClearPVE()
		{
			GameTrace.SendCommand("clearPVE");
		}

		static public void SetLevel(int level)
		{
			SendGmResquest(400, level);
		}

		static public void StoreMonster() 
		{
			GameTrace.SendCommand(string.Format("storemonster"));
		}

		static public void AddExp(int count)
		{
			// Offline the request is dropped; only a connected client sends it.
			if (GameConnection.IsOffline())
			{ }
			else
			{
				SendGmResquest(401, count);
			}
		}

		static public void AddEquipMater(int count)
		{
			if (GameConnection.IsOffline())
			{ }
			else
			{
				SendGmResquest(305, count);
			}
		}

		static public void AddAllSpell()
		{
			GameData.ForEachSpell(data =>
			{
				AddSpell(data.id);
			});
		}

		static public void AddSpell(int id)
		{
			if (GameConnection.IsOffline())
			{ }
			else
			{
				SendCommand(string.Format("addskill {0}", id));
			}
		}

		static public void AddAllMonster()
		{
			// Adds every monster in the data to the local roster with 9, online or offline, unlike
			// AddMonster, which only sends a command.
			GameData.ForEachMonster(data =>
			{
				Player player = PlayerManager.mainPlayer;
				PlayerRoster roster = player.roster;
				roster.AddMonster(data.id, 9);
			});
		}

		static public void AddMonster(int id)
		{
			if (GameConnection.IsOffline())
			{ }
			else
			{
				SendCommand(string.Format("openmonster {0}", id));
			}
		}

		static public void CreateItem(int id)
		{
			// Offline, a single item is pushed into the player as a local item change. Online, the
			// item id itself is sent as the request type, with a value of 1.
			if (GameConnection.IsOffline())
			{
				ClientItemInfo info = new ClientItemInfo();
				Player player = PlayerManager.mainPlayer;
				info.item_id = id;
				info.count = 1;
				player.SC_ChangeItem(info);
			}
			else
			{
				SendGmResquest(id, 1);
			}
		}
		#endregion 主控制_Global

		#region 开发者专用_内部自动化测试专用

		static public void AutoConfig()
		{
			_AutoConfig_HeroLevel();
			_AutoConfig_Queue();
		}

		static public void _AutoConfig_HeroLevel()
		{
			if (GameConnection.IsOffline())
			{
				PlayerSoldier soldier = PlayerManager.mainSoldier;
				soldier.SC_SetLevel(9);
			}
		}

		static public void _AutoConfig_Queue()
		{
			// Offline only: fills the first two queue slots with fixed ids and counts. Online,
			// queue state is left alone.
			if (GameConnection.IsOffline())
			{
				Player player = PlayerManager.mainPlayer;
				if (player != null)
				{
					PlayerQueue queue = player.queue;
					PlayerQueueSlot one = queue.GetQueueSlot(0);
					PlayerQueueSlot two = queue.GetQueueSlot(1);
					one.id = 105;
					one.count = 4;
					two.id = 117;
					two.count = 2;
				}
			}
		}

		static public void BatchCommand_Always()
		{
			_AutoConfig_Queue();
		}

		static public void BatchCommand(Profession clazz)
		{
			// The profession-specific Lua function runs before the shared one. An unlisted
			// profession runs only the shared one. Monsters, spells and queue setup follow in
			// every case.
			switch(clazz)
			{
			case Profession.enmProfession_Mage:
				ScriptCaching.Call("cheat_levelup_mage");
				break;
			case Profession.enmProfession_Thieves:
				ScriptCaching.Call("cheat_levelup_thieves");
				break;
			case Profession.enmProfession_Warrior:
				ScriptCaching.Call("cheat_levelup_warrior");
				break;
			default:
				break;
			}
			ScriptCaching.Call("cheat_levelup");

			AddAllMonster();
			AddAllSpell();
			AutoConfig();
		}
		#endregion 开发者专用_内部自动化测试专用

		#region 英雄自动化测试专用

		static public void GetEquip()
		{
			Profession clazz = PlayerManager.mainSoldier.clazz;
			
			int[] ids = null;
			switch (clazz)
			{
			case Profession.enmProfession_Mage:
				ids = new int[] { 42400020, 42410020, 42420020, 42430020, 42440020, 42450020 };
				break;
			case Profession.enmProfession_Thieves:
				ids = new int[] { 43400020, 43410020, 43420020, 43430020, 43440020, 43450020 };
				break;
			case Profession.enmProfession_Warrior:
				ids = new int[] { 41400020, 41410020, 41420020, 41430020, 41440020, 41450020 };
				break;
			default:
				break;
			}

			if (ids != null)
			{
				// Random.Range with ints excludes the upper bound, so the index runs from 0 to
				// Length-1. An unlisted profession gets no item but still receives the resources
				// below.
				CreateItem(ids[UnityEngine.Random.Range(0, ids.Length)]);
			}

			AddExp(100);

			AddGold(100000);

			AddElixir(100000);

			AddSnorch(50);

			AddGem(2000);

			AddEquipMater(10000);
		}

		static public void GetRune()
		{
			int[] ids = null;
			ids = new int[] { 
				31000102, 31000105, 31000107, 31000110, 
				31000117, 31000131, 31000133, 31000134, 
			};

			if (ids != null)
			{
				CreateItem(ids[UnityEngine.Random.Range(0, ids.Length)]);
			}

			AddAllMonster();
		}

		static public void KillMe()
		{
			GameConnection.Send(new MessageTestResetAccountReq());
		}
		#endregion 英雄自动化测试专用

		#region 系统

		private void _OnLogCallback(GameLogMessage msg)
		{
			ME.UI.Console.Write(msg);
		}

		void Awake()
		{
			_fps_rect = new Rect(0, 0, 100, 50);
		}

		void OnEnable()
		{
			_consoleProxy = null;
			// Subscribed here and removed in OnDisable, so repeated enable cycles do not stack log
			// handlers.
			GameLog.LogCallback += _OnLogCallback;

			if (GameInstance.GetOption(EGameOptions.FPS))
			{
				_RegisterFPS();
			}
		}

		void OnDisable()
		{
			GameLog.LogCallback -= _OnLogCallback;

			if (_consoleProxy != null)
			{
				GameObject.DestroyImmediate(_consoleProxy.gameObject);
				_consoleProxy = null;
			}

			_UnregisterFPS();
		}
		#endregion

		#region FPS统计

		void _RegisterFPS()
		{
			// Unregistering first keeps the FPS handler from being attached twice when both
			// OnEnable and OnGUI register.
			_UnregisterFPS();
			_fps = GetComponent<FPSCounter>();
			if (_fps == null)
			{
				_fps = gameObject.AddComponent<FPSCounter>();
			}
			_fps.FPSChanged += _OnFPSChanged;
			// "N/A" marks registration as done, because OnGUI treats an empty string as not
			// registered.
			_fps_expr = "N/A";
		}

		void _UnregisterFPS()
		{
			if (_fps != null)
			{
				_fps_expr = "N/A";
				_fps.FPSChanged -= _OnFPSChanged;
				// The counter is destroyed only while it is active and enabled. Otherwise it stays
				// on the object and is found again by GetComponent on the next registration.
				if (_fps.isActiveAndEnabled)
				{
					GameObject.DestroyImmediate(_fps);
				}
				_fps = null;
			}
		}

		private void _OnFPSChanged(object sender, EventArgs args)
		{
			_fps_expr = Strings.GetString(_fps.fps);
		}
		#endregion

		#region 调试窗口

		public void OnClick()
		{
		}
		#endregion

		#region 命令

		public static void SendCommand(string text) {
            // Keywords must match exactly, case included. Text that matches no keyword and lacks
            // the ":" prefix does nothing.
            if (text == "help")
            {
                ShowHelp();
                return;
            }
            else if (text == "gmhelp")
            {
                ShowGMHelp();
                return;
            }
            else if (text == "killme")
            {
                KillMe();
                return;
            }
            else if (text == "e")
            {
                GetEquip();
                return;
            }
            else if (text == "video")
            {
                PlayVideo();
                return;
            }
			else if(text.StartsWith(":"))
			{
                // 以 ":" 开头是脚本
                ScriptEngine.DoString("__Trace", text.Substring(1));
				return;
			}
		}

		static void SendGmResquest(int type, int value)
		{
			// Resource cheats and online item creation all go through this one request, which
			// carries only a type code and a value.
			MessageTestAddAssetReq req = new MessageTestAddAssetReq();
			req.attrtype = type;
			req.value = value;
			GameConnection.Send(req);
		}

		static void PlayVideo()
		{
			GameLog.Verbose(ELogCat.SYS, "play video test");
			Handheld.PlayFullScreenMovie("static/video/intro_male.mov", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
		}

		static void ShowGMHelp()
		{
            string text = TextAssetReader.Read("data/config/cheatlist");

            if (!string.IsNullOrEmpty(text))
            {
                WriteLine(text);
            }
		}

		static public void ShowHelp()
		{
            WriteLine("easy", "批量输入预定义GM指令.");

            WriteLine("cast", "切换技能操作方式, 默认自动施法.");
			WriteLine("low", "强制切换到低质量模式.");
			WriteLine("high", "强制切换到高质量模式.");
			WriteLine("help", "显示命令帮助.");
			WriteLine(":script_body", "执行lua脚本.");
			WriteLine("其他任意文本", "执行GM指令.");
            WriteLine("killme", "删号! 你懂不懂! 删号!");
		}

		static public void WriteLine(string title, string content)
		{
			// The title is wrapped in colour markup so it shows in red before the content. Both
			// overloads stamp the message with GameTime.now ticks.
			string text = string.Format("[ff0000]{0}[-]{1}", title, content);
			ME.UI.Console.Write(new GameLogMessage { cat = ELogCat.SYS, level = ELogLevel.Info, text = text, time = ME.GameTime.now.Ticks });
		}

		static public void WriteLine(string text)
		{
			ME.UI.Console.Write(new GameLogMessage { cat = ELogCat.SYS, level = ELogLevel.Info, text = text, time = ME.GameTime.now.Ticks });
		}
		#endregion

		#region 屏幕信息

		private FPSCounter _fps;
		private Rect _fps_rect;
		private ME.UI.UIProxy _consoleProxy;
		private string _fps_expr = string.Empty;

		private void OnGUI()
		{
			if (GameInstance.GetOption(EGameOptions.FPS))
			{
				// Registers lazily on the first frame the option is on. Switching the option off
				// resets the text to empty, so turning it on again registers once more.
				if (_fps_expr == string.Empty) _RegisterFPS();
				GUI.Label(_fps_rect, _fps_expr);
			}
			else
			{
				_fps_expr = string.Empty;
			}
		}
		#endregion
	}
}
