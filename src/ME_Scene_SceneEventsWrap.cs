/*
 * Exposes a fixed set of scene event names to Lua as a read-only static table named SceneEvents,
 * so scripts can refer to an event by field instead of typing the string. Register opens the
 * table, binds each field name to a getter with no setter, and then closes the table. Each getter
 * pushes a string equal to the name it is registered under and reports one result. No C# state is
 * kept: every read from Lua calls the getter again and pushes the name anew.
 */
using LuaInterface;

public class ME_Scene_SceneEventsWrap
{
	/// <summary>
	/// Must run against a live Lua state before any script reads SceneEvents. It adds 45 fields,
	/// and each RegVar call needs a getter below with the LuaCSFunction signature to compile.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// Opens the SceneEvents table. Every RegVar until EndStaticLibs is placed in it, so new
		// entries must go between this call and EndStaticLibs.
		L.BeginStaticLibs("SceneEvents");
		// Passing null as the setter registers only a read path. The key string here and the
		// string its getter pushes are separate literals. Renaming one without the other makes
		// SceneEvents.StateChanged yield a value that no longer equals its key.
		L.RegVar("StateChanged", get_StateChanged, null);
		L.RegVar("SoldierDie", get_SoldierDie, null);
		L.RegVar("TempCapsulePut", get_TempCapsulePut, null);
		L.RegVar("MainSoldierPut", get_MainSoldierPut, null);
		L.RegVar("MainSoldierCreated", get_MainSoldierCreated, null);
		L.RegVar("MainSoldierChanged", get_MainSoldierChanged, null);
		L.RegVar("PickerPut", get_PickerPut, null);
		L.RegVar("BossView", get_BossView, null);
		L.RegVar("PlayerClick", get_PlayerClick, null);
		L.RegVar("PlayerProgress", get_PlayerProgress, null);
		L.RegVar("Stars", get_Stars, null);
		L.RegVar("Progress", get_Progress, null);
		L.RegVar("AskingStars", get_AskingStars, null);
		L.RegVar("SkillKilling", get_SkillKilling, null);
		L.RegVar("Tick", get_Tick, null);
		L.RegVar("Staging", get_Staging, null);
		L.RegVar("Staged", get_Staged, null);
		L.RegVar("Prepare", get_Prepare, null);
		L.RegVar("Ready", get_Ready, null);
		L.RegVar("Begin", get_Begin, null);
		L.RegVar("Harvest", get_Harvest, null);
		L.RegVar("End", get_End, null);
		L.RegVar("Destroy", get_Destroy, null);
		L.RegVar("EnterLayer", get_EnterLayer, null);
		L.RegVar("LeaveLayer", get_LeaveLayer, null);
		L.RegVar("VisibleChanged", get_VisibleChanged, null);
		// From here the names carry an On prefix. They are registered and returned the same way as
		// the plain names above, but as distinct strings. Lua code comparing against
		// SceneEvents.VisibleChanged will not match SceneEvents.OnVisibleChanged.
		L.RegVar("OnSpecialBuffStarted", get_OnSpecialBuffStarted, null);
		L.RegVar("OnSpecialBuffEnded", get_OnSpecialBuffEnded, null);
		L.RegVar("OnSoldierAuraStarted", get_OnSoldierAuraStarted, null);
		L.RegVar("OnSoldierAuraEnded", get_OnSoldierAuraEnded, null);
		L.RegVar("OnInit", get_OnInit, null);
		L.RegVar("OnStaging", get_OnStaging, null);
		L.RegVar("OnProgress", get_OnProgress, null);
		L.RegVar("OnPlayerProgress", get_OnPlayerProgress, null);
		L.RegVar("OnStars", get_OnStars, null);
		L.RegVar("OnSoldierDie", get_OnSoldierDie, null);
		L.RegVar("OnEnterZone", get_OnEnterZone, null);
		L.RegVar("OnLeaveZone", get_OnLeaveZone, null);
		L.RegVar("OnStaged", get_OnStaged, null);
		L.RegVar("OnLoaded", get_OnLoaded, null);
		L.RegVar("OnVisibleChanged", get_OnVisibleChanged, null);
		L.RegVar("OnTaskAchieved", get_OnTaskAchieved, null);
		L.RegVar("OnPlayerClick", get_OnPlayerClick, null);
		L.RegVar("OnMainSoldierCreated", get_OnMainSoldierCreated, null);
		L.RegVar("OnBegin", get_OnBegin, null);
		// Closes the table opened by BeginStaticLibs. The two calls form a pair, and only the
		// RegVar calls made between them belong to SceneEvents.
		L.EndStaticLibs();
	}

	/// <summary>
	/// The attribute lets Mono ahead-of-time builds pass this static method to native Lua code as a
	/// callback. The getters receive the raw Lua state pointer rather than the LuaState wrapper
	/// that Register uses.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_StateChanged(System.IntPtr L)
	{
		// Pushes the field's own name onto the Lua stack as its value, so in Lua
		// SceneEvents.StateChanged evaluates to the string "StateChanged".
		LuaDLL.lua_pushstring(L, "StateChanged");
		// The return value is the count of results this function leaves on the Lua stack. It must
		// stay 1 to match the single push above.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_SoldierDie(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "SoldierDie");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_TempCapsulePut(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "TempCapsulePut");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_MainSoldierPut(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "MainSoldierPut");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_MainSoldierCreated(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "MainSoldierCreated");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_MainSoldierChanged(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "MainSoldierChanged");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_PickerPut(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "PickerPut");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_BossView(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "BossView");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_PlayerClick(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "PlayerClick");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_PlayerProgress(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "PlayerProgress");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Stars(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "Stars");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Progress(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "Progress");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_AskingStars(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "AskingStars");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_SkillKilling(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "SkillKilling");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Tick(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "Tick");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Staging(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "Staging");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Staged(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "Staged");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Prepare(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "Prepare");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Ready(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "Ready");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Begin(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "Begin");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Harvest(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "Harvest");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_End(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "End");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Destroy(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "Destroy");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_EnterLayer(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "EnterLayer");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LeaveLayer(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "LeaveLayer");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_VisibleChanged(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "VisibleChanged");
		return 1;
	}

	/// <summary>
	/// Same pattern as every getter here: one string push and one result. The pushed text must
	/// equal the key given to RegVar in Register, which here is OnSpecialBuffStarted.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnSpecialBuffStarted(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnSpecialBuffStarted");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnSpecialBuffEnded(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnSpecialBuffEnded");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnSoldierAuraStarted(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnSoldierAuraStarted");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnSoldierAuraEnded(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnSoldierAuraEnded");
		return 1;
	}

	/// <summary>
	/// OnInit and the getters after it pair with the On-prefixed keys registered after
	/// OnSoldierAuraEnded. Each one still returns only its own name and carries no data about the
	/// event itself.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnInit(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnInit");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnStaging(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnStaging");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnProgress(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnProgress");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnPlayerProgress(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnPlayerProgress");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnStars(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnStars");
		return 1;
	}

	/// <summary>
	/// OnSoldierDie is a separate key from SoldierDie registered earlier. Both getters exist, and
	/// each returns its own literal, so the two fields read as different strings.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnSoldierDie(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnSoldierDie");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnEnterZone(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnEnterZone");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnLeaveZone(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnLeaveZone");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnStaged(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnStaged");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnLoaded(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnLoaded");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnVisibleChanged(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnVisibleChanged");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnTaskAchieved(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnTaskAchieved");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnPlayerClick(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnPlayerClick");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnMainSoldierCreated(System.IntPtr L)
	{
		LuaDLL.lua_pushstring(L, "OnMainSoldierCreated");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnBegin(System.IntPtr L)
	{
		// This is the last of the 45 getters. The table holds only what Register lists, so a new
		// event needs both a getter like this one and a matching RegVar line in Register.
		LuaDLL.lua_pushstring(L, "OnBegin");
		return 1;
	}
}
