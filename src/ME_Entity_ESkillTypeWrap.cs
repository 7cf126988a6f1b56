/*
 * Publishes ESkillType to Lua as a table of read-only fields, one for each registered member:
 * None, the named types, and Reserved4 through Reserved15. Reading a field calls a getter that
 * pushes the matching constant onto the Lua stack. IntToEnum lets scripts turn a stored number
 * back into the enum. Register must run on a LuaState before scripts can read any of these fields.
 */
using System;
using LuaInterface;

public class ME_Entity_ESkillTypeWrap
{
	public static void Register(LuaState L)
	{
		// Every member gets a getter and a null setter, so scripts can read but never assign these
		// fields through the binding; a member added to the C# enum stays absent from Lua until a
		// matching RegVar line and getter exist here.
		L.BeginEnum(typeof(ME.Entity.ESkillType));
		L.RegVar("None", get_None, null);
		L.RegVar("Physical", get_Physical, null);
		L.RegVar("Technic", get_Technic, null);
		L.RegVar("Magic", get_Magic, null);
		L.RegVar("Sacred", get_Sacred, null);
		L.RegVar("Reserved4", get_Reserved4, null);
		L.RegVar("Reserved5", get_Reserved5, null);
		L.RegVar("Reserved6", get_Reserved6, null);
		L.RegVar("Reserved7", get_Reserved7, null);
		L.RegVar("Reserved8", get_Reserved8, null);
		L.RegVar("Reserved9", get_Reserved9, null);
		L.RegVar("Reserved10", get_Reserved10, null);
		L.RegVar("Reserved11", get_Reserved11, null);
		L.RegVar("Reserved12", get_Reserved12, null);
		L.RegVar("Reserved13", get_Reserved13, null);
		L.RegVar("Reserved14", get_Reserved14, null);
		L.RegVar("Reserved15", get_Reserved15, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		// Each getter returns 1 because it leaves exactly one value, the pushed enum, on the Lua
		// stack for the caller.
		ToLua.Push(L, ME.Entity.ESkillType.None);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Physical(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Physical);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Technic(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Technic);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Magic(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Magic);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Sacred(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Sacred);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Reserved4(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Reserved4);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Reserved5(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Reserved5);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Reserved6(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Reserved6);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Reserved7(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Reserved7);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Reserved8(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Reserved8);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Reserved9(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Reserved9);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Reserved10(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Reserved10);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Reserved11(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Reserved11);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Reserved12(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Reserved12);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Reserved13(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Reserved13);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Reserved14(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Reserved14);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Reserved15(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillType.Reserved15);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// Only stack slot 1 is read; further arguments are ignored, and a fractional value such as
		// 4.7 is truncated to 4 before the cast.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// The cast accepts any int, so a value outside the named members yields an unnamed
		// ESkillType rather than an error.
		ME.Entity.ESkillType o = (ME.Entity.ESkillType)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
