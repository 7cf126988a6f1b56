/*
 * Exposes ME.Scene.PlanetScene to Lua through ToLua by registering its methods and properties and
 * supplying the static C callbacks that the Lua runtime invokes. Register must run against a
 * LuaState before scripts can reach the type. Each callback follows the same pattern. It reads
 * self and the arguments from the Lua stack, checking them and converting them to C# values. It
 * then calls the matching PlanetScene method, pushes any result and returns the number of values
 * pushed. Lua function arguments are wrapped into C# delegates before the call, so scene code
 * receives ordinary Action callbacks.
 */
using System;
using LuaInterface;

public partial class ME_Scene_PlanetSceneWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Opens the class table for PlanetScene and names MonoBehaviour as its base, so the type
		// is registered as derived from it. Every RegFunction and RegVar call below attaches to
		// this class until EndClass.
		L.BeginClass(typeof(ME.Scene.PlanetScene), typeof(UnityEngine.MonoBehaviour));
		// Each entry binds a Lua-visible name to a static callback of this wrapper. Scripts call
		// these as instance methods, for example scene:InvokeScript(name), which puts the scene at
		// stack index 1.
		L.RegFunction("InvokeScript", InvokeScript);
		L.RegFunction("InvokeAfter", InvokeAfter);
		L.RegFunction("InvokeAfter_t", InvokeAfter_t);
		L.RegFunction("AddListener", AddListener);
		L.RegFunction("RegisterEvt", RegisterEvt);
		L.RegFunction("RegisterEvtFunc", RegisterEvtFunc);
		L.RegFunction("UnregisterEvt", UnregisterEvt);
		L.RegFunction("UnregisterEvtFunc", UnregisterEvtFunc);
		L.RegFunction("Dispatch", Dispatch);
		L.RegFunction("IsPending", IsPending);
		L.RegFunction("GetPlanetCell", GetPlanetCell);
		L.RegFunction("IntersectArea", IntersectArea);
		L.RegFunction("ReplaceArea", ReplaceArea);
		L.RegFunction("BlinkArea", BlinkArea);
		L.RegFunction("HideArea", HideArea);
		L.RegFunction("ShowArea", ShowArea);
		L.RegFunction("AddTranslateSpeedSmooth", AddTranslateSpeedSmooth);
		L.RegFunction("GetController", GetController);
		L.RegFunction("IsEnemyBySoldier", IsEnemyBySoldier);
		L.RegFunction("IsEnemyByPlayer", IsEnemyByPlayer);
		L.RegFunction("CreateTimer", CreateTimer);
		L.RegFunction("CreateAutoTimer", CreateAutoTimer);
		L.RegFunction("TranslatePosition", TranslatePosition);
		L.RegFunction("TranslatePositionExtra", TranslatePositionExtra);
		L.RegFunction("Wrap2d", Wrap2d);
		L.RegFunction("HasBarrier", HasBarrier);
		L.RegFunction("ShowDecal", ShowDecal);
		L.RegFunction("HideDecal", HideDecal);
		L.RegFunction("PointToSegment", PointToSegment);
		L.RegFunction("Distance", Distance);
		L.RegFunction("Direction", Direction);
		L.RegFunction("DirectionXZ", DirectionXZ);
		L.RegFunction("IsPicking", IsPicking);
		L.RegFunction("Pick", Pick);
		L.RegFunction("ShowStaticRangeHint", ShowStaticRangeHint);
		L.RegFunction("AddTask", AddTask);
		L.RegFunction("AddTaskEx", AddTaskEx);
		L.RegFunction("StopTask", StopTask);
		L.RegFunction("GetActiveBoss", GetActiveBoss);
		L.RegFunction("_ActivateFirst", _ActivateFirst);
		L.RegFunction("_CreateBoss", _CreateBoss);
		L.RegFunction("_DecoratorDie", _DecoratorDie);
		L.RegFunction("QueryBackgroundSpell", QueryBackgroundSpell);
		L.RegFunction("Morph", Morph);
		L.RegFunction("RandomMorph", RandomMorph);
		L.RegFunction("Freeze", Freeze);
		L.RegFunction("Unfreeze", Unfreeze);
		L.RegFunction("Prepare", Prepare);
		L.RegFunction("Ready", Ready);
		L.RegFunction("Begin", Begin);
		L.RegFunction("Harvest", Harvest);
		L.RegFunction("DelayedEnd", DelayedEnd);
		L.RegFunction("End", End);
		L.RegFunction("GetChild", GetChild);
		L.RegFunction("Load", Load);
		L.RegFunction("Clear", Clear);
		L.RegFunction("Unload", Unload);
		L.RegFunction("GetReader", GetReader);
		L.RegFunction("PlayFx", PlayFx);
		L.RegFunction("StopFx", StopFx);
		L.RegFunction("Offset", Offset);
		L.RegFunction("GetTask", GetTask);
		L.RegFunction("FindTaskByType", FindTaskByType);
		L.RegFunction("ClearTasks", ClearTasks);
		L.RegFunction("AddDeferredDecorator", AddDeferredDecorator);
		L.RegFunction("Insert", Insert);
		L.RegFunction("FindInSphere", FindInSphere);
		L.RegFunction("FindShotInSphere", FindShotInSphere);
		L.RegFunction("FindDecoratorInSphere", FindDecoratorInSphere);
		L.RegFunction("FindForceExcept", FindForceExcept);
		L.RegFunction("PreventHud", PreventHud);
		L.RegFunction("PreventNewId", PreventNewId);
		L.RegFunction("GetBehaviourPath", GetBehaviourPath);
		L.RegFunction("GetScriptPath", GetScriptPath);
		L.RegFunction("CreateDriven", CreateDriven);
		L.RegFunction("CreateBuff", CreateBuff);
		L.RegFunction("CreateAuraBuff", CreateAuraBuff);
		L.RegFunction("CreateSoldierByTemplate", CreateSoldierByTemplate);
		L.RegFunction("CreateMainSoldier", CreateMainSoldier);
		L.RegFunction("CreateMainSoldierByTemplate", CreateMainSoldierByTemplate);
		L.RegFunction("CreateEnemySoldierById", CreateEnemySoldierById);
		L.RegFunction("CreateEnemySoldierByIdAtRange", CreateEnemySoldierByIdAtRange);
		L.RegFunction("CreateLocalSoldierById", CreateLocalSoldierById);
		L.RegFunction("CreateLocalSoldierByIdAtRange", CreateLocalSoldierByIdAtRange);
		L.RegFunction("RemoveDecorator", RemoveDecorator);
		L.RegFunction("FindDecorator", FindDecorator);
		L.RegFunction("FindDecoratorByType", FindDecoratorByType);
		L.RegFunction("CopyShotTo", CopyShotTo);
		L.RegFunction("RemoveShot", RemoveShot);
		L.RegFunction("AttachToSoldierHierarchy", AttachToSoldierHierarchy);
		L.RegFunction("FindSoldierById", FindSoldierById);
		L.RegFunction("FindAlivedSoldierById", FindAlivedSoldierById);
		L.RegFunction("FindSoldierByLocalId", FindSoldierByLocalId);
		L.RegFunction("OnPlayerProgressChanged", OnPlayerProgressChanged);
		L.RegFunction("AddStar", AddStar);
		L.RegFunction("SetGStar", SetGStar);
		L.RegFunction("OnSpecialBuffStarted", OnSpecialBuffStarted);
		L.RegFunction("OnSpecialBuffEnded", OnSpecialBuffEnded);
		L.RegFunction("OnSoldierAuraStarted", OnSoldierAuraStarted);
		L.RegFunction("OnSoldierAuraEnded", OnSoldierAuraEnded);
		L.RegFunction("OnSoldierDie", OnSoldierDie);
		L.RegFunction("RemoveSoldier", RemoveSoldier);
		L.RegFunction("CopySoldierTo", CopySoldierTo);
		L.RegFunction("ForEachSoldier_unsafe", ForEachSoldier_unsafe);
		L.RegFunction("ForEachSoldier_unsafe_func", ForEachSoldier_unsafe_func);
		L.RegFunction("GetRandom", GetRandom);
		L.RegFunction("GetMoribund", GetMoribund);
		L.RegFunction("FindSoldierExceptForce", FindSoldierExceptForce);
		L.RegFunction("FindSoldierByKind", FindSoldierByKind);
		L.RegFunction("FindSoldierByType", FindSoldierByType);
		L.RegFunction("FindAlivedSoldierByType", FindAlivedSoldierByType);
		L.RegFunction("FindSoldiersByType", FindSoldiersByType);
		L.RegFunction("FindSoldiersByTypeToArray", FindSoldiersByTypeToArray);
		L.RegFunction("FindSoldierByCat", FindSoldierByCat);
		L.RegFunction("FindSoldiersByCat", FindSoldiersByCat);
		L.RegFunction("FindSoldierByShowHead", FindSoldierByShowHead);
		L.RegFunction("FindSoldiersByShowHead", FindSoldiersByShowHead);
		L.RegFunction("FindSoldierBy", FindSoldierBy);
		L.RegFunction("FindSoldier", FindSoldier);
		L.RegFunction("CreateSoldierHUD", CreateSoldierHUD);
		L.RegFunction("DestroySoldierHUD", DestroySoldierHUD);
		L.RegFunction("CreateZone", CreateZone);
		L.RegFunction("GetZoneCount", GetZoneCount);
		L.RegFunction("ForEachZone", ForEachZone);
		L.RegFunction("FindZone", FindZone);
		L.RegFunction("FindZoneById", FindZoneById);
		L.RegFunction("FindZoneByName", FindZoneByName);
		L.RegFunction("RemoveZone", RemoveZone);
		L.RegFunction("GetLayerEvent", GetLayerEvent);
		L.RegFunction("OnEnterLayer", OnEnterLayer);
		L.RegFunction("OnLeaveLayer", OnLeaveLayer);
		L.RegFunction("OnEnterZone", OnEnterZone);
		L.RegFunction("OnLeaveZone", OnLeaveZone);
		L.RegFunction("CreatePoint", CreatePoint);
		L.RegFunction("GetPointCount", GetPointCount);
		L.RegFunction("ForEachPoint", ForEachPoint);
		L.RegFunction("FindPointByName", FindPointByName);
		L.RegFunction("FindPointById", FindPointById);
		L.RegFunction("RemovePoint", RemovePoint);
		L.RegFunction("CreateGroup", CreateGroup);
		L.RegFunction("GetGroupCount", GetGroupCount);
		L.RegFunction("ForEachGroup", ForEachGroup);
		L.RegFunction("FindGroupById", FindGroupById);
		L.RegFunction("RemoveGroup", RemoveGroup);
		L.RegFunction("GetGroupFood", GetGroupFood);
		L.RegFunction("AddGroup", AddGroup);
		L.RegFunction("AddGroups", AddGroups);
		L.RegFunction("Foreach_Group", Foreach_Group);
		L.RegFunction("AddTrigger", AddTrigger);
		L.RegFunction("_ClearStaticFxPool", _ClearStaticFxPool);
		// ToString is exposed as an ordinary method. __eq and __tostring are Lua metamethods, so
		// == between two wrapped scenes and tostring(scene) are routed to the C# operator and the
		// string conversion.
		L.RegFunction("ToString", ToString);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		// A null setter makes the property read-only from Lua. Among the properties registered
		// here, only visible and isEnabled are given setters.
		L.RegVar("diagonal", get_diagonal, null);
		L.RegVar("state", get_state, null);
		L.RegVar("result", get_result, null);
		L.RegVar("isDisposed", get_isDisposed, null);
		L.RegVar("isLoading", get_isLoading, null);
		L.RegVar("isScriptable", get_isScriptable, null);
		L.RegVar("isCombatLogic", get_isCombatLogic, null);
		L.RegVar("isPlaying", get_isPlaying, null);
		L.RegVar("isDeferred", get_isDeferred, null);
		L.RegVar("visible", get_visible, set_visible);
		L.RegVar("isEnabled", get_isEnabled, set_isEnabled);
		L.RegVar("id", get_id, null);
		L.RegVar("localId", get_localId, null);
		L.RegVar("variant", get_variant, null);
		L.RegVar("version", get_version, null);
		L.RegVar("stars", get_stars, null);
		L.RegVar("progress", get_progress, null);
		L.RegVar("dropCount", get_dropCount, null);
		L.RegVar("size", get_size, null);
		L.RegVar("cull", get_cull, null);
		L.RegVar("fxSize", get_fxSize, null);
		L.RegVar("soldiersCount", get_soldiersCount, null);
		L.RegVar("shotsCount", get_shotsCount, null);
		L.RegVar("decoratorsCount", get_decoratorsCount, null);
		L.RegVar("taskCount", get_taskCount, null);
		L.RegVar("backSkillCount", get_backSkillCount, null);
		L.RegVar("time", get_time, null);
		L.RegVar("realtime", get_realtime, null);
		L.RegVar("now", get_now, null);
		L.RegVar("data", get_data, null);
		L.RegVar("sfxRoot", get_sfxRoot, null);
		L.RegVar("hudAsset", get_hudAsset, null);
		L.RegVar("controller", get_controller, null);
		L.RegVar("session", get_session, null);
		L.RegVar("planetCamera", get_planetCamera, null);
		L.RegVar("picker", get_picker, null);
		L.RegVar("planetArea", get_planetArea, null);
		L.RegVar("grid", get_grid, null);
		L.RegVar("atmosphere", get_atmosphere, null);
		L.RegVar("represent", get_represent, null);
		L.RegVar("scheduler_t", get_scheduler_t, null);
		// Closes the class opened by BeginClass. Registration calls made after this point would no
		// longer attach to PlanetScene.
		L.EndClass();
	}
	/// <summary>
	/// The attribute lets this static method be marshalled as a native callback on ahead-of-time
	/// compiled platforms. The Lua runtime calls it directly with the raw state pointer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InvokeScript(IntPtr L)
	{
		try
		{
			// The count includes self. A call such as scene:InvokeScript("f", x) gives 3, which
			// selects the one-extra-argument overload below.
			int count = LuaDLL.lua_gettop(L);
			
			// Overloads are chosen by exact argument count plus a type check on every slot. Counts
			// 2 to 5 map to InvokeScript with zero to three extra object arguments.
			if (count == 2 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(string)))
			{
				// The unchecked ToObject is enough here because CheckTypes has already confirmed
				// slot 1 is a PlanetScene and slot 2 a string.
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
				string arg0 = ToLua.ToString(L, 2);
				object o = obj.InvokeScript(arg0);
				// Whatever InvokeScript returns, including null, is pushed as a single Lua value.
				// The return of 1 tells Lua how many results are on the stack.
				ToLua.Push(L, o);
				return 1;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(string), typeof(object)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
				string arg0 = ToLua.ToString(L, 2);
				// ToVarObject accepts any Lua value and converts it to a boxed C# object. Extra
				// arguments are therefore untyped and passed through as they are.
				object arg1 = ToLua.ToVarObject(L, 3);
				object o = obj.InvokeScript(arg0, arg1);
				ToLua.Push(L, o);
				return 1;
			}
			else if (count == 4 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(string), typeof(object), typeof(object)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
				string arg0 = ToLua.ToString(L, 2);
				object arg1 = ToLua.ToVarObject(L, 3);
				object arg2 = ToLua.ToVarObject(L, 4);
				object o = obj.InvokeScript(arg0, arg1, arg2);
				ToLua.Push(L, o);
				return 1;
			}
			else if (count == 5 && TypeChecker.CheckTypes(L, 1, typeof(ME.Scene.PlanetScene), typeof(string), typeof(object), typeof(object), typeof(object)))
			{
				ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.ToObject(L, 1);
				string arg0 = ToLua.ToString(L, 2);
				object arg1 = ToLua.ToVarObject(L, 3);
				object arg2 = ToLua.ToVarObject(L, 4);
				object arg3 = ToLua.ToVarObject(L, 5);
				object o = obj.InvokeScript(arg0, arg1, arg2, arg3);
				ToLua.Push(L, o);
				return 1;
			}
			else
			{
				// Reached for any count outside 2 to 5, or when a slot fails its type check. This
				// raises a Lua error naming the method instead of returning nil.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ME.Scene.PlanetScene.InvokeScript");
			}
		}
		catch(Exception e)
		{
			// Any C# exception thrown by the scene or the conversions is turned into a Lua error
			// here. This keeps it from unwinding through the native Lua call frame.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InvokeAfter(IntPtr L)
	{
		try
		{
			// Exactly three stack values are required: self, the numeric first argument and the
			// callback. Any other count raises a Lua error before the scene is touched.
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// luaL_checknumber raises a Lua error for a value that is not a number. The Lua double
			// is narrowed to float for the call.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			System.Action arg1 = null;
			LuaTypes funcType = LuaDLL.lua_type(L, 3);
			// The callback slot accepts either a Lua function or an existing C# System.Action
			// userdata. A non-function value goes through CheckObject, which raises an error if it
			// is not an Action.
			if (funcType != LuaTypes.LUA_TFUNCTION)
			{
				arg1 = (System.Action)ToLua.CheckObject(L, 3, typeof(System.Action));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 3);
				// A Lua function is wrapped by DelegateFactory into an Action. Invoking that
				// Action later calls back into the Lua function.
				arg1 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
			}
			
			obj.InvokeAfter(arg0, arg1);
			// The callback pushes nothing, so the Lua call returns no values.
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InvokeAfter_t(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			// Same shape as InvokeAfter, except the callback type is Action<ME.Utils.Timer>. A
			// wrapped Lua function therefore receives a Timer argument each time it is invoked.
			System.Action<ME.Utils.Timer> arg1 = null;
			LuaTypes funcType = LuaDLL.lua_type(L, 3);
			if (funcType != LuaTypes.LUA_TFUNCTION)
			{
				arg1 = (System.Action<ME.Utils.Timer>)ToLua.CheckObject(L, 3, typeof(System.Action<ME.Utils.Timer>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 3);
				// The delegate type passed to the factory must match the declared
				// Action<ME.Utils.Timer> so that the cast yields the callback handed to
				// InvokeAfter_t.
				arg1 = DelegateFactory.CreateDelegate(typeof(System.Action<ME.Utils.Timer>), func) as System.Action<ME.Utils.Timer>;
			}
			
			obj.InvokeAfter_t(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddListener(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ME.Scene.PlanetScene obj = (ME.Scene.PlanetScene)ToLua.CheckObject(L, 1, typeof(ME.Scene.PlanetScene));
			// CheckString requires slot 2 to hold a string-compatible value and raises a Lua error
			// otherwise.
			string arg0 = ToLua.CheckString(L, 2);
			// The listener takes two object arguments. A Lua function wrapped below receives both
			// values converted back into Lua values on each call.
			System.Action<object, object> arg1 = null;
			LuaTypes funcType = LuaDLL.lua_type(L, 3);
			if (funcType != LuaTypes.LUA_TFUNCTION)
			{
				arg1 = (System.Action<object, object>)ToLua.CheckObject(L, 3, typeof(System.Action<object, object>));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 3);
				// As with the timer callbacks, a Lua function is adapted through DelegateFactory,
				// while a C# delegate userdata is used as it is.
				arg1 = DelegateFactory.CreateDelegate(typeof(System.Action<object, object>), func) as System.Action<object, object>;
			}
			
			obj.AddListener(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
