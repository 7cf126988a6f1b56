using System;
using LuaInterface;

public class ME_GameTraceWrap
{
	/// <summary>
	/// Builds the global Lua table "GameTrace" with the GM requests the cheat scripts call; each takes one number.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("GameTrace");
		L.RegFunction("AddGold", AddGold);
		L.RegFunction("AddElixir", AddElixir);
		L.RegFunction("AddGem", AddGem);
		L.RegFunction("AddSnorch", AddSnorch);
		L.RegFunction("AddEquipMater", AddEquipMater);
		L.RegFunction("AddExp", AddExp);
		L.RegFunction("SetLevel", SetLevel);
		L.EndStaticLibs();
	}

	// Checks the one number argument and calls the GM request with it; C# exceptions become Lua errors.
	private static int CallWithInt(IntPtr L, Action<int> call)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			call((int)LuaDLL.luaL_checknumber(L, 1));
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddGold(IntPtr L) { return CallWithInt(L, ME.GameTrace.AddGold); }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddElixir(IntPtr L) { return CallWithInt(L, ME.GameTrace.AddElixir); }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddGem(IntPtr L) { return CallWithInt(L, ME.GameTrace.AddGem); }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddSnorch(IntPtr L) { return CallWithInt(L, ME.GameTrace.AddSnorch); }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddEquipMater(IntPtr L) { return CallWithInt(L, ME.GameTrace.AddEquipMater); }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddExp(IntPtr L) { return CallWithInt(L, ME.GameTrace.AddExp); }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLevel(IntPtr L) { return CallWithInt(L, ME.GameTrace.SetLevel); }
}
