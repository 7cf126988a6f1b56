/*
 * Exposes the ME.Entity.ESoldierRace enum to Lua with the same layout as the other enum wrappers.
 * Register builds an enum table holding a read-only getter for each listed race plus an IntToEnum
 * converter. Each getter pushes its constant and returns 1, the count of Lua results.
 */
using System;
using LuaInterface;

public class ME_Entity_ESoldierRaceWrap
{
	/// <summary>
	/// Registrations must stay between BeginEnum and EndEnum. Each null setter leaves the name
	/// read-only as far as this wrapper is concerned.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(ME.Entity.ESoldierRace));
		L.RegVar("None", get_None, null);
		L.RegVar("Human", get_Human, null);
		L.RegVar("Undead", get_Undead, null);
		L.RegVar("Dragonkin", get_Dragonkin, null);
		L.RegVar("Machinery", get_Machinery, null);
		L.RegVar("Beast", get_Beast, null);
		L.RegVar("Element", get_Element, null);
		L.RegVar("Insect", get_Insect, null);
		L.RegVar("Daemon", get_Daemon, null);
		L.RegVar("Void", get_Void, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierRace.None);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Human(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierRace.Human);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Undead(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierRace.Undead);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Dragonkin(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierRace.Dragonkin);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Machinery(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierRace.Machinery);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Beast(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierRace.Beast);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Element(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierRace.Element);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Insect(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierRace.Insect);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Daemon(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierRace.Daemon);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Void(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierRace.Void);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// lua_tonumber gives 0 when argument 1 is missing or not numeric, and the int cast
		// truncates, so 4.8 is read as 4. The enum cast that follows accepts any int, including
		// one that matches no race.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		ME.Entity.ESoldierRace o=(ME.Entity.ESoldierRace)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
