/*
 * Lua entry points for PlanetScene's instance methods, properties and equality. Each reads the
 * scene from stack slot 1 and its arguments from the slots after it, converts them to C# types,
 * calls the scene member, pushes any result and returns how many values it left for Lua. Members
 * with several C# overloads pick one by the value count from lua_gettop and then a TypeChecker
 * pass over the types, in the order written; when nothing fits, luaL_throw names the method. Apart
 * from Lua_ToString, each method catches C# exceptions and hands them to toluaL_exception so that
 * Lua sees an error. Lua functions passed where a delegate is expected are wrapped through
 * DelegateFactory.
 */
using System;
using LuaInterface;

public partial class ME_Scene_PlanetSceneWrap
{
	/// <summary>
	/// Expects two stack values, the scene and a DeferredDecorator. A value of another type makes
	/// CheckObject fail, and that failure reaches Lua as an error; nothing is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddDeferredDecorator(IntPtr L)
	{
		try
		{
			// The count includes the scene itself, because a Lua call
			// scene:AddDeferredDecorator(d) passes scene as the first value; 2 therefore means one
			// real argument.
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.DeferredDecorator arg0 = (ME.Entity.DeferredDecorator)ToLua.CheckObject(L, 2, typeof(ME.Entity.DeferredDecorator));
			obj.AddDeferredDecorator(arg0);
			// Zero tells Lua that the call left no results on the stack.
			return 0;
		}
		catch (Exception e)
		{
			// Any exception thrown above, including a failed argument check, ends here and is
			// raised in Lua through toluaL_exception.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes one number after the scene and passes it as an Int32; returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddGroup(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// Lua numbers arrive as doubles, and the cast to Int32 truncates toward zero, so a
			// group value of 7.9 becomes 7.
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			obj.AddGroup(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a List&lt;Int32&gt; object in slot 2 and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddGroups(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// CheckObject accepts only a value of type List<Int32> here; the list is passed on as
			// is.
			System.Collections.Generic.List<System.Int32> arg0 = (System.Collections.Generic.List<System.Int32>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<System.Int32>));
			obj.AddGroups(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Two C# overloads share this entry. Two values pick AddTask(PlanetTask), and three values
	/// with a string and a number pick AddTask(string, float); anything else, such as a task
	/// followed by an extra value, ends in luaL_throw.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddTask(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of values on the stack, scene included, and is the first
			// test used to choose an overload.
			int count = LuaDLL.lua_gettop(L);

			// The count test runs first, so TypeChecker only looks at the slots when the count
			// already fits.
			if (count == 2 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(ME.Scene.PlanetTask)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				ME.Scene.PlanetTask arg0 = (ME.Scene.PlanetTask)ToLua.CheckObject(L, 2, typeof(ME.Scene.PlanetTask));
				obj.AddTask(arg0);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Single)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				// The third value is narrowed from double to float.
				System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
				obj.AddTask(arg0, arg1);
				return 0;
			}
			else
			{
				// Reached when neither the count nor the types fit an overload; the message names
				// the C# method so the Lua error points to it.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.AddTask");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the scene plus four values: a string, a float, an int and a callback. The callback may
	/// be a Lua function, which is wrapped, or a value that is already a System.Action.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddTaskEx(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.String arg0 = ToLua.CheckString(L, 2);
			System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
			System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
			System.Action arg3 = null;
			// The Lua type of slot 5 decides how the callback is read; only a real Lua function
			// goes through DelegateFactory.
			LuaTypes funcType5 = LuaDLL.lua_type(L, 5);

			// Any value that is not a Lua function must pass CheckObject as a System.Action, so a
			// number or string in slot 5 fails the call.
			if (funcType5 != LuaTypes.LUA_TFUNCTION)
			{
				 arg3 = (System.Action)ToLua.CheckObject(L, 5, typeof(System.Action));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 5);
				// CreateDelegate builds a System.Action that calls the wrapped Lua function each
				// time it is invoked.
				arg3 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
			}

			// The four values go to AddTaskEx in the order they were read from slots 2 to 5.
			obj.AddTaskEx(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes one float after the scene, narrowed from the Lua double, and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddTranslateSpeedSmooth(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Single arg0 = (System.Single)LuaDLL.luaL_checknumber(L, 2);
			obj.AddTranslateSpeedSmooth(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes four arguments after the scene: three strings from slots 2 to 4 and a boolean from
	/// slot 5, read in the order the C# method declares them. Returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddTrigger(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.String arg0 = ToLua.CheckString(L, 2);
			System.String arg1 = ToLua.CheckString(L, 3);
			System.String arg2 = ToLua.CheckString(L, 4);
			// luaL_checkboolean reads slot 5 as a boolean; a value of another Lua type fails the
			// call.
			System.Boolean arg3 = LuaDLL.luaL_checkboolean(L, 5);
			obj.AddTrigger(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns nothing, so Lua calls it as scene:Begin().
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Begin(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.Begin();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Like Begin, needs exactly the scene value; an extra value fails CheckArgsCount before
	/// BlinkArea runs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BlinkArea(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.BlinkArea();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Exactly one value, the scene; nothing is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Clear(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.Clear();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same shape as Clear: one checked scene value and zero results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearTasks(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.ClearTasks();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Reads a float, an int and a callback that takes the created Timer, calls CreateAutoTimer and
	/// pushes the returned Timer as the single result, so Lua keeps a handle to it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateAutoTimer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Single arg0 = (System.Single)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			System.Action<ME.Utils.Timer> arg2 = null;
			// Slot 4 decides the form of the callback: a Lua function is wrapped into an
			// Action<Timer>, and any other value must already be that delegate type.
			LuaTypes funcType4 = LuaDLL.lua_type(L, 4);

			if (funcType4 != LuaTypes.LUA_TFUNCTION)
			{
				 arg2 = (System.Action<ME.Utils.Timer>)ToLua.CheckObject(L, 4, typeof(System.Action<ME.Utils.Timer>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 4);
				arg2 = DelegateFactory.CreateDelegate(typeof(System.Action<ME.Utils.Timer>), func) as System.Action<ME.Utils.Timer>;
			}

			ME.Utils.Timer o = obj.CreateAutoTimer(arg0, arg1, arg2);
			// PushObject leaves the Timer on the stack; the return of 1 tells Lua to take that one
			// value as the call's result.
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes two ints and two PlanetSoldier values and returns the created Buff as one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateBuff(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			// CheckUnityObject is the checker this wrap uses for PlanetSoldier, SoldierHUD, Shot,
			// PlanetDecorator, PlanetDecal and Material values; CheckObject is used for the rest.
			ME.Entity.PlanetSoldier arg2 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 4, typeof(ME.Entity.PlanetSoldier));
			ME.Entity.PlanetSoldier arg3 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 5, typeof(ME.Entity.PlanetSoldier));
			// The two ints and the two soldiers are passed in slot order, slots 2 and 3 first and
			// then 4 and 5.
			ME.Entity.Buff o = obj.CreateBuff(arg0, arg1, arg2, arg3);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns the new Driven as one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateDriven(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.Driven o = obj.CreateDriven();
			// The Driven goes out through ToLua.Push rather than PushObject, as the soldier and
			// Transform results in this file do.
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes an int and a float after the scene and pushes the new PlanetGroup as the one result;
	/// scene:CreateGroup(3, 1.5) passes 3 and 1.5f.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateGroup(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
			ME.Scene.PlanetGroup o = obj.CreateGroup(arg0, arg1);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes four arguments, an int, a string and two floats in slots 2 to 5, and returns the
	/// created PlanetPoint.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreatePoint(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.String arg1 = ToLua.CheckString(L, 3);
			System.Single arg2 = (System.Single)LuaDLL.luaL_checknumber(L, 4);
			System.Single arg3 = (System.Single)LuaDLL.luaL_checknumber(L, 5);
			ME.Scene.PlanetPoint o = obj.CreatePoint(arg0, arg1, arg2, arg3);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a PlanetSoldier from slot 2 and three floats from slots 3 to 5, and returns the
	/// SoldierHUD; DestroySoldierHUD takes a value of that same type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateSoldierHUD(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.PlanetSoldier arg0 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetSoldier));
			System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
			System.Single arg2 = (System.Single)LuaDLL.luaL_checknumber(L, 4);
			System.Single arg3 = (System.Single)LuaDLL.luaL_checknumber(L, 5);
			ME.Entity.SoldierHUD o = obj.CreateSoldierHUD(arg0, arg1, arg2, arg3);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Three overloads chosen by value count: 3 for (string, float), 4 adds an int, and 5 adds an
	/// Action&lt;Timer&gt; callback. Each branch pushes the new Timer as its one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateTimer(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// scene:CreateTimer("t", 2) has three values and takes this branch; the name and the
			// number map to arg0 and arg1.
			if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Single)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
				ME.Utils.Timer o = obj.CreateTimer(arg0, arg1);
				ToLua.PushObject(L, o);
				return 1;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Single), typeof(System.Int32)))
			{
				// Four values require an Int32 in slot 4 as well; the int is truncated from the
				// Lua number like the others.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
				System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
				ME.Utils.Timer o = obj.CreateTimer(arg0, arg1, arg2);
				ToLua.PushObject(L, o);
				return 1;
			}
			else if (count == 5 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Single), typeof(System.Int32), typeof(System.Action<ME.Utils.Timer>)))
			{
				// This branch is taken only when TypeChecker accepts slot 5 as an Action<Timer>;
				// the value is then wrapped from a Lua function or read as an existing delegate.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
				System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
				System.Action<ME.Utils.Timer> arg3 = null;
				LuaTypes funcType5 = LuaDLL.lua_type(L, 5);

				if (funcType5 != LuaTypes.LUA_TFUNCTION)
				{
					 arg3 = (System.Action<ME.Utils.Timer>)ToLua.CheckObject(L, 5, typeof(System.Action<ME.Utils.Timer>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 5);
					arg3 = DelegateFactory.CreateDelegate(typeof(System.Action<ME.Utils.Timer>), func) as System.Action<ME.Utils.Timer>;
				}

				ME.Utils.Timer o = obj.CreateTimer(arg0, arg1, arg2, arg3);
				ToLua.PushObject(L, o);
				return 1;
			}
			else
			{
				// Two values, or three with the wrong types, end here with the method named in the
				// Lua error.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.CreateTimer");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Has the longest argument list here: the scene plus seven values, namely an int, a string and
	/// four floats, with slot 8 cast from double to UInt32. Returns the PlanetZone.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateZone(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 8);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.String arg1 = ToLua.CheckString(L, 3);
			System.Single arg2 = (System.Single)LuaDLL.luaL_checknumber(L, 4);
			System.Single arg3 = (System.Single)LuaDLL.luaL_checknumber(L, 5);
			System.Single arg4 = (System.Single)LuaDLL.luaL_checknumber(L, 6);
			System.Single arg5 = (System.Single)LuaDLL.luaL_checknumber(L, 7);
			System.UInt32 arg6 = (System.UInt32)LuaDLL.luaL_checknumber(L, 8);
			ME.Scene.PlanetZone o = obj.CreateZone(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Reads an EBattleResult from slot 2 and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DelayedEnd(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// CheckObject returns the enum boxed as object; it is unboxed as int and then cast
			// back to EBattleResult before the call.
			ME.Scene.EBattleResult arg0 = (ME.Scene.EBattleResult)(int)ToLua.CheckObject(L, 2, typeof(ME.Scene.EBattleResult));
			obj.DelayedEnd(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the SoldierHUD, read with CheckUnityObject, and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestroySoldierHUD(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.SoldierHUD arg0 = (ME.Entity.SoldierHUD)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.SoldierHUD));
			obj.DestroySoldierHUD(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes two Vector3 values from slots 2 and 3 and returns the resulting Vector3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Direction(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
			UnityEngine.Vector3 o = obj.Direction(arg0, arg1);
			// PushValue pushes the Vector3 result as a value; the return of 1 makes it the call's
			// only result.
			ToLua.PushValue(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same inputs and output as Direction, two Vector3 values in and one Vector3 out, but calls
	/// DirectionXZ.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DirectionXZ(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
			UnityEngine.Vector3 o = obj.DirectionXZ(arg0, arg1);
			ToLua.PushValue(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Sends a string with zero, one or two extra values: 2, 3 or 4 stack values pick
	/// Dispatch(string), Dispatch(string, object) or Dispatch(string, object, object). Nothing is
	/// returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Dispatch(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 2 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				obj.Dispatch(arg0);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Object)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				// ToVarObject converts whatever Lua value sits in slot 3 into an object, so the
				// extra values are not limited to one C# type.
				System.Object arg1 = ToLua.ToVarObject(L, 3);
				obj.Dispatch(arg0, arg1);
				return 0;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Object), typeof(System.Object)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Object arg1 = ToLua.ToVarObject(L, 3);
				// Slots 3 and 4 become arg1 and arg2 in that order.
				System.Object arg2 = ToLua.ToVarObject(L, 4);
				obj.Dispatch(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.Dispatch");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes two Vector3 values and pushes the float result as a Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Distance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
			System.Single o = obj.Distance(arg0, arg1);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Two forms: the scene alone calls End(), and the scene with an EBattleResult and a float
	/// calls End(result, float). Two or four values match neither form and throw.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int End(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// A lone scene value takes this branch; scene:End() is the usual call.
			if (count == 1 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				obj.End();
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(ME.Scene.EBattleResult), typeof(System.Single)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				// The result enum is unboxed through int as in DelayedEnd, then the float is
				// narrowed from slot 3.
				ME.Scene.EBattleResult arg0 = (ME.Scene.EBattleResult)(int)ToLua.CheckObject(L, 2, typeof(ME.Scene.EBattleResult));
				System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
				obj.End(arg0, arg1);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.End");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Reads an ESoldierType from slot 2, unboxed through int, and pushes the returned
	/// PlanetSoldier as the one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindAlivedSoldierByType(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.ESoldierType arg0 = (ME.Entity.ESoldierType)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierType));
			ME.Entity.PlanetSoldier o = obj.FindAlivedSoldierByType(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a Vector3, a float, an int and a filter over PlanetDecorator, and returns the Results
	/// object of ResultsPool&lt;PlanetDecorator&gt; as one value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindDecoratorInSphere(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
			System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
			System.Func<ME.Entity.PlanetDecorator, System.Boolean> arg3 = null;
			// A Lua function in slot 5 becomes a Func<PlanetDecorator, bool> through
			// DelegateFactory; any other value must already be that delegate type.
			LuaTypes funcType5 = LuaDLL.lua_type(L, 5);

			if (funcType5 != LuaTypes.LUA_TFUNCTION)
			{
				 arg3 = (System.Func<ME.Entity.PlanetDecorator, System.Boolean>)ToLua.CheckObject(L, 5, typeof(System.Func<ME.Entity.PlanetDecorator, System.Boolean>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 5);
				arg3 = DelegateFactory.CreateDelegate(typeof(System.Func<ME.Entity.PlanetDecorator, System.Boolean>), func) as System.Func<ME.Entity.PlanetDecorator, System.Boolean>;
			}

			// The Results object is handed to Lua as it came from the scene, through PushObject.
			ME.Entity.ResultsPool<ME.Entity.PlanetDecorator>.Results o = obj.FindDecoratorInSphere(arg0, arg1, arg2, arg3);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a Vector3, a float and two ints, and returns the bool from FindForceExcept.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindForceExcept(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
			System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
			System.Int32 arg3 = (System.Int32)LuaDLL.luaL_checknumber(L, 5);
			System.Boolean o = obj.FindForceExcept(arg0, arg1, arg2, arg3);
			// lua_pushboolean gives Lua true or false rather than a number.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes one int in slot 2, truncated from the Lua number, and returns the PlanetGroup that
	/// FindGroupById gives back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindGroupById(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			ME.Scene.PlanetGroup o = obj.FindGroupById(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Three forms by value count: (Vector3, float), the same with an int added, and the same with
	/// a Func&lt;PlanetSoldier, bool&gt; filter added. Each returns a
	/// ResultsPool&lt;PlanetSoldier&gt;.Results; scene:FindInSphere(pos, 4) has three values and
	/// takes the first form.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindInSphere(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(UnityEngine.Vector3), typeof(System.Single)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
				System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
				ME.Entity.ResultsPool<ME.Entity.PlanetSoldier>.Results o = obj.FindInSphere(arg0, arg1);
				ToLua.PushObject(L, o);
				return 1;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Int32)))
			{
				// Four values add an Int32 from slot 4 and call the three-argument FindInSphere.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
				System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
				System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
				ME.Entity.ResultsPool<ME.Entity.PlanetSoldier>.Results o = obj.FindInSphere(arg0, arg1, arg2);
				ToLua.PushObject(L, o);
				return 1;
			}
			else if (count == 5 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Int32), typeof(System.Func<ME.Entity.PlanetSoldier, System.Boolean>)))
			{
				// Five values are accepted only when slot 5 type-checks as the filter delegate;
				// the filter is then wrapped or read as it is.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
				System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
				System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
				System.Func<ME.Entity.PlanetSoldier, System.Boolean> arg3 = null;
				LuaTypes funcType5 = LuaDLL.lua_type(L, 5);

				if (funcType5 != LuaTypes.LUA_TFUNCTION)
				{
					 arg3 = (System.Func<ME.Entity.PlanetSoldier, System.Boolean>)ToLua.CheckObject(L, 5, typeof(System.Func<ME.Entity.PlanetSoldier, System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 5);
					arg3 = DelegateFactory.CreateDelegate(typeof(System.Func<ME.Entity.PlanetSoldier, System.Boolean>), func) as System.Func<ME.Entity.PlanetSoldier, System.Boolean>;
				}

				ME.Entity.ResultsPool<ME.Entity.PlanetSoldier>.Results o = obj.FindInSphere(arg0, arg1, arg2, arg3);
				ToLua.PushObject(L, o);
				return 1;
			}
			else
			{
				// Any other count, for example a filter without the int, reaches this error.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.FindInSphere");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes an int from slot 2 and returns the PlanetPoint from FindPointById.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindPointById(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			ME.Scene.PlanetPoint o = obj.FindPointById(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a string from slot 2, read with CheckString, and returns the PlanetPoint from
	/// FindPointByName.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindPointByName(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.String arg0 = ToLua.CheckString(L, 2);
			ME.Scene.PlanetPoint o = obj.FindPointByName(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a Vector3, a float and an int, with no filter form, and returns
	/// ResultsPool&lt;Shot&gt;.Results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindShotInSphere(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
			System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
			ME.Entity.ResultsPool<ME.Entity.Shot>.Results o = obj.FindShotInSphere(arg0, arg1, arg2);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a Vector3, a float and a predicate in slot 4, wrapped from a Lua function when one is
	/// given, and returns a single PlanetSoldier rather than a results set.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldier(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
			System.Func<ME.Entity.PlanetSoldier, System.Boolean> arg2 = null;
			// As in the other delegate reads, only a real Lua function is wrapped; other values
			// must already be Func<PlanetSoldier, bool>.
			LuaTypes funcType4 = LuaDLL.lua_type(L, 4);

			if (funcType4 != LuaTypes.LUA_TFUNCTION)
			{
				 arg2 = (System.Func<ME.Entity.PlanetSoldier, System.Boolean>)ToLua.CheckObject(L, 4, typeof(System.Func<ME.Entity.PlanetSoldier, System.Boolean>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 4);
				arg2 = DelegateFactory.CreateDelegate(typeof(System.Func<ME.Entity.PlanetSoldier, System.Boolean>), func) as System.Func<ME.Entity.PlanetSoldier, System.Boolean>;
			}

			ME.Entity.PlanetSoldier o = obj.FindSoldier(arg0, arg1, arg2);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only a predicate, in slot 2, passes it to FindSoldierBy and pushes the soldier
	/// returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldierBy(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Func<ME.Entity.PlanetSoldier, System.Boolean> arg0 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (System.Func<ME.Entity.PlanetSoldier, System.Boolean>)ToLua.CheckObject(L, 2, typeof(System.Func<ME.Entity.PlanetSoldier, System.Boolean>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Func<ME.Entity.PlanetSoldier, System.Boolean>), func) as System.Func<ME.Entity.PlanetSoldier, System.Boolean>;
			}

			ME.Entity.PlanetSoldier o = obj.FindSoldierBy(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Reads an ESoldierCat from slot 2, unboxed through int as in the other enum reads, and
	/// returns one PlanetSoldier.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldierByCat(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.ESoldierCat arg0 = (ME.Entity.ESoldierCat)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierCat));
			ME.Entity.PlanetSoldier o = obj.FindSoldierByCat(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same shape as FindSoldierByCat, taking an ESoldierKind instead.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldierByKind(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.ESoldierKind arg0 = (ME.Entity.ESoldierKind)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierKind));
			ME.Entity.PlanetSoldier o = obj.FindSoldierByKind(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a boolean from slot 2 and returns one PlanetSoldier.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldierByShowHead(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// A non-boolean value such as 1 or nil fails here, since Lua numbers are not read as
			// booleans by this check.
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			ME.Entity.PlanetSoldier o = obj.FindSoldierByShowHead(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes an ESoldierType in slot 2 and returns one PlanetSoldier, like FindAlivedSoldierByType,
	/// but calls FindSoldierByType.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldierByType(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.ESoldierType arg0 = (ME.Entity.ESoldierType)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierType));
			ME.Entity.PlanetSoldier o = obj.FindSoldierByType(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a Vector3, a float and an int, and returns one PlanetSoldier.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldierExceptForce(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
			System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
			ME.Entity.PlanetSoldier o = obj.FindSoldierExceptForce(arg0, arg1, arg2);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The plural lookups return the whole List&lt;PlanetSoldier&gt;; this one reads an ESoldierCat
	/// from slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldiersByCat(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.ESoldierCat arg0 = (ME.Entity.ESoldierCat)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierCat));
			System.Collections.Generic.List<ME.Entity.PlanetSoldier> o = obj.FindSoldiersByCat(arg0);
			// The list is pushed with PushObject as one C# list object.
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a boolean and returns a List&lt;PlanetSoldier&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldiersByShowHead(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			System.Collections.Generic.List<ME.Entity.PlanetSoldier> o = obj.FindSoldiersByShowHead(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes an ESoldierType and returns a List&lt;PlanetSoldier&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldiersByType(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.ESoldierType arg0 = (ME.Entity.ESoldierType)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierType));
			System.Collections.Generic.List<ME.Entity.PlanetSoldier> o = obj.FindSoldiersByType(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same lookup shape as FindSoldiersByType, but the result is a PlanetSoldier[] array object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindSoldiersByTypeToArray(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.ESoldierType arg0 = (ME.Entity.ESoldierType)(int)ToLua.CheckObject(L, 2, typeof(ME.Entity.ESoldierType));
			ME.Entity.PlanetSoldier[] o = obj.FindSoldiersByTypeToArray(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Reads an ETaskType enum from slot 2 and returns the PlanetTask.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindTaskByType(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Scene.ETaskType arg0 = (ME.Scene.ETaskType)(int)ToLua.CheckObject(L, 2, typeof(ME.Scene.ETaskType));
			ME.Scene.PlanetTask o = obj.FindTaskByType(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Two forms chosen by count: a Vector3, or two floats. Both return a PlanetZone;
	/// scene:FindZone(3, 4) has three values and takes the float pair.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindZone(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 2 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(UnityEngine.Vector3)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
				ME.Scene.PlanetZone o = obj.FindZone(arg0);
				ToLua.PushObject(L, o);
				return 1;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.Single), typeof(System.Single)))
			{
				// The two floats come from slots 2 and 3 in that order.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.Single arg0 = (System.Single)LuaDLL.luaL_checknumber(L, 2);
				System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
				ME.Scene.PlanetZone o = obj.FindZone(arg0, arg1);
				ToLua.PushObject(L, o);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.FindZone");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes an int in slot 2 and returns one PlanetZone.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindZoneById(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			ME.Scene.PlanetZone o = obj.FindZoneById(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a string in slot 2 and returns one PlanetZone.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindZoneByName(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.String arg0 = ToLua.CheckString(L, 2);
			ME.Scene.PlanetZone o = obj.FindZoneByName(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a callback over PlanetGroup and passes it to ForEachGroup. Nothing is returned, so any
	/// values must come back through the callback itself.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ForEachGroup(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Action<ME.Scene.PlanetGroup> arg0 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (System.Action<ME.Scene.PlanetGroup>)ToLua.CheckObject(L, 2, typeof(System.Action<ME.Scene.PlanetGroup>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action<ME.Scene.PlanetGroup>), func) as System.Action<ME.Scene.PlanetGroup>;
			}

			// The callback is passed once; the scene method decides how often it is invoked.
			obj.ForEachGroup(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same as ForEachGroup, with a callback over PlanetPoint.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ForEachPoint(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Action<ME.Scene.PlanetPoint> arg0 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (System.Action<ME.Scene.PlanetPoint>)ToLua.CheckObject(L, 2, typeof(System.Action<ME.Scene.PlanetPoint>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action<ME.Scene.PlanetPoint>), func) as System.Action<ME.Scene.PlanetPoint>;
			}

			obj.ForEachPoint(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same as ForEachGroup, with a callback over PlanetZone.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ForEachZone(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Action<ME.Scene.PlanetZone> arg0 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (System.Action<ME.Scene.PlanetZone>)ToLua.CheckObject(L, 2, typeof(System.Action<ME.Scene.PlanetZone>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action<ME.Scene.PlanetZone>), func) as System.Action<ME.Scene.PlanetZone>;
			}

			obj.ForEachZone(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Unlike ForEachGroup, the callback here is an Action&lt;Int32&gt;, so the Lua function
	/// receives an int rather than a group object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Foreach_Group(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// Must be an Action<Int32> when not a Lua function; an Action<PlanetGroup> is not
			// accepted here.
			System.Action<System.Int32> arg0 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg0 = (System.Action<System.Int32>)ToLua.CheckObject(L, 2, typeof(System.Action<System.Int32>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action<System.Int32>), func) as System.Action<System.Int32>;
			}

			obj.Foreach_Group(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns nothing; Unfreeze has the same shape.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Freeze(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.Freeze();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and pushes the PlanetSoldier returned by GetActiveBoss.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActiveBoss(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.PlanetSoldier o = obj.GetActiveBoss();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a string and returns a string, both plain Lua strings.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBehaviourPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.String arg0 = ToLua.CheckString(L, 2);
			System.String o = obj.GetBehaviourPath(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a string in slot 2 and pushes the returned Transform as the single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetChild(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.String arg0 = ToLua.CheckString(L, 2);
			UnityEngine.Transform o = obj.GetChild(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns the Controller; get_controller further down pushes
	/// obj.controller the same way.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetController(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.Controller o = obj.GetController();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and pushes the int count as a Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGroupCount(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 o = obj.GetGroupCount();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes an int in slot 2 and returns an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGroupFood(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 o = obj.GetGroupFood(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes an int and a boolean, and returns a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLayerEvent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Boolean arg1 = LuaDLL.luaL_checkboolean(L, 3);
			System.String o = obj.GetLayerEvent(arg0, arg1);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Both overloads take three values, so only the TypeChecker pass separates them. The (Int32,
	/// Int32) test comes first, and whenever it accepts the two numbers the float overload is not
	/// reached for that call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPlanetCell(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.Int32), typeof(System.Int32)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
				ME.Scene.PlanetCell o = obj.GetPlanetCell(arg0, arg1);
				ToLua.PushObject(L, o);
				return 1;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.Single), typeof(System.Single)))
			{
				// Reached only when the Int32 test above has refused slots 2 and 3.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.Single arg0 = (System.Single)LuaDLL.luaL_checknumber(L, 2);
				System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
				ME.Scene.PlanetCell o = obj.GetPlanetCell(arg0, arg1);
				ToLua.PushObject(L, o);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.GetPlanetCell");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPointCount(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 o = obj.GetPointCount();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes an int in slot 2 and returns the IPlanetSceneReader, pushed with PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetReader(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			ME.Scene.IPlanetSceneReader o = obj.GetReader(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a string and returns a string, like GetBehaviourPath.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetScriptPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.String arg0 = ToLua.CheckString(L, 2);
			System.String o = obj.GetScriptPath(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes an int in slot 2 and returns the PlanetTask.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTask(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			ME.Scene.PlanetTask o = obj.GetTask(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetZoneCount(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 o = obj.GetZoneCount();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Harvest(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.Harvest();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Reads six ints from slots 2 to 7, each truncated from its Lua number in order, and returns
	/// one boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HasBarrier(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 7);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
			System.Int32 arg3 = (System.Int32)LuaDLL.luaL_checknumber(L, 5);
			System.Int32 arg4 = (System.Int32)LuaDLL.luaL_checknumber(L, 6);
			System.Int32 arg5 = (System.Int32)LuaDLL.luaL_checknumber(L, 7);
			System.Boolean o = obj.HasBarrier(arg0, arg1, arg2, arg3, arg4, arg5);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns nothing; ShowArea has the same shape.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HideArea(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.HideArea();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The PlanetDecal is passed by ref. Whatever arg0 holds after the call is pushed back as the
	/// one result, so a script should keep the returned value in place of the one it passed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HideDecal(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Scene.PlanetDecal arg0 = (ME.Scene.PlanetDecal)ToLua.CheckUnityObject(L, 2, typeof(ME.Scene.PlanetDecal));
			// arg0 is a local copy of the reference read from slot 2; the ref lets HideDecal
			// change that local, not the Lua value itself.
			obj.HideDecal(ref arg0);
			ToLua.Push(L, arg0);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Three overloads, all with two values, told apart by the type in slot 2: PlanetSoldier, Shot
	/// or PlanetDecorator, tested in that order. Each returns the QuadNode of the matching element
	/// type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Insert(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// A soldier in slot 2 takes this branch and gets back a QuadNode<PlanetSoldier>.
			if (count == 2 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(ME.Entity.PlanetSoldier)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				ME.Entity.PlanetSoldier arg0 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetSoldier));
				ME.AI.QT.QuadNode<ME.Entity.PlanetSoldier> o = obj.Insert(arg0);
				ToLua.PushObject(L, o);
				return 1;
			}
			else if (count == 2 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(ME.Entity.Shot)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				ME.Entity.Shot arg0 = (ME.Entity.Shot)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.Shot));
				ME.AI.QT.QuadNode<ME.Entity.Shot> o = obj.Insert(arg0);
				ToLua.PushObject(L, o);
				return 1;
			}
			else if (count == 2 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(ME.Entity.PlanetDecorator)))
			{
				// Decorators are tried last, after soldiers and shots.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				ME.Entity.PlanetDecorator arg0 = (ME.Entity.PlanetDecorator)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetDecorator));
				ME.AI.QT.QuadNode<ME.Entity.PlanetDecorator> o = obj.Insert(arg0);
				ToLua.PushObject(L, o);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.Insert");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a Vector3, optionally followed by an int, and returns the bool result as a Lua
	/// boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntersectArea(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 2 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(UnityEngine.Vector3)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
				System.Boolean o = obj.IntersectArea(arg0);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(UnityEngine.Vector3), typeof(System.Int32)))
			{
				// With three values, the Int32 from slot 3 is passed as the second argument.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
				System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
				System.Boolean o = obj.IntersectArea(arg0, arg1);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.IntersectArea");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a PlanetPlayer, read with CheckObject, and returns a bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsEnemyByPlayer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.PlanetPlayer arg0 = (ME.Entity.PlanetPlayer)ToLua.CheckObject(L, 2, typeof(ME.Entity.PlanetPlayer));
			System.Boolean o = obj.IsEnemyByPlayer(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a PlanetSoldier, read with CheckUnityObject, and returns a bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsEnemyBySoldier(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.PlanetSoldier arg0 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetSoldier));
			System.Boolean o = obj.IsEnemyBySoldier(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a string and returns a bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsPending(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.String arg0 = ToLua.CheckString(L, 2);
			System.Boolean o = obj.IsPending(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns a bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsPicking(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Boolean o = obj.IsPicking();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a SceneData from slot 2; the bool from Load is the single return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Load(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Scene.SceneData arg0 = (ME.Scene.SceneData)ToLua.CheckObject(L, 2, typeof(ME.Scene.SceneData));
			System.Boolean o = obj.Load(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Reads slot 1 with ToObject, with no count or type check, and pushes its ToString() text, or
	/// nil when the slot holds no object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);

		if (obj != null)
		{
			LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			LuaDLL.lua_pushnil(L);
		}

		return 1;
	}

	/// <summary>
	/// Takes a Vector3, an int and a float, and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Morph(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			System.Single arg2 = (System.Single)LuaDLL.luaL_checknumber(L, 4);
			obj.Morph(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a Vector3 and a boolean, and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Offset(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Boolean arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.Offset(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes an int and then a PlanetSoldier; OnLeaveLayer takes the same pair in the same order.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnEnterLayer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlanetSoldier arg1 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 3, typeof(ME.Entity.PlanetSoldier));
			obj.OnEnterLayer(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a PlanetSoldier and then a PlanetZone, soldier first, unlike the layer calls where the
	/// int comes before the soldier.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnEnterZone(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.PlanetSoldier arg0 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetSoldier));
			ME.Scene.PlanetZone arg1 = (ME.Scene.PlanetZone)ToLua.CheckObject(L, 3, typeof(ME.Scene.PlanetZone));
			obj.OnEnterZone(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same argument order as OnEnterLayer: an int in slot 2, then the soldier in slot 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnLeaveLayer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlanetSoldier arg1 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 3, typeof(ME.Entity.PlanetSoldier));
			obj.OnLeaveLayer(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a soldier and then a zone, as OnEnterZone does.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnLeaveZone(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.PlanetSoldier arg0 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetSoldier));
			ME.Scene.PlanetZone arg1 = (ME.Scene.PlanetZone)ToLua.CheckObject(L, 3, typeof(ME.Scene.PlanetZone));
			obj.OnLeaveZone(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Four overloads: a soldier alone; SoldierData with a Vector3; and two four-value forms taking
	/// a Vector3 or a PlanetSoldier, followed by an ESoldierType and a PlanetPlayer. Each returns a
	/// PlanetPicker.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Pick(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 2 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(ME.Entity.PlanetSoldier)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				ME.Entity.PlanetSoldier arg0 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetSoldier));
				ME.Scene.PlanetPicker o = obj.Pick(arg0);
				ToLua.Push(L, o);
				return 1;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(ME.Entity.SoldierData), typeof(UnityEngine.Vector3)))
			{
				// Three values pick the SoldierData form, with the position read from slot 3.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				ME.Entity.SoldierData arg0 = (ME.Entity.SoldierData)ToLua.CheckObject(L, 2, typeof(ME.Entity.SoldierData));
				UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
				ME.Scene.PlanetPicker o = obj.Pick(arg0, arg1);
				ToLua.Push(L, o);
				return 1;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(UnityEngine.Vector3), typeof(ME.Entity.ESoldierType), typeof(ME.Entity.PlanetPlayer)))
			{
				// The two four-value forms differ only in slot 2, so the Vector3 test runs first
				// and a soldier in slot 2 falls through to the next branch.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
				ME.Entity.ESoldierType arg1 = (ME.Entity.ESoldierType)(int)ToLua.CheckObject(L, 3, typeof(ME.Entity.ESoldierType));
				ME.Entity.PlanetPlayer arg2 = (ME.Entity.PlanetPlayer)ToLua.CheckObject(L, 4, typeof(ME.Entity.PlanetPlayer));
				ME.Scene.PlanetPicker o = obj.Pick(arg0, arg1, arg2);
				ToLua.Push(L, o);
				return 1;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(ME.Entity.PlanetSoldier), typeof(ME.Entity.ESoldierType), typeof(ME.Entity.PlanetPlayer)))
			{
				// Reached with four values whose slot 2 is a PlanetSoldier; the type and player
				// follow as in the Vector3 form.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				ME.Entity.PlanetSoldier arg0 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetSoldier));
				ME.Entity.ESoldierType arg1 = (ME.Entity.ESoldierType)(int)ToLua.CheckObject(L, 3, typeof(ME.Entity.ESoldierType));
				ME.Entity.PlanetPlayer arg2 = (ME.Entity.PlanetPlayer)ToLua.CheckObject(L, 4, typeof(ME.Entity.PlanetPlayer));
				ME.Scene.PlanetPicker o = obj.Pick(arg0, arg1, arg2);
				ToLua.Push(L, o);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.Pick");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Six overloads, all starting with two ints in slots 2 and 3: nothing more; a soldier or a
	/// Vector3 in slot 4; or, with five values, a soldier pair, a Vector3 then a soldier, or a
	/// soldier then a Vector3. Each returns an EffectHandle.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayFx(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.Int32), typeof(System.Int32)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
				ME.Media.Fx.EffectHandle o = obj.PlayFx(arg0, arg1);
				// EffectHandle is pushed with PushValue, the call used in this file for value
				// results such as Vector3.
				ToLua.PushValue(L, o);
				return 1;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.Int32), typeof(System.Int32), typeof(ME.Entity.PlanetSoldier)))
			{
				// With four values, a soldier in slot 4 is tested before a Vector3.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
				ME.Entity.PlanetSoldier arg2 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 4, typeof(ME.Entity.PlanetSoldier));
				ME.Media.Fx.EffectHandle o = obj.PlayFx(arg0, arg1, arg2);
				ToLua.PushValue(L, o);
				return 1;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.Int32), typeof(System.Int32), typeof(UnityEngine.Vector3)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
				UnityEngine.Vector3 arg2 = ToLua.ToVector3(L, 4);
				ME.Media.Fx.EffectHandle o = obj.PlayFx(arg0, arg1, arg2);
				ToLua.PushValue(L, o);
				return 1;
			}
			else if (count == 5 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.Int32), typeof(System.Int32), typeof(ME.Entity.PlanetSoldier), typeof(ME.Entity.PlanetSoldier)))
			{
				// Five-value forms are tried in this order: soldier and soldier, then Vector3 and
				// soldier, then soldier and Vector3.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
				ME.Entity.PlanetSoldier arg2 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 4, typeof(ME.Entity.PlanetSoldier));
				ME.Entity.PlanetSoldier arg3 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 5, typeof(ME.Entity.PlanetSoldier));
				ME.Media.Fx.EffectHandle o = obj.PlayFx(arg0, arg1, arg2, arg3);
				ToLua.PushValue(L, o);
				return 1;
			}
			else if (count == 5 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.Int32), typeof(System.Int32), typeof(UnityEngine.Vector3), typeof(ME.Entity.PlanetSoldier)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
				UnityEngine.Vector3 arg2 = ToLua.ToVector3(L, 4);
				ME.Entity.PlanetSoldier arg3 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 5, typeof(ME.Entity.PlanetSoldier));
				ME.Media.Fx.EffectHandle o = obj.PlayFx(arg0, arg1, arg2, arg3);
				ToLua.PushValue(L, o);
				return 1;
			}
			else if (count == 5 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.Int32), typeof(System.Int32), typeof(ME.Entity.PlanetSoldier), typeof(UnityEngine.Vector3)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
				System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
				ME.Entity.PlanetSoldier arg2 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 4, typeof(ME.Entity.PlanetSoldier));
				UnityEngine.Vector3 arg3 = ToLua.ToVector3(L, 5);
				ME.Media.Fx.EffectHandle o = obj.PlayFx(arg0, arg1, arg2, arg3);
				ToLua.PushValue(L, o);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.PlayFx");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes three Vector3 values and a float, and pushes the float result as a Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PointToSegment(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
			UnityEngine.Vector3 arg2 = ToLua.ToVector3(L, 4);
			System.Single arg3 = (System.Single)LuaDLL.luaL_checknumber(L, 5);
			System.Single o = obj.PointToSegment(arg0, arg1, arg2, arg3);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Prepare(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.Prepare();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns nothing; PreventNewId has the same shape.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PreventHud(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.PreventHud();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PreventNewId(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.PreventNewId();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a PlanetSoldier and an int, and returns the Skill object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int QueryBackgroundSpell(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.PlanetSoldier arg0 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetSoldier));
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			ME.Entity.Skill o = obj.QueryBackgroundSpell(arg0, arg1);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Like Morph with a second float: takes a Vector3, an int and two floats, and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RandomMorph(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			System.Single arg2 = (System.Single)LuaDLL.luaL_checknumber(L, 4);
			System.Single arg3 = (System.Single)LuaDLL.luaL_checknumber(L, 5);
			obj.RandomMorph(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Ready(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.Ready();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Registers a handler under a string. With three values, slot 3 is tested as Action, then
	/// Action&lt;object&gt;, then Action&lt;object, object&gt;, and the first type TypeChecker
	/// accepts picks the overload. With four values, a boolean in slot 4 is added. Nothing is
	/// returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RegisterEvt(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Action)))
			{
				// A handler without parameters takes this branch when TypeChecker accepts slot 3
				// as a System.Action.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Action arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Action)ToLua.CheckObject(L, 3, typeof(System.Action));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
				}

				obj.RegisterEvt(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Action<System.Object>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Action<System.Object> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Action<System.Object>)ToLua.CheckObject(L, 3, typeof(System.Action<System.Object>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action<System.Object>), func) as System.Action<System.Object>;
				}

				obj.RegisterEvt(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Action<System.Object, System.Object>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Action<System.Object, System.Object> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Action<System.Object, System.Object>)ToLua.CheckObject(L, 3, typeof(System.Action<System.Object, System.Object>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action<System.Object, System.Object>), func) as System.Action<System.Object, System.Object>;
				}

				obj.RegisterEvt(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Action)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Action arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Action)ToLua.CheckObject(L, 3, typeof(System.Action));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
				}

				obj.RegisterEvt(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Action<System.Object>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Action<System.Object> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Action<System.Object>)ToLua.CheckObject(L, 3, typeof(System.Action<System.Object>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action<System.Object>), func) as System.Action<System.Object>;
				}

				obj.RegisterEvt(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Action<System.Object, System.Object>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Action<System.Object, System.Object> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Action<System.Object, System.Object>)ToLua.CheckObject(L, 3, typeof(System.Action<System.Object, System.Object>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action<System.Object, System.Object>), func) as System.Action<System.Object, System.Object>;
				}

				obj.RegisterEvt(arg0, arg1);
				return 0;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Action), typeof(System.Boolean)))
			{
				// The four-value forms repeat the three handler types in the same order, each
				// followed by a boolean.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Action arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Action)ToLua.CheckObject(L, 3, typeof(System.Action));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
				}

				// The boolean is read after the handler, from slot 4, and passed as the third
				// argument of RegisterEvt.
				System.Boolean arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.RegisterEvt(arg0, arg1, arg2);
				return 0;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Action<System.Object>), typeof(System.Boolean)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Action<System.Object> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Action<System.Object>)ToLua.CheckObject(L, 3, typeof(System.Action<System.Object>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action<System.Object>), func) as System.Action<System.Object>;
				}

				System.Boolean arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.RegisterEvt(arg0, arg1, arg2);
				return 0;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Action<System.Object, System.Object>), typeof(System.Boolean)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Action<System.Object, System.Object> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Action<System.Object, System.Object>)ToLua.CheckObject(L, 3, typeof(System.Action<System.Object, System.Object>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action<System.Object, System.Object>), func) as System.Action<System.Object, System.Object>;
				}

				System.Boolean arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.RegisterEvt(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.RegisterEvt");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same dispatch as RegisterEvt, for handlers that return bool: Func&lt;bool&gt;,
	/// Func&lt;object, bool&gt; or Func&lt;object, object, bool&gt; in slot 3, with an optional
	/// boolean in slot 4.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RegisterEvtFunc(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Func<System.Boolean>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Func<System.Boolean> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Func<System.Boolean>)ToLua.CheckObject(L, 3, typeof(System.Func<System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Func<System.Boolean>), func) as System.Func<System.Boolean>;
				}

				obj.RegisterEvtFunc(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Func<System.Object, System.Boolean>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Func<System.Object, System.Boolean> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Func<System.Object, System.Boolean>)ToLua.CheckObject(L, 3, typeof(System.Func<System.Object, System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Func<System.Object, System.Boolean>), func) as System.Func<System.Object, System.Boolean>;
				}

				obj.RegisterEvtFunc(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Func<System.Object, System.Object, System.Boolean>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Func<System.Object, System.Object, System.Boolean> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Func<System.Object, System.Object, System.Boolean>)ToLua.CheckObject(L, 3, typeof(System.Func<System.Object, System.Object, System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Func<System.Object, System.Object, System.Boolean>), func) as System.Func<System.Object, System.Object, System.Boolean>;
				}

				obj.RegisterEvtFunc(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Func<System.Boolean>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Func<System.Boolean> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Func<System.Boolean>)ToLua.CheckObject(L, 3, typeof(System.Func<System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Func<System.Boolean>), func) as System.Func<System.Boolean>;
				}

				obj.RegisterEvtFunc(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Func<System.Object, System.Boolean>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Func<System.Object, System.Boolean> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Func<System.Object, System.Boolean>)ToLua.CheckObject(L, 3, typeof(System.Func<System.Object, System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Func<System.Object, System.Boolean>), func) as System.Func<System.Object, System.Boolean>;
				}

				obj.RegisterEvtFunc(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Func<System.Object, System.Object, System.Boolean>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Func<System.Object, System.Object, System.Boolean> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Func<System.Object, System.Object, System.Boolean>)ToLua.CheckObject(L, 3, typeof(System.Func<System.Object, System.Object, System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Func<System.Object, System.Object, System.Boolean>), func) as System.Func<System.Object, System.Object, System.Boolean>;
				}

				obj.RegisterEvtFunc(arg0, arg1);
				return 0;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Func<System.Boolean>), typeof(System.Boolean)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Func<System.Boolean> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Func<System.Boolean>)ToLua.CheckObject(L, 3, typeof(System.Func<System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Func<System.Boolean>), func) as System.Func<System.Boolean>;
				}

				// As in RegisterEvt, the boolean comes last and goes in as the third argument.
				System.Boolean arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.RegisterEvtFunc(arg0, arg1, arg2);
				return 0;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Func<System.Object, System.Boolean>), typeof(System.Boolean)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Func<System.Object, System.Boolean> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Func<System.Object, System.Boolean>)ToLua.CheckObject(L, 3, typeof(System.Func<System.Object, System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Func<System.Object, System.Boolean>), func) as System.Func<System.Object, System.Boolean>;
				}

				System.Boolean arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.RegisterEvtFunc(arg0, arg1, arg2);
				return 0;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Func<System.Object, System.Object, System.Boolean>), typeof(System.Boolean)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Func<System.Object, System.Object, System.Boolean> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Func<System.Object, System.Object, System.Boolean>)ToLua.CheckObject(L, 3, typeof(System.Func<System.Object, System.Object, System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Func<System.Object, System.Object, System.Boolean>), func) as System.Func<System.Object, System.Object, System.Boolean>;
				}

				System.Boolean arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.RegisterEvtFunc(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.RegisterEvtFunc");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the PlanetGroup object itself, not an id, and returns the bool from RemoveGroup.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveGroup(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Scene.PlanetGroup arg0 = (ME.Scene.PlanetGroup)ToLua.CheckObject(L, 2, typeof(ME.Scene.PlanetGroup));
			System.Boolean o = obj.RemoveGroup(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the PlanetPoint object and returns a bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemovePoint(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Scene.PlanetPoint arg0 = (ME.Scene.PlanetPoint)ToLua.CheckObject(L, 2, typeof(ME.Scene.PlanetPoint));
			System.Boolean o = obj.RemovePoint(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes the PlanetZone object and returns a bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveZone(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Scene.PlanetZone arg0 = (ME.Scene.PlanetZone)ToLua.CheckObject(L, 2, typeof(ME.Scene.PlanetZone));
			System.Boolean o = obj.RemoveZone(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a PlanetSoldier in slot 2 and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReplaceArea(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			ME.Entity.PlanetSoldier arg0 = (ME.Entity.PlanetSoldier)ToLua.CheckUnityObject(L, 2, typeof(ME.Entity.PlanetSoldier));
			obj.ReplaceArea(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowArea(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.ShowArea();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Three overloads, all with five values, told apart by slot 2 and the types after it: a string
	/// with a UInt32 and two floats; an ActorDataDecal with a float, a Vector3 and a float; or a
	/// Material with a UInt32 and two floats. Each returns a PlanetDecal, the type HideDecal takes.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowDecal(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 5 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.UInt32), typeof(System.Single), typeof(System.Single)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.UInt32 arg1 = (System.UInt32)LuaDLL.luaL_checknumber(L, 3);
				System.Single arg2 = (System.Single)LuaDLL.luaL_checknumber(L, 4);
				System.Single arg3 = (System.Single)LuaDLL.luaL_checknumber(L, 5);
				ME.Scene.PlanetDecal o = obj.ShowDecal(arg0, arg1, arg2, arg3);
				ToLua.Push(L, o);
				return 1;
			}
			else if (count == 5 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(ME.Media.Actor.ActorDataDecal), typeof(System.Single), typeof(UnityEngine.Vector3), typeof(System.Single)))
			{
				// The ActorDataDecal form puts a Vector3 in slot 4, between its two floats.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				ME.Media.Actor.ActorDataDecal arg0 = (ME.Media.Actor.ActorDataDecal)ToLua.CheckObject(L, 2, typeof(ME.Media.Actor.ActorDataDecal));
				System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
				UnityEngine.Vector3 arg2 = ToLua.ToVector3(L, 4);
				System.Single arg3 = (System.Single)LuaDLL.luaL_checknumber(L, 5);
				ME.Scene.PlanetDecal o = obj.ShowDecal(arg0, arg1, arg2, arg3);
				ToLua.Push(L, o);
				return 1;
			}
			else if (count == 5 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(UnityEngine.Material), typeof(System.UInt32), typeof(System.Single), typeof(System.Single)))
			{
				// A Material is read with CheckUnityObject; its UInt32 and floats follow as in the
				// string form.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				UnityEngine.Material arg0 = (UnityEngine.Material)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Material));
				System.UInt32 arg1 = (System.UInt32)LuaDLL.luaL_checknumber(L, 3);
				System.Single arg2 = (System.Single)LuaDLL.luaL_checknumber(L, 4);
				System.Single arg3 = (System.Single)LuaDLL.luaL_checknumber(L, 5);
				ME.Scene.PlanetDecal o = obj.ShowDecal(arg0, arg1, arg2, arg3);
				ToLua.Push(L, o);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.ShowDecal");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a Vector3 and two floats, and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowStaticRangeHint(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
			System.Single arg2 = (System.Single)LuaDLL.luaL_checknumber(L, 4);
			obj.ShowStaticRangeHint(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes an int in slot 2 and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopFx(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			obj.StopFx(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a string in slot 2 and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopTask(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.String arg0 = ToLua.CheckString(L, 2);
			obj.StopTask(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The Vector3 values in slots 3 and 4 are ref parameters, so Lua gets three results: the bool,
	/// then both vectors as the method left them, as in local ok, a, b = scene:TranslatePosition(p,
	/// a, b).
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TranslatePosition(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
			UnityEngine.Vector3 arg2 = ToLua.ToVector3(L, 4);
			// arg1 and arg2 are local copies read from the stack; the changes made through ref
			// reach Lua only through the pushes that follow.
			System.Boolean o = obj.TranslatePosition(arg0, ref arg1, ref arg2);
			LuaDLL.lua_pushboolean(L, o);
			// The vectors are pushed in declaration order, so the second and third Lua results are
			// the updated arg1 and arg2.
			ToLua.PushValue(L, arg1);
			ToLua.PushValue(L, arg2);
			return 3;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a Vector3, then a Vector3, a Quaternion and a float that are all passed by ref. Four
	/// results come back: the bool, the vector, the rotation and the float after the call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TranslatePositionExtra(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
			UnityEngine.Quaternion arg2 = ToLua.ToQuaternion(L, 4);
			System.Single arg3 = (System.Single)LuaDLL.luaL_checknumber(L, 5);
			System.Boolean o = obj.TranslatePositionExtra(arg0, ref arg1, ref arg2, ref arg3);
			LuaDLL.lua_pushboolean(L, o);
			ToLua.PushValue(L, arg1);
			ToLua.PushValue(L, arg2);
			// The float goes out through Push, while the vector and the quaternion go through
			// PushValue.
			ToLua.Push(L, arg3);
			return 4;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Unfreeze(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.Unfreeze();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Unload(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj.Unload();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Has only three-value forms, like RegisterEvt without the boolean: Action,
	/// Action&lt;object&gt; or Action&lt;object, object&gt; in slot 3, tried in that order. A Lua
	/// function is wrapped by DelegateFactory before UnregisterEvt receives it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnregisterEvt(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Action)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Action arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Action)ToLua.CheckObject(L, 3, typeof(System.Action));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
				}

				obj.UnregisterEvt(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Action<System.Object>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Action<System.Object> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Action<System.Object>)ToLua.CheckObject(L, 3, typeof(System.Action<System.Object>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action<System.Object>), func) as System.Action<System.Object>;
				}

				obj.UnregisterEvt(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Action<System.Object, System.Object>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Action<System.Object, System.Object> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Action<System.Object, System.Object>)ToLua.CheckObject(L, 3, typeof(System.Action<System.Object, System.Object>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action<System.Object, System.Object>), func) as System.Action<System.Object, System.Object>;
				}

				obj.UnregisterEvt(arg0, arg1);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.UnregisterEvt");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Has the same three forms for the Func handlers of RegisterEvtFunc, and no four-value form.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnregisterEvtFunc(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Func<System.Boolean>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Func<System.Boolean> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Func<System.Boolean>)ToLua.CheckObject(L, 3, typeof(System.Func<System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Func<System.Boolean>), func) as System.Func<System.Boolean>;
				}

				obj.UnregisterEvtFunc(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Func<System.Object, System.Boolean>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Func<System.Object, System.Boolean> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Func<System.Object, System.Boolean>)ToLua.CheckObject(L, 3, typeof(System.Func<System.Object, System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Func<System.Object, System.Boolean>), func) as System.Func<System.Object, System.Boolean>;
				}

				obj.UnregisterEvtFunc(arg0, arg1);
				return 0;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(System.String), typeof(System.Func<System.Object, System.Object, System.Boolean>)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
				System.String arg0 = ToLua.CheckString(L, 2);
				System.Func<System.Object, System.Object, System.Boolean> arg1 = null;
				LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

				if (funcType3 != LuaTypes.LUA_TFUNCTION)
				{
					 arg1 = (System.Func<System.Object, System.Object, System.Boolean>)ToLua.CheckObject(L, 3, typeof(System.Func<System.Object, System.Object, System.Boolean>));
				}
				else
				{
					LuaFunction func = ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Func<System.Object, System.Object, System.Boolean>), func) as System.Func<System.Object, System.Object, System.Boolean>;
				}

				obj.UnregisterEvtFunc(arg0, arg1);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.UnregisterEvtFunc");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a Vector3 and returns a Vector3 through PushValue.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Wrap2d(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 o = obj.Wrap2d(arg0);
			ToLua.PushValue(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Underscore-named members are bound like the rest; this one takes only the scene and returns
	/// nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _ActivateFirst(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj._ActivateFirst();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the scene and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _ClearStaticFxPool(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			obj._ClearStaticFxPool();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Reads six ints from slots 2 to 7, each truncated toward zero from its Lua number, and
	/// returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateBoss(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 7);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			System.Int32 arg1 = (System.Int32)LuaDLL.luaL_checknumber(L, 3);
			System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
			System.Int32 arg3 = (System.Int32)LuaDLL.luaL_checknumber(L, 5);
			System.Int32 arg4 = (System.Int32)LuaDLL.luaL_checknumber(L, 6);
			System.Int32 arg5 = (System.Int32)LuaDLL.luaL_checknumber(L, 7);
			obj._CreateBoss(arg0, arg1, arg2, arg3, arg4, arg5);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes a Vector3, a float, an int and then any Lua value in slot 5, which is passed on as
	/// object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _DecoratorDie(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			System.Single arg1 = (System.Single)LuaDLL.luaL_checknumber(L, 3);
			System.Int32 arg2 = (System.Int32)LuaDLL.luaL_checknumber(L, 4);
			// ToVarObject does not check a type, so slot 5 may hold any Lua value.
			System.Object arg3 = ToLua.ToVarObject(L, 5);
			obj._DecoratorDie(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Property readers take the scene at slot 1 through ToObject and a direct cast, with no count
	/// check. A value of another type throws InvalidCastException, which the catch turns into a Lua
	/// error. Each reader pushes one value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_atmosphere(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Scene.PlanetAtmosphere ret = obj.atmosphere;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int property, pushed as a Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_backSkillCount(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.backSkillCount;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Pushes the controller property, the same type that GetController returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_controller(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Entity.Controller ret = obj.controller;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int property, pushed as a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cull(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.cull;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The scene's SceneData, the type Load takes, pushed with PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_data(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Scene.SceneData ret = obj.data;
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int count, pushed as a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_decoratorsCount(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.decoratorsCount;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A float property, which Lua sees as a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_diagonal(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Single ret = obj.diagonal;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int count, pushed as a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dropCount(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.dropCount;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int property.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fxSize(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.fxSize;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The PlanetGrid object, pushed with PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_grid(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Scene.PlanetGrid ret = obj.grid;
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The hudAsset object, of type Asset, pushed with PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hudAsset(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Assets.Asset ret = obj.hudAsset;
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int property, read separately from localId.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_id(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.id;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Boolean properties go through lua_pushboolean, so Lua gets true or false rather than a
	/// number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isCombatLogic(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Boolean ret = obj.isCombatLogic;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A bool property, pushed as a Lua boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isDeferred(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Boolean ret = obj.isDeferred;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A bool property, pushed as a Lua boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isDisposed(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Boolean ret = obj.isDisposed;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A bool property; set_isEnabled writes the same property.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isEnabled(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Boolean ret = obj.isEnabled;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A bool property, pushed as a Lua boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isLoading(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Boolean ret = obj.isLoading;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A bool property, pushed as a Lua boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isPlaying(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Boolean ret = obj.isPlaying;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A bool property, pushed as a Lua boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isScriptable(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Boolean ret = obj.isScriptable;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int property, read separately from id.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_localId(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.localId;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A float property; get_realtime and get_time read their own float properties the same way.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_now(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Single ret = obj.now;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The PlanetPickerManager object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_picker(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Scene.PlanetPickerManager ret = obj.picker;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The PlanetArea object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_planetArea(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Scene.PlanetArea ret = obj.planetArea;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The PlanetCamera object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_planetCamera(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Scene.PlanetCamera ret = obj.planetCamera;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A float property, pushed as a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_progress(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Single ret = obj.progress;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A float property, pushed as a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_realtime(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Single ret = obj.realtime;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The PlanetRepresent object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_represent(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Scene.PlanetRepresent ret = obj.represent;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Reads the EBattleResult property, the enum type that End and DelayedEnd take.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_result(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Scene.EBattleResult ret = obj.result;
			// The cast to System.Enum boxes the value and selects the Push overload that takes
			// System.Enum.
			ToLua.Push(L, (System.Enum)ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The Scheduler object, pushed with PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_scheduler_t(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Utils.Scheduler ret = obj.scheduler_t;
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The Session object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_session(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Entity.Session ret = obj.session;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The Transform held as sfxRoot.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sfxRoot(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			UnityEngine.Transform ret = obj.sfxRoot;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int count, pushed as a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_shotsCount(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.shotsCount;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int property.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_size(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.size;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int count, pushed as a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_soldiersCount(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.soldiersCount;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int property.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stars(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.stars;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// EBattleState goes out boxed as System.Enum, as in get_result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_state(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			ME.Scene.EBattleState ret = obj.state;
			ToLua.Push(L, (System.Enum)ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int count, pushed as a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_taskCount(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.taskCount;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A float property, pushed as a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_time(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Single ret = obj.time;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int property.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_variant(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.variant;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// An int property.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_version(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Int32 ret = obj.version;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A bool property; set_visible writes it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_visible(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Boolean ret = obj.visible;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Compares slots 1 and 2 as UnityEngine.Object, so Unity's overloaded == decides, and under it
	/// a destroyed object equals null. A value that is not a UnityEngine.Object fails the cast with
	/// InvalidCastException, which is reported as a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This is UnityEngine.Object's == rather than reference equality, because both locals
			// are typed as UnityEngine.Object.
			bool o = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Writes isEnabled from the boolean in slot 2. Returns no results, and with no count check any
	/// extra values are ignored.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isEnabled(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			// A non-boolean in slot 2 fails before the property is touched.
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.isEnabled = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Writes visible from the boolean in slot 2; get_visible reads it back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_visible(IntPtr L)
	{
		try
		{
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
			System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.visible = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Checks for exactly one value of type PlanetScene and pushes its ToString() as a Lua string.
	/// Lua_ToString does the same without the checks and pushes nil when there is no object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ToString(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			System.String o = obj.ToString();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
