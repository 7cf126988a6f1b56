/*
 * Exposes six static GameTrace calls to Lua. Register fills a library table. Each LuaCSFunction
 * checks for exactly one argument, reads it as a Lua number, truncates it to int, calls the
 * matching ME.GameTrace method and returns no results. A C# exception raised by the check or the
 * call is caught and turned into a Lua error by toluaL_exception.
 */
using System;
using LuaInterface;

public class ME_GameTraceWrap
{
	/// <summary>
	/// Builds the global Lua table "GameTrace" with the GM requests the cheat scripts call; each takes one number.
	/// </summary>
	public static void Register(LuaState L)
	{
		// BeginStaticLibs and EndStaticLibs scope the six RegFunction calls between them to the
		// one table.
		L.BeginStaticLibs("GameTrace");
		L.RegFunction("AddGold", AddGold);
		L.RegFunction("AddElixir", AddElixir);
		L.RegFunction("AddGem", AddGem);
		L.RegFunction("AddSnorch", AddSnorch);
		L.RegFunction("AddEquipMater", AddEquipMater);
		L.RegFunction("SetLevel", SetLevel);
		L.EndStaticLibs();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the static method as callable from native Lua code, which AOT
	/// builds need for such callbacks.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddGold(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// luaL_checknumber returns a double, and the cast truncates toward zero, so 12.9 adds
			// 12 and -3.5 passes -3.
			int count = (int)LuaDLL.luaL_checknumber(L, 1);
			ME.GameTrace.AddGold(count);
			return 0;
		}
		catch(Exception e)
		{
			// The value toluaL_exception returns is what the callback hands back to Lua after
			// reporting the error.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddElixir(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int count = (int)LuaDLL.luaL_checknumber(L, 1);
			ME.GameTrace.AddElixir(count);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddGem(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int count = (int)LuaDLL.luaL_checknumber(L, 1);
			ME.GameTrace.AddGem(count);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddSnorch(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int count = (int)LuaDLL.luaL_checknumber(L, 1);
			ME.GameTrace.AddSnorch(count);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddEquipMater(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int count = (int)LuaDLL.luaL_checknumber(L, 1);
			ME.GameTrace.AddEquipMater(count);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLevel(IntPtr L)
	{
		try
		{
			// Exactly one value is accepted, so GameTrace.SetLevel(5, 1) from Lua fails the count
			// check before any level is set.
			ToLua.CheckArgsCount(L, 1);
			int level = (int)LuaDLL.luaL_checknumber(L, 1);
			ME.GameTrace.SetLevel(level);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
