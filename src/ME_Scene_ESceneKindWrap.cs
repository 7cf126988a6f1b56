/*
 * Registers ESceneKind with Lua in the same way. Register brackets its bindings between BeginEnum
 * and EndEnum; each named member gets a getter with no setter, and IntToEnum turns a Lua number
 * back into the enum. All callbacks push a single value and return 1.
 */
using System;
using LuaInterface;

public class ME_Scene_ESceneKindWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(ME.Scene.ESceneKind));
		L.RegVar("None", get_None, null);
		L.RegVar("Volcano", get_Volcano, null);
		L.RegVar("Desert", get_Desert, null);
		L.RegVar("Snow", get_Snow, null);
		L.RegVar("Forest", get_Forest, null);
		L.RegVar("Candy", get_Candy, null);
		L.RegFunction("IntToEnum", IntToEnum);
		// EndEnum comes last because the RegVar and RegFunction calls above all add to the table
		// that BeginEnum opened.
		L.EndEnum();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ESceneKind.None);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Volcano(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ESceneKind.Volcano);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Desert(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ESceneKind.Desert);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Snow(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ESceneKind.Snow);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Forest(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ESceneKind.Forest);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Candy(IntPtr L)
	{
		ToLua.Push(L, ME.Scene.ESceneKind.Candy);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// If the argument is not numeric, the result is 0, and a fractional value such as 4.5 is
		// truncated to 4.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// Any integer passes through unchanged, so IntToEnum(99) returns an ESceneKind of 99 even
		// though no named kind has that value.
		ME.Scene.ESceneKind o = (ME.Scene.ESceneKind)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
