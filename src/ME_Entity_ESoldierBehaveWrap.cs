/*
 * Publishes ESoldierBehave to Lua with read-only None and Return fields and an IntToEnum
 * converter, registered between BeginEnum and EndEnum on the given LuaState.
 */
using System;
using LuaInterface;

public class ME_Entity_ESoldierBehaveWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(ME.Entity.ESoldierBehave));
		L.RegVar("None", get_None, null);
		L.RegVar("Return", get_Return, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierBehave.None);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Return(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierBehave.Return);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// Argument 1 is taken as a number and truncated to int, so 1.8 becomes 1 before the enum
		// cast.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		ME.Entity.ESoldierBehave o = (ME.Entity.ESoldierBehave)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
