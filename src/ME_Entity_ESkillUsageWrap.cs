/*
 * Publishes ESkillUsage to Lua: Register adds read-only fields for its five members and an
 * IntToEnum converter, and each field read runs its getter, which pushes the matching constant.
 */
using System;
using LuaInterface;

public class ME_Entity_ESkillUsageWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(ME.Entity.ESkillUsage));
		// The strings passed here are the Lua keys, matching the C# member names one for one.
		L.RegVar("None", get_None, null);
		L.RegVar("Point", get_Point, null);
		L.RegVar("Instant", get_Instant, null);
		L.RegVar("Switch", get_Switch, null);
		L.RegVar("Passive", get_Passive, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUsage.None);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Point(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUsage.Point);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Instant(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUsage.Instant);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Switch(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUsage.Switch);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Passive(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUsage.Passive);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// A Lua call such as IntToEnum(3.0) reaches here with 3.0 in slot 1; the double is cast to
		// the int 3 and then to ESkillUsage.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		ME.Entity.ESkillUsage o = (ME.Entity.ESkillUsage)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
