/*
 * Exposes methods of ME.Entity.PlanetSoldier to Lua scripts through the tolua binding layer, with
 * one static LuaCSFunction per method. Each function takes the same path: check the argument count
 * on the Lua stack, fetch the soldier from slot 1 (the receiver of a colon call), convert the
 * remaining slots to C# types, call the instance method, and push at most one result. The integer
 * handed back to Lua is the number of values pushed: 0 for void methods and 1 for the others. A C#
 * exception thrown inside any call is caught and passed to toluaL_exception, so it becomes a Lua
 * error. None of these functions reads or writes shared state; each works only on the Lua stack it
 * is given.
 */
using System;
using LuaInterface;

public partial class ME_Entity_PlanetSoldierWrap
{
	/// <summary>
	/// The attribute lets native Lua code call this static method through the LuaCSFunction
	/// delegate on ahead-of-time compiled platforms, where a plain managed method has no native
	/// entry point.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetServicesFrist(IntPtr L)
	{
		try
		{
			// Exactly two stack slots are accepted: the soldier and the number, as in
			// soldier:SetServicesFrist(n) from Lua. A dot call that leaves out the soldier fails
			// this check before any conversion runs.
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// luaL_checknumber yields a double, and the cast truncates toward zero, so 3.7 arrives
			// as 3 and -2.5 as -2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.SetServicesFrist(arg0);
			// Returning 0 tells Lua that nothing was pushed, so the Lua call yields no values.
			return 0;
		}
		catch (System.Exception e)
		{
			// Turning the exception into a Lua error here keeps it from propagating through the
			// native Lua call frame, which the managed runtime cannot unwind.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSpell(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			// GetSpell, GetSpellById and GetSpecial all take one number and return a Skill. Their
			// wrappers differ only in the method called, so the meaning of the number belongs to
			// PlanetSoldier.
			ME.Entity.Skill o = obj.GetSpell(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSpellById(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			// The number is truncated to int the same way as in GetSpell, so 12.9 looks up 12.
			ME.Entity.Skill o = obj.GetSpellById(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSpecial(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			// The Skill returned here can be passed back later as the Skill argument of OpenRange
			// or CloseRange.
			ME.Entity.Skill o = obj.GetSpecial(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UseSpell(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			// UseSpell reports only success or failure as a bool. The UseSpellWith variants and
			// UseSpecial return an ESkillUseResult instead.
			bool o = obj.UseSpell(arg0);
			// lua_pushboolean produces a real Lua boolean, so scripts can test the result directly
			// with if.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UseSpecial(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.ESkillUseResult o = obj.UseSpecial(arg0);
			// The enum result is pushed through tolua's enum overload. Lua scripts compare it
			// against the bound ESkillUseResult values rather than treating it as true or false.
			ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UseAny(IntPtr L)
	{
		try
		{
			// Only the soldier itself is expected. Passing any extra argument makes the count
			// check fail.
			ToLua.CheckArgsCount(L, 1);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			bool o = obj.UseAny();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UseSpellWithUsage(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			// The integer argument is truncated exactly as in SetServicesFrist before it reaches
			// UseSpellWithUsage.
			ME.Entity.ESkillUseResult o = obj.UseSpellWithUsage(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UseSpellWithTarget(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			// This is the same shape as UseSpellWithUsage: an integer in, an ESkillUseResult out.
			ME.Entity.ESkillUseResult o = obj.UseSpellWithTarget(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UseSpellWithRangeAt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// Slot 2 is read as a UnityEngine.Vector3, the position passed to UseSpellWithRangeAt.
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			ME.Entity.ESkillUseResult o = obj.UseSpellWithRangeAt(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OpenRange(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// The second argument must be a bound ME.Entity.Skill object, for example one returned
			// by GetSpell. CheckObject rejects a value of any other type.
			ME.Entity.Skill arg0 = (ME.Entity.Skill)ToLua.CheckObject(L, 2, typeof(ME.Entity.Skill));
			ME.Entity.ESkillUseResult o = obj.OpenRange(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CloseRange(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.Skill arg0 = (ME.Entity.Skill)ToLua.CheckObject(L, 2, typeof(ME.Entity.Skill));
			// CloseRange takes the same kind of Skill argument as OpenRange but returns nothing,
			// so nothing is pushed.
			obj.CloseRange(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSoldierTags(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// The Lua value holds a boxed enum. Unboxing it as int and then casting works only if
			// ESoldierTags has int as its underlying type; otherwise the unbox throws
			// InvalidCastException and the catch turns it into a Lua error.
			ME.Entity.ESoldierTags arg0 = (ME.Entity.ESoldierTags)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierTags));
			obj.SetSoldierTags(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearSoldierTags(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// The conversion is the same as in SetSoldierTags; only the method called on the
			// soldier differs.
			ME.Entity.ESoldierTags arg0 = (ME.Entity.ESoldierTags)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierTags));
			obj.ClearSoldierTags(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PushSingleState(IntPtr L)
	{
		try
		{
			// Three slots are required: the soldier, an EVolatileState value and an object
			// implementing IStateFactor, in that order.
			ToLua.CheckArgsCount(L, 3);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.EVolatileState arg0 = (ME.Entity.EVolatileState)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.EVolatileState));
			// Any bound object whose type implements IStateFactor passes this check, not only one
			// concrete class.
			ME.Entity.IStateFactor arg1 = (ME.Entity.IStateFactor)ToLua.CheckObject(L, 3, typeof(ME.Entity.IStateFactor));
			obj.PushSingleState(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PullSingleState(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.EVolatileState arg0 = (ME.Entity.EVolatileState)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.EVolatileState));
			// PullSingleState takes the same state and factor pair as PushSingleState.
			ME.Entity.IStateFactor arg1 = (ME.Entity.IStateFactor)ToLua.CheckObject(L, 3, typeof(ME.Entity.IStateFactor));
			obj.PullSingleState(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearStates(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// ClearStates takes only the state enum, with no factor object.
			ME.Entity.EVolatileState arg0 = (ME.Entity.EVolatileState)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.EVolatileState));
			obj.ClearStates(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CheckStates(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.EVolatileState arg0 = (ME.Entity.EVolatileState)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.EVolatileState));
			// The bool from CheckStates is pushed as a Lua boolean.
			bool o = obj.CheckStates(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int HasMode(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// The mode enum is unboxed through int, with the same underlying-type requirement as
			// the tag enums.
			ME.Entity.ESoldierMode arg0 = (ME.Entity.ESoldierMode)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierMode));
			bool o = obj.HasMode(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetInternalTags(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// ESoldierInternalTags goes through the same boxed-enum conversion as ESoldierTags.
			ME.Entity.ESoldierInternalTags arg0 = (ME.Entity.ESoldierInternalTags)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierInternalTags));
			obj.SetInternalTags(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearInternalTags(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.ESoldierInternalTags arg0 = (ME.Entity.ESoldierInternalTags)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierInternalTags));
			obj.ClearInternalTags(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int HasInternalTags(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.ESoldierInternalTags arg0 = (ME.Entity.ESoldierInternalTags)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierInternalTags));
			// HasInternalTags answers with a bool, pushed as a Lua boolean.
			bool o = obj.HasInternalTags(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayFx(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			ME.Media.Fx.EffectHandle o = obj.PlayFx(arg0);
			// The EffectHandle is pushed with PushValue instead of PushObject.
			ToLua.PushValue(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayFxSrc(IntPtr L)
	{
		try
		{
			// Three slots are required: the soldier, an effect number and a second PlanetSoldier
			// passed to PlayFxSrc.
			ToLua.CheckArgsCount(L, 3);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			// The second soldier in slot 3 is fetched with CheckUnityObject, while the receiver in
			// slot 1 uses CheckObject.
			ME.Entity.PlanetSoldier arg1 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 3, typeof(ME.Entity.PlanetSoldier));
			ME.Media.Fx.EffectHandle o = obj.PlayFxSrc(arg0, arg1);
			ToLua.PushValue(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopFx(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			// StopFx returns nothing, so the wrapper returns 0.
			obj.StopFx(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetOutline(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// luaL_checkboolean requires an actual boolean in slot 2.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetOutline(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTarget(IntPtr L)
	{
		try
		{
			// The argument order is the soldier, then the target soldier, then a boolean flag.
			ToLua.CheckArgsCount(L, 3);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.PlanetSoldier arg0 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetSoldier));
			// The flag in slot 3 is checked as a boolean, the same way as in SetOutline.
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.SetTarget(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterCombat(IntPtr L)
	{
		try
		{
			// EnterCombat and LeaveCombat take no arguments besides the soldier, and neither
			// returns a value.
			ToLua.CheckArgsCount(L, 1);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			obj.EnterCombat();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LeaveCombat(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			obj.LeaveCombat();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PushShape(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// The Shape must be a bound ME.Entity.Shape object. PopShape takes an argument of the
			// same type.
			ME.Entity.Shape arg0 = (ME.Entity.Shape)ToLua.CheckObject(L, 2, typeof(ME.Entity.Shape));
			obj.PushShape(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PopShape(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.Shape arg0 = (ME.Entity.Shape)ToLua.CheckObject(L, 2, typeof(ME.Entity.Shape));
			obj.PopShape(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSoldierData(IntPtr L)
	{
		try
		{
			// Five slots are required: the soldier, a SoldierData, an integer, a SoldierTemplate
			// and a PlayerSoldier, in that order.
			ToLua.CheckArgsCount(L, 5);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.SoldierData arg0 = (ME.Entity.SoldierData)ToLua.CheckObject(L, 2, typeof(ME.Entity.SoldierData));
			// Only the third slot is numeric, and it is truncated to int like the other integer
			// arguments.
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			ME.Entity.SoldierTemplate arg2 = (ME.Entity.SoldierTemplate)ToLua.CheckObject(L, 4, typeof(ME.Entity.SoldierTemplate));
			ME.Entity.PlayerSoldier arg3 = (ME.Entity.PlayerSoldier)ToLua.CheckObject(L, 5, typeof(ME.Entity.PlayerSoldier));
			obj.SetSoldierData(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _AddAttacks(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// The underscore-prefixed _AddAttacks is still exposed to Lua and callable with the
			// soldier alone.
			obj._AddAttacks();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _AddSpells(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			obj._AddSpells();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ChangeLevel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// The level argument is truncated toward zero, so 4.5 becomes 4.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.ChangeLevel(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetStaging(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// SetStaging takes only the soldier and returns nothing.
			obj.SetStaging();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CombineActorProxy(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// CombineActorProxy takes only the soldier and returns nothing.
			obj.CombineActorProxy();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetBubble(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.PlanetSoldierBubble o = obj.GetBubble();
			// The PlanetSoldierBubble object is pushed with ToLua.Push and returned to Lua as one
			// result.
			ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetName(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.PlanetSoldierName o = obj.GetName();
			// The PlanetSoldierName object is pushed the same way as the bubble in GetBubble.
			ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddFloat(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			// Slot 2 must be a string; it is the key passed to AddFloat.
			string arg0 = ToLua.CheckString(L, 2);
			// Narrowing the Lua double to float loses precision: 0.1 becomes about
			// 0.100000001490116.
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
			float o = obj.AddFloat(arg0, arg1);
			// lua_pushnumber widens the float back to double, so Lua sees the float-rounded value,
			// for example 0.100000001490116 rather than 0.1.
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetFloat(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Entity.PlanetSoldier obj = (ME.Entity.PlanetSoldier)ToLua.CheckObject(L, 1, typeof(ME.Entity.PlanetSoldier));
			string arg0 = ToLua.CheckString(L, 2);
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
			// SetFloat takes the same string and float arguments as AddFloat and also returns a
			// float, which is pushed as a number.
			float o = obj.SetFloat(arg0, arg1);
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
