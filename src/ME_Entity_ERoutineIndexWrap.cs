/*
 * Publishes ERoutineIndex to Lua as a read-only table: Register names its three members, each
 * getter pushes one constant, and IntToEnum turns a Lua number into the enum.
 */
using System;
using LuaInterface;

public class ME_Entity_ERoutineIndexWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(ME.Entity.ERoutineIndex));
		L.RegVar("Ground", get_Ground, null);
		L.RegVar("Air", get_Air, null);
		L.RegVar("Water", get_Water, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Ground(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ERoutineIndex.Ground);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Air(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ERoutineIndex.Air);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Water(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ERoutineIndex.Water);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// Argument 1 is read as a Lua number and cast to int, which truncates toward zero, so 2.9
		// gives 2 and -1.5 gives -1.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		ME.Entity.ERoutineIndex o = (ME.Entity.ERoutineIndex)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
