/*
 * Exposes a fixed set of skill event names to Lua as the static library SkillEvents, with each
 * field read through a getter. Register opens the library, binds every field name to its getter,
 * then closes it, so BeginStaticLibs must come before the RegVar calls and EndStaticLibs after
 * them. Each getter pushes its own field name as a Lua string, so SkillEvents.OnStart evaluates to
 * "OnStart". No state is kept between calls.
 */
using System;
using LuaInterface;

public class ME_Entity_SkillEventsWrap
{
	/// <summary>
	/// Must run against the given LuaState before any Lua script reads SkillEvents. Passing null as
	/// the setter binds only reads for every field.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("SkillEvents");
		// The field name and the pushed string are identical, so Lua code can use these values as
		// plain string keys.
		L.RegVar("OnInterrupted", get_OnInterrupted, null);
		L.RegVar("OnCoolingStarted", get_OnCoolingStarted, null);
		L.RegVar("OnCoolingEnded", get_OnCoolingEnded, null);
		L.RegVar("OnStart", get_OnStart, null);
		L.RegVar("OnReady", get_OnReady, null);
		L.RegVar("OnBegin", get_OnBegin, null);
		L.RegVar("OnFinish", get_OnFinish, null);
		L.RegVar("OnCasting", get_OnCasting, null);
		L.RegVar("OnPreActive", get_OnPreActive, null);
		L.RegVar("OnActive", get_OnActive, null);
		L.RegVar("OnFailActive", get_OnFailActive, null);
		L.RegVar("OnPostActive", get_OnPostActive, null);
		L.RegVar("OnPreApply", get_OnPreApply, null);
		L.RegVar("OnPostApply", get_OnPostApply, null);
		L.RegVar("OnDamagePreRecv", get_OnDamagePreRecv, null);
		L.RegVar("OnDamageExtraRecv", get_OnDamageExtraRecv, null);
		L.RegVar("OnDamagePostRecv", get_OnDamagePostRecv, null);
		L.EndStaticLibs();
	}

	/// <summary>
	/// Marks the static method as a native callback, which AOT platforms need for delegates handed
	/// to unmanaged Lua code.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnInterrupted(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnInterrupted");
		// Returning 1 tells Lua that exactly one value was left on the stack as the field's
		// result.
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnCoolingStarted(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnCoolingStarted");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnCoolingEnded(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnCoolingEnded");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnStart(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnStart");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnReady(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnReady");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnBegin(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnBegin");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnFinish(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnFinish");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnCasting(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnCasting");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnPreActive(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnPreActive");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnActive(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnActive");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnFailActive(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnFailActive");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnPostActive(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnPostActive");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnPreApply(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnPreApply");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnPostApply(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnPostApply");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnDamagePreRecv(IntPtr L)
	{
		// The damage getters follow the same pattern: push the bare name and report one result.
		LuaDLL.lua_pushstring(L, "OnDamagePreRecv");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnDamageExtraRecv(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnDamageExtraRecv");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnDamagePostRecv(IntPtr L)
	{
		// The last getter registered; its string matches the final RegVar name in Register.
		LuaDLL.lua_pushstring(L, "OnDamagePostRecv");
		return 1;
	}
}
