/*
 * Exposes the ME.Entity.ESoldierType enum to Lua through ToLua. Register builds the enum table
 * between BeginEnum and EndEnum. It adds a getter-only entry for each listed member, Invalid0 and
 * Reserved12 to Reserved15 among them, plus an IntToEnum function. Getters push a fixed value and
 * return 1, while IntToEnum converts a Lua number into the enum type.
 */
using System;
using LuaInterface;

public class ME_Entity_ESoldierTypeWrap
{
	/// <summary>
	/// Invalid0 and Reserved12 to Reserved15 are registered like the other names, so Lua can read
	/// them by name too. Every entry passes null as its setter and so has only a getter.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(ME.Entity.ESoldierType));
		L.RegVar("None", get_None, null);
		L.RegVar("Creature", get_Creature, null);
		L.RegVar("Building", get_Building, null);
		L.RegVar("Invalid0", get_Invalid0, null);
		L.RegVar("Trigger", get_Trigger, null);
		L.RegVar("Zombie", get_Zombie, null);
		L.RegVar("Decorator", get_Decorator, null);
		L.RegVar("Faked", get_Faked, null);
		L.RegVar("Dropper", get_Dropper, null);
		L.RegVar("GroundMark_Empty", get_GroundMark_Empty, null);
		L.RegVar("Air_Empty", get_Air_Empty, null);
		L.RegVar("GroundMark_Filled", get_GroundMark_Filled, null);
		L.RegVar("Air_Filled", get_Air_Filled, null);
		L.RegVar("Reserved12", get_Reserved12, null);
		L.RegVar("Reserved13", get_Reserved13, null);
		L.RegVar("Reserved14", get_Reserved14, null);
		L.RegVar("Reserved15", get_Reserved15, null);
		L.RegVar("ExBarrier", get_ExBarrier, null);
		L.RegVar("ExCrowd", get_ExCrowd, null);
		// IntToEnum is registered last and inside the same table, so Lua reaches it as a field
		// next to the member names.
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}
	/// <summary>
	/// MonoPInvokeCallback lets ahead-of-time compiled builds hand this static method to the Lua
	/// runtime as a LuaCSFunction. The return value 1 is the number of results left on the Lua
	/// stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.None);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Creature(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Creature);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Building(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Building);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Invalid0(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Invalid0);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Trigger(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Trigger);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Zombie(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Zombie);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Decorator(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Decorator);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Faked(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Faked);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Dropper(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Dropper);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_GroundMark_Empty(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.GroundMark_Empty);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Air_Empty(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Air_Empty);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_GroundMark_Filled(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.GroundMark_Filled);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Air_Filled(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Air_Filled);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Reserved12(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Reserved12);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Reserved13(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Reserved13);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Reserved14(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Reserved14);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Reserved15(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.Reserved15);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ExBarrier(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.ExBarrier);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ExCrowd(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierType.ExCrowd);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		ME.Entity.ESoldierType o=(ME.Entity.ESoldierType)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
