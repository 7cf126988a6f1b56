/// <summary>
/// Exposes the static helpers of ME.Utils.TransformEx to Lua as the TransformEx library through
/// tolua. Register must be called on a LuaState to bind each Lua name to one of the callbacks
/// below. Each callback reads its arguments from the Lua stack at L, calls the matching C# helper,
/// pushes any result, and returns how many values it pushed. Overloaded helpers are chosen by
/// argument count and runtime types. Any C# exception is turned into a Lua error instead of
/// crossing the native boundary.
/// </summary>
public class ME_Utils_TransformExWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Opens the static library table; every RegFunction call between this and EndStaticLibs
		// lands in it, so new entries must stay inside the pair.
		L.BeginStaticLibs("TransformEx");
		L.RegFunction("Normalize", new LuaInterface.LuaCSFunction(Normalize));
		L.RegFunction("RandomScale", new LuaInterface.LuaCSFunction(RandomScale));
		L.RegFunction("CreateChild", new LuaInterface.LuaCSFunction(CreateChild));
		L.RegFunction("Destroy", new LuaInterface.LuaCSFunction(Destroy));
		L.RegFunction("DestroyChildren", new LuaInterface.LuaCSFunction(DestroyChildren));
		L.RegFunction("DeepFind", new LuaInterface.LuaCSFunction(DeepFind));
		L.RegFunction("Find", new LuaInterface.LuaCSFunction(Find));
		L.RegFunction("FindAny", new LuaInterface.LuaCSFunction(FindAny));
		L.RegFunction("FindPath", new LuaInterface.LuaCSFunction(FindPath));
		L.RegFunction("LookForwardXZ", new LuaInterface.LuaCSFunction(LookForwardXZ));
		L.RegFunction("LookAtXZ", new LuaInterface.LuaCSFunction(LookAtXZ));
		L.RegFunction("DistanceXZ", new LuaInterface.LuaCSFunction(DistanceXZ));
		// Closes the table opened by BeginStaticLibs and must stay paired with it.
		L.EndStaticLibs();
	}

	/// <summary>
	/// Marks the method as a native callback so it can be handed to the Lua runtime under
	/// ahead-of-time compilation; every callback below carries the same attribute.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Normalize(System.IntPtr L)
	{
		try
		{
			// Number of arguments on the Lua stack; together with their types it picks the
			// overload.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Branches are tried in order, so a Transform first argument is matched before
			// GameObject. Two-argument calls accept (Transform, Transform), (GameObject,
			// Transform) and (GameObject, GameObject); a Transform followed by a GameObject
			// matches none and falls to the error.
			if (count == 1 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UnityEngine.Transform)))
			{
				// The plain cast is relied on because CheckTypes has already validated slot 1.
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 1);
				UnityEngine.Transform o = ME.Utils.TransformEx.Normalize(arg0);
				// Pushing the result and returning 1 tells Lua that one value was returned.
				LuaInterface.ToLua.Push(L, o);
				return 1;
			}
			else if (count == 1 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UnityEngine.GameObject)))
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.ToObject(L, 1);
				UnityEngine.GameObject o = ME.Utils.TransformEx.Normalize(arg0);
				LuaInterface.ToLua.Push(L, o);
				return 1;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UnityEngine.Transform), typeof(UnityEngine.Transform)))
			{
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 1);
				UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 2);
				UnityEngine.Transform o = ME.Utils.TransformEx.Normalize(arg0, arg1);
				LuaInterface.ToLua.Push(L, o);
				return 1;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UnityEngine.GameObject), typeof(UnityEngine.Transform)))
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.ToObject(L, 1);
				UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 2);
				UnityEngine.GameObject o = ME.Utils.TransformEx.Normalize(arg0, arg1);
				LuaInterface.ToLua.Push(L, o);
				return 1;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UnityEngine.GameObject), typeof(UnityEngine.GameObject)))
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.ToObject(L, 1);
				UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaInterface.ToLua.ToObject(L, 2);
				UnityEngine.GameObject o = ME.Utils.TransformEx.Normalize(arg0, arg1);
				LuaInterface.ToLua.Push(L, o);
				return 1;
			}
			else
			{
				// Raises a Lua error naming the method when no branch matches, e.g. a call with
				// three arguments.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Utils.TransformEx.Normalize");
			}
		}
		catch (System.Exception e)
		{
			// Converts any C# exception from the helper or from reading arguments into a Lua
			// error, so it never unwinds through the native caller.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RandomScale(System.IntPtr L)
	{
		try
		{
			// Exactly one argument is required; CheckArgsCount raises otherwise, and
			// CheckUnityObject raises if the slot is not a Transform.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.Transform));
			ME.Utils.TransformEx.RandomScale(arg0);
			// Returns 0 because the helper gives nothing back to Lua.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CreateChild(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// One argument calls the single-parameter helper; a Transform plus a string passes the
			// string on as the second parameter.
			if (count == 1 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UnityEngine.Transform)))
			{
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 1);
				UnityEngine.Transform o = ME.Utils.TransformEx.CreateChild(arg0);
				LuaInterface.ToLua.Push(L, o);
				return 1;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UnityEngine.Transform), typeof(string)))
			{
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 1);
				// The string slot was already checked by CheckTypes, so it is read directly.
				string arg1 = LuaInterface.ToLua.ToString(L, 2);
				UnityEngine.Transform o = ME.Utils.TransformEx.CreateChild(arg0, arg1);
				LuaInterface.ToLua.Push(L, o);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Utils.TransformEx.CreateChild");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Destroy(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Same single-Transform validation as RandomScale; nothing is pushed back.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.Transform));
			ME.Utils.TransformEx.Destroy(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int DestroyChildren(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.Transform));
			// Same single-Transform validation as RandomScale; nothing is pushed back.
			ME.Utils.TransformEx.DestroyChildren(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int DeepFind(System.IntPtr L)
	{
		try
		{
			// Requires exactly two arguments, a Transform then a string; CheckString raises if the
			// second slot is not a string.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.Transform));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			UnityEngine.Transform o = ME.Utils.TransformEx.DeepFind(arg0, arg1);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Find(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.Transform));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// Same two-argument checks as DeepFind, with the found Transform pushed as the single
			// result.
			UnityEngine.Transform o = ME.Utils.TransformEx.Find(arg0, arg1);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int FindAny(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.Transform));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// Same two-argument checks as DeepFind, with the found Transform pushed as the single
			// result.
			UnityEngine.Transform o = ME.Utils.TransformEx.FindAny(arg0, arg1);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int FindPath(System.IntPtr L)
	{
		try
		{
			// There is no fixed count check here, because the argument count sizes the trailing
			// string list.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.Transform));
			// The Lua number is truncated to int, e.g. 2.9 becomes 2; luaL_checknumber raises if
			// the slot is not a number.
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			// Every argument from the third onward is gathered as a string, count - 2 of them. For
			// example, FindPath(t, 0, "a", "b") has a count of 4 and yields two strings.
			string[] objs2 = LuaInterface.ToLua.CheckParamsString(L, 3, count - 2);
			UnityEngine.Transform o = ME.Utils.TransformEx.FindPath(arg0, arg1, objs2);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int LookForwardXZ(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 1);
			UnityEngine.Quaternion o = ME.Utils.TransformEx.LookForwardXZ(arg0);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int LookAtXZ(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Two arguments select the (Transform, Vector3) helper and three add a Quaternion;
			// both branches return nothing to Lua.
			if (count == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UnityEngine.Transform), typeof(UnityEngine.Vector3)))
			{
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 1);
				UnityEngine.Vector3 arg1 = LuaInterface.ToLua.ToVector3(L, 2);
				ME.Utils.TransformEx.LookAtXZ(arg0, arg1);
				return 0;
			}
			else if (count == 3 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UnityEngine.Transform), typeof(UnityEngine.Vector3), typeof(UnityEngine.Quaternion)))
			{
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 1);
				UnityEngine.Vector3 arg1 = LuaInterface.ToLua.ToVector3(L, 2);
				UnityEngine.Quaternion arg2 = LuaInterface.ToLua.ToQuaternion(L, 3);
				ME.Utils.TransformEx.LookAtXZ(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Utils.TransformEx.LookAtXZ");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int DistanceXZ(System.IntPtr L)
	{
		try
		{
			// Exactly two arguments are required, both read as Vector3 positions.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 1);
			UnityEngine.Vector3 arg1 = LuaInterface.ToLua.ToVector3(L, 2);
			float o = ME.Utils.TransformEx.DistanceXZ(arg0, arg1);
			// The float distance is pushed as a plain Lua number.
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
