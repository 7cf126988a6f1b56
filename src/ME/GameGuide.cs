/*
 * Exposes tutorial-guide operations to Lua scripts as C functions, and decides which guides start,
 * chain and are recorded as passed. Each exported function reads its arguments from the Lua stack
 * through the GetInt, GetFloat, GetBool and GetString helpers, then acts on the scene, session or
 * tutorial UI. It either returns at once or yields the calling coroutine; waiting functions
 * register a handler or timer whose callback finds the Program for the same state and resumes it.
 * Guide flow enters through StartAll or StartActive and goes through Start, and each program end
 * runs OnProgramEnd, which starts passive successors. The shared _passedGuideIDs list gates every
 * start and is sent over GameConnection with GuideSetting by Save, SaveSetting and Clear.
 */
using ME.Entity;
using ME.Scene;
using ME.UI;
using ME.Utils;
using ME.Scripting.Lua;
using ME.Guide;
using LuaInterface;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ME
{
	/// <summary>
	/// All members are static, so the Lua-facing functions share state only through
	/// _passedGuideIDs, GuideSetting and the static fields of TutorialUI.
	/// </summary>
	[LuaBind]
	public static class GameGuide
	{
		/// <summary>
		/// Invoked with no arguments as the last step of OnProgramEnd, after successor guides have
		/// been started; a null value means nothing is notified.
		/// </summary>
		public static Action GuideEndHandler;

		/// <summary>
		/// Sent as guidetype in every progress message built here; isSimple reports true only when
		/// this equals 2.
		/// </summary>
		public static int GuideSetting;
		/// <summary>
		/// Ids of guides recorded as passed. Start, StartActive, GetAvailableActiveCount and
		/// IsPreconditionPassed read it, Save appends to it, Clear empties it in place and
		/// SetPassedGuideIDs replaces the list object itself.
		/// </summary>
		static List<int> _passedGuideIDs = new List<int>();

		[NoToLua]
		public static void SaveSetting()
		{
			GameConnection.Send(new pelvavio.game.MessageQuideReq() { guide = GetPassedGuideIDs(), guidetype = GuideSetting});
		}

        #region lua interface
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Pause(IntPtr L)
        {
            return LuaDLL.lua_yield(L, 0);
        }
        /// <summary>
        /// Resumes a paused program looked up by id; an id with no program is ignored.
        /// </summary>
        public static void Continue(int id)
        {
            Program prog = Program.GetProgramById(id);
            if (prog != null)
            {
                prog.Resume();
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int StartTutorial(IntPtr L)
        {
            if (UIManager.Find("引导界面") == null)
            {
                UIProxy proxy = UIManager.LoadProxy("引导界面", UIManager.topRoot);
                if (proxy != null)
                {
                    // SetAsFirstSibling puts the UI first among the children of topRoot, so under
                    // Unity UI ordering the later siblings draw over it.
                    proxy.transform.SetAsFirstSibling();
                }
            }
            ++TutorialUI.referenceCount;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int EndTutorial(IntPtr L)
        {
            --TutorialUI.referenceCount;
            if (TutorialUI.referenceCount == 0)
            {
                UIManager.Close("引导界面");
            }
            Program prog = Program.GetProgramByState(L);
            if (prog != null)
            {
                prog.End(true);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddLoadBlock(IntPtr L)
        {
            GameLoad.AddPhantom();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RemoveLoadBlock(IntPtr L)
        {
            GameLoad.RemovePhantom();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForSeconds(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            // Argument 1 defaults to 1 second when it is absent or not a number.
            float seconds = GetFloat(L, top, 1, 1);
            Program prog = Program.GetProgramByState(L);
            if (prog != null)
            {
                // One-shot timer (count 1) named "$Guide" plus the program id; its callback
                // resumes the program captured here.
                GameInstance.CreateTimer("$Guide" + prog.id, seconds, 1, (timer) =>
                {
                    prog.Resume();
                });
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetCameraSpeed(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            // Speed defaults to 0 when argument 1 is absent; with no controller from GameStory the
            // call does nothing.
            float speed = GetFloat(L, top, 1, 0);
            Controller controller = GameStory.GetController();
            if (controller != null)
            {
                controller.SetCameraSpeed(speed);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetCameraAccelerate(IntPtr L)
        {
            Controller controller = GameStory.GetController();
            if (controller != null)
            {
                controller.SetCameraAccelerate();
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Dialog(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            string text = GetString(L, top, 1);
            string heroName = GetString(L, top, 2);
            string bubbleText = GetString(L, top, 3);
            string headIcon = GetString(L, top, 4);
            bool clickBlocked = GetBool(L, top, 5, true);
            string guideOpenFx = GetString(L, top, 6);
            // Passes true and a resume callback, whereas the click helpers show the same dialog
            // with false and no callback, leaving the resume to the callback of their click
            // target.
            TutorialUI.ShowDialog(text, heroName, bubbleText, headIcon, clickBlocked, true, (sender, args) =>
            {
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
            }, guideOpenFx);
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Highlight(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            string uiName = GetString(L, top, 1);
            string targetName = GetString(L, top, 2);
            // With more than two arguments the highlight's callback resumes the script and a
            // dialog from arguments 3 to 8 is shown with it, then the coroutine yields. With
            // exactly two it only shows the highlight and returns 0, so the script continues
            // without waiting.
            if (top > 2)
            {
                TutorialUI.ShowHighlight(uiName, targetName, (sender, args) =>
                {
                    Program prog = Program.GetProgramByState(L);
                    if (prog != null)
                    {
                        prog.Resume();
                    }
                });
                string text = GetString(L, top, 3);
                string heroName = GetString(L, top, 4);
                string bubbleText = GetString(L, top, 5);
                string headIcon = GetString(L, top, 6);
                bool clickBlocked = GetBool(L, top, 7, true);
                string guideOpenFx = GetString(L, top, 8);
                TutorialUI.ShowDialog(text, heroName, bubbleText, headIcon, clickBlocked, false, null, guideOpenFx);
                return LuaDLL.lua_yield(L, 0);
            }
            TutorialUI.ShowHighlight(uiName, targetName, null);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Click3DSoldier(IntPtr L)
        {
            // Argument 1 picks the Mine player (default) or the Mate player, argument 2 is the
            // soldier id and argument 3 the tip; dialog arguments start at 4 when present.
            int top = LuaDLL.lua_gettop(L);
            var isMine = GetBool(L, top, 1, true);
            int id = GetInt(L, top, 2, 0);
            var tips = GetString(L, top, 3);
            Session session = GameStory.GetSession();
            if (session != null)
            {
                PlanetPlayer player = session.GetPlayer(isMine ? EForce.Mine : EForce.Mate);
                PlanetSoldier mainSoldier = session.GetMainSoldier(EForce.Mine);
                if (player != null)
                {
                    PlanetSoldier soldier = null;
                    if (mainSoldier != null)
                    {
                        // When the own main soldier exists, every living soldier with the id is
                        // compared and the one nearest the main soldier is kept in the captured
                        // variable; the predicate returns false for all of them, so the value
                        // FindSoldier returns is not used. Example: two matches at distances 5 and
                        // 3 leave the one at 3.
                        player.FindSoldier((sd) => {
                            if (sd.id != id)
                            {
                                return false;
                            }
                            if (sd.isDead)
                            {
                                return false;
                            }
                            // Replaces the choice only when the current one is strictly farther,
                            // so on equal distances the soldier visited first stays.
                            if (soldier == null || Vector3.Distance(soldier.position2d, mainSoldier.position2d) > Vector3.Distance(sd.position2d, mainSoldier.position2d))
                            {
                                soldier = sd;
                            }
                            return false;
                        });
                    }
                    else
                    {
                        // Without a main soldier there is no point to measure from, so a plain
                        // lookup by id is used.
                        soldier = player.FindSoldierById(id);
                    }
                    if (soldier != null)
                    {
                        Program program = Program.GetProgramByState(L);
                        // The first callback resumes the script; the second ends the program and
                        // then calls EndTutorial with the same state. The program is looked up
                        // once, before the callbacks, so both use the same instance; every Show
                        // call below follows this pattern.
                        TutorialUI.ShowClickSoldier(program, soldier, tips, (sender, args) =>
                        {
                            if (program != null)
                            {
                                program.Resume();
                            }
                        }, (sender, args) =>
                        {
                            if (program != null)
                            {
                                program.End();
                            }
                            EndTutorial(L);
                        });
                        if (top > 3)
                        {
                            string text = GetString(L, top, 4);
                            string heroName = GetString(L, top, 5);
                            string bubbleText = GetString(L, top, 6);
                            string headIcon = GetString(L, top, 7);
                            bool clickBlocked = GetBool(L, top, 8, true);
                            string guideOpenFx = GetString(L, top, 9);
                            TutorialUI.ShowDialog(text, heroName, bubbleText, headIcon, clickBlocked, false, null, guideOpenFx);
                        }
                    }
                }
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ClickBubble(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            var isMine = GetBool(L, top, 1, true);
            int id = GetInt(L, top, 2, 0);
            var tips = GetString(L, top, 3);
            PlanetPlayer player = GameStory.GetSession().GetPlayer(isMine ? EForce.Mine : EForce.Mate);
            if (player != null)
            {
                PlanetSoldier soldier = player.FindSoldierById(id);
                if (soldier != null)
                {
                    PlanetSoldierBubble bubble = soldier.GetBubble();
                    if (bubble != null)
                    {
                        Program program = Program.GetProgramByState(L);
                        TutorialUI.ShowClickBubble(program, bubble, tips, (sender, args) =>
                        {
                            if (program != null)
                            {
                                program.Resume();
                            }
                        }, (sender, args) =>
                        {
                            if (program != null)
                            {
                                program.End();
                            }
                            EndTutorial(L);
                        });
                        if (top > 3)
                        {
                            string text = GetString(L, top, 4);
                            string heroName = GetString(L, top, 5);
                            string bubbleText = GetString(L, top, 6);
                            string headIcon = GetString(L, top, 7);
                            bool clickBlocked = GetBool(L, top, 8, true);
                            string guideOpenFx = GetString(L, top, 9);
                            TutorialUI.ShowDialog(text, heroName, bubbleText, headIcon, clickBlocked, false, null, guideOpenFx);
                        }
                    }
                }
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ClickConfirmBuild(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            PlanetScene scene = GameStory.GetScene();
            if (scene != null)
            {
                PlanetPicker picker = scene.GetComponentInChildren<PlanetPicker>();
                if (picker != null)
                {
                    Program program = Program.GetProgramByState(L);
                    TutorialUI.ShowClickConfirmBuild(program, picker, string.Empty, (sender, args) =>
                    {
                        if (program != null)
                        {
                            program.Resume();
                        }
                    }, (sender, args) =>
                    {
                        if (program != null)
                        {
                            program.End();
                        }
                        EndTutorial(L);
                    });
                    if (top > 0)
                    {
                        string text = GetString(L, top, 1);
                        string heroName = GetString(L, top, 2);
                        string bubbleText = GetString(L, top, 3);
                        string headIcon = GetString(L, top, 4);
                        bool clickBlocked = GetBool(L, top, 5, true);
                        string guideOpenFx = GetString(L, top, 6);
                        TutorialUI.ShowDialog(text, heroName, bubbleText, headIcon, clickBlocked, false, null, guideOpenFx);
                    }
                }
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MoveToPosition(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            float x = GetFloat(L, top, 1, 0);
            float y = GetFloat(L, top, 2, 0);
            float z = GetFloat(L, top, 3, 0);
            var tips = GetString(L, top, 4);
            PlanetScene scene = GameStory.GetScene();
            if (scene != null)
            {
                Vector3 position = new Vector3(x, y, z);
                Program program = Program.GetProgramByState(L);
                TutorialUI.ShowClickPosition(program, position, tips, (sender, args) => {
                    // The position goes through the grid's Wrap2d first, and the zone takes x and
                    // z from that result; y is not used.
                    Vector3 pos = scene.grid.Wrap2d(position);
                    const string zoneName = "TutorialMoveToPosition";
                    // The zone has the fixed id 999, size 4 by 4 and the given colour value; its
                    // name is also the scene event name the handler below listens for.
                    scene.CreateZone(999, zoneName, pos.x, pos.z, 4f, 4f, 0xFF0000u);
                    new GameGuideSceneHandler(zoneName, (sd, zn) => {
                        if (program != null)
                        {
                            program.Resume();
                        }
                        // Returns true on the first event without looking at its arguments.
                        return true;
                    });
                }, (sender, args) => {
                    if (program != null)
                    {
                        program.End();
                    }
                    EndTutorial(L);
                });
                if (top > 4)
                {
                    string text = GetString(L, top, 5);
                    string heroName = GetString(L, top, 6);
                    string bubbleText = GetString(L, top, 7);
                    string headIcon = GetString(L, top, 8);
                    bool clickBlocked = GetBool(L, top, 9, true);
                    string guideOpenFx = GetString(L, top, 10);
                    TutorialUI.ShowDialog(text, heroName, bubbleText, headIcon, clickBlocked, false, null, guideOpenFx);
                }
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Click3DPosition(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            float x = GetFloat(L, top, 1, 0);
            float y = GetFloat(L, top, 2, 0);
            float z = GetFloat(L, top, 3, 0);
            var tips = GetString(L, top, 4);
            PlanetScene scene = GameStory.GetScene();
            if (scene != null)
            {
                Vector3 position = new Vector3(x, y, z);
                Program program = Program.GetProgramByState(L);
                TutorialUI.ShowClickPosition(program, position, tips, (sender, args) =>
                {
                    if (program != null)
                    {
                        program.Resume();
                    }
                }, (sender, args) =>
                {
                    if (program != null)
                    {
                        program.End();
                    }
                    EndTutorial(L);
                });
                if (top > 4)
                {
                    string text = GetString(L, top, 5);
                    string heroName = GetString(L, top, 6);
                    string bubbleText = GetString(L, top, 7);
                    string headIcon = GetString(L, top, 8);
                    bool clickBlocked = GetBool(L, top, 9, true);
                    string guideOpenFx = GetString(L, top, 10);
                    TutorialUI.ShowDialog(text, heroName, bubbleText, headIcon, clickBlocked, false, null, guideOpenFx);
                }
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Click2D(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            var uiName = GetString(L, top, 1);
            var targetName = GetString(L, top, 2);
            var tips = GetString(L, top, 3);
            var offset = Converter.StringToVector3(GetString(L, top, 4), Vector3.zero);
            Action action = () =>
            {
                Program program = Program.GetProgramByState(L);
                TutorialUI.ShowClickUI(program, uiName, targetName, tips, offset, (sender, args) =>
                {
                    if (program != null)
                    {
                        program.Resume();
                    }
                }, (sender, args) =>
                {
                    if (program != null)
                    {
                        program.End();
                    }
                    EndTutorial(L);
                });
                if (top > 4)
                {
                    string text = GetString(L, top, 5);
                    string heroName = GetString(L, top, 6);
                    string bubbleText = GetString(L, top, 7);
                    string headIcon = GetString(L, top, 8);
                    bool clickBlocked = GetBool(L, top, 9, true);
                    string guideOpenFx = GetString(L, top, 10);
                    TutorialUI.ShowDialog(text, heroName, bubbleText, headIcon, clickBlocked, false, null, guideOpenFx);
                }
            };
            if (UIManager.Find(uiName) != null)
            {
                action();
            }
            else
            {
                // The handler returns false for other UI names and runs the action once the name
                // matches; the coroutine yields on both paths.
                new GameGuideUIManagerHandler("OnReady", (name, frame) => {
                    if (Equals(name, uiName))
                    {
                        action();
                        return true;
                    }
                    return false;
                });
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ClickTheCollider(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            var rootName = GetString(L, top, 1);
            var colliderType = GetString(L, top, 2);
            var tips = GetString(L, top, 3);
            Action action = () =>
            {
                GameObject target = null;
                switch (colliderType)
                {
                    case "pvp":
                        GameObject root = GameObject.Find(rootName);
                        if (root != null)
                        {
                            NebulaeSwitch nebulaeSwitch = root.GetComponent<NebulaeSwitch> ();
                            target = nebulaeSwitch.GetFirstPVPPlant();
                            if (target != null)
                            {
                                nebulaeSwitch.FocusOnGameObject(target);
                            }
                        }
                        break;
                    default:
                        break;
                }
                Program program = Program.GetProgramByState(L);
                TutorialUI.ShowClickTheCollider(program, target, tips, (sender, args) =>
                {
                    if (program != null)
                    {
                        program.Resume();
                    }
                }, (sender, args) =>
                {
                    if (program != null)
                    {
                        program.End();
                    }
                    EndTutorial(L);
                });
                if (top > 3)
                {
                    string text = GetString(L, top, 4);
                    string heroName = GetString(L, top, 5);
                    string bubbleText = GetString(L, top, 6);
                    string headIcon = GetString(L, top, 7);
                    bool clickBlocked = GetBool(L, top, 8, true);
                    string guideOpenFx = GetString(L, top, 9);
                    TutorialUI.ShowDialog(text, heroName, bubbleText, headIcon, clickBlocked, false, null, guideOpenFx);
                }
            };
            // The immediate test uses GameObject.Find on the root name, while the deferred path
            // waits for a UIManager OnReady event carrying that same name.
            if (GameObject.Find(rootName) != null)
            {
                action();
            }
            else
            {
                new GameGuideUIManagerHandler ("OnReady", (name, frame) => {
                    if (Equals(name, rootName))
                    {
                        action();
                        return true;
                    }
                    return false;
                });
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ClickCollider(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            var rootName = GetString(L, top, 1);
            var targetName = GetString(L, top, 2);
            var tips = GetString(L, top, 3);
            Action action = () =>
            {
                Program program = Program.GetProgramByState(L);
                TutorialUI.ShowClickCollider(program, rootName, targetName, tips, (sender, args) =>
                {
                    if (program != null)
                    {
                        program.Resume();
                    }
                }, (sender, args) =>
                {
                    if (program != null)
                    {
                        program.End();
                    }
                    EndTutorial(L);
                });
                if (top > 3)
                {
                    string text = GetString(L, top, 4);
                    string heroName = GetString(L, top, 5);
                    string bubbleText = GetString(L, top, 6);
                    string headIcon = GetString(L, top, 7);
                    bool clickBlocked = GetBool(L, top, 8, true);
                    string guideOpenFx = GetString(L, top, 9);
                    TutorialUI.ShowDialog(text, heroName, bubbleText, headIcon, clickBlocked, false, null, guideOpenFx);
                }
            };
            if (GameObject.Find(rootName) != null)
            {
                action();
            }
            else
            {
                new GameGuideUIManagerHandler ("OnReady", (name, frame) => {
                    if (Equals(name, rootName))
                    {
                        action();
                        return true;
                    }
                    return false;
                });
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int DragScene(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            float x1 = GetFloat(L, top, 1, 0);
            float y1 = GetFloat(L, top, 2, 0);
            float z1 = GetFloat(L, top, 3, 0);
            float x2 = GetFloat(L, top, 4, 0);
            float y2 = GetFloat(L, top, 5, 0);
            float z2 = GetFloat(L, top, 6, 0);
            var tips = GetString(L, top, 7);
            PlanetScene scene = GameStory.GetScene();
            if (scene != null)
            {
                Vector3 startPosition = new Vector3(x1, y1, z1);
                Vector3 endPosition = new Vector3(x2, y2, z2);
                Program program = Program.GetProgramByState(L);
                TutorialUI.ShowDragScene(program, startPosition, endPosition, tips, (sender, args) =>
                {
                    if (program != null)
                    {
                        program.Resume();
                    }
                }, (sender, args) =>
                {
                    if (program != null)
                    {
                        program.End();
                    }
                    EndTutorial(L);
                });
                if (top > 7)
                {
                    string text = GetString(L, top, 8);
                    string heroName = GetString(L, top, 9);
                    string bubbleText = GetString(L, top, 10);
                    string headIcon = GetString(L, top, 11);
                    bool clickBlocked = GetBool(L, top, 12, true);
                    string guideOpenFx = GetString(L, top, 13);
                    TutorialUI.ShowDialog(text, heroName, bubbleText, headIcon, clickBlocked, false, null, guideOpenFx);
                }
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FreezeTouch(IntPtr L)
        {
            TutorialUI.blockInputState = true;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UnFreezeTouch(IntPtr L)
        {
            TutorialUI.blockInputState = false;
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CreateHeroDirectly(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            float x = GetFloat(L, top, 1, 0);
            float y = GetFloat(L, top, 2, 0);
            float z = GetFloat(L, top, 3, 0);
            BattleController battleController = GameStory.GetController<BattleController>();
            if (battleController != null)
            {
                battleController.CreateMainSoldier(new Vector3(x, y, z));
            }
            else
            {
                GameLog.Error(ELogCat.Guide, "BattleController null");
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FocusCamera(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            var count = top;
            if (count == 1)
            {
                int id = GetInt(L, top, 1, 0);
                PlanetScene scene = GameStory.GetScene();
                Session session = GameStory.GetSession();
                if (scene != null && session != null)
                {
                    PlanetPlayer player = session.GetPlayer(EForce.Mine);
                    PlanetSoldier soldier = player.FindSoldierById(id);
                    if (soldier != null)
                    {
                        scene.Focus(soldier.position2d, false);
                    }
                }
            }
            else if (count == 3)
            {
                float x = GetFloat(L, top, 1, 0);
                float y = GetFloat(L, top, 2, 0);
                float z = GetFloat(L, top, 3, 0);
                PlanetScene scene = GameStory.GetScene();
                if (scene != null)
                {
                    scene.Focus(new Vector3(x, y, z), false);
                }
                else
                {
                    GameLog.Warning(ELogCat.GUI, "scene none");
                }
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetUIVisible(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            var uiName = GetString(L, top, 1);
            var targetName = GetString(L, top, 2);
            var visible = GetBool(L, top, 3, true);
            IFrame frame = UIManager.Find(uiName);
            if (frame != null)
            {
                Transform target = frame.FindChild(targetName);
                if (target != null)
                {
                    target.gameObject.SetActive(visible);
                }
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForReturnHome(IntPtr L)
        {
            PlanetScene scene = GameStory.GetScene();
            if (scene != null && GameStory.GetSession<HomeSession>() != null && scene.state == EBattleState.Run)
            {
                return 0;
            }
            Func<System.Object, System.Object, bool> handler = (sc, sd) =>
            {
                Program prog = Program.GetProgramByState(L);
                if (prog != null && GameStory.GetSession<HomeSession>() != null)
                {
                    prog.Resume();
                }
                return true;
            };
            new GameGuideGameInstanceHandler("SceneBegin", handler);
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForSpecialBuffAdd(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            int buffID = GetInt(L, top, 1, 0);
            new GameGuideSceneHandler("OnSpecialBuffStarted", (sc, bf) =>
            {
                Buff buff = bf as Buff;
                if (buff == null)
                {
                    return false;
                }
                if (buff.id != buffID)
                {
                    return false;
                }
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            });
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForSoldierUseSkill(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            int id = GetInt(L, top, 1, 0);
            int skillID = GetInt(L, top, 2, 0);
            PlanetScene scene = GameStory.GetScene();
            if (scene == null)
            {
                return 0;
            }
            PlanetSoldier soldier = scene.FindSoldierById(id);
            if (soldier == null)
            {
                return 0;
            }
            new GameGuideSoldierHandler(soldier, "OnSkillStarted", (sd, param) =>
            {
                Skill skill = param as Skill;
                if (skill == null)
                {
                    return false;
                }
                if (skill.id != skillID)
                {
                    return false;
                }
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            });
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForSoldierDie(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            bool isMine = GetBool(L, top, 1, true);
            int id = GetInt(L, top, 2, 0);
            new GameGuideSceneHandler("SoldierDie", (sc, sd) => {
                PlanetSoldier dieSoldier = sd as PlanetSoldier;
                if (dieSoldier != null)
                {
                    if (dieSoldier.forceId == (isMine ? EForce.Mine : EForce.Mate) && dieSoldier.id == id)
                    {
                        Program prog = Program.GetProgramByState(L);
                        if (prog != null)
                        {
                            prog.Resume();
                        }
                        return true;
                    }
                }
                return false;
            });
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForAllSoldierDie(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            bool isMine = GetBool(L, top, 1, true);
            new GameGuideSceneHandler("SoldierDie", (sc, sd) => {
                EForce force = isMine ? EForce.Mine : EForce.Mate;
                PlanetPlayer player = GameStory.GetPlayer(force);
                PlanetSoldier dieSoldier = sd as PlanetSoldier;
                if (dieSoldier != null && player.troop <= 0)
                {
                    Program prog = Program.GetProgramByState(L);
                    if (prog != null)
                    {
                        prog.Resume();
                    }
                    return true;
                }
                return false;
            });
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForUnlockCheckDone(IntPtr L)
        {
            Func<System.Object, System.Object, bool> handler = (sc, sd) =>
            {
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            };
            new GameGuideGameInstanceHandler("SystemUnlockCheck", handler);
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForUnlockDone(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            int id = GetInt(L, top, 1, 0);
            Func<System.Object, System.Object, bool> handler = (sc, sd) =>
            {
                // The first event argument is unboxed as an int unlock id; events for other ids
                // return false.
                int unlockId = (int)sc;
                if (id != unlockId)
                {
                    return false;
                }
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            };
            new GameGuideGameInstanceHandler("SystemUnlock", handler);
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForSceneChange(IntPtr L)
        {
            // The target state comes from argument 1 through ToVariant and an int cast rather than
            // GetInt, so it has no default. When the scene is already in that state the call
            // returns without waiting.
            EBattleState battleState = (EBattleState)(int)ScriptEngine.ToVariant(L, 1);
            PlanetScene scene = GameStory.GetScene();
            if (scene != null && scene.state == battleState)
            {
                return 0;
            }
            Func<System.Object, System.Object, bool> handler = (sc, sd) =>
            {
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            };
            // Each state maps to the GameInstance event used for it, for example Run to
            // SceneBegin; for a state not listed here no handler is registered.
            switch (battleState)
            {
                case EBattleState.Prepare:
                    {
                        new GameGuideGameInstanceHandler("ScenePrepare", handler);
                    }
                    break;
                case EBattleState.Ready:
                    {
                        new GameGuideGameInstanceHandler("SceneReady", handler);
                    }
                    break;
                case EBattleState.Run:
                    {
                        new GameGuideGameInstanceHandler("SceneBegin", handler);
                    }
                    break;
                case EBattleState.Harvest:
                    {
                        new GameGuideGameInstanceHandler("SceneHarvest", handler);
                    }
                    break;
                case EBattleState.End:
                    {
                        new GameGuideGameInstanceHandler("SceneEnd", handler);
                    }
                    break;
                case EBattleState.Destroy:
                    {
                        new GameGuideGameInstanceHandler("SceneDestroy", handler);
                    }
                    break;
                default:
                    break;
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForMainSoldierPut(IntPtr L)
        {
            PlanetScene scene = GameStory.GetScene();
            if (scene == null)
            {
                return 0;
            }
            Func<System.Object, System.Object, bool> handler = (sc, sd) =>
            {
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            };
            new GameGuideSceneHandler("MainSoldierPut", handler);
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForMainSoldierCreated(IntPtr L)
        {
            PlanetScene scene = GameStory.GetScene();
            if (scene == null)
            {
                return 0;
            }
            Func<System.Object, System.Object, bool> handler = (sc, sd) =>
            {
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            };
            new GameGuideSceneHandler("MainSoldierCreated", handler);
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForSwitchEnd(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            // Argument 1 picks the galaxy switch (default) or the nebulae switch. None and
            // OnPlanet both count as finished: the call returns at once in those states, and the
            // handler resumes only on a state change to one of them.
            var isGalaxy = GetBool(L, top, 1, true);
            SwitchBase sBase = isGalaxy ? Controller.galaxySwitch : Controller.nebulaeSwitch;
            if (sBase == null)
            {
                return 0;
            }
            if (sBase.state == SwitchBase.EState.None || sBase.state == SwitchBase.EState.OnPlanet)
            {
                return 0;
            }
            Func<SwitchBase.EState, float, bool> handler = (state, progress) =>
            {
                if (state != SwitchBase.EState.None && state != SwitchBase.EState.OnPlanet)
                {
                    return false;
                }
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            };
            new GameGuideSwitchHandler(sBase, handler);
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForNebulaeSwitchEnd(IntPtr L)
        {
            // Only None counts as finished here, unlike WaitForSwitchEnd, which also accepts
            // OnPlanet.
            NebulaeSwitch sBase = Controller.nebulaeSwitch;
            if (sBase == null)
            {
                return 0;
            }
            if (sBase.state == SwitchBase.EState.None)
            {
                return 0;
            }
            Func<SwitchBase.EState, float, bool> handler = (state, progress) =>
            {
                if (state != SwitchBase.EState.None)
                {
                    return false;
                }
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            };
            new GameGuideNebulaeSwitchHandler(sBase, handler);
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForPlayerReachLevel(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            int level = GetInt(L, top, 1, 0);
            // Compares the main soldier's level now and again on each Levelup event. Example:
            // level 5 requested at level 3 yields; the event at level 4 returns false and the one
            // at level 5 resumes and returns true.
            if (PlayerManager.mainSoldier.level >= level)
            {
                return 0;
            }
            Func<System.Object, System.Object, bool> handler = (sc, sd) =>
            {
                if (PlayerManager.mainSoldier.level < level)
                {
                    return false;
                }
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            };
            new GameGuidePlayerSoldierHandler(PlayerManager.mainSoldier, "Levelup", handler);
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GalaxySwitchToHome(IntPtr L)
        {
            // Starts the move to the main planet only when the switch exists and its state is
            // None; otherwise it does nothing. NebulaeSwitchToHome below does the same for the
            // nebulae switch.
            if (Controller.galaxySwitch == null)
            {
                return 0;
            }
            if (Controller.galaxySwitch.state != SwitchBase.EState.None)
            {
                return 0;
            }
            Controller.galaxySwitch.ToPlanet(Controller.galaxySwitch.mainPlanet);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int NebulaeSwitchToHome(IntPtr L)
        {
            if (Controller.nebulaeSwitch == null)
            {
                return 0;
            }
            if (Controller.nebulaeSwitch.state != SwitchBase.EState.None)
            {
                return 0;
            }
            Controller.nebulaeSwitch.ToPlanet(Controller.nebulaeSwitch.mainPlanet);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int BattleEnd(IntPtr L)
        {
            // Ends the scene as a win with 0 as the second argument, then fills rewards,
            // experience and diamonds into a BattleSettlementUI, but only if one already exists
            // under UIManager.root at that moment.
            int top = LuaDLL.lua_gettop(L);
            var rewards = GetString(L, top, 1);
            int playerExp = GetInt(L, top, 2, 0);
            int playerDiamond = GetInt(L, top, 3, 0);
            PlanetScene scene = GameStory.GetScene();
            if (scene != null)
            {
                scene.End(EBattleResult.Win, 0);
                BattleSettlementUI settlementUI = UIManager.root.GetComponentInChildren<BattleSettlementUI>();
                if (settlementUI != null)
                {
                    settlementUI.SetReward(rewards, playerExp, playerDiamond);
                }
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GameFreeze(IntPtr L)
        {
            // GameFreeze and GameUnfreeze delegate to SceneFreeze and SceneUnfreeze, ignore their
            // results and return 0.
            SceneFreeze(L);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GameUnfreeze(IntPtr L)
        {
            SceneUnfreeze(L);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SceneFreeze(IntPtr L)
        {
            PlanetScene scene = GameStory.GetScene();
            if (scene != null)
            {
                scene.Freeze();
            }
            else
            {
                GameLog.Error(ELogCat.Guide, "SceneFreeze: no scene");
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SceneUnfreeze(IntPtr L)
        {
            PlanetScene scene = GameStory.GetScene();
            if (scene != null)
            {
                scene.Unfreeze();
            }
            else
            {
                GameLog.Error(ELogCat.Guide, "SceneUnfreeze: no scene");
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Save(IntPtr L)
        {
            // Appends the id taken from the program's guide data, then sends the whole list with
            // GuideSetting, also when no program is found. Add does not check for duplicates, so
            // saving twice lists the id twice; the Contains checks elsewhere give the same answer
            // either way.
            Program prog = Program.GetProgramByState(L);
            if (prog != null)
            {
                _passedGuideIDs.Add(prog.data.id);
                UnityEngine.Debug.Log("新手步骤保存: " +prog.data.id);
            }
            GameConnection.Send(new pelvavio.game.MessageQuideReq() { guide = GetPassedGuideIDs(), guidetype = GuideSetting});
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitLevelup(IntPtr L)
        {
            ME.Messages.LevelUp msg = GameMessages.Get<ME.Messages.LevelUp>();
            // Waits only when GameMessages has a LevelUp message; otherwise it returns 0 and the
            // script continues at once.
            if (msg != null)
            {
                // Input is unfrozen only while the level-up screen is open, so the player can
                // dismiss it. When it closes, input is frozen again if it was frozen, and the
                // script resumes. If that screen is already open, only the unfreeze is needed now.
                bool blocked = TutorialUI.blockInputState;
                if (blocked)
                {
                    if (UIManager.Find("升级界面") != null)
                    {
                        UnFreezeTouch(L);
                    }
                    else
                    {
                        new GameGuideUIManagerHandler("OnAwake", (name, frame) => {
                            if (Equals(name, "升级界面"))
                            {
                                UnFreezeTouch(L);
                                return true;
                            }
                            return false;
                        });
                    }
                }
                new GameGuideUIManagerHandler("OnClose", (name, frame) => {
                    if (Equals(name, "升级界面"))
                    {
                        if (blocked)
                        {
                            FreezeTouch(L);
                        }
                        Program prog = Program.GetProgramByState(L);
                        if (prog != null)
                        {
                            prog.Resume();
                        }
                        return true;
                    }
                    return false;
                });
                return LuaDLL.lua_yield(L, 0);
            }
            else
            {
                return 0;
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ChangeEnergy(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            float eg = GetFloat(L, top, 1, 0);
            // Applies argument 1 through ApplyEnergy to the own main soldier; without a main
            // soldier the call does nothing. ChangeSP below does the same through ApplySpecial.
            PlanetSoldier mainSoldier = GameStory.GetMainSoldier(EForce.Mine);
            if (mainSoldier == null)
            {
                return 0;
            }
            mainSoldier.ApplyEnergy(eg);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetMainSoldier(IntPtr L)
        {
            // Returns 1 because exactly one value, the own main soldier, is pushed for Lua.
            ScriptEngine.PushObject(L, GameStory.GetMainSoldier(EForce.Mine));
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ChangeSP(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            float sp = GetFloat(L, top, 1, 0);
            PlanetSoldier mainSoldier = GameStory.GetMainSoldier(EForce.Mine);
            if (mainSoldier == null)
            {
                return 0;
            }
            mainSoldier.ApplySpecial(sp);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForSPPercent(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            float percent = GetFloat(L, top, 1, 0);
            new GameGuideSoldierHandler(GameStory.GetMainSoldier(EForce.Mine), "OnSpecialChanged", (sd,none) => {
                PlanetSoldier soldier = sd as PlanetSoldier;
                if (soldier == null)
                {
                    return false;
                }
                // special is divided by 100, so argument 1 is a fraction: with 0.75 requested, a
                // special of 80 gives 0.8 and resumes, while 70 gives 0.7 and returns false. The
                // current value is not checked before waiting.
                float currentPercent = soldier.special / 100f;
                if (currentPercent < percent)
                {
                    return false;
                }
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            });
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForStoryEntered(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            int episodeID = GetInt(L, top, 1, 0);
            StorySession session = GameStory.GetSession<StorySession>();
            // Returns at once when the current StorySession already has the requested episode;
            // otherwise it waits for a StoryEntered event whose session has that episode id.
            if (session != null && session.episode_data != null && episodeID == session.episode_data.id)
            {
                return 0;
            }
            new GameGuideGameInstanceHandler("StoryEntered", (ss, none) => {
                StorySession story = ss as StorySession;
                if (story == null)
                {
                    return false;
                }
                if (story.episode_data == null)
                {
                    return false;
                }
                if (episodeID != story.episode_data.id)
                {
                    return false;
                }
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            });
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForStoryPassed(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            int episodeID = GetInt(L, top, 1, 0);
            // The immediate check uses the player's passed-story record, while the event check
            // compares the episode id of the StorySession sent with StoryPassed.
            if (PlayerManager.mainPlayer.story.IsPassed(episodeID))
            {
                return 0;
            }
            new GameGuideGameInstanceHandler("StoryPassed", (ss, none) => {
                StorySession story = ss as StorySession;
                if (story == null)
                {
                    return false;
                }
                if (story.episode_data == null)
                {
                    return false;
                }
                if (episodeID != story.episode_data.id)
                {
                    return false;
                }
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            });
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForBattleWin(IntPtr L)
        {
            // Returns at once with no scene or when the result is already Win. The handler
            // re-reads the result of the scene captured here on each End event, not whichever
            // scene is current then.
            PlanetScene scene = GameStory.GetScene();
            if (scene == null)
            {
                return 0;
            }
            if (scene.result == EBattleResult.Win)
            {
                return 0;
            }
            new GameGuideSceneHandler("End", (ss, none) => {
                if (scene.result != EBattleResult.Win)
                {
                    return false;
                }
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            });
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForUIOpened(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            string uiName = GetString(L, top, 1);
            // Skips waiting when the UI is already found; otherwise resumes on the OnReady event
            // for that exact name.
            if ( UIManager.Find(uiName) != null )
            {
                return 0;
            }
            new GameGuideUIManagerHandler("OnReady", (name, frame) => {
                if (!Equals(name, uiName))
                {
                    return false;
                }
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            });
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForUIClosed(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            string uiName = GetString(L, top, 1);
            // Has no immediate check, so it always waits for the next OnClose event with that
            // name, even if the UI is not open.
            new GameGuideUIManagerHandler("OnClose", (name, frame) => {
                if (!Equals(name, uiName))
                {
                    return false;
                }
                Program prog = Program.GetProgramByState(L);
                if (prog != null)
                {
                    prog.Resume();
                }
                return true;
            });
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CreateFriendSoldier(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            // Arguments are id, hero id and position. The soldier is created for the Mine force
            // with the Mine player and then placed at the position.
            int id = GetInt(L, top, 1, 0);
			int heroid = GetInt(L, top, 2, 0);
            float x = GetFloat(L, top, 3, 0);
            float y = GetFloat(L, top, 4, 0);
            float z = GetFloat(L, top, 5, 0);
            PlanetScene scene = GameStory.GetScene();
            Session session = GameStory.GetSession();
            if (scene != null && session != null)
            {
                PlanetPlayer player = session.GetPlayer(EForce.Mine);
                if (player != null)
                {
                    PlanetSoldier soldier = scene.CreateSoldierById(EForce.Mine, player, id, heroid);
                    if (soldier != null)
                    {
                        soldier.SetPosition2d(new Vector3(x, y, z));
                    }
                }
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CreateSoldier(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            int id = GetInt(L, top, 1, 0);
            int heroid = GetInt(L, top, 2, 0);
            float x = GetFloat(L, top, 3, 0);
            float y = GetFloat(L, top, 4, 0);
            float z = GetFloat(L, top, 5, 0);
            // Argument 6 is read through ToVariant and cast to ESoldierKind, with no default.
            ESoldierKind kind = (ESoldierKind)(int)ScriptEngine.ToVariant(L,6);

            PlanetScene scene = GameStory.GetScene();
            Session session = GameStory.GetSession();
            if (scene != null && session != null)
            {
                PlanetPlayer player = session.GetPlayer(EForce.Mine);
                PlanetPlayer enemy = session.GetPlayer(EForce.Mate);
                if (player != null && enemy != null)
                {
                    // The Mate player is passed as the player argument while the force is Mine;
                    // both players must exist. The new soldier's intent is set to the scene
                    // soldier found by the kind from argument 6.
                    PlanetSoldier soldier = scene.CreateSoldierById(EForce.Mine, enemy, id, heroid);
                    if (soldier != null)
                    {
                        soldier.SetPosition2d(new Vector3(x, y, z));
                        soldier.SetIntentSoldier(scene.FindSoldierByKind(kind));
                    }
                }
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WaitForAddSoldier(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            int id = GetInt(L, top, 1, 0);
            Session session = GameStory.GetSession();
            if (session != null)
            {
                PlanetPlayer player = session.GetPlayer(EForce.Mine);
                if (player != null)
                {
                    // Returns at once when the Mine player already has a soldier with the id;
                    // otherwise each AddPlayerSoldier event looks it up again and resumes once it
                    // is found.
                    if (player.FindSoldierById(id) != null)
                    {
                        return 0;
                    }
                    new GameGuideGameInstanceHandler("AddPlayerSoldier", (ss, none) => {
                        if (player.FindSoldierById(id) == null)
                        {
                            return false;
                        }
                        Program prog = Program.GetProgramByState(L);
                        if (prog != null)
                        {
                            prog.Resume();
                        }
                        return true;
                    });
                }
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CreateSoldierNearMainSoldier(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            int id = GetInt(L, top, 1, 0);
            int heroid = GetInt(L, top, 2, 0);
            float range = GetFloat(L, top, 3, 0);
            PlanetScene scene = GameStory.GetScene();
            Session session = GameStory.GetSession();
            if (scene != null && session != null)
            {
                PlanetPlayer mineplayer = session.GetPlayer(EForce.Mine);
                PlanetPlayer otherplayer = session.GetPlayer(EForce.Mate);
                PlanetSoldier soldier = scene.CreateSoldierById(EForce.Mine, otherplayer, id, heroid);
                if (soldier != null)
                {
                    // Offsets the Mine main soldier's position by a random x and z, each drawn
                    // from minus range to range, with y unchanged. With range 0 the soldier lands
                    // on the main soldier; with range 3 it lands inside a 6 by 6 square around it.
                    soldier.SetPosition2d(mineplayer.GetMainSoldier().position2d + new Vector3(UnityEngine.Random.Range(-range, range), 0, UnityEngine.Random.Range(-range, range)));
                }
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CreateSoldierNearSoldier(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            int sid = GetInt(L, top, 1, 0);
            int id = GetInt(L, top, 2, 0);
            int heroid = GetInt(L, top, 3, 0);
            float range = GetFloat(L, top, 4, 0);
            PlanetScene scene = GameStory.GetScene();
            Session session = GameStory.GetSession();
            if (scene != null && session != null)
            {
                PlanetPlayer mineplayer = session.GetPlayer(EForce.Mine);
                PlanetPlayer otherplayer = session.GetPlayer(EForce.Mate);
                // Same as CreateSoldierNearMainSoldier, but centred on the Mine soldier whose id
                // is argument 1; nothing is created when that soldier is not found.
                PlanetSoldier soldier = mineplayer.FindSoldierById(sid);
                if (soldier != null)
                {
                    PlanetSoldier csoldier = scene.CreateSoldierById(EForce.Mine, otherplayer, id, heroid);
					if (csoldier != null)
					{
						csoldier.SetPosition2d(soldier.position2d + new Vector3(UnityEngine.Random.Range(-range, range), 0, UnityEngine.Random.Range(-range, range)));
					}
                }
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CheckIfHaveSoldier(IntPtr L)
        {
            // Early exit for a script: when the Mine player already has the soldier and a program
            // is found, the guide is saved as passed, the tutorial reference dropped, the program
            // ended and the coroutine yielded. Otherwise it returns 0 and the script goes on.
            int top = LuaDLL.lua_gettop(L);
            int id = GetInt(L, top, 1, 0);
            Session session = GameStory.GetSession();
            if (session != null)
            {
                PlanetPlayer mine = session.GetPlayer(EForce.Mine);
                if( mine != null )
                {
                    if ( mine.FindSoldierById(id)  != null)
                    {
                        Program prog = Program.GetProgramByState(L);
                        if (prog != null)
                        {
                            // Save runs before the program is ended, so the passed list already
                            // holds this guide's id when anything reacting to the end checks it.
                            Save(L);
                            EndTutorial(L);
                            prog.End(true);
                            return LuaDLL.lua_yield(L, 0);
                        }
                     }
                }
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CheckIfIsUpgrading(IntPtr L)
        {
            // Same early exit as CheckIfHaveSoldier, taken when the soldier with the id exists and
            // isUpgrading is set.
            int top = LuaDLL.lua_gettop(L);
            int id = GetInt(L, top, 1, 0);
            Session session = GameStory.GetSession();
            if (session != null)
            {
                PlanetPlayer mine = session.GetPlayer(EForce.Mine);
                if (mine != null)
                {
                    PlanetSoldier soldier = mine.FindSoldierById(id);
                    if (soldier != null && soldier.isUpgrading)
                    {
                        Program prog = Program.GetProgramByState(L);
                        if (prog != null)
                        {
                            Save(L);
                            EndTutorial(L);
                            prog.End(true);
                            return LuaDLL.lua_yield(L, 0);
                        }
                    }
                }
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int BeginGuideDefense(IntPtr L)
        {
            // Replaces the current session with a GuideDefenseSession; EndGuideDefense replaces it
            // with a HomeSession.
            GameStory.ReplaceSession<GuideDefenseSession>();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int EndGuideDefense(IntPtr L)
        {
            GameStory.ReplaceSession<HomeSession>();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CreateMainSoldier(IntPtr L)
        {
            // Arguments are species id, hero id, equipment ids and spell ids as strings, and a
            // special amount. The old main soldier's position is kept (zero when there is none),
            // and that soldier is tagged IgnoreTask and destroyed immediately before the new one
            // is created.
            int top = LuaDLL.lua_gettop(L);
            int speciesId = GetInt(L, top, 1, 0);
            int heroId = GetInt(L, top, 2, 0);
            var equips = GetString(L, top, 3);
            var spells = GetString(L, top, 4);
            int special = GetInt(L, top, 5, 0);
            PlanetPlayer minePlayer = GameStory.GetPlayer(EForce.Mine);
            if (minePlayer == null)
            {
                return 0;
            }
            // The behaviour tree name is read from a GameData string preference under a fixed key.
            string behaviourTree = GameData.GetStrPref("手操BT");
            PlanetSoldier oldMainSoldier = minePlayer.GetMainSoldier();
            Vector3 location = Vector3.zero;
            if (oldMainSoldier != null)
            {
                location = oldMainSoldier.position2d;
                oldMainSoldier.SetInternalTags(ESoldierInternalTags.IgnoreTask);
                GameObject.DestroyImmediate(oldMainSoldier.gameObject);
            }
            PlanetSoldier mainSoldier = minePlayer.CreateMainSoldier(EForce.Mine, speciesId, heroId, behaviourTree, null);
            mainSoldier.SetPosition2d(location);
            // A string that yields no array skips its loop; each parsed id is passed to
            // CreateById, so a repeated id adds another item. Spell ids below follow the same rule
            // with AddSpell.
            int[] equipIDs = Converter.StringToIntArrayDefault(equips);
            if (equipIDs != null)
            {
                for (int i = 0, imax = equipIDs.Length; i < imax; ++i)
                {
                    mainSoldier.equips.CreateById(equipIDs[i]);
                }
            }
            int[] spellIDs = Converter.StringToIntArrayDefault(spells);
            if (spellIDs != null)
            {
                for (int i = 0, imax = spellIDs.Length; i < imax; ++i)
                {
                    mainSoldier.AddSpell(spellIDs[i]);
                }
            }
            mainSoldier.AddSpecial(special);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OpenUI(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            string uiName = GetString(L, top, 1);
            // Loads the UI only when Find does not return it, so a call for an open UI does
            // nothing.
            if (UIManager.Find(uiName) == null)
            {
                UIManager.LoadProxy(uiName);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CloseUI(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            string uiName = GetString(L, top, 1);
            // Only results of type Frame are destroyed; any other IFrame returned by Find is left
            // alone.
            Frame frame = UIManager.Find(uiName) as Frame;
            if (frame != null)
            {
                frame.DestoryUI();
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetGetItem(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            int type = GetInt(L, top, 1, 0);
            int typeId = GetInt(L, top, 2, 0);
            int num = GetInt(L, top, 3, 0);
            // Passes type, type id and count to the item-tip UI only when that UI is open as a
            // TutorialGetItemUI.
            TutorialGetItemUI getItemUI = UIManager.Find("资源道具提示") as TutorialGetItemUI;
            if (getItemUI != null)
            {
                getItemUI.SetInfos(type, typeId, num);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetBossIntoThrone(IntPtr L)
        {
            // Each boss-atlas helper acts only when the atlas UI is open as a BossAtlasUI and
            // reads its index arguments after that check; indices default to 0.
            BossAtlasUI bossAtlasUI = UIManager.Find("图鉴界面") as BossAtlasUI;
            if (bossAtlasUI != null)
            {
                int top = LuaDLL.lua_gettop(L);
                int throneIndex = GetInt(L, top, 1, 0);
                int heroId = GetInt(L, top, 2, 0);
                bossAtlasUI.SetBossIntoThrone(throneIndex, heroId);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SelectBossThrone(IntPtr L)
        {
            // Selects the throne at the index from argument 1.
            BossAtlasUI bossAtlasUI = UIManager.Find("图鉴界面") as BossAtlasUI;
            if (bossAtlasUI != null)
            {
                int top = LuaDLL.lua_gettop(L);
                int throneIndex = GetInt(L, top, 1, 0);
                bossAtlasUI.SelectThrone(throneIndex);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SelectBoss(IntPtr L)
        {
            // Selects the boss at the index from argument 1.
            BossAtlasUI bossAtlasUI = UIManager.Find("图鉴界面") as BossAtlasUI;
            if (bossAtlasUI != null)
            {
                int top = LuaDLL.lua_gettop(L);
                int bossIndex = GetInt(L, top, 1, 0);
                bossAtlasUI.SelectBoss(bossIndex);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int StopUISystemForSeconds(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            // Deactivates the object named EventSystem at once and reactivates it inside the same
            // timer callback that resumes the script; argument 1 defaults to 1 second.
            float seconds = GetFloat(L, top, 1, 1);
            Program prog = Program.GetProgramByState(L);
            GameObject uiObj = GameObject.Find("EventSystem");
            uiObj.SetActive(false);
            if (prog != null)
            {
                GameInstance.CreateTimer("$Guide" + prog.id, seconds, 1, (timer) =>
                {
                    uiObj.SetActive(true);
                    prog.Resume();
                });
            }
            return LuaDLL.lua_yield(L, 0);
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ShowBossHead(IntPtr L)
        {
            // Calls UpdataBoss on the BattleUI component of the battle screen's battleUIGo,
            // skipping the call when any link in that chain is null.
            BattleMainUI battleMainUI = UIManager.Find("战斗界面") as BattleMainUI;
            if (battleMainUI != null && battleMainUI.battleUIGo != null)
            {
                BattleUI battleUI = battleMainUI.battleUIGo.GetComponent<BattleUI>();
                if (battleUI != null)
                {
                    battleUI.UpdataBoss();
                }
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// True only when GuideSetting equals 2.
        /// </summary>
        public static bool isSimple
        {
            get
            {
                return GuideSetting == 2;
            }
        }

        /// <summary>
        /// Each getter reads the 1-based Lua argument at index stack and uses the fallback when top
        /// is below it; GetInt and GetFloat also fall back when the value fails the number check.
        /// Example: with top 2, GetInt(L, 2, 3, 0) returns 0 without reading the stack.
        /// </summary>
        static int GetInt(IntPtr L, int top, int stack, int result)
        {
            return (top >= stack && _LuaExtension.lua_isnumber(L, stack)) ? _LuaExtension.lua_tointeger(L, stack) : result;
        }
        /// <summary>
        /// Only the count is checked, so a present argument follows Lua truthiness: nil and false
        /// give false, anything else, including 0, gives true.
        /// </summary>
        static bool GetBool(IntPtr L, int top, int stack, bool result)
        {
            return (top >= stack) ? LuaDLL.lua_toboolean(L, stack) : result;
        }
        static float GetFloat(IntPtr L, int top, int stack, float result)
        {
            return (top >= stack && _LuaExtension.lua_isnumber(L, stack)) ? (float)LuaDLL.lua_tonumber(L, stack) : result;
        }
        /// <summary>
        /// Absent arguments give an empty string; present ones are returned as lua_tostring gives
        /// them.
        /// </summary>
        static string GetString(IntPtr L, int top, int stack)
        {
            return (top >= stack) ? LuaDLL.lua_tostring(L, stack) : string.Empty;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int TEXT(IntPtr L)
        {
            int top = LuaDLL.lua_gettop(L);
            string text = GetString(L, top, 1);
            Program prog = Program.GetProgramByState(L);
            if (prog != null)
            {
                LuaDLL.lua_pushstring(L, Strings.Guide(prog.id.ToString(), text));
                return 1;
            }
            else
            {
                Debug.LogWarning("fail to get program by L");
                return 0;
            }
        }

        /// <summary>
        /// Looks up a guide string by name alone, without a program id.
        /// </summary>
        public static string CTEXT(string name)
        {
            return Strings.Guide(name);
        }

        /// <summary>
        /// Tries every passive guide (condition type 0); Start itself skips passed guides and those
        /// with unmet preconditions. If any started, RestartAll is registered for ScenePrepare so
        /// each scene preparation runs StartAll again; unregistering first keeps at most one
        /// registration, and when nothing started it stays removed.
        /// </summary>
        public static void StartAll()
        {
            bool needRestart = false;
            GameData.ForEachGuideData((guideData) =>
            {
                if (IsPassive(guideData.id))
                {
                    if (Start(guideData.id, false))
                    {
                        needRestart = true;
                    }
                }
            });
            GameInstance.UnregisterEvt("ScenePrepare", RestartAll);
            if (needRestart)
            {
                GameInstance.RegisterEvt("ScenePrepare", RestartAll, false);
            }
        }

        /// <summary>
        /// Matches the event callback shape RegisterEvt expects; both event arguments are ignored.
        /// </summary>
        static void RestartAll(object obj0, object obj1)
        {
            StartAll();
        }

        /// <summary>
        /// Keeps the caller's list object, not a copy, so later Save and Clear calls change that
        /// same list.
        /// </summary>
        public static void SetPassedGuideIDs(List<int> guideIDs)
        {
            _passedGuideIDs = guideIDs;
        }
        public static bool IsGuideIDPassed(int id)
        {
            return _passedGuideIDs.Contains(id);
        }
        static List<int> GetPassedGuideIDs()
        {
            return _passedGuideIDs;
        }

        /// <summary>
        /// With force true the passed and precondition checks are skipped. A running program with
        /// the same id is ended with false first, except for a first guide, which no other guide
        /// lists in next. Returns true only when a new program was created.
        /// </summary>
        public static bool Start(int guideID, bool force)
        {
            if (force || (!_passedGuideIDs.Contains(guideID) && IsPreconditionPassed(guideID)))
            {
                Program oldProgram = Program.GetProgramById(guideID);
                if (oldProgram != null && !IsFirstGuide(guideID))
                {
                    oldProgram.End(false);
                }

                Program prog = Program.CreateProgram(guideID);
                if (prog != null)
                {
                    {
                        // Removing before adding keeps OnProgramEnd subscribed at most once on
                        // this program.
                        prog.EndHandler -= OnProgramEnd;
                        prog.EndHandler += OnProgramEnd;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts each passive guide in next through Start without force, so a successor starts
        /// only if it is not passed and every guide naming it in next is passed. The ending guide
        /// is marked passed only by Save, so ending without Save leaves successors that depend on
        /// it unstarted.
        /// </summary>
        static void OnProgramEnd(int id)
        {
            GuideData guideData = GameData.LoadGuideData(id);
            if (guideData == null)
            {
                return;
            }
            List<int> next = guideData.next;
            if (next != null)
            {
                for (int i = 0, imax = next.Count; i < imax; ++i)
                {
                    if (IsPassive(next[i]))
                    {
                        Start(next[i], false);
                    }
                }
            }
            if (GuideEndHandler != null)
            {
                GuideEndHandler();
            }
        }

        /// <summary>
        /// Walks all guide data and starts the first guide that is not passed, meets its condition
        /// and has its preconditions; once one starts, later entries are skipped. A failed Start
        /// leaves isStarted false, so the walk tries the next entry.
        /// </summary>
        public static bool StartActive()
        {
            bool isStarted = false;
            GameData.ForEachGuideData((guideData) =>
            {
                if (!isStarted && !_passedGuideIDs.Contains(guideData.id) && IsMatchCondition(guideData) && IsPreconditionPassed(guideData.id))
                {
                    isStarted = Start(guideData.id, false);
                }
            });
            return isStarted;
        }

        /// <summary>
        /// Counts the guides StartActive could pick, using the same three tests but starting
        /// nothing.
        /// </summary>
        public static int GetAvailableActiveCount()
        {
            int count = 0;
            GameData.ForEachGuideData((guideData) =>
            {
                if (!_passedGuideIDs.Contains(guideData.id) && IsMatchCondition(guideData) && IsPreconditionPassed(guideData.id))
                {
                    ++count;
                }
            });
            return count;
        }

        public static bool IsPassive(int guideID)
        {
            GuideData guideData = GameData.LoadGuideData(guideID);
            return IsPassive(guideData);
        }

        /// <summary>
        /// Null data counts as not passive; condition type 0 means passive.
        /// </summary>
        public static bool IsPassive(GuideData guideData)
        {
            if (guideData == null)
            {
                return false;
            }
            return guideData.conditionType == 0;
        }

        static bool IsMatchCondition(int guideID)
        {
            GuideData guideData = GameData.LoadGuideData(guideID);
            return IsMatchCondition(guideData);
        }

        /// <summary>
        /// PlayerLevel compares the main soldier's level (value 10 passes from level 10 up),
        /// PassCopy checks the story record for the value as an episode id, and HaveBuilding needs
        /// at least one soldier of that type id. Null data and every other condition type give
        /// false.
        /// </summary>
        static bool IsMatchCondition(GuideData guideData)
        {
            if (guideData == null)
            {
                return false;
            }
            switch ((GuideData.ConditionType)guideData.conditionType)
            {
                case GuideData.ConditionType.PlayerLevel:
                    return PlayerManager.mainSoldier.level >= guideData.conditionValue;
                case GuideData.ConditionType.PassCopy:
                    return PlayerManager.mainPlayer.story.IsPassed(guideData.conditionValue);
                case GuideData.ConditionType.HaveBuilding:
                    return PlayerManager.mainPlayer.GetSoldierCountByTypeId(guideData.conditionValue) > 0;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when every guide listing guideID in its next list is passed; a guide no entry
        /// points to passes. Example: if guides 1 and 2 both list 5, passed {1} gives false and
        /// passed {1, 2} gives true.
        /// </summary>
        static bool IsPreconditionPassed(int guideID)
        {
            bool isPreconditionPassed = true;
            GameData.ForEachGuideData((guideData) => {
                if (guideData.next.Contains(guideID))
                {
                    if (!_passedGuideIDs.Contains(guideData.id))
                    {
                        isPreconditionPassed = false;
                    }
                }
            });
            return isPreconditionPassed;
        }

        /// <summary>
        /// True when no guide lists guideID in next. The return inside the lambda only ends that
        /// one callback, so the walk continues, which leaves the result unchanged.
        /// </summary>
        static bool IsFirstGuide(int guideID)
        {
            bool isFirst = true;
            GameData.ForEachGuideData((guideData) => {
                if (guideData.next.Contains(guideID))
                {
                    isFirst = false;
                    return;
                }
            });
            return isFirst;
        }

        /// <summary>
        /// Empties the passed list in place and sends it, now empty, with GuideSetting, so
        /// afterwards no guide fails the passed check.
        /// </summary>
        public static void Clear()
        {
            _passedGuideIDs.Clear();
            GameConnection.Send(new pelvavio.game.MessageQuideReq() { guide = GetPassedGuideIDs(), guidetype = GuideSetting});
        }
    }
}
