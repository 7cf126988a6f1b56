/*
 * Exposes a static Lua library named GameGuide through the tolua LuaInterface binding, so guide
 * scripts can drive ME.GameGuide. Register opens the library table, binds each Lua name either
 * straight to an ME.GameGuide member or to a local adapter, adds three property accessors and then
 * closes the table; it has to run on a LuaState before scripts use GameGuide. Each adapter reads
 * its arguments off the Lua stack, calls the matching ME.GameGuide member, pushes any result and
 * returns how many values it pushed. Most adapters catch exceptions and turn them into Lua errors,
 * so .NET exceptions do not unwind through native Lua frames.
 */
using System;
using LuaInterface;

public class ME_GameGuideWrap
{
	public static void Register(LuaState L)
	{
		// Every RegFunction and RegVar call between this and EndStaticLibs lands in the GameGuide
		// table, so new bindings must go before the closing call.
		L.BeginStaticLibs("GameGuide");
		// Members passed directly from ME.GameGuide must already match the LuaCSFunction shape
		// (IntPtr in, int out) and read the stack themselves.
		L.RegFunction("Pause", ME.GameGuide.Pause);
		// Continue and the entries from CTEXT onward go through local adapters, because their
		// ME.GameGuide counterparts take typed arguments rather than the raw Lua state.
		L.RegFunction("Continue", Continue);
		L.RegFunction("StartTutorial", ME.GameGuide.StartTutorial);
		L.RegFunction("EndTutorial", ME.GameGuide.EndTutorial);
		L.RegFunction("AddLoadBlock", ME.GameGuide.AddLoadBlock);
		L.RegFunction("RemoveLoadBlock", ME.GameGuide.RemoveLoadBlock);
		L.RegFunction("WaitForSeconds", ME.GameGuide.WaitForSeconds);
		L.RegFunction("SetCameraSpeed", ME.GameGuide.SetCameraSpeed);
		L.RegFunction("SetCameraAccelerate", ME.GameGuide.SetCameraAccelerate);
		L.RegFunction("Dialog", ME.GameGuide.Dialog);
		L.RegFunction("Highlight", ME.GameGuide.Highlight);
		L.RegFunction("Click3DSoldier", ME.GameGuide.Click3DSoldier);
		L.RegFunction("ClickBubble", ME.GameGuide.ClickBubble);
		L.RegFunction("ClickConfirmBuild", ME.GameGuide.ClickConfirmBuild);
		L.RegFunction("MoveToPosition", ME.GameGuide.MoveToPosition);
		L.RegFunction("Click3DPosition", ME.GameGuide.Click3DPosition);
		L.RegFunction("Click2D", ME.GameGuide.Click2D);
		L.RegFunction("ClickTheCollider", ME.GameGuide.ClickTheCollider);
		L.RegFunction("ClickCollider", ME.GameGuide.ClickCollider);
		L.RegFunction("DragScene", ME.GameGuide.DragScene);
		L.RegFunction("FreezeTouch", ME.GameGuide.FreezeTouch);
		L.RegFunction("UnFreezeTouch", ME.GameGuide.UnFreezeTouch);
		L.RegFunction("CreateHeroDirectly", ME.GameGuide.CreateHeroDirectly);
		L.RegFunction("FocusCamera", ME.GameGuide.FocusCamera);
		L.RegFunction("SetUIVisible", ME.GameGuide.SetUIVisible);
		L.RegFunction("WaitForReturnHome", ME.GameGuide.WaitForReturnHome);
		L.RegFunction("WaitForSpecialBuffAdd", ME.GameGuide.WaitForSpecialBuffAdd);
		L.RegFunction("WaitForSoldierUseSkill", ME.GameGuide.WaitForSoldierUseSkill);
		L.RegFunction("WaitForSoldierDie", ME.GameGuide.WaitForSoldierDie);
		L.RegFunction("WaitForAllSoldierDie", ME.GameGuide.WaitForAllSoldierDie);
		L.RegFunction("WaitForUnlockCheckDone", ME.GameGuide.WaitForUnlockCheckDone);
		L.RegFunction("WaitForUnlockDone", ME.GameGuide.WaitForUnlockDone);
		L.RegFunction("WaitForSceneChange", ME.GameGuide.WaitForSceneChange);
		L.RegFunction("WaitForMainSoldierPut", ME.GameGuide.WaitForMainSoldierPut);
		L.RegFunction("WaitForMainSoldierCreated", ME.GameGuide.WaitForMainSoldierCreated);
		L.RegFunction("WaitForSwitchEnd", ME.GameGuide.WaitForSwitchEnd);
		L.RegFunction("WaitForNebulaeSwitchEnd", ME.GameGuide.WaitForNebulaeSwitchEnd);
		L.RegFunction("WaitForPlayerReachLevel", ME.GameGuide.WaitForPlayerReachLevel);
		L.RegFunction("GalaxySwitchToHome", ME.GameGuide.GalaxySwitchToHome);
		L.RegFunction("NebulaeSwitchToHome", ME.GameGuide.NebulaeSwitchToHome);
		L.RegFunction("BattleEnd", ME.GameGuide.BattleEnd);
		L.RegFunction("GameFreeze", ME.GameGuide.GameFreeze);
		L.RegFunction("GameUnfreeze", ME.GameGuide.GameUnfreeze);
		L.RegFunction("SceneFreeze", ME.GameGuide.SceneFreeze);
		L.RegFunction("SceneUnfreeze", ME.GameGuide.SceneUnfreeze);
		L.RegFunction("Save", ME.GameGuide.Save);
		L.RegFunction("WaitLevelup", ME.GameGuide.WaitLevelup);
		L.RegFunction("ChangeEnergy", ME.GameGuide.ChangeEnergy);
		L.RegFunction("GetMainSoldier", ME.GameGuide.GetMainSoldier);
		L.RegFunction("ChangeSP", ME.GameGuide.ChangeSP);
		L.RegFunction("WaitForSPPercent", ME.GameGuide.WaitForSPPercent);
		L.RegFunction("WaitForStoryEntered", ME.GameGuide.WaitForStoryEntered);
		L.RegFunction("WaitForStoryPassed", ME.GameGuide.WaitForStoryPassed);
		L.RegFunction("WaitForBattleWin", ME.GameGuide.WaitForBattleWin);
		L.RegFunction("WaitForUIOpened", ME.GameGuide.WaitForUIOpened);
		L.RegFunction("WaitForUIClosed", ME.GameGuide.WaitForUIClosed);
		L.RegFunction("CreateFriendSoldier", ME.GameGuide.CreateFriendSoldier);
		L.RegFunction("CreateSoldier", ME.GameGuide.CreateSoldier);
		L.RegFunction("WaitForAddSoldier", ME.GameGuide.WaitForAddSoldier);
		L.RegFunction("CreateSoldierNearMainSoldier", ME.GameGuide.CreateSoldierNearMainSoldier);
		L.RegFunction("CreateSoldierNearSoldier", ME.GameGuide.CreateSoldierNearSoldier);
		L.RegFunction("CheckIfHaveSoldier", ME.GameGuide.CheckIfHaveSoldier);
		L.RegFunction("CheckIfIsUpgrading", ME.GameGuide.CheckIfIsUpgrading);
		L.RegFunction("BeginGuideDefense", ME.GameGuide.BeginGuideDefense);
		L.RegFunction("EndGuideDefense", ME.GameGuide.EndGuideDefense);
		L.RegFunction("CreateMainSoldier", ME.GameGuide.CreateMainSoldier);
		L.RegFunction("OpenUI", ME.GameGuide.OpenUI);
		L.RegFunction("CloseUI", ME.GameGuide.CloseUI);
		L.RegFunction("SetGetItem", ME.GameGuide.SetGetItem);
		L.RegFunction("SetBossIntoThrone", ME.GameGuide.SetBossIntoThrone);
		L.RegFunction("SelectBossThrone", ME.GameGuide.SelectBossThrone);
		L.RegFunction("SelectBoss", ME.GameGuide.SelectBoss);
		L.RegFunction("StopUISystemForSeconds", ME.GameGuide.StopUISystemForSeconds);
		L.RegFunction("ShowBossHead", ME.GameGuide.ShowBossHead);
		L.RegFunction("TEXT", ME.GameGuide.TEXT);
		L.RegFunction("CTEXT", CTEXT);
		L.RegFunction("StartAll", StartAll);
		L.RegFunction("SetPassedGuideIDs", SetPassedGuideIDs);
		L.RegFunction("IsGuideIDPassed", IsGuideIDPassed);
		L.RegFunction("Start", Start);
		L.RegFunction("StartActive", StartActive);
		L.RegFunction("GetAvailableActiveCount", GetAvailableActiveCount);
		L.RegFunction("IsPassive", IsPassive);
		L.RegFunction("Clear", Clear);
		// GuideEndHandler and GuideSetting get both accessors, while isSimple is given a null
		// setter, so only reading it is bound.
		L.RegVar("GuideEndHandler", get_GuideEndHandler, set_GuideEndHandler);
		L.RegVar("GuideSetting", get_GuideSetting, set_GuideSetting);
		L.RegVar("isSimple", get_isSimple, null);
		L.EndStaticLibs();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Continue(IntPtr L)
	{
		try
		{
			// The call must pass exactly one argument; any other count is rejected before the
			// number is read.
			ToLua.CheckArgsCount(L, 1);
			// luaL_checknumber yields a double, and the int cast truncates toward zero, so 2.9
			// becomes 2 and -1.5 becomes -1.
			int seconds = (int)LuaDLL.luaL_checknumber(L, 1);
			ME.GameGuide.Continue(seconds);
			// Zero means nothing is pushed back, so the Lua call returns no values.
			return 0;
		}
		catch(Exception e)
		{
			// The exception is converted into a Lua error, and its return value is handed back to
			// Lua as the function's result.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CTEXT(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string id = ToLua.CheckString(L, 1);
			var ret = ME.GameGuide.CTEXT(id);
			// The text returned by ME.GameGuide.CTEXT is pushed as a Lua string, and the return of
			// 1 reports that single result.
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartAll(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ME.GameGuide.StartAll();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetPassedGuideIDs(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// CheckObject accepts only a value whose type checks as List<int>, so a caller has to
			// pass such a list object rather than arbitrary data.
			System.Collections.Generic.List<int> guideIDs = (System.Collections.Generic.List<int>)ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.List<int>));
			ME.GameGuide.SetPassedGuideIDs(guideIDs);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsGuideIDPassed(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The ID is truncated like Continue's argument, so 12.7 is looked up as 12.
			int guideID = (int)LuaDLL.luaL_checknumber(L, 1);
			bool ret = ME.GameGuide.IsGuideIDPassed(guideID);
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Start(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int guideID = (int)LuaDLL.luaL_checknumber(L, 1);
			// The second argument must be a real boolean; for example Start(5, true) becomes
			// Start(5, true) on the C# side.
			bool reset = LuaDLL.luaL_checkboolean(L, 2);
			bool ret = ME.GameGuide.Start(guideID, reset);
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartActive(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			bool ret = ME.GameGuide.StartActive();
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAvailableActiveCount(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			int ret = ME.GameGuide.GetAvailableActiveCount();
			// The count is pushed as a Lua integer rather than a float.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsPassive(IntPtr L)
	{
		try
		{
			// IsPassive has two overloads, so no fixed count check is made; instead the argument
			// count and type choose the overload.
			int count = LuaDLL.lua_gettop(L);

			// The GuideData test comes first, so a GuideData argument goes here, a single number
			// such as 7 falls through to the int branch, and any other type or count ends in the
			// error.
			if (count == 1 && TypeChecker.CheckTypes(L, 1, typeof(ME.GuideData)))
			{
				ME.GuideData guideData = (ME.GuideData)ToLua.ToObject(L, 1);
				bool ret = ME.GameGuide.IsPassive(guideData);
				LuaDLL.lua_pushboolean(L, ret);
				return 1;
			}
			else if (count == 1 && TypeChecker.CheckTypes(L, 1, typeof(int)))
			{
				// lua_tonumber is enough here because CheckTypes has already confirmed a number;
				// the value is truncated to an int.
				int guideID = (int)LuaDLL.lua_tonumber(L, 1);
				bool ret = ME.GameGuide.IsPassive(guideID);
				LuaDLL.lua_pushboolean(L, ret);
				return 1;
			}
			else
			{
				// Reached for zero arguments, two or more arguments, or one argument that is
				// neither a GuideData nor a number.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.GameGuide.IsPassive");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Clear(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ME.GameGuide.Clear();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GuideEndHandler(IntPtr L)
	{
		// The getters have no try block and push the current static value directly as their single
		// result.
		ToLua.Push(L, ME.GameGuide.GuideEndHandler);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GuideSetting(IntPtr L)
	{
		// GuideSetting is an int and is pushed as a Lua integer.
		LuaDLL.lua_pushinteger(L, ME.GameGuide.GuideSetting);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isSimple(IntPtr L)
	{
		// isSimple can only be read from Lua, because Register bound no setter for it.
		LuaDLL.lua_pushboolean(L, ME.GameGuide.isSimple);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_GuideEndHandler(IntPtr L)
	{
		try
		{
			// In these setters the value being assigned sits at stack index 2, not 1.
			System.Action arg0 = null;
			LuaTypes funcType = LuaDLL.lua_type(L, 2);

			// A value that is not a Lua function has to already be a System.Action object, and
			// CheckObject enforces that type.
			if (funcType != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (System.Action)ToLua.CheckObject(L, 2, typeof(System.Action));
			}
			else
			{
				// A Lua function is wrapped by DelegateFactory into a System.Action, so C# code
				// can invoke the script callback.
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
			}

			// The assignment replaces any previous handler rather than adding one to it.
			ME.GameGuide.GuideEndHandler = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_GuideSetting(IntPtr L)
	{
		try
		{
			// The new setting is read from index 2 and truncated to an int, so 3.8 is stored as 3.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			ME.GameGuide.GuideSetting = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
