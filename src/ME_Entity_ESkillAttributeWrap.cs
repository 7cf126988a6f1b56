/*
 * Publishes ESkillAttribute to Lua with read-only fields for its three members and an IntToEnum
 * function that casts a Lua number to the enum.
 */
using System;
using LuaInterface;

public class ME_Entity_ESkillAttributeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(ME.Entity.ESkillAttribute));
		L.RegVar("None", get_None, null);
		L.RegVar("Fire", get_Fire, null);
		L.RegVar("Soil", get_Soil, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	/// <summary>
	/// The attribute marks this static method as a native callback, which ahead-of-time compiled
	/// Mono builds need before Lua can call it.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillAttribute.None);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Fire(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillAttribute.Fire);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Soil(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillAttribute.Soil);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		ME.Entity.ESkillAttribute o = (ME.Entity.ESkillAttribute)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
