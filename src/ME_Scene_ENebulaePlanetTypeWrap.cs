/*
 * Makes the ENebulaePlanetType enum readable from Lua. Register opens an enum table on the given
 * LuaState, binds each named member to a read-only getter, adds IntToEnum, and closes the table.
 * Every getter, and IntToEnum, pushes one enum value onto the Lua stack and returns that count.
 */
using System;
using LuaInterface;

public class ME_Scene_ENebulaePlanetTypeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(ME.Scene.ENebulaePlanetType));
		// A null setter makes the field read-only from Lua, so a Lua read of PVE calls get_PVE,
		// which pushes the value.
		L.RegVar("None", get_None, null);
		L.RegVar("PVE", get_PVE, null);
		L.RegVar("PVP", get_PVP, null);
		L.RegVar("Limit", get_Limit, null);
		L.RegVar("Reward", get_Reward, null);
		L.RegVar("EVP", get_EVP, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ENebulaePlanetType.None);
		// Returning 1 tells Lua that exactly one result was left on the stack.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PVE(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ENebulaePlanetType.PVE);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PVP(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ENebulaePlanetType.PVP);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Limit(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ENebulaePlanetType.Limit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Reward(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ENebulaePlanetType.Reward);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EVP(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ENebulaePlanetType.EVP);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// lua_tonumber gives 0 for an argument that cannot be read as a number, and the int cast
		// truncates toward zero, so 2.9 becomes 2.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// The cast does no range check, so an integer matching no named member still yields an
		// enum value that has that number.
		ME.Scene.ENebulaePlanetType o = (ME.Scene.ENebulaePlanetType)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
