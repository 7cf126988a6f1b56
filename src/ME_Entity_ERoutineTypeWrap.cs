/*
 * Publishes ERoutineType to Lua. Register opens an enum table on the LuaState and binds a getter
 * for each of its four members with no setter, so scripts can only read them. It then adds
 * IntToEnum and closes the table.
 */
using System;
using LuaInterface;

public class ME_Entity_ERoutineTypeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(ME.Entity.ERoutineType));
		L.RegVar("None", get_None, null);
		L.RegVar("Ground", get_Ground, null);
		L.RegVar("Air", get_Air, null);
		L.RegVar("Water", get_Water, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ERoutineType.None);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Ground(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ERoutineType.Ground);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Air(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ERoutineType.Air);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Water(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ERoutineType.Water);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// The C# enum cast does no range check, so a number with no named member still comes back
		// as an ERoutineType value.
		ME.Entity.ERoutineType o = (ME.Entity.ERoutineType)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
