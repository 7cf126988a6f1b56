/*
 * Exposes the ME.Entity.ESoldierKind enum to Lua through the ToLua binding layer. A LuaState must
 * be passed to Register before Lua scripts can read ESoldierKind. Register opens an enum table,
 * adds a read-only getter for each listed member plus an IntToEnum converter, and then closes the
 * table. Each getter is a static callback that pushes its fixed enum value onto the Lua stack and
 * reports one result. IntToEnum goes the other way, turning a Lua number back into the enum.
 */
using System;
using LuaInterface;

public class ME_Entity_ESoldierKindWrap
{
	/// <summary>
	/// BeginEnum and EndEnum bracket the registrations, so every RegVar and RegFunction call must
	/// stay between them. The null third argument of RegVar means no setter is installed, so Lua
	/// can read these names but this wrapper gives no way to assign them.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(ME.Entity.ESoldierKind));
		L.RegVar("None", get_None, null);
		L.RegVar("Generic", get_Generic, null);
		L.RegVar("Camp", get_Camp, null);
		L.RegVar("Home", get_Home, null);
		L.RegVar("DefenseTower", get_DefenseTower, null);
		L.RegVar("Obstacle", get_Obstacle, null);
		L.RegVar("GoldStorage", get_GoldStorage, null);
		L.RegVar("GoldCollector", get_GoldCollector, null);
		L.RegVar("ElixirStorage", get_ElixirStorage, null);
		L.RegVar("ElixirCollector", get_ElixirCollector, null);
		L.RegVar("Capsule", get_Capsule, null);
		L.RegVar("Furnace", get_Furnace, null);
		L.RegVar("MoonWell", get_MoonWell, null);
		L.RegVar("Trap", get_Trap, null);
		L.RegVar("TreasureChest", get_TreasureChest, null);
		L.RegVar("Leader", get_Leader, null);
		L.RegVar("Legendary", get_Legendary, null);
		L.RegVar("Unselctable", get_Unselctable, null);
		L.RegVar("EquipmentNPC", get_EquipmentNPC, null);
		L.RegVar("WarehouseNPC", get_WarehouseNPC, null);
		L.RegVar("BossNPC", get_BossNPC, null);
		L.RegVar("MissionNPC", get_MissionNPC, null);
		L.RegVar("ScienceNPC", get_ScienceNPC, null);
		L.RegVar("EquipmentNPC2", get_EquipmentNPC2, null);
		L.RegVar("ExStorage", get_ExStorage, null);
		L.RegVar("ExCollector", get_ExCollector, null);
		L.RegVar("ExResource", get_ExResource, null);
		L.RegVar("ExBuildings", get_ExBuildings, null);
		// IntToEnum goes into the same enum table as the member getters, so Lua reaches it as a
		// field beside the names. It returns the same kind of typed ESoldierKind value that those
		// getters push.
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}
	/// <summary>
	/// MonoPInvokeCallback marks the static method as a native-callable LuaCSFunction, which
	/// ahead-of-time compiled Mono and IL2CPP builds need before the Lua runtime can call it. The
	/// returned 1 tells Lua that exactly one value was pushed as the result, and every getter below
	/// follows this pattern.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.None);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Generic(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.Generic);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Camp(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.Camp);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Home(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.Home);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DefenseTower(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.DefenseTower);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Obstacle(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.Obstacle);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_GoldStorage(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.GoldStorage);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_GoldCollector(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.GoldCollector);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ElixirStorage(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.ElixirStorage);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ElixirCollector(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.ElixirCollector);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Capsule(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.Capsule);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Furnace(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.Furnace);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MoonWell(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.MoonWell);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Trap(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.Trap);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TreasureChest(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.TreasureChest);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Leader(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.Leader);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Legendary(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.Legendary);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Unselctable(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.Unselctable);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EquipmentNPC(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.EquipmentNPC);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WarehouseNPC(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.WarehouseNPC);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BossNPC(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.BossNPC);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MissionNPC(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.MissionNPC);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ScienceNPC(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.ScienceNPC);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EquipmentNPC2(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.EquipmentNPC2);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ExStorage(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.ExStorage);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ExCollector(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.ExCollector);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ExResource(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.ExResource);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ExBuildings(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESoldierKind.ExBuildings);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// The enum cast does not check membership. A number that matches no declared member, such
		// as 999, still comes back as an ESoldierKind holding 999.
		ME.Entity.ESoldierKind o=(ME.Entity.ESoldierKind)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
