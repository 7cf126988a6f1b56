/*
 * Publishes ERuleMode to Lua the same way: each member getter pushes its constant and returns 1,
 * the count of values it leaves on the Lua stack, and IntToEnum converts a number argument.
 */
using System;
using LuaInterface;

public class ME_Entity_ERuleModeWrap
{
	public static void Register(LuaState L)
	{
		// The RegVar and RegFunction calls sit between BeginEnum and EndEnum so they attach to the
		// table opened for ERuleMode.
		L.BeginEnum(typeof(ME.Entity.ERuleMode));
		L.RegVar("Random", get_Random, null);
		L.RegVar("Fixed", get_Fixed, null);
		L.RegVar("Rune", get_Rune, null);
		L.RegVar("Suite", get_Suite, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Random(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ERuleMode.Random);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Fixed(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ERuleMode.Fixed);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Rune(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ERuleMode.Rune);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Suite(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ERuleMode.Suite);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		ME.Entity.ERuleMode o = (ME.Entity.ERuleMode)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
