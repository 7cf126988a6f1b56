/*
 * Publishes the ETaskType enum to Lua. Register opens the enum on the LuaState, adds one read-only
 * field for each named member and the IntToEnum converter, then closes it. Lua code reads a field
 * such as EnemyZone, which runs the matching static getter. The getter pushes the C# enum value
 * onto the stack. IntToEnum lets Lua rebuild an ETaskType from a plain number it holds. No state
 * is kept between calls, and every callback works only through the stack pointer it receives.
 */
using System;
using LuaInterface;

public class ME_Scene_ETaskTypeWrap
{
	public static void Register(LuaState L)
	{
		// BeginEnum has to run before any RegVar here, and EndEnum after the last one, so new
		// members must be added between them.
		L.BeginEnum(typeof(ME.Scene.ETaskType));
		// Each field gets a getter and a null setter, so Lua can read the value but has no setter
		// to assign through.
		L.RegVar("None", get_None, null);
		L.RegVar("EnemyDie", get_EnemyDie, null);
		L.RegVar("FriendDie", get_FriendDie, null);
		L.RegVar("HeroDie", get_HeroDie, null);
		L.RegVar("EnemyWipe", get_EnemyWipe, null);
		L.RegVar("FriendWipe", get_FriendWipe, null);
		L.RegVar("EnemyZone", get_EnemyZone, null);
		L.RegVar("FriendZone", get_FriendZone, null);
		L.RegVar("HeroZone", get_HeroZone, null);
		L.RegVar("Stars", get_Stars, null);
		L.RegVar("Time", get_Time, null);
		L.RegVar("Realtime", get_Realtime, null);
		L.RegVar("Progress", get_Progress, null);
		L.RegVar("EnemyHomeDie", get_EnemyHomeDie, null);
		L.RegVar("EnemyHeroDie", get_EnemyHeroDie, null);
		L.RegVar("StarTime", get_StarTime, null);
		L.RegVar("EnemyBossDie", get_EnemyBossDie, null);
		L.RegVar("SpellKill", get_SpellKill, null);
		// IntToEnum is registered on the same table as the fields, so Lua calls it as a member of
		// the enum.
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	/// <summary>
	/// The MonoPInvokeCallback attribute marks the static method as one that native Lua code calls
	/// back into, which ahead-of-time compiled builds need in order to pass it as a LuaCSFunction.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.None);
		// The returned count must match the number of values pushed; here it is one.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnemyDie(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.EnemyDie);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FriendDie(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.FriendDie);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HeroDie(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.HeroDie);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnemyWipe(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.EnemyWipe);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FriendWipe(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.FriendWipe);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnemyZone(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.EnemyZone);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FriendZone(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.FriendZone);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HeroZone(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.HeroZone);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Stars(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.Stars);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Time(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.Time);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Realtime(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.Realtime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Progress(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.Progress);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnemyHomeDie(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.EnemyHomeDie);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnemyHeroDie(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.EnemyHeroDie);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_StarTime(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.StarTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnemyBossDie(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.EnemyBossDie);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpellKill(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ETaskType.SpellKill);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// Only stack slot 1 is read, and any further arguments are ignored. A non-numeric argument
		// converts to 0, and 7.8 truncates to 7.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// The integer is cast directly, so values beyond the named members are kept rather than
		// rejected.
		ME.Scene.ETaskType o = (ME.Scene.ETaskType)arg0;
		ToLua.Push(L, o);
		// One result, the converted enum, is reported back to Lua.
		return 1;
	}
}
