/*
 * Publishes ESkillUseResult to Lua as a read-only table, registering sixteen members from Pass
 * through _NoPrompt plus IntToEnum. Each field is bound to a getter that pushes its constant, so
 * Lua code can compare a result with these fields instead of raw numbers. Register must run on the
 * LuaState before scripts touch the table.
 */
using System;
using LuaInterface;

public class ME_Entity_ESkillUseResultWrap
{
	public static void Register(LuaState L)
	{
		// Registration order only fixes which getter each key is bound to; the numeric value a
		// field yields comes from the C# enum, not from its position in this list.
		L.BeginEnum(typeof(ME.Entity.ESkillUseResult));
		L.RegVar("Pass", get_Pass, null);
		L.RegVar("NoTarget", get_NoTarget, null);
		L.RegVar("NoEnergy", get_NoEnergy, null);
		L.RegVar("OutOfRange", get_OutOfRange, null);
		L.RegVar("NotReady", get_NotReady, null);
		L.RegVar("OpenRange", get_OpenRange, null);
		// The member named Null is an ordinary enum constant, so reading it in Lua gives an enum
		// value, not Lua nil.
		L.RegVar("Null", get_Null, null);
		L.RegVar("Casting", get_Casting, null);
		L.RegVar("Managed", get_Managed, null);
		L.RegVar("Unknown", get_Unknown, null);
		L.RegVar("NotSupported", get_NotSupported, null);
		L.RegVar("NoControl", get_NoControl, null);
		L.RegVar("InvalidTarget", get_InvalidTarget, null);
		L.RegVar("Silent", get_Silent, null);
		L.RegVar("NoRequirement", get_NoRequirement, null);
		// The Lua key _NoPrompt keeps the leading underscore of the C# member, and its getter,
		// get__NoPrompt, has a double underscore because the name follows the get_ prefix.
		L.RegVar("_NoPrompt", get__NoPrompt, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Pass(IntPtr L)
	{
		// Each getter returns 1, the number of values it leaves on the Lua stack.
		ToLua.Push(L, ME.Entity.ESkillUseResult.Pass);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_NoTarget(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.NoTarget);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_NoEnergy(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.NoEnergy);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OutOfRange(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.OutOfRange);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_NotReady(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.NotReady);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OpenRange(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.OpenRange);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Null(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.Null);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Casting(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.Casting);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Managed(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.Managed);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Unknown(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.Unknown);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_NotSupported(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.NotSupported);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_NoControl(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.NoControl);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_InvalidTarget(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.InvalidTarget);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Silent(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.Silent);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_NoRequirement(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult.NoRequirement);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get__NoPrompt(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.ESkillUseResult._NoPrompt);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// A non-integral argument is truncated before the cast, so 5.9 becomes 5; no check ties
		// the result to one of the sixteen fields above.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		ME.Entity.ESkillUseResult o = (ME.Entity.ESkillUseResult)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
