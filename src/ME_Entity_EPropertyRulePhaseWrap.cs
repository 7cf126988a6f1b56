/*
 * Exposes the EPropertyRulePhase enum to Lua through the ToLua binding layer. Register opens an
 * enum table on the given LuaState, binds one getter per enum member and an IntToEnum converter,
 * then closes the table. Each getter pushes its boxed enum value onto the Lua stack and returns 1,
 * the number of results Lua receives. IntToEnum turns a numeric Lua argument into the enum.
 */
using System;
using LuaInterface;
using UnityEngine;
using ME;
using ME.Entity;
using UnityEngine.SceneManagement;
public class ME_Entity_EPropertyRulePhaseWrap {
	public static void Register(LuaInterface.LuaState L)
	{
		// BeginEnum and EndEnum bracket every registration below, so any new member must be added
		// between them.
		L.BeginEnum(typeof(ME.Entity.EPropertyRulePhase));
		// The null setter makes each member read-only from Lua; the string is the key Lua scripts
		// index, kept equal to the C# member name.
		L.RegVar("None", new LuaInterface.LuaCSFunction(get_None), null);
		L.RegVar("CalcDamage_Dodge", new LuaInterface.LuaCSFunction(get_CalcDamage_Dodge), null);
		L.RegVar("CalcDamage_Before", new LuaInterface.LuaCSFunction(get_CalcDamage_Before), null);
		L.RegVar("CalcDamage_Add", new LuaInterface.LuaCSFunction(get_CalcDamage_Add), null);
		L.RegVar("CalcDamage_PreRecv", new LuaInterface.LuaCSFunction(get_CalcDamage_PreRecv), null);
		L.RegVar("CalcDamage_PostRecv", new LuaInterface.LuaCSFunction(get_CalcDamage_PostRecv), null);
		L.RegVar("Buff_Start", new LuaInterface.LuaCSFunction(get_Buff_Start), null);
		L.RegVar("Strike_Post", new LuaInterface.LuaCSFunction(get_Strike_Post), null);
		L.RegVar("Striken_Post", new LuaInterface.LuaCSFunction(get_Striken_Post), null);
		L.RegVar("Die", new LuaInterface.LuaCSFunction(get_Die), null);
		L.RegVar("EnergyChanged", new LuaInterface.LuaCSFunction(get_EnergyChanged), null);
		L.RegVar("HitPointChanged", new LuaInterface.LuaCSFunction(get_HitPointChanged), null);
		// IntToEnum is registered as a function rather than a variable, so Lua calls it with an
		// argument instead of reading it as a field.
		L.RegFunction("IntToEnum", new LuaInterface.LuaCSFunction(IntToEnum));
		L.EndEnum();
	}
	/// <summary>
	/// The attribute lets native Lua code call this static method back on ahead-of-time compiled
	/// platforms.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_None(System.IntPtr L)
	{
		// Casting to System.Enum picks the ToLua.Push overload for enums, so Lua gets the boxed
		// enum value rather than a bare number.
		ToLua.Push(L, (System.Enum)ME.Entity.EPropertyRulePhase.None);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CalcDamage_Dodge(System.IntPtr L)
	{
		ToLua.Push(L, (System.Enum)ME.Entity.EPropertyRulePhase.CalcDamage_Dodge);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CalcDamage_Before(System.IntPtr L)
	{
		ToLua.Push(L, (System.Enum)ME.Entity.EPropertyRulePhase.CalcDamage_Before);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CalcDamage_Add(System.IntPtr L)
	{
		ToLua.Push(L, (System.Enum)ME.Entity.EPropertyRulePhase.CalcDamage_Add);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CalcDamage_PreRecv(System.IntPtr L)
	{
		ToLua.Push(L, (System.Enum)ME.Entity.EPropertyRulePhase.CalcDamage_PreRecv);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CalcDamage_PostRecv(System.IntPtr L)
	{
		ToLua.Push(L, (System.Enum)ME.Entity.EPropertyRulePhase.CalcDamage_PostRecv);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Buff_Start(System.IntPtr L)
	{
		ToLua.Push(L, (System.Enum)ME.Entity.EPropertyRulePhase.Buff_Start);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Strike_Post(System.IntPtr L)
	{
		ToLua.Push(L, (System.Enum)ME.Entity.EPropertyRulePhase.Strike_Post);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Striken_Post(System.IntPtr L)
	{
		ToLua.Push(L, (System.Enum)ME.Entity.EPropertyRulePhase.Striken_Post);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Die(System.IntPtr L)
	{
		ToLua.Push(L, (System.Enum)ME.Entity.EPropertyRulePhase.Die);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_EnergyChanged(System.IntPtr L)
	{
		ToLua.Push(L, (System.Enum)ME.Entity.EPropertyRulePhase.EnergyChanged);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_HitPointChanged(System.IntPtr L)
	{
		ToLua.Push(L, (System.Enum)ME.Entity.EPropertyRulePhase.HitPointChanged);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IntToEnum(System.IntPtr L)
	{
		// lua_tonumber returns a double (0 when the argument is not convertible), and the int cast
		// truncates toward zero, so 3.9 becomes 3.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// The cast does no range check, so an integer with no named member still yields an enum
		// value carrying that number.
		ME.Entity.EPropertyRulePhase o = (ME.Entity.EPropertyRulePhase)arg0;
		ToLua.Push(L, (System.Enum)o);
		return 1;
	}
}
