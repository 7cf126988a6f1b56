/*
 * Exposes soldier, buff, decorator, shot, star and lookup methods of ME.Scene.PlanetScene to Lua
 * as static ToLua callbacks. Each callback follows the same path: it checks the exact number of
 * values on the Lua stack, reads the scene instance from slot 1, converts each later slot to the
 * parameter type of the matching scene method, and calls that method. It then pushes at most one
 * result back and returns how many values it pushed. The class keeps no state of its own, and any
 * exception from conversion or from the scene method is turned into a Lua error rather than
 * escaping into native code.
 */
using UnityEngine;
using System;
using LuaInterface;

public partial class ME_Scene_PlanetSceneWrap
{
	/// <summary>
	/// The attribute marks the static method as a callback that native Lua code can invoke, which
	/// ahead-of-time compiled builds need for a managed function passed to native code.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateAuraBuff(IntPtr L)
	{
		try
		{
			// The count includes the scene itself, so 6 means the scene plus five parameters; a
			// Lua call written as scene:CreateAuraBuff(a, b, c, d, e) supplies the scene as slot 1
			// through the colon syntax.
			ToLua.CheckArgsCount(L, 6);
			// Slot 1 always holds the receiver in these wrappers, and every later slot index is
			// one higher than the parameter position it feeds.
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// Lua numbers arrive as doubles, and the cast to Int32 truncates toward zero, so 2.9
			// becomes 2 and -2.5 becomes -2.
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.Aura arg1 = (ME.Entity.Aura)ToLua.CheckObject(L, 3, typeof(ME.Entity.Aura));
			ME.Entity.BuffData arg2 = (ME.Entity.BuffData)ToLua.CheckObject(L, 4, typeof(ME.Entity.BuffData));
			// The two soldier slots use CheckUnityObject, while the aura and buff data slots above
			// use CheckObject.
			ME.Entity.PlanetSoldier arg3 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 5, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.PlanetSoldier arg4 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 6, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.Buff o = obj.CreateAuraBuff(arg0, arg1, arg2, arg3, arg4);
			// The buff result is pushed with PushObject, while the soldier results further down go
			// through ToLua.Push; returning 1 tells Lua that exactly one value was left on the
			// stack.
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			// Converts the managed exception into a Lua error and returns whatever
			// toluaL_exception yields, so a bad argument or a failure inside the scene method
			// surfaces to the Lua caller as an error.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateSoldierByTemplate(IntPtr L)
	{
		try
		{
			// Six values: the scene, an integer, a player, a template and two strings.
			ToLua.CheckArgsCount(L, 6);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlanetPlayer arg1 = (ME.Entity.PlanetPlayer)ToLua.CheckObject(L, 3, typeof(ME.Entity.PlanetPlayer));
			ME.Entity.SoldierTemplate arg2 = (ME.Entity.SoldierTemplate)ToLua.CheckObject(L, 4, typeof(ME.Entity.SoldierTemplate));
			// Slots 5 and 6 must hold strings; CheckString is what enforces the type here, and the
			// cast only fixes the static type.
			System.String arg3 = (System.String)ToLua.CheckString(L, 5);
			System.String arg4 = (System.String)ToLua.CheckString(L, 6);
			ME.Entity.PlanetSoldier o = obj.CreateSoldierByTemplate(arg0, arg1, arg2, arg3, arg4);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateMainSoldier(IntPtr L)
	{
		try
		{
			// This is the only creation wrapper that needs seven values: the scene plus six
			// parameters, three of them integers read from slots 2, 4 and 5.
			ToLua.CheckArgsCount(L, 7);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlanetPlayer arg1 = (ME.Entity.PlanetPlayer)ToLua.CheckObject(L, 3, typeof(ME.Entity.PlanetPlayer));
			System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
			System.Int32 arg3 = (System.Int32)LuaDLL.luaL_checknumber(L, 5);
			System.String arg4 = (System.String)ToLua.CheckString(L, 6);
			System.String arg5 = (System.String)ToLua.CheckString(L, 7);
			// The six converted values are passed in stack order, so slot 2 feeds the first
			// parameter and slot 7 the last.
			ME.Entity.PlanetSoldier o = obj.CreateMainSoldier(arg0, arg1, arg2, arg3, arg4, arg5);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateMainSoldierByTemplate(IntPtr L)
	{
		try
		{
			// Takes the same six slots as CreateSoldierByTemplate, in the same order, but calls
			// CreateMainSoldierByTemplate on the scene.
			ToLua.CheckArgsCount(L, 6);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlanetPlayer arg1 = (ME.Entity.PlanetPlayer)ToLua.CheckObject(L, 3, typeof(ME.Entity.PlanetPlayer));
			ME.Entity.SoldierTemplate arg2 = (ME.Entity.SoldierTemplate)ToLua.CheckObject(L, 4, typeof(ME.Entity.SoldierTemplate));
			System.String arg3 = (System.String)ToLua.CheckString(L, 5);
			System.String arg4 = (System.String)ToLua.CheckString(L, 6);
			ME.Entity.PlanetSoldier o = obj.CreateMainSoldierByTemplate(arg0, arg1, arg2, arg3, arg4);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateEnemySoldierById(IntPtr L)
	{
		try
		{
			// Three values: the scene and two integers, each truncated from the Lua number as in
			// the other wrappers.
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			ME.Entity.PlanetSoldier o = obj.CreateEnemySoldierById(arg0, arg1);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateEnemySoldierByIdAtRange(IntPtr L)
	{
		try
		{
			// Six values: the scene, two integers and three floats in slots 4 to 6.
			ToLua.CheckArgsCount(L, 6);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			// The double from Lua is narrowed to Single, so it loses precision; 0.1 arrives as the
			// nearest float, about 0.100000001.
			System.Single arg2 = (System.Single)LuaDLL.luaL_checknumber(L, 4);
			System.Single arg3 = (System.Single)LuaDLL.luaL_checknumber(L, 5);
			System.Single arg4 = (System.Single)LuaDLL.luaL_checknumber(L, 6);
			ME.Entity.PlanetSoldier o = obj.CreateEnemySoldierByIdAtRange(arg0, arg1, arg2, arg3, arg4);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateLocalSoldierById(IntPtr L)
	{
		try
		{
			// Same shape as CreateEnemySoldierById, two integers after the scene, but the call
			// goes to CreateLocalSoldierById.
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			ME.Entity.PlanetSoldier o = obj.CreateLocalSoldierById(arg0, arg1);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateLocalSoldierByIdAtRange(IntPtr L)
	{
		try
		{
			// Mirrors CreateEnemySoldierByIdAtRange slot for slot: two integers, then three floats
			// narrowed from double.
			ToLua.CheckArgsCount(L, 6);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			System.Single arg2 = (System.Single)LuaDLL.luaL_checknumber(L, 4);
			System.Single arg3 = (System.Single)LuaDLL.luaL_checknumber(L, 5);
			System.Single arg4 = (System.Single)LuaDLL.luaL_checknumber(L, 6);
			ME.Entity.PlanetSoldier o = obj.CreateLocalSoldierByIdAtRange(arg0, arg1, arg2, arg3, arg4);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveDecorator(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// A decorator is a Unity object here, so it is read with CheckUnityObject like
			// soldiers and shots.
			ME.Entity.PlanetDecorator arg0 = (ME.Entity.PlanetDecorator)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetDecorator));
			obj.RemoveDecorator(arg0);
			// Returning 0 leaves no result on the Lua stack, so the Lua call yields nothing.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindDecorator(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// The position goes through ToVector3, the one conversion in this wrapper without a
			// Check prefix, while the following radius-like float is checked with
			// luaL_checknumber.
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
			ME.Entity.PlanetDecorator o = obj.FindDecorator(arg0, arg1);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindDecoratorByType(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
			// The enum is fetched as a boxed object of the enum type and unboxed through int; the
			// CLR allows unboxing a boxed enum to its underlying integer type, and the cast back
			// restores the enum.
			ME.Entity.EDecoratorType arg2 = (ME.Entity.EDecoratorType)(int)ToLua.CheckObject(L, 4, typeof(ME.Entity.EDecoratorType));
			ME.Entity.PlanetDecorator o = obj.FindDecoratorByType(arg0, arg1, arg2);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CopyShotTo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// The list is a C# List held by Lua as an object and passed by reference, so any
			// entries the scene writes into it are visible through the same Lua handle after the
			// call, even though nothing is returned.
			System.Collections.Generic.List<ME.Entity.Shot> arg0 = (System.Collections.Generic.List<ME.Entity.Shot>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<ME.Entity.Shot>));
			ME.Entity.EntityFilterData arg1 = (ME.Entity.EntityFilterData)ToLua.CheckObject(L, 3, typeof(ME.Entity.EntityFilterData));
			System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
			System.Int32 arg3 = (System.Int32)LuaDLL.luaL_checknumber(L, 5);
			System.Int32 arg4 = (System.Int32)LuaDLL.luaL_checknumber(L, 6);
			// The filter and three integers are passed in slot order; the call is void, so the
			// wrapper returns 0.
			obj.CopyShotTo(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveShot(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// The shot must be a Unity object of type Shot, checked the same way as soldier
			// arguments.
			ME.Entity.Shot arg0 = (ME.Entity.Shot)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.Shot));
			obj.RemoveShot(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AttachToSoldierHierarchy(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			// Uses the same boxed enum pattern as FindDecoratorByType, here for ESoldierType in
			// slot 3.
			ME.Entity.ESoldierType arg1 = (ME.Entity.ESoldierType)(int)ToLua.CheckObject(L, 3, typeof(ME.Entity.ESoldierType));
			obj.AttachToSoldierHierarchy(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldierById(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			// The found soldier is pushed as the single result; the wrapper adds no check of its
			// own on the value returned.
			ME.Entity.PlanetSoldier o = obj.FindSoldierById(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindAlivedSoldierById(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			// Differs from FindSoldierById only in the scene method it calls with the same integer
			// argument.
			ME.Entity.PlanetSoldier o = obj.FindAlivedSoldierById(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldierByLocalId(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			// Same single integer argument, passed to FindSoldierByLocalId instead of the id-based
			// lookups above.
			ME.Entity.PlanetSoldier o = obj.FindSoldierByLocalId(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnPlayerProgressChanged(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// The player is read with CheckObject rather than CheckUnityObject.
			ME.Entity.PlanetPlayer arg0 = (ME.Entity.PlanetPlayer)ToLua.CheckObject(L, 2, typeof(ME.Entity.PlanetPlayer));
			obj.OnPlayerProgressChanged(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddStar(IntPtr L)
	{
		try
		{
			// A count of 1 means only the scene itself; any extra Lua argument makes the check
			// fail.
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.AddStar();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetGStar(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// The integer is truncated from the Lua number before SetGStar receives it.
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			obj.SetGStar(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSpecialBuffStarted(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// Buffs are read with CheckObject, not CheckUnityObject.
			ME.Entity.Buff arg0 = (ME.Entity.Buff)ToLua.CheckObject(L, 2, typeof(ME.Entity.Buff));
			obj.OnSpecialBuffStarted(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSpecialBuffEnded(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// Reads the same buff type as OnSpecialBuffStarted, from the same slot.
			ME.Entity.Buff arg0 = (ME.Entity.Buff)ToLua.CheckObject(L, 2, typeof(ME.Entity.Buff));
			obj.OnSpecialBuffEnded(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSoldierAuraStarted(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// A SoldierAura is read with CheckObject in both the started and ended wrappers.
			ME.Entity.SoldierAura arg0 = (ME.Entity.SoldierAura)ToLua.CheckObject(L, 2, typeof(ME.Entity.SoldierAura));
			obj.OnSoldierAuraStarted(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSoldierAuraEnded(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.SoldierAura arg0 = (ME.Entity.SoldierAura)ToLua.CheckObject(L, 2, typeof(ME.Entity.SoldierAura));
			obj.OnSoldierAuraEnded(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSoldierDie(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// Soldier is a Unity object, so it goes through CheckUnityObject.
			ME.Entity.PlanetSoldier arg0 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetSoldier));
			obj.OnSoldierDie(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveSoldier(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// Reads the soldier exactly as OnSoldierDie does and passes it to RemoveSoldier;
			// nothing is returned to Lua.
			ME.Entity.PlanetSoldier arg0 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetSoldier));
			obj.RemoveSoldier(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CopySoldierTo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 6);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// As in CopyShotTo, the caller's List of soldiers is passed by reference, so the Lua
			// side sees any entries the scene adds to it.
			System.Collections.Generic.List<ME.Entity.PlanetSoldier> arg0 = (System.Collections.Generic.List<ME.Entity.PlanetSoldier>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<ME.Entity.PlanetSoldier>));
			ME.Entity.EntityFilterData arg1 = (ME.Entity.EntityFilterData)ToLua.CheckObject(L, 3, typeof(ME.Entity.EntityFilterData));
			System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
			System.Int32 arg3 = (System.Int32)LuaDLL.luaL_checknumber(L, 5);
			System.Int32 arg4 = (System.Int32)LuaDLL.luaL_checknumber(L, 6);
			obj.CopySoldierTo(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ForEachSoldier_unsafe(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Action<ME.Entity.PlanetSoldier> arg0 = null;
			// The slot type decides which of two paths builds the callback, so Lua can pass either
			// a plain function or a delegate object it already holds.
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 // Any non-function value must already be a C# delegate of exactly
				 // Action<PlanetSoldier>; CheckObject raises an error otherwise, and that error is
				 // turned into a Lua error by the catch below.
				 arg0 = (System.Action<ME.Entity.PlanetSoldier>)ToLua.CheckObject(L, 2, typeof(System.Action<ME.Entity.PlanetSoldier>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				// A Lua function is wrapped by DelegateFactory into an Action<PlanetSoldier>, so
				// each soldier the scene passes to the action goes into that Lua function.
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action<ME.Entity.PlanetSoldier>), func) as System.Action<ME.Entity.PlanetSoldier>;
			}

			obj.ForEachSoldier_unsafe(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ForEachSoldier_unsafe_func(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Func<ME.Entity.PlanetSoldier, System.Boolean> arg0 = null;
			// Same two-path conversion as ForEachSoldier_unsafe, but the target type is
			// Func<PlanetSoldier, Boolean>, so the callback returns a value to the scene.
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (System.Func<ME.Entity.PlanetSoldier, System.Boolean>)ToLua.CheckObject(L, 2, typeof(System.Func<ME.Entity.PlanetSoldier, System.Boolean>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				// The as cast yields null if DelegateFactory returns a delegate of another type,
				// and that null is passed on unchanged.
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Func<ME.Entity.PlanetSoldier, System.Boolean>), func) as System.Func<ME.Entity.PlanetSoldier, System.Boolean>;
			}

			obj.ForEachSoldier_unsafe_func(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRandom(IntPtr L)
	{
		try
		{
			// Six values: the scene, two integers, a filter object, a position from slot 5 and a
			// float from slot 6.
			ToLua.CheckArgsCount(L, 6);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			ME.Entity.EntityFilterData arg2 = (ME.Entity.EntityFilterData)ToLua.CheckObject(L, 4, typeof(ME.Entity.EntityFilterData));
			UnityEngine.Vector3 arg3 = ToLua.ToVector3(L, 5);
			System.Single arg4 = (System.Single)LuaDLL.luaL_checknumber(L, 6);
			// Arguments are passed in slot order, and the soldier chosen by the scene is pushed as
			// the only result.
			ME.Entity.PlanetSoldier o = obj.GetRandom(arg0, arg1, arg2, arg3, arg4);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMoribund(IntPtr L)
	{
		try
		{
			// Takes the same six slots in the same order as GetRandom, but asks the scene's
			// GetMoribund for the soldier.
			ToLua.CheckArgsCount(L, 6);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			ME.Entity.EntityFilterData arg2 = (ME.Entity.EntityFilterData)ToLua.CheckObject(L, 4, typeof(ME.Entity.EntityFilterData));
			UnityEngine.Vector3 arg3 = ToLua.ToVector3(L, 5);
			System.Single arg4 = (System.Single)LuaDLL.luaL_checknumber(L, 6);
			ME.Entity.PlanetSoldier o = obj.GetMoribund(arg0, arg1, arg2, arg3, arg4);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
