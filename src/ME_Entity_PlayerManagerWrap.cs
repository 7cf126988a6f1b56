/// <summary>
/// Exposes the static members of ME.Entity.PlayerManager to Lua as one static library named
/// PlayerManager, covering chat, EVP, friends, mail, missions, wardrobe panoplies, questions,
/// rankings, red points, rewards, settings, skirmish reports, system unlocking and player objects.
/// Register builds that library once, and from then on each Lua call into it lands in one of the
/// static callbacks below. Each callback checks the argument count, converts each stack slot into
/// its C# type, calls the matching PlayerManager member and pushes any result back. Fields and
/// delegate members get getter/setter pairs, read-only members get only a getter, and C# events are
/// reached through EventObject values so Lua can only add or remove handlers. Callbacks that call
/// into PlayerManager catch exceptions and raise them as Lua errors; the plain getters have no such
/// guard.
/// </summary>
public class ME_Entity_PlayerManagerWrap
{
	/// <summary>
	/// Builds the PlayerManager library on the given LuaState. Every RegFunction and RegVar
	/// attaches to the library opened by BeginStaticLibs, so the calls must stay between that call
	/// and EndStaticLibs, in that order. Lua code can reach none of these members until this has
	/// run.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// The string passed here is the name Lua code uses to reach every member registered below,
		// so changing it breaks each script that refers to PlayerManager.
		L.BeginStaticLibs("PlayerManager");
		// Each RegFunction binds a Lua-visible name to one callback in this class. Here the Lua
		// name, the callback name and the PlayerManager member name are the same, so a rename on
		// the C# side must be matched in the scripts.
		L.RegFunction("AddChat", AddChat);
		L.RegFunction("RemoveChat", RemoveChat);
		L.RegFunction("GetChatByIndex", GetChatByIndex);
		L.RegFunction("SC_SendChat", SC_SendChat);
		L.RegFunction("SC_ReceiveChat", SC_ReceiveChat);
		L.RegFunction("GetEVPState", GetEVPState);
		L.RegFunction("GetSelfEVPInfo", GetSelfEVPInfo);
		L.RegFunction("GetEVPInfo", GetEVPInfo);
		L.RegFunction("GetCurrentEVPInfo", GetCurrentEVPInfo);
		L.RegFunction("SC_GetEVPInfo", SC_GetEVPInfo);
		L.RegFunction("SC_StartEVPBattle", SC_StartEVPBattle);
		L.RegFunction("SC_EndEVPBattle", SC_EndEVPBattle);
		L.RegFunction("DestroyEVPBattle", DestroyEVPBattle);
		L.RegFunction("SetEVPMissionTickState", SetEVPMissionTickState);
		L.RegFunction("GetEVPLeftTime", GetEVPLeftTime);
		L.RegFunction("StartEVP", StartEVP);
		L.RegFunction("InviteToEVP", InviteToEVP);
		L.RegFunction("JoinEVP", JoinEVP);
		L.RegFunction("TakeEVPReward", TakeEVPReward);
		L.RegFunction("AddFriend", AddFriend);
		L.RegFunction("SendRemoveFriend", SendRemoveFriend);
		L.RegFunction("SC_GetFriendBattleDetail", SC_GetFriendBattleDetail);
		L.RegFunction("SC_GetFriendStarInfo", SC_GetFriendStarInfo);
		L.RegFunction("GetFriendStarInfoByID", GetFriendStarInfoByID);
		L.RegFunction("SetVisitingFriendID", SetVisitingFriendID);
		L.RegFunction("FindFriend", FindFriend);
		L.RegFunction("RemoveFriend", RemoveFriend);
		L.RegFunction("ProcessFriendRequire", ProcessFriendRequire);
		L.RegFunction("SendFriendRequire", SendFriendRequire);
		L.RegFunction("SearchRoleName", SearchRoleName);
		L.RegFunction("RequestOtherPlayerInfo", RequestOtherPlayerInfo);
		L.RegFunction("RemoveSearchResult", RemoveSearchResult);
		L.RegFunction("SendFriendListRequest", SendFriendListRequest);
		L.RegFunction("SendFriendRequstListRequest", SendFriendRequstListRequest);
		L.RegFunction("SendFriendBaseInfoRequest", SendFriendBaseInfoRequest);
		L.RegFunction("RemoveFriendRequire", RemoveFriendRequire);
		L.RegFunction("ClearSearchFriendsResult", ClearSearchFriendsResult);
		L.RegFunction("SC_GetBaseInfo", SC_GetBaseInfo);
		L.RegFunction("SC_GetFriendList", SC_GetFriendList);
		L.RegFunction("SC_GetFriendRequireList", SC_GetFriendRequireList);
		L.RegFunction("AddMail", AddMail);
		L.RegFunction("SC_RemoveMail", SC_RemoveMail);
		L.RegFunction("GetAllMail", GetAllMail);
		L.RegFunction("ForEachMail", ForEachMail);
		L.RegFunction("FindMail", FindMail);
		L.RegFunction("RemoveMail", RemoveMail);
		L.RegFunction("SC_GetMails", SC_GetMails);
		L.RegFunction("SetEpicTask", SetEpicTask);
		L.RegFunction("UpdateMissionProcess", UpdateMissionProcess);
		L.RegFunction("UpdateCurrentProcess", UpdateCurrentProcess);
		L.RegFunction("AcceptMission", AcceptMission);
		L.RegFunction("FinishMission", FinishMission);
		L.RegFunction("AddMission", AddMission);
		L.RegFunction("CreateMission", CreateMission);
		L.RegFunction("UpdateMission", UpdateMission);
		L.RegFunction("GetTaskItem", GetTaskItem);
		L.RegFunction("GetProcessingMission", GetProcessingMission);
		L.RegFunction("SC_GetLimitMission", SC_GetLimitMission);
		L.RegFunction("SC_GetMissions", SC_GetMissions);
		L.RegFunction("IsEpicTaskCompleted", IsEpicTaskCompleted);
		L.RegFunction("IsProcessingTaskCompleted", IsProcessingTaskCompleted);
		L.RegFunction("GetEpicTaskProcessValue", GetEpicTaskProcessValue);
		L.RegFunction("GetProcessingTaskIDs", GetProcessingTaskIDs);
		L.RegFunction("GetUnFinishedTaskIDs", GetUnFinishedTaskIDs);
		L.RegFunction("GetTaskState", GetTaskState);
		L.RegFunction("GetAvailableMissions", GetAvailableMissions);
		L.RegFunction("GetLimitedMissionID", GetLimitedMissionID);
		L.RegFunction("HasTask", HasTask);
		L.RegFunction("SC_SendMission", SC_SendMission);
		L.RegFunction("SC_GetWardrobeInfo", SC_GetWardrobeInfo);
		L.RegFunction("SC_GetEquipedWardrobeInfo", SC_GetEquipedWardrobeInfo);
		L.RegFunction("SC_ChangeUsePanoply", SC_ChangeUsePanoply);
		L.RegFunction("SetFittingRoom", SetFittingRoom);
		L.RegFunction("OperatingPanoply", OperatingPanoply);
		L.RegFunction("BuyPanoply", BuyPanoply);
		L.RegFunction("HasPanoply", HasPanoply);
		L.RegFunction("IsPanoplyEquiped", IsPanoplyEquiped);
		L.RegFunction("PreviewPanoplys", PreviewPanoplys);
		L.RegFunction("ClearPreviewPanoplys", ClearPreviewPanoplys);
		L.RegFunction("IsQuestionDone", IsQuestionDone);
		L.RegFunction("SetDownQuestion", SetDownQuestion);
		L.RegFunction("SC_AnswerQuestion", SC_AnswerQuestion);
		L.RegFunction("GetRankingByIndex", GetRankingByIndex);
		L.RegFunction("ClearRanking", ClearRanking);
		L.RegFunction("SC_GetRanking", SC_GetRanking);
		L.RegFunction("TestGetRanking", TestGetRanking);
		L.RegFunction("NewRedPointPush", NewRedPointPush);
		L.RegFunction("GetRedPointCount", GetRedPointCount);
		L.RegFunction("ClearRedPoint", ClearRedPoint);
		L.RegFunction("ReduceRedPoint", ReduceRedPoint);
		L.RegFunction("SC_ImportReward", SC_ImportReward);
		L.RegFunction("SendNebulaeRequest", SendNebulaeRequest);
		L.RegFunction("SendGetRewardRequest", SendGetRewardRequest);
		L.RegFunction("SC_SetSettings", SC_SetSettings);
		L.RegFunction("SaveSettings", SaveSettings);
		L.RegFunction("OnSkirmishReportsChanged", OnSkirmishReportsChanged);
		L.RegFunction("AddReport", AddReport);
		L.RegFunction("GetReportByGuid", GetReportByGuid);
		L.RegFunction("GetReportByIndex", GetReportByIndex);
		L.RegFunction("GetReports", GetReports);
		L.RegFunction("SetUnlockedSystem", SetUnlockedSystem);
		L.RegFunction("IsUnlockSystem", IsUnlockSystem);
		L.RegFunction("IsLockedResource", IsLockedResource);
		L.RegFunction("GetLockedSystems", GetLockedSystems);
		L.RegFunction("SetIngoreFlag", SetIngoreFlag);
		L.RegFunction("UnlockSystem", UnlockSystem);
		L.RegFunction("GetFirstUnlockItem", GetFirstUnlockItem);
		L.RegFunction("ForceSystemUnlock", ForceSystemUnlock);
		L.RegFunction("CheckSystemUnlock", CheckSystemUnlock);
		L.RegFunction("IsNPCLocked", IsNPCLocked);
		L.RegFunction("IsSystemUnlock", IsSystemUnlock);
		L.RegFunction("IsNeedWaitMission", IsNeedWaitMission);
		L.RegFunction("InUnlockedQueue", InUnlockedQueue);
		L.RegFunction("GetUnlockedQueue", GetUnlockedQueue);
		L.RegFunction("FinishUnlock", FinishUnlock);
		L.RegFunction("FinishLastUnlock", FinishLastUnlock);
		L.RegFunction("IsPassed", IsPassed);
		L.RegFunction("CreateMainPlayer", CreateMainPlayer);
		L.RegFunction("SetInspectedOtherPlayer", SetInspectedOtherPlayer);
		L.RegFunction("ClearInspectPlayerInfo", ClearInspectPlayerInfo);
		L.RegFunction("Delete", Delete);
		L.RegFunction("Clear", Clear);
		// RegVar pairs a getter with a setter. Every name from ChatMaxCount through checkDoneFlag
		// gets both, so Lua can read and assign them; assignment goes through the set_ callbacks
		// further down.
		L.RegVar("ChatMaxCount", get_ChatMaxCount, set_ChatMaxCount);
		L.RegVar("chatHandler", get_chatHandler, set_chatHandler);
		L.RegVar("selfEVPInfos", get_selfEVPInfos, set_selfEVPInfos);
		L.RegVar("cooperationEVPInfos", get_cooperationEVPInfos, set_cooperationEVPInfos);
		L.RegVar("evpMissionTickStateDic", get_evpMissionTickStateDic, set_evpMissionTickStateDic);
		L.RegVar("RemoveFriendEvent", get_RemoveFriendEvent, set_RemoveFriendEvent);
		L.RegVar("RefreshFriendRequestEvent", get_RefreshFriendRequestEvent, set_RefreshFriendRequestEvent);
		L.RegVar("GetFriendBattleDetailHandler", get_GetFriendBattleDetailHandler, set_GetFriendBattleDetailHandler);
		L.RegVar("GetFriendStarInfoHandler", get_GetFriendStarInfoHandler, set_GetFriendStarInfoHandler);
		L.RegVar("mailChange", get_mailChange, set_mailChange);
		L.RegVar("getMailHandle", get_getMailHandle, set_getMailHandle);
		L.RegVar("LimitMissionStartEvent", get_LimitMissionStartEvent, set_LimitMissionStartEvent);
		L.RegVar("LimitMissionCloseEvent", get_LimitMissionCloseEvent, set_LimitMissionCloseEvent);
		L.RegVar("LimitMissionCompleteEvent", get_LimitMissionCompleteEvent, set_LimitMissionCompleteEvent);
		L.RegVar("MissionRefreshEvent", get_MissionRefreshEvent, set_MissionRefreshEvent);
		L.RegVar("availableMissions", get_availableMissions, set_availableMissions);
		L.RegVar("curEpicTask", get_curEpicTask, set_curEpicTask);
		L.RegVar("curLimitedTickState", get_curLimitedTickState, set_curLimitedTickState);
		L.RegVar("answerHandle", get_answerHandle, set_answerHandle);
		L.RegVar("rankingChange", get_rankingChange, set_rankingChange);
		L.RegVar("addRankingEvent", get_addRankingEvent, set_addRankingEvent);
		L.RegVar("RankingRequestStartPos", get_RankingRequestStartPos, set_RankingRequestStartPos);
		L.RegVar("_redPointTypeMap", get__redPointTypeMap, set__redPointTypeMap);
		L.RegVar("RefreshNebulaeRewardEvent", get_RefreshNebulaeRewardEvent, set_RefreshNebulaeRewardEvent);
		L.RegVar("GetRewardEvent", get_GetRewardEvent, set_GetRewardEvent);
		L.RegVar("isNotificationEnabled", get_isNotificationEnabled, set_isNotificationEnabled);
		L.RegVar("unlockQueue", get_unlockQueue, set_unlockQueue);
		L.RegVar("checkDoneFlag", get_checkDoneFlag, set_checkDoneFlag);
		// Passing null as the setter makes the member read-only from Lua. The members from
		// chatCount to inspectedOtherPlayer are registered this way, except newMailCount, which is
		// given a setter.
		L.RegVar("chatCount", get_chatCount, null);
		L.RegVar("evpMissionDic", get_evpMissionDic, null);
		L.RegVar("curEVPBossHPProcess", get_curEVPBossHPProcess, null);
		L.RegVar("isInitiator", get_isInitiator, null);
		L.RegVar("curEVPMissionID", get_curEVPMissionID, null);
		L.RegVar("friendListCount", get_friendListCount, null);
		L.RegVar("requestCount", get_requestCount, null);
		L.RegVar("nowVisitingFriendID", get_nowVisitingFriendID, null);
		L.RegVar("friendList", get_friendList, null);
		L.RegVar("searchFriendList", get_searchFriendList, null);
		L.RegVar("friendRequireList", get_friendRequireList, null);
		L.RegVar("friendStarInfos", get_friendStarInfos, null);
		L.RegVar("friendBattleDetail", get_friendBattleDetail, null);
		L.RegVar("newMailCount", get_newMailCount, set_newMailCount);
		L.RegVar("wardrobe", get_wardrobe, null);
		L.RegVar("equipedPanoply", get_equipedPanoply, null);
		L.RegVar("previewPanoply", get_previewPanoply, null);
		L.RegVar("usePanoply", get_usePanoply, null);
		L.RegVar("fittingRoom", get_fittingRoom, null);
		L.RegVar("RnakingCount", get_RnakingCount, null);
		L.RegVar("rewardList", get_rewardList, null);
		L.RegVar("reportcount", get_reportcount, null);
		L.RegVar("systemUnlockIDs", get_systemUnlockIDs, null);
		L.RegVar("forceIngore", get_forceIngore, null);
		L.RegVar("mainPlayer", get_mainPlayer, null);
		L.RegVar("mainStory", get_mainStory, null);
		L.RegVar("mainSoldier", get_mainSoldier, null);
		L.RegVar("inspectedOtherPlayer", get_inspectedOtherPlayer, null);
		// These entries are C# events. Their getters hand Lua an EventObject instead of the
		// delegate, and their setters accept only an EventObject carrying an add or remove
		// request. Lua can therefore subscribe and unsubscribe but can neither read the delegate
		// nor replace it.
		L.RegVar("EvpMissionStartEvent", get_EvpMissionStartEvent, set_EvpMissionStartEvent);
		L.RegVar("EvpMissionCloseEvent", get_EvpMissionCloseEvent, set_EvpMissionCloseEvent);
		L.RegVar("EvpMissionCompleteEvent", get_EvpMissionCompleteEvent, set_EvpMissionCompleteEvent);
		L.RegVar("EVPRefreshEvent", get_EVPRefreshEvent, set_EVPRefreshEvent);
		L.RegVar("getMailEvent", get_getMailEvent, set_getMailEvent);
		L.RegVar("wardrobeRefreshEvent", get_wardrobeRefreshEvent, set_wardrobeRefreshEvent);
		L.RegVar("equipWardrobeRefreshEvent", get_equipWardrobeRefreshEvent, set_equipWardrobeRefreshEvent);
		L.RegVar("panoplyUseSettingChangeEvent", get_panoplyUseSettingChangeEvent, set_panoplyUseSettingChangeEvent);
		L.RegVar("panoplyPreviewEvent", get_panoplyPreviewEvent, set_panoplyPreviewEvent);
		L.RegVar("panoplyEquipEvent", get_panoplyEquipEvent, set_panoplyEquipEvent);
		L.RegVar("panoplyUnEquipEvent", get_panoplyUnEquipEvent, set_panoplyUnEquipEvent);
		L.RegVar("RedPointChangeHandler", get_RedPointChangeHandler, set_RedPointChangeHandler);
		L.RegVar("SkirmishReportsChanged", get_SkirmishReportsChanged, set_SkirmishReportsChanged);
		// Closes the library opened by BeginStaticLibs; any registration placed after this line
		// would not attach to PlayerManager.
		L.EndStaticLibs();
	}

	/// <summary>
	/// Lua form AddChat(chat). It takes exactly one argument, a ClientChatInfo object, and returns
	/// nothing. The steps below set the pattern that every wrapper in this class follows: check the
	/// count, convert each slot, call PlayerManager, push the result and report how many values
	/// were pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int AddChat(System.IntPtr L)
	{
		try
		{
			// CheckArgsCount raises a Lua error when the number of arguments is not exactly one,
			// so neither extra nor missing arguments reach PlayerManager.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckObject checks slot 1 against ClientChatInfo and raises a Lua error for any
			// other type, so the cast after it does not fail on a wrong type.
			pelvavio.chat.ClientChatInfo arg0 = (pelvavio.chat.ClientChatInfo)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.chat.ClientChatInfo));
			ME.Entity.PlayerManager.AddChat(arg0);
			// The return value tells Lua how many results this callback left on the stack; 0 means
			// the Lua call yields nothing.
			return 0;
		}
		catch (System.Exception e)
		{
			// Turns the C# exception into a Lua error and returns the value the Lua runtime
			// expects in that case, so the exception does not unwind past this callback into
			// native code.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form RemoveChat(index), with a single numeric argument and no result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveChat(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// luaL_checknumber returns a double, and the cast truncates toward zero. For example
			// 2.7 becomes 2 and -0.5 becomes 0, so a fractional index is silently accepted rather
			// than rejected.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.RemoveChat(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetChatByIndex(index). It returns the ClientChatInfo that PlayerManager gives for
	/// the truncated index.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetChatByIndex(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			pelvavio.chat.ClientChatInfo o = ME.Entity.PlayerManager.GetChatByIndex(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			// One result was pushed, so 1 is returned and the Lua call yields exactly that value.
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_SendChat(text), with one string argument and no result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_SendChat(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckString reads slot 1 as a string and raises a Lua error for values it cannot
			// convert.
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			ME.Entity.PlayerManager.SC_SendChat(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_ReceiveChat(list). The argument must be a C# List of ClientChatInfo, not a Lua
	/// table.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_ReceiveChat(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The check is against the exact generic type List<ClientChatInfo>, so Lua must pass a
			// list object of that type already created on the C# side.
			System.Collections.Generic.List<pelvavio.chat.ClientChatInfo> arg0 = (System.Collections.Generic.List<pelvavio.chat.ClientChatInfo>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.List<pelvavio.chat.ClientChatInfo>));
			ME.Entity.PlayerManager.SC_ReceiveChat(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetEVPState(id). It returns the EVPState value PlayerManager reports for the
	/// truncated id.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetEVPState(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.EVPState o = ME.Entity.PlayerManager.GetEVPState(arg0);
			// The enum result goes through ToLua.Push rather than PushObject, which is the path
			// this class uses for enum and delegate values.
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetSelfEVPInfo(id), returning a BasicEVPInfo object. It differs from GetEVPInfo
	/// only in the PlayerManager member it calls.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetSelfEVPInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			pelvavio.battle.BasicEVPInfo o = ME.Entity.PlayerManager.GetSelfEVPInfo(arg0);
			// The BasicEVPInfo is pushed as an object, so Lua receives the C# instance that
			// PlayerManager returned.
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetEVPInfo(id). It has the same signature and result type as GetSelfEVPInfo but
	/// calls PlayerManager.GetEVPInfo.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetEVPInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			pelvavio.battle.BasicEVPInfo o = ME.Entity.PlayerManager.GetEVPInfo(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetCurrentEVPInfo(), returning a BasicEVPInfo.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetCurrentEVPInfo(System.IntPtr L)
	{
		try
		{
			// A count of zero means that any argument passed from Lua, even a stray nil, fails
			// this check.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			pelvavio.battle.BasicEVPInfo o = ME.Entity.PlayerManager.GetCurrentEVPInfo();
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_GetEVPInfo(flag), with one boolean argument and no result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_GetEVPInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// luaL_checkboolean reads slot 1 as a boolean value for the call below.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 1);
			ME.Entity.PlayerManager.SC_GetEVPInfo(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_StartEVPBattle(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_StartEVPBattle(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.SC_StartEVPBattle();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_EndEVPBattle(value), with a single numeric argument passed on as a float.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_EndEVPBattle(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Unlike the int arguments elsewhere, this cast keeps the fraction but narrows the
			// double to float precision; 0.75 passes through exactly, while 0.1 becomes the
			// nearest float.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.SC_EndEVPBattle(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form DestroyEVPBattle(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int DestroyEVPBattle(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.DestroyEVPBattle();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SetEVPMissionTickState(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetEVPMissionTickState(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.SetEVPMissionTickState();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetEVPLeftTime(id). It returns the int that PlayerManager computes for the
	/// truncated id.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetEVPLeftTime(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int o = ME.Entity.PlayerManager.GetEVPLeftTime(arg0);
			// The int result is pushed as a Lua integer and reported as one return value.
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form StartEVP(id); the number is truncated to int before the call, and nothing is
	/// returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StartEVP(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.StartEVP(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form InviteToEVP(ids). The argument must be a C# List&lt;int&gt;.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int InviteToEVP(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckObject accepts only an object of type List<int> here; a Lua array of numbers is
			// a different kind of value and does not pass.
			System.Collections.Generic.List<int> arg0 = (System.Collections.Generic.List<int>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.List<int>));
			ME.Entity.PlayerManager.InviteToEVP(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form JoinEVP(id); the number is truncated to int and nothing is returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int JoinEVP(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.JoinEVP(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form TakeEVPReward(id); the number is truncated to int and nothing is returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int TakeEVPReward(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.TakeEVPReward(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form AddFriend(mail). The single argument is checked against ME.Entity.Mail, the
	/// parameter type of PlayerManager.AddFriend.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int AddFriend(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// A value of any other type raises a Lua error here, before PlayerManager is called.
			ME.Entity.Mail arg0 = (ME.Entity.Mail)LuaInterface.ToLua.CheckObject(L, 1, typeof(ME.Entity.Mail));
			ME.Entity.PlayerManager.AddFriend(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SendRemoveFriend(id). It returns the int that PlayerManager.SendRemoveFriend
	/// produces.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SendRemoveFriend(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int o = ME.Entity.PlayerManager.SendRemoveFriend(arg0);
			// The int result goes back as the single Lua return value.
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_GetFriendBattleDetail(a, b). It takes two numbers, each truncated to int, and
	/// returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_GetFriendBattleDetail(System.IntPtr L)
	{
		try
		{
			// Both arguments are required, and they are passed on in stack order: slot 1 becomes
			// the first parameter and slot 2 the second.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlayerManager.SC_GetFriendBattleDetail(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_GetFriendStarInfo(id), returning an int from PlayerManager.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_GetFriendStarInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int o = ME.Entity.PlayerManager.SC_GetFriendStarInfo(arg0);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetFriendStarInfoByID(id), returning a FriendStarInfo object.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetFriendStarInfoByID(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			pelvavio.game.FriendStarInfo o = ME.Entity.PlayerManager.GetFriendStarInfoByID(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SetVisitingFriendID(id); the id is truncated to int and nothing is returned. The
	/// stored value is readable through the read-only nowVisitingFriendID.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetVisitingFriendID(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.SetVisitingFriendID(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form FindFriend(id), returning a Lua boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int FindFriend(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			bool o = ME.Entity.PlayerManager.FindFriend(arg0);
			// lua_pushboolean maps the C# bool to Lua true or false.
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form RemoveFriend(id); the id is truncated to int and nothing is returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveFriend(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.RemoveFriend(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form ProcessFriendRequire(id, flag). It takes a number then a boolean and returns an
	/// int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ProcessFriendRequire(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			// The argument order is fixed: slot 1 must be numeric and slot 2 boolean, so passing
			// them the other way round raises a Lua error from the checks.
			bool arg1 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			int o = ME.Entity.PlayerManager.ProcessFriendRequire(arg0, arg1);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SendFriendRequire(id), returning an int from PlayerManager.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SendFriendRequire(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int o = ME.Entity.PlayerManager.SendFriendRequire(arg0);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SearchRoleName(name). It takes a string and returns an int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SearchRoleName(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The name is read from slot 1 as a string and passed on as it is.
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			int o = ME.Entity.PlayerManager.SearchRoleName(arg0);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form RequestOtherPlayerInfo(id), returning an int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int RequestOtherPlayerInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int o = ME.Entity.PlayerManager.RequestOtherPlayerInfo(arg0);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form RemoveSearchResult(id); the id is truncated to int and nothing is returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveSearchResult(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.RemoveSearchResult(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SendFriendListRequest(). It takes no arguments and returns an int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SendFriendListRequest(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			int o = ME.Entity.PlayerManager.SendFriendListRequest();
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SendFriendRequstListRequest(). It takes no arguments and returns an int; the Lua
	/// name keeps the spelling used in Register.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SendFriendRequstListRequest(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			int o = ME.Entity.PlayerManager.SendFriendRequstListRequest();
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SendFriendBaseInfoRequest(). It takes no arguments and returns an int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SendFriendBaseInfoRequest(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			int o = ME.Entity.PlayerManager.SendFriendBaseInfoRequest();
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form RemoveFriendRequire(id); the id is truncated to int and nothing is returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveFriendRequire(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.RemoveFriendRequire(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form ClearSearchFriendsResult(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ClearSearchFriendsResult(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.ClearSearchFriendsResult();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_GetBaseInfo(msg). It takes one MessagePushFriendBaseInfo object and returns
	/// nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_GetBaseInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The message must be a C# object of that exact message type; other values fail
			// CheckObject with a Lua error.
			pelvavio.game.MessagePushFriendBaseInfo arg0 = (pelvavio.game.MessagePushFriendBaseInfo)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.game.MessagePushFriendBaseInfo));
			ME.Entity.PlayerManager.SC_GetBaseInfo(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_GetFriendList(msg). It takes a MessagePushFriendList object and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_GetFriendList(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			pelvavio.game.MessagePushFriendList arg0 = (pelvavio.game.MessagePushFriendList)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.game.MessagePushFriendList));
			ME.Entity.PlayerManager.SC_GetFriendList(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_GetFriendRequireList(msg). It takes a MessagePushFriendRequireList object and
	/// returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_GetFriendRequireList(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			pelvavio.game.MessagePushFriendRequireList arg0 = (pelvavio.game.MessagePushFriendRequireList)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.game.MessagePushFriendRequireList));
			ME.Entity.PlayerManager.SC_GetFriendRequireList(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form AddMail(mail). It takes one ME.Entity.Mail object and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int AddMail(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ME.Entity.Mail arg0 = (ME.Entity.Mail)LuaInterface.ToLua.CheckObject(L, 1, typeof(ME.Entity.Mail));
			ME.Entity.PlayerManager.AddMail(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_RemoveMail(mail). It takes the Mail object itself, while RemoveMail below takes
	/// a numeric id.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_RemoveMail(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ME.Entity.Mail arg0 = (ME.Entity.Mail)LuaInterface.ToLua.CheckObject(L, 1, typeof(ME.Entity.Mail));
			ME.Entity.PlayerManager.SC_RemoveMail(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetAllMail(). It returns the List&lt;Mail&gt; from PlayerManager as a single
	/// object.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetAllMail(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			System.Collections.Generic.List<ME.Entity.Mail> o = ME.Entity.PlayerManager.GetAllMail();
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form ForEachMail(callback). The callback may be a Lua function or an existing C#
	/// Action&lt;Mail&gt;.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ForEachMail(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The Lua type of slot 1 decides which conversion path builds the Action<Mail>.
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 1);
			System.Action<ME.Entity.Mail> arg0 = null;

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				// A value that is not a Lua function must already be a C# delegate of type
				// Action<Mail>; anything else raises a Lua error from CheckObject.
				arg0 = (System.Action<ME.Entity.Mail>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Action<ME.Entity.Mail>));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 1);
				// A Lua function is wrapped by DelegateFactory into an Action<Mail>, so
				// PlayerManager can invoke it like any C# delegate and each invocation runs the
				// Lua function.
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action<ME.Entity.Mail>), func) as System.Action<ME.Entity.Mail>;
			}

			// The delegate is passed for this call only; nothing here stores it on PlayerManager.
			ME.Entity.PlayerManager.ForEachMail(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form FindMail(id). It returns the Mail that PlayerManager finds for the truncated int
	/// id.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int FindMail(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.Mail o = ME.Entity.PlayerManager.FindMail(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form RemoveMail(id). The id is numeric and converted to ulong, unlike the Mail object
	/// that SC_RemoveMail takes.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveMail(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The id travels through a double, so whole numbers are exact only up to 2^53. For
			// example 2^53 + 1 arrives as 2^53, and any fraction is dropped before the id reaches
			// PlayerManager.
			ulong arg0 = (ulong)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.RemoveMail(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_GetMails(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_GetMails(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.SC_GetMails();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SetEpicTask(a, b). It takes two numbers, each truncated to int in slot order, and
	/// returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetEpicTask(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Slot 1 becomes the first parameter and slot 2 the second, so swapping them from Lua
			// changes the meaning of the call without raising any error.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlayerManager.SetEpicTask(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form UpdateMissionProcess(a, b). It takes two numbers truncated to int and returns an
	/// int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int UpdateMissionProcess(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int o = ME.Entity.PlayerManager.UpdateMissionProcess(arg0, arg1);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form UpdateCurrentProcess(value); the number is truncated to int and nothing is
	/// returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int UpdateCurrentProcess(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.UpdateCurrentProcess(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form AcceptMission(id); the id is truncated to int and nothing is returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int AcceptMission(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.AcceptMission(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form FinishMission(id); the id is truncated to int and nothing is returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int FinishMission(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.FinishMission(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form AddMission(quest). It takes a ProcessingQuest object and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int AddMission(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			pelvavio.ProcessingQuest arg0 = (pelvavio.ProcessingQuest)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.ProcessingQuest));
			ME.Entity.PlayerManager.AddMission(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form CreateMission(quest). It takes a ProcessingQuest and returns the Mission object
	/// that PlayerManager builds from it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int CreateMission(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			pelvavio.ProcessingQuest arg0 = (pelvavio.ProcessingQuest)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.ProcessingQuest));
			ME.Entity.Mission o = ME.Entity.PlayerManager.CreateMission(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form UpdateMission(quest). It takes a ProcessingQuest object and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int UpdateMission(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			pelvavio.ProcessingQuest arg0 = (pelvavio.ProcessingQuest)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.ProcessingQuest));
			ME.Entity.PlayerManager.UpdateMission(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetTaskItem(id), with one numeric argument.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetTaskItem(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.GetTaskItem(arg0);
			// Nothing is pushed and 0 is returned, so this Lua call yields no value.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetProcessingMission(id). It returns the Mission object that PlayerManager gives
	/// for the truncated id.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetProcessingMission(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.Mission o = ME.Entity.PlayerManager.GetProcessingMission(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_GetLimitMission(msg). It takes a MessagePushLimitRaidInfoNoti object and returns
	/// nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_GetLimitMission(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			pelvavio.game.MessagePushLimitRaidInfoNoti arg0 = (pelvavio.game.MessagePushLimitRaidInfoNoti)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.game.MessagePushLimitRaidInfoNoti));
			ME.Entity.PlayerManager.SC_GetLimitMission(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_GetMissions(msg). It takes a MessagePushGetQuestInfoNoti object and returns
	/// nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_GetMissions(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			pelvavio.game.MessagePushGetQuestInfoNoti arg0 = (pelvavio.game.MessagePushGetQuestInfoNoti)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.game.MessagePushGetQuestInfoNoti));
			ME.Entity.PlayerManager.SC_GetMissions(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form IsEpicTaskCompleted(). It takes no arguments and returns a Lua boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IsEpicTaskCompleted(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			bool o = ME.Entity.PlayerManager.IsEpicTaskCompleted();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form IsProcessingTaskCompleted(id), returning a Lua boolean for the truncated id.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IsProcessingTaskCompleted(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			bool o = ME.Entity.PlayerManager.IsProcessingTaskCompleted(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetEpicTaskProcessValue(). It takes no arguments and returns an int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetEpicTaskProcessValue(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			int o = ME.Entity.PlayerManager.GetEpicTaskProcessValue();
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetProcessingTaskIDs(). It returns a C# List&lt;int&gt; object, not a Lua table, so
	/// Lua reads it through the list's bound members.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetProcessingTaskIDs(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			System.Collections.Generic.List<int> o = ME.Entity.PlayerManager.GetProcessingTaskIDs();
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetUnFinishedTaskIDs(). It returns a List&lt;int&gt; object in the same way as
	/// GetProcessingTaskIDs.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetUnFinishedTaskIDs(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			System.Collections.Generic.List<int> o = ME.Entity.PlayerManager.GetUnFinishedTaskIDs();
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetTaskState(id). It returns a TaskState enum value, pushed through ToLua.Push.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetTaskState(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.TaskState o = ME.Entity.PlayerManager.GetTaskState(arg0);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetAvailableMissions(type). It takes a MissionType enum value and returns a
	/// List&lt;TaskData&gt; object.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetAvailableMissions(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The enum is cast straight from the object CheckObject returns, unlike the FuncAlert
			// and ESkirmishCat arguments, which are unboxed through int first.
			ME.Entity.PlayerManager.MissionType arg0 = (ME.Entity.PlayerManager.MissionType)LuaInterface.ToLua.CheckObject(L, 1, typeof(ME.Entity.PlayerManager.MissionType));
			System.Collections.Generic.List<ME.Entity.TaskData> o = ME.Entity.PlayerManager.GetAvailableMissions(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetLimitedMissionID(). It takes no arguments and returns an int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetLimitedMissionID(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			int o = ME.Entity.PlayerManager.GetLimitedMissionID();
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form HasTask(id), returning a Lua boolean for the truncated id.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int HasTask(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			bool o = ME.Entity.PlayerManager.HasTask(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_SendMission(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_SendMission(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.SC_SendMission();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_GetWardrobeInfo(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_GetWardrobeInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.SC_GetWardrobeInfo();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_GetEquipedWardrobeInfo(msg). It takes a MessageSendEquipedAvatarListNoti object
	/// and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_GetEquipedWardrobeInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			pelvavio.game.MessageSendEquipedAvatarListNoti arg0 = (pelvavio.game.MessageSendEquipedAvatarListNoti)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.game.MessageSendEquipedAvatarListNoti));
			ME.Entity.PlayerManager.SC_GetEquipedWardrobeInfo(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_ChangeUsePanoply(flag). It takes one boolean and returns nothing; the value is
	/// readable afterwards only as far as PlayerManager exposes it through the read-only
	/// usePanoply.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_ChangeUsePanoply(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 1);
			ME.Entity.PlayerManager.SC_ChangeUsePanoply(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SetFittingRoom(flag). It takes one boolean and returns nothing; fittingRoom is the
	/// matching read-only member.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetFittingRoom(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 1);
			ME.Entity.PlayerManager.SetFittingRoom(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form OperatingPanoply(id, flag). It takes a number truncated to int and a boolean, and
	/// returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int OperatingPanoply(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			// The boolean must sit in slot 2; a number there fails this check instead of being
			// treated as true or false.
			bool arg1 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			ME.Entity.PlayerManager.OperatingPanoply(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form BuyPanoply(id); the id is truncated to int and nothing is returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int BuyPanoply(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.BuyPanoply(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form HasPanoply(id), returning a Lua boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int HasPanoply(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			bool o = ME.Entity.PlayerManager.HasPanoply(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form IsPanoplyEquiped(id), returning a Lua boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IsPanoplyEquiped(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			bool o = ME.Entity.PlayerManager.IsPanoplyEquiped(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form PreviewPanoplys(ids). It takes a C# List&lt;int&gt; and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int PreviewPanoplys(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Only a List<int> object passes this check; Lua must build or obtain such a list
			// rather than pass a plain table.
			System.Collections.Generic.List<int> arg0 = (System.Collections.Generic.List<int>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.List<int>));
			ME.Entity.PlayerManager.PreviewPanoplys(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form ClearPreviewPanoplys(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ClearPreviewPanoplys(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.ClearPreviewPanoplys();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form IsQuestionDone(id), returning a Lua boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IsQuestionDone(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			bool o = ME.Entity.PlayerManager.IsQuestionDone(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SetDownQuestion(list). It takes a List&lt;ClientKeyValue&gt; object and returns
	/// nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetDownQuestion(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The whole list is checked against its exact generic type, so a list of any other
			// element type is rejected.
			System.Collections.Generic.List<pelvavio.ClientKeyValue> arg0 = (System.Collections.Generic.List<pelvavio.ClientKeyValue>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.List<pelvavio.ClientKeyValue>));
			ME.Entity.PlayerManager.SetDownQuestion(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_AnswerQuestion(a, b). It takes two numbers, truncated to int in slot order, and
	/// returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_AnswerQuestion(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlayerManager.SC_AnswerQuestion(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetRankingByIndex(index). It returns the BattleRankSingle that PlayerManager gives
	/// for the truncated index.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetRankingByIndex(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			pelvavio.BattleRankSingle o = ME.Entity.PlayerManager.GetRankingByIndex(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form ClearRanking(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ClearRanking(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.ClearRanking();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_GetRanking(a, b, c). It takes three numbers and returns an int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_GetRanking(System.IntPtr L)
	{
		try
		{
			// All three arguments are required and are truncated to int independently; for example
			// (1.9, 20.2, 3) arrives as (1, 20, 3).
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			int o = ME.Entity.PlayerManager.SC_GetRanking(arg0, arg1, arg2);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form TestGetRanking(). It returns a List&lt;BattleRankSingle&gt; object.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int TestGetRanking(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			System.Collections.Generic.List<pelvavio.BattleRankSingle> o = ME.Entity.PlayerManager.TestGetRanking();
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form NewRedPointPush(kind, count). It takes a FuncAlert enum value and a number, and
	/// returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int NewRedPointPush(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// CheckObject returns the enum boxed; the (int) step unboxes it as its underlying
			// integer before the conversion back to FuncAlert. That unboxing relies on FuncAlert
			// having int as its underlying type.
			pelvavio.FuncAlert arg0 = (pelvavio.FuncAlert)(int)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.FuncAlert));
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlayerManager.NewRedPointPush(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetRedPointCount(kind). It takes a FuncAlert and returns an int, converting the
	/// enum through int in the same way as NewRedPointPush.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetRedPointCount(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			pelvavio.FuncAlert arg0 = (pelvavio.FuncAlert)(int)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.FuncAlert));
			int o = ME.Entity.PlayerManager.GetRedPointCount(arg0);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form ClearRedPoint(kind). It takes one FuncAlert value and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ClearRedPoint(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			pelvavio.FuncAlert arg0 = (pelvavio.FuncAlert)(int)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.FuncAlert));
			ME.Entity.PlayerManager.ClearRedPoint(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form ReduceRedPoint(kind, amount). It takes a FuncAlert and a number truncated to int,
	/// and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ReduceRedPoint(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			pelvavio.FuncAlert arg0 = (pelvavio.FuncAlert)(int)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.FuncAlert));
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlayerManager.ReduceRedPoint(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_ImportReward(msg). It takes a MessagePushAreaAwardInfoNoti object and returns
	/// nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_ImportReward(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			pelvavio.game.MessagePushAreaAwardInfoNoti arg0 = (pelvavio.game.MessagePushAreaAwardInfoNoti)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.game.MessagePushAreaAwardInfoNoti));
			ME.Entity.PlayerManager.SC_ImportReward(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SendNebulaeRequest(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SendNebulaeRequest(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.SendNebulaeRequest();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SendGetRewardRequest(a, b). It takes two numbers truncated to int and returns an
	/// int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SendGetRewardRequest(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int o = ME.Entity.PlayerManager.SendGetRewardRequest(arg0, arg1);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SC_SetSettings(text). It takes one string and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SC_SetSettings(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			ME.Entity.PlayerManager.SC_SetSettings(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SaveSettings(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SaveSettings(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.SaveSettings();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form OnSkirmishReportsChanged(); it takes no arguments and returns nothing. It is a
	/// plain method, separate from the SkirmishReportsChanged event registered at the end of
	/// Register.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int OnSkirmishReportsChanged(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.OnSkirmishReportsChanged();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form AddReport(report). It takes a SkirmishReport object and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int AddReport(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ME.Entity.SkirmishReport arg0 = (ME.Entity.SkirmishReport)LuaInterface.ToLua.CheckObject(L, 1, typeof(ME.Entity.SkirmishReport));
			ME.Entity.PlayerManager.AddReport(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetReportByGuid(guid). It returns the SkirmishReport that PlayerManager finds for
	/// the long id.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetReportByGuid(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The guid passes through a double before becoming a long, so values beyond 2^53 lose
			// their low bits; 2^53 + 1 arrives as 2^53.
			long arg0 = (long)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.SkirmishReport o = ME.Entity.PlayerManager.GetReportByGuid(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetReportByIndex(index), returning a SkirmishReport for the truncated index.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetReportByIndex(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.SkirmishReport o = ME.Entity.PlayerManager.GetReportByIndex(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetReports(category, n). It takes an ESkirmishCat enum value and a number, and
	/// returns a List&lt;SkirmishReport&gt;.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetReports(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// The category is unboxed through int and converted to ESkirmishCat, the same route
			// the FuncAlert arguments take.
			ME.Entity.ESkirmishCat arg0 = (ME.Entity.ESkirmishCat)(int)LuaInterface.ToLua.CheckObject(L, 1, typeof(ME.Entity.ESkirmishCat));
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			System.Collections.Generic.List<ME.Entity.SkirmishReport> o = ME.Entity.PlayerManager.GetReports(arg0, arg1);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SetUnlockedSystem(ids). It takes a C# List&lt;int&gt; and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetUnlockedSystem(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.Collections.Generic.List<int> arg0 = (System.Collections.Generic.List<int>)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Collections.Generic.List<int>));
			ME.Entity.PlayerManager.SetUnlockedSystem(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form IsUnlockSystem(id), returning a Lua boolean. It calls a different PlayerManager
	/// member from IsSystemUnlock further down.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IsUnlockSystem(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			bool o = ME.Entity.PlayerManager.IsUnlockSystem(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form IsLockedResource(id), returning a Lua boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IsLockedResource(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			bool o = ME.Entity.PlayerManager.IsLockedResource(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetLockedSystems(n). It takes a number truncated to int and returns a
	/// List&lt;StepwiseUnlockData&gt;.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetLockedSystems(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			System.Collections.Generic.List<ME.Entity.StepwiseUnlockData> o = ME.Entity.PlayerManager.GetLockedSystems(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SetIngoreFlag(flag). It takes one boolean and returns nothing; forceIngore is
	/// registered as the read-only counterpart.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetIngoreFlag(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 1);
			ME.Entity.PlayerManager.SetIngoreFlag(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form UnlockSystem(id); the id is truncated to int and nothing is returned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int UnlockSystem(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			ME.Entity.PlayerManager.UnlockSystem(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetFirstUnlockItem(flag). It takes a boolean and returns an int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetFirstUnlockItem(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 1);
			int o = ME.Entity.PlayerManager.GetFirstUnlockItem(arg0);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form ForceSystemUnlock(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ForceSystemUnlock(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.ForceSystemUnlock();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form CheckSystemUnlock(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int CheckSystemUnlock(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.CheckSystemUnlock();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form IsNPCLocked(id), returning a Lua boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IsNPCLocked(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			bool o = ME.Entity.PlayerManager.IsNPCLocked(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form IsSystemUnlock(id), returning a Lua boolean from PlayerManager.IsSystemUnlock
	/// rather than IsUnlockSystem.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IsSystemUnlock(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			bool o = ME.Entity.PlayerManager.IsSystemUnlock(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form IsNeedWaitMission(data). It takes a StepwiseUnlockData object, such as one taken
	/// from the list GetLockedSystems returns, and returns a boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IsNeedWaitMission(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ME.Entity.StepwiseUnlockData arg0 = (ME.Entity.StepwiseUnlockData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ME.Entity.StepwiseUnlockData));
			bool o = ME.Entity.PlayerManager.IsNeedWaitMission(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form InUnlockedQueue(id), returning a Lua boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int InUnlockedQueue(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			bool o = ME.Entity.PlayerManager.InUnlockedQueue(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form GetUnlockedQueue(n). It returns a List&lt;int&gt; object for the truncated
	/// argument.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetUnlockedQueue(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			System.Collections.Generic.List<int> o = ME.Entity.PlayerManager.GetUnlockedQueue(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form FinishUnlock(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int FinishUnlock(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.FinishUnlock();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form FinishLastUnlock(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int FinishLastUnlock(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.FinishLastUnlock();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form IsPassed(a, b). It takes two numbers truncated to int in slot order and returns a
	/// Lua boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IsPassed(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			bool o = ME.Entity.PlayerManager.IsPassed(arg0, arg1);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form CreateMainPlayer(). It takes no arguments and returns the Player object from
	/// PlayerManager.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int CreateMainPlayer(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.Player o = ME.Entity.PlayerManager.CreateMainPlayer();
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form SetInspectedOtherPlayer(info). It takes an OtherPlayerInfo object and returns the
	/// resulting Player object.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetInspectedOtherPlayer(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			pelvavio.game.OtherPlayerInfo arg0 = (pelvavio.game.OtherPlayerInfo)LuaInterface.ToLua.CheckObject(L, 1, typeof(pelvavio.game.OtherPlayerInfo));
			ME.Entity.Player o = ME.Entity.PlayerManager.SetInspectedOtherPlayer(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form ClearInspectPlayerInfo(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ClearInspectPlayerInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.ClearInspectPlayerInfo();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form Delete(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Delete(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.Delete();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Lua form Clear(); it takes no arguments and returns nothing.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Clear(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			ME.Entity.PlayerManager.Clear();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Getter for ChatMaxCount. Getters run on each read from Lua, so the value reflects the static
	/// member at that moment; they have no try/catch because they only read and push.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ChatMaxCount(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushinteger(L, ME.Entity.PlayerManager.ChatMaxCount);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_chatHandler(System.IntPtr L)
	{
		// Pushes the chatHandler delegate as a value through ToLua.Push; set_chatHandler below is
		// the only way Lua changes it.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.chatHandler);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_selfEVPInfos(System.IntPtr L)
	{
		// Pushes the selfEVPInfos list as an object; the matching setter replaces the whole list.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.selfEVPInfos);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_cooperationEVPInfos(System.IntPtr L)
	{
		// Pushes the cooperationEVPInfos list as an object; the matching setter replaces the whole
		// list.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.cooperationEVPInfos);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_evpMissionTickStateDic(System.IntPtr L)
	{
		// Pushes the dictionary keyed by int with EVPMissionTickState values.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.evpMissionTickStateDic);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RemoveFriendEvent(System.IntPtr L)
	{
		// Pushes the RemoveFriendEvent delegate. It is registered as a plain field, so Lua can
		// read it and also assign it, unlike the event members near the end.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.RemoveFriendEvent);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RefreshFriendRequestEvent(System.IntPtr L)
	{
		// Pushes the RefreshFriendRequestEvent delegate, a plain Action that Lua can assign
		// directly.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.RefreshFriendRequestEvent);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_GetFriendBattleDetailHandler(System.IntPtr L)
	{
		// Pushes the GetFriendBattleDetailHandler delegate, an EventHandler-typed field.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.GetFriendBattleDetailHandler);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_GetFriendStarInfoHandler(System.IntPtr L)
	{
		// Pushes the GetFriendStarInfoHandler delegate, an EventHandler-typed field.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.GetFriendStarInfoHandler);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_mailChange(System.IntPtr L)
	{
		// Pushes the mailChange delegate, an EventHandler-typed field.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.mailChange);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_getMailHandle(System.IntPtr L)
	{
		// Pushes the getMailHandle delegate. It is distinct from the getMailEvent event, which Lua
		// reaches only through EventObject.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.getMailHandle);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_LimitMissionStartEvent(System.IntPtr L)
	{
		// Pushes the LimitMissionStartEvent delegate, a field of type Action.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.LimitMissionStartEvent);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_LimitMissionCloseEvent(System.IntPtr L)
	{
		// Pushes the LimitMissionCloseEvent delegate, a field of type Action.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.LimitMissionCloseEvent);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_LimitMissionCompleteEvent(System.IntPtr L)
	{
		// Pushes the LimitMissionCompleteEvent delegate, a field of type Action.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.LimitMissionCompleteEvent);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_MissionRefreshEvent(System.IntPtr L)
	{
		// Pushes the MissionRefreshEvent delegate, a field of type Action.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.MissionRefreshEvent);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_availableMissions(System.IntPtr L)
	{
		// Pushes the availableMissions list of TaskData as an object.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.availableMissions);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_curEpicTask(System.IntPtr L)
	{
		// Pushes the current epic Mission object, which set_curEpicTask can replace.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.curEpicTask);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_curLimitedTickState(System.IntPtr L)
	{
		// Pushes curLimitedTickState through PushObject, the same path the setter's CheckObject
		// type matches.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.curLimitedTickState);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_answerHandle(System.IntPtr L)
	{
		// Pushes the answerHandle delegate, an EventHandler-typed field.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.answerHandle);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_rankingChange(System.IntPtr L)
	{
		// Pushes the rankingChange delegate, an EventHandler-typed field.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.rankingChange);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_addRankingEvent(System.IntPtr L)
	{
		// Pushes the addRankingEvent delegate, a field of type Action.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.addRankingEvent);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RankingRequestStartPos(System.IntPtr L)
	{
		// Pushes RankingRequestStartPos as a Lua integer; the setter truncates any assigned
		// fraction.
		LuaInterface.LuaDLL.lua_pushinteger(L, ME.Entity.PlayerManager.RankingRequestStartPos);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get__redPointTypeMap(System.IntPtr L)
	{
		// Pushes the dictionary from FuncAlert to int; a Lua assignment through the setter
		// replaces the whole dictionary.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager._redPointTypeMap);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RefreshNebulaeRewardEvent(System.IntPtr L)
	{
		// Pushes the RefreshNebulaeRewardEvent delegate, a field of type Action.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.RefreshNebulaeRewardEvent);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_GetRewardEvent(System.IntPtr L)
	{
		// Pushes the GetRewardEvent delegate, which takes a RewardItem and a list of
		// ClientKeyValue.
		LuaInterface.ToLua.Push(L, ME.Entity.PlayerManager.GetRewardEvent);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_isNotificationEnabled(System.IntPtr L)
	{
		// Pushes isNotificationEnabled as a Lua boolean.
		LuaInterface.LuaDLL.lua_pushboolean(L, ME.Entity.PlayerManager.isNotificationEnabled);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_unlockQueue(System.IntPtr L)
	{
		// Pushes the unlockQueue List<int> as an object.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.unlockQueue);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_checkDoneFlag(System.IntPtr L)
	{
		// Pushes checkDoneFlag as a Lua boolean.
		LuaInterface.LuaDLL.lua_pushboolean(L, ME.Entity.PlayerManager.checkDoneFlag);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_chatCount(System.IntPtr L)
	{
		// Pushes chatCount as an integer; with no setter registered, Lua can read it but not
		// change it.
		LuaInterface.LuaDLL.lua_pushinteger(L, ME.Entity.PlayerManager.chatCount);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_evpMissionDic(System.IntPtr L)
	{
		// Pushes evpMissionDic as an object; only the getter is registered.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.evpMissionDic);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_curEVPBossHPProcess(System.IntPtr L)
	{
		// lua_pushnumber is used because curEVPBossHPProcess is a fractional value, unlike the
		// integer pushes around it.
		LuaInterface.LuaDLL.lua_pushnumber(L, ME.Entity.PlayerManager.curEVPBossHPProcess);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_isInitiator(System.IntPtr L)
	{
		// Pushes isInitiator as a Lua boolean; only the getter is registered.
		LuaInterface.LuaDLL.lua_pushboolean(L, ME.Entity.PlayerManager.isInitiator);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_curEVPMissionID(System.IntPtr L)
	{
		// Pushes curEVPMissionID as an integer; only the getter is registered.
		LuaInterface.LuaDLL.lua_pushinteger(L, ME.Entity.PlayerManager.curEVPMissionID);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_friendListCount(System.IntPtr L)
	{
		// Pushes friendListCount as an integer; only the getter is registered.
		LuaInterface.LuaDLL.lua_pushinteger(L, ME.Entity.PlayerManager.friendListCount);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_requestCount(System.IntPtr L)
	{
		// Pushes requestCount as an integer; only the getter is registered.
		LuaInterface.LuaDLL.lua_pushinteger(L, ME.Entity.PlayerManager.requestCount);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_nowVisitingFriendID(System.IntPtr L)
	{
		// Pushes nowVisitingFriendID, the value Lua changes by calling SetVisitingFriendID rather
		// than by assignment.
		LuaInterface.LuaDLL.lua_pushinteger(L, ME.Entity.PlayerManager.nowVisitingFriendID);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_friendList(System.IntPtr L)
	{
		// Pushes friendList as an object; only the getter is registered.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.friendList);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_searchFriendList(System.IntPtr L)
	{
		// Pushes searchFriendList as an object; ClearSearchFriendsResult and RemoveSearchResult
		// are the functions Lua has to act on it.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.searchFriendList);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_friendRequireList(System.IntPtr L)
	{
		// Pushes friendRequireList as an object; only the getter is registered.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.friendRequireList);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_friendStarInfos(System.IntPtr L)
	{
		// Pushes friendStarInfos as an object; only the getter is registered.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.friendStarInfos);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_friendBattleDetail(System.IntPtr L)
	{
		// Pushes friendBattleDetail as an object; only the getter is registered.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.friendBattleDetail);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_newMailCount(System.IntPtr L)
	{
		// Pushes newMailCount as an integer. Unlike its read-only neighbours it also has a setter.
		LuaInterface.LuaDLL.lua_pushinteger(L, ME.Entity.PlayerManager.newMailCount);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_wardrobe(System.IntPtr L)
	{
		// Pushes the wardrobe object; only the getter is registered.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.wardrobe);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_equipedPanoply(System.IntPtr L)
	{
		// Pushes equipedPanoply as an object; only the getter is registered.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.equipedPanoply);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_previewPanoply(System.IntPtr L)
	{
		// Pushes previewPanoply as an object; PreviewPanoplys and ClearPreviewPanoplys are the
		// functions Lua has for it.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.previewPanoply);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_usePanoply(System.IntPtr L)
	{
		// Pushes usePanoply as a Lua boolean; SC_ChangeUsePanoply is the function Lua has for it.
		LuaInterface.LuaDLL.lua_pushboolean(L, ME.Entity.PlayerManager.usePanoply);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_fittingRoom(System.IntPtr L)
	{
		// Pushes fittingRoom as a Lua boolean; SetFittingRoom is the function Lua has for it.
		LuaInterface.LuaDLL.lua_pushboolean(L, ME.Entity.PlayerManager.fittingRoom);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RnakingCount(System.IntPtr L)
	{
		// Pushes RnakingCount as an integer; the Lua name keeps the same spelling as the C#
		// member.
		LuaInterface.LuaDLL.lua_pushinteger(L, ME.Entity.PlayerManager.RnakingCount);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_rewardList(System.IntPtr L)
	{
		// Pushes rewardList as an object; only the getter is registered.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.rewardList);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_reportcount(System.IntPtr L)
	{
		// Pushes reportcount as an integer; only the getter is registered.
		LuaInterface.LuaDLL.lua_pushinteger(L, ME.Entity.PlayerManager.reportcount);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_systemUnlockIDs(System.IntPtr L)
	{
		// Pushes systemUnlockIDs as an object; only the getter is registered.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.systemUnlockIDs);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_forceIngore(System.IntPtr L)
	{
		// Pushes forceIngore as a Lua boolean; SetIngoreFlag is the function Lua has for it.
		LuaInterface.LuaDLL.lua_pushboolean(L, ME.Entity.PlayerManager.forceIngore);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_mainPlayer(System.IntPtr L)
	{
		// Pushes the mainPlayer object; CreateMainPlayer is the function Lua has for it.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.mainPlayer);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_mainStory(System.IntPtr L)
	{
		// Pushes mainStory as an object; only the getter is registered.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.mainStory);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_mainSoldier(System.IntPtr L)
	{
		// Pushes mainSoldier as an object; only the getter is registered.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.mainSoldier);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_inspectedOtherPlayer(System.IntPtr L)
	{
		// Pushes the inspectedOtherPlayer object; SetInspectedOtherPlayer and
		// ClearInspectPlayerInfo are the functions Lua has for it.
		LuaInterface.ToLua.PushObject(L, ME.Entity.PlayerManager.inspectedOtherPlayer);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_EvpMissionStartEvent(System.IntPtr L)
	{
		// A new EventObject naming the event is pushed on every read instead of the delegate, so
		// Lua never sees the subscriber list. set_EvpMissionStartEvent expects this kind of object
		// back, carrying an Add or Sub op and a function.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.EvpMissionStartEvent"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_EvpMissionCloseEvent(System.IntPtr L)
	{
		// Pushes a fresh EventObject for EvpMissionCloseEvent; the name string must match the
		// event exactly, since it identifies which event the object stands for.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.EvpMissionCloseEvent"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_EvpMissionCompleteEvent(System.IntPtr L)
	{
		// Pushes a fresh EventObject for EvpMissionCompleteEvent in place of the delegate.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.EvpMissionCompleteEvent"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_EVPRefreshEvent(System.IntPtr L)
	{
		// Pushes a fresh EventObject for EVPRefreshEvent in place of the delegate.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.EVPRefreshEvent"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_getMailEvent(System.IntPtr L)
	{
		// Pushes a fresh EventObject for getMailEvent in place of the delegate.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.getMailEvent"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_wardrobeRefreshEvent(System.IntPtr L)
	{
		// Pushes a fresh EventObject for wardrobeRefreshEvent in place of the delegate.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.wardrobeRefreshEvent"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_equipWardrobeRefreshEvent(System.IntPtr L)
	{
		// Pushes a fresh EventObject for equipWardrobeRefreshEvent in place of the delegate.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.equipWardrobeRefreshEvent"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_panoplyUseSettingChangeEvent(System.IntPtr L)
	{
		// Pushes a fresh EventObject for panoplyUseSettingChangeEvent in place of the delegate.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.panoplyUseSettingChangeEvent"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_panoplyPreviewEvent(System.IntPtr L)
	{
		// Pushes a fresh EventObject for panoplyPreviewEvent in place of the delegate.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.panoplyPreviewEvent"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_panoplyEquipEvent(System.IntPtr L)
	{
		// Pushes a fresh EventObject for panoplyEquipEvent in place of the delegate.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.panoplyEquipEvent"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_panoplyUnEquipEvent(System.IntPtr L)
	{
		// Pushes a fresh EventObject for panoplyUnEquipEvent in place of the delegate.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.panoplyUnEquipEvent"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_RedPointChangeHandler(System.IntPtr L)
	{
		// Pushes a fresh EventObject for RedPointChangeHandler. Although the name says handler, it
		// is registered as an event and follows the add/remove protocol.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.RedPointChangeHandler"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_SkirmishReportsChanged(System.IntPtr L)
	{
		// Pushes a fresh EventObject for SkirmishReportsChanged, the only event here whose setter
		// works with EventHandler instead of Action.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("ME.Entity.PlayerManager.SkirmishReportsChanged"));
		return 1;
	}

	/// <summary>
	/// Setter for ChatMaxCount. Setters read slot 2 because the assigned value arrives as the
	/// second stack value of the assignment call.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_ChatMaxCount(System.IntPtr L)
	{
		try
		{
			// The number is truncated toward zero, so assigning 50.9 stores 50 and assigning -1.5
			// stores -1.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlayerManager.ChatMaxCount = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for chatHandler. It accepts a Lua function or a C# EventHandler object.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_chatHandler(System.IntPtr L)
	{
		try
		{
			System.EventHandler arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			// A non-function value must already be an EventHandler delegate object; CheckObject
			// raises a Lua error for anything else.
			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.EventHandler)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.EventHandler));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				// A Lua function is wrapped into an EventHandler by DelegateFactory, so C# code
				// that invokes chatHandler calls back into Lua.
				arg0 = DelegateFactory.CreateDelegate(typeof(System.EventHandler), func) as System.EventHandler;
			}

			// This is plain assignment, not +=, so it replaces the stored delegate along with
			// every handler combined into it before, including handlers added from C#.
			ME.Entity.PlayerManager.chatHandler = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for selfEVPInfos. Assignment replaces the list reference; code still holding the
	/// previous list keeps the old object.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_selfEVPInfos(System.IntPtr L)
	{
		try
		{
			// Only a List<BasicEVPInfo> object passes; a Lua table is not converted into one.
			System.Collections.Generic.List<pelvavio.battle.BasicEVPInfo> arg0 = (System.Collections.Generic.List<pelvavio.battle.BasicEVPInfo>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<pelvavio.battle.BasicEVPInfo>));
			ME.Entity.PlayerManager.selfEVPInfos = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for cooperationEVPInfos. It requires the same list type as selfEVPInfos and replaces
	/// the reference in the same way.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_cooperationEVPInfos(System.IntPtr L)
	{
		try
		{
			System.Collections.Generic.List<pelvavio.battle.BasicEVPInfo> arg0 = (System.Collections.Generic.List<pelvavio.battle.BasicEVPInfo>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<pelvavio.battle.BasicEVPInfo>));
			ME.Entity.PlayerManager.cooperationEVPInfos = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for evpMissionTickStateDic. It accepts only a Dictionary&lt;int,
	/// EVPMissionTickState&gt; object and replaces the stored reference.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_evpMissionTickStateDic(System.IntPtr L)
	{
		try
		{
			System.Collections.Generic.Dictionary<int, ME.Entity.PlayerManager.EVPMissionTickState> arg0 = (System.Collections.Generic.Dictionary<int, ME.Entity.PlayerManager.EVPMissionTickState>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, ME.Entity.PlayerManager.EVPMissionTickState>));
			ME.Entity.PlayerManager.evpMissionTickStateDic = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for RemoveFriendEvent, typed Action&lt;int&gt;. The same function-or-delegate choice
	/// as set_chatHandler applies.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_RemoveFriendEvent(System.IntPtr L)
	{
		try
		{
			System.Action<int> arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.Action<int>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Action<int>));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				// The generated wrapper must match Action<int>, so the Lua function will be called
				// with the single int argument that the C# side passes.
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action<int>), func) as System.Action<int>;
			}

			// Assignment overwrites the whole delegate; assigning from Lua drops any handler
			// already stored here.
			ME.Entity.PlayerManager.RemoveFriendEvent = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for RefreshFriendRequestEvent, a parameterless Action. Assignment replaces the
	/// previous delegate.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_RefreshFriendRequestEvent(System.IntPtr L)
	{
		try
		{
			System.Action arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.Action)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Action));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
			}

			ME.Entity.PlayerManager.RefreshFriendRequestEvent = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for GetFriendBattleDetailHandler, typed EventHandler. A Lua function wrapped here
	/// receives the sender and event arguments that the invoking code supplies.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_GetFriendBattleDetailHandler(System.IntPtr L)
	{
		try
		{
			System.EventHandler arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.EventHandler)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.EventHandler));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.EventHandler), func) as System.EventHandler;
			}

			// Overwrites the stored handler rather than adding to it.
			ME.Entity.PlayerManager.GetFriendBattleDetailHandler = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for GetFriendStarInfoHandler, typed EventHandler; it replaces the stored handler in
	/// the same way.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_GetFriendStarInfoHandler(System.IntPtr L)
	{
		try
		{
			System.EventHandler arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.EventHandler)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.EventHandler));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.EventHandler), func) as System.EventHandler;
			}

			ME.Entity.PlayerManager.GetFriendStarInfoHandler = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for mailChange, typed EventHandler; assignment replaces the previous handler.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_mailChange(System.IntPtr L)
	{
		try
		{
			System.EventHandler arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.EventHandler)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.EventHandler));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.EventHandler), func) as System.EventHandler;
			}

			ME.Entity.PlayerManager.mailChange = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for getMailHandle, typed EventHandler. It is separate from getMailEvent, which cannot
	/// be assigned.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_getMailHandle(System.IntPtr L)
	{
		try
		{
			System.EventHandler arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.EventHandler)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.EventHandler));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.EventHandler), func) as System.EventHandler;
			}

			ME.Entity.PlayerManager.getMailHandle = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for LimitMissionStartEvent, a parameterless Action that is replaced on each
	/// assignment.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_LimitMissionStartEvent(System.IntPtr L)
	{
		try
		{
			System.Action arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.Action)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Action));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
			}

			ME.Entity.PlayerManager.LimitMissionStartEvent = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for LimitMissionCloseEvent, a parameterless Action that is replaced on each
	/// assignment.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_LimitMissionCloseEvent(System.IntPtr L)
	{
		try
		{
			System.Action arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.Action)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Action));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
			}

			ME.Entity.PlayerManager.LimitMissionCloseEvent = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for LimitMissionCompleteEvent, a parameterless Action that is replaced on each
	/// assignment.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_LimitMissionCompleteEvent(System.IntPtr L)
	{
		try
		{
			System.Action arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.Action)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Action));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
			}

			ME.Entity.PlayerManager.LimitMissionCompleteEvent = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for MissionRefreshEvent, a parameterless Action that is replaced on each assignment.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_MissionRefreshEvent(System.IntPtr L)
	{
		try
		{
			System.Action arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.Action)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Action));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
			}

			ME.Entity.PlayerManager.MissionRefreshEvent = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for availableMissions. It accepts only a List&lt;TaskData&gt; object and replaces the
	/// reference that GetAvailableMissions and the getter see afterwards.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_availableMissions(System.IntPtr L)
	{
		try
		{
			System.Collections.Generic.List<ME.Entity.TaskData> arg0 = (System.Collections.Generic.List<ME.Entity.TaskData>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<ME.Entity.TaskData>));
			ME.Entity.PlayerManager.availableMissions = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for curEpicTask. It takes a Mission object at slot 2 and replaces the stored one.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_curEpicTask(System.IntPtr L)
	{
		try
		{
			ME.Entity.Mission arg0 = (ME.Entity.Mission)LuaInterface.ToLua.CheckObject(L, 2, typeof(ME.Entity.Mission));
			ME.Entity.PlayerManager.curEpicTask = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for curLimitedTickState. CheckObject requires a LimitedMissionTickState value before
	/// the cast.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_curLimitedTickState(System.IntPtr L)
	{
		try
		{
			ME.Entity.PlayerManager.LimitedMissionTickState arg0 = (ME.Entity.PlayerManager.LimitedMissionTickState)LuaInterface.ToLua.CheckObject(L, 2, typeof(ME.Entity.PlayerManager.LimitedMissionTickState));
			ME.Entity.PlayerManager.curLimitedTickState = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for answerHandle, typed EventHandler; assignment replaces the previous handler.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_answerHandle(System.IntPtr L)
	{
		try
		{
			System.EventHandler arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.EventHandler)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.EventHandler));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.EventHandler), func) as System.EventHandler;
			}

			ME.Entity.PlayerManager.answerHandle = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for rankingChange, typed EventHandler; assignment replaces the previous handler.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_rankingChange(System.IntPtr L)
	{
		try
		{
			System.EventHandler arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.EventHandler)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.EventHandler));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.EventHandler), func) as System.EventHandler;
			}

			ME.Entity.PlayerManager.rankingChange = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for addRankingEvent, a parameterless Action that is replaced on each assignment.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_addRankingEvent(System.IntPtr L)
	{
		try
		{
			System.Action arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.Action)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Action));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
			}

			ME.Entity.PlayerManager.addRankingEvent = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for RankingRequestStartPos. The number is truncated toward zero, so 10.8 stores 10.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_RankingRequestStartPos(System.IntPtr L)
	{
		try
		{
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlayerManager.RankingRequestStartPos = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for _redPointTypeMap. It accepts only a Dictionary&lt;FuncAlert, int&gt; object; the
	/// red point functions above then work against whatever map is stored.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set__redPointTypeMap(System.IntPtr L)
	{
		try
		{
			System.Collections.Generic.Dictionary<pelvavio.FuncAlert, int> arg0 = (System.Collections.Generic.Dictionary<pelvavio.FuncAlert, int>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.Dictionary<pelvavio.FuncAlert, int>));
			ME.Entity.PlayerManager._redPointTypeMap = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for RefreshNebulaeRewardEvent, a parameterless Action that is replaced on each
	/// assignment.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_RefreshNebulaeRewardEvent(System.IntPtr L)
	{
		try
		{
			System.Action arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.Action)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Action));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action), func) as System.Action;
			}

			ME.Entity.PlayerManager.RefreshNebulaeRewardEvent = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for GetRewardEvent, whose delegate takes a RewardItem and a
	/// List&lt;ClientKeyValue&gt;.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_GetRewardEvent(System.IntPtr L)
	{
		try
		{
			System.Action<ME.Entity.PlayerManager.RewardItem, System.Collections.Generic.List<pelvavio.ClientKeyValue>> arg0 = null;
			LuaInterface.LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 2);

			if (funcType1 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.Action<ME.Entity.PlayerManager.RewardItem, System.Collections.Generic.List<pelvavio.ClientKeyValue>>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Action<ME.Entity.PlayerManager.RewardItem, System.Collections.Generic.List<pelvavio.ClientKeyValue>>));
			}
			else
			{
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				// DelegateFactory builds a wrapper for this two-parameter Action type, so the Lua
				// function receives both arguments in that order when the delegate is invoked.
				arg0 = DelegateFactory.CreateDelegate(typeof(System.Action<ME.Entity.PlayerManager.RewardItem, System.Collections.Generic.List<pelvavio.ClientKeyValue>>), func) as System.Action<ME.Entity.PlayerManager.RewardItem, System.Collections.Generic.List<pelvavio.ClientKeyValue>>;
			}

			// Overwrites the stored delegate; an earlier subscriber is dropped.
			ME.Entity.PlayerManager.GetRewardEvent = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for isNotificationEnabled. Slot 2 must hold a Lua boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_isNotificationEnabled(System.IntPtr L)
	{
		try
		{
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			ME.Entity.PlayerManager.isNotificationEnabled = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for unlockQueue. It replaces the List&lt;int&gt; reference that InUnlockedQueue and
	/// GetUnlockedQueue may read from.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_unlockQueue(System.IntPtr L)
	{
		try
		{
			System.Collections.Generic.List<int> arg0 = (System.Collections.Generic.List<int>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<int>));
			ME.Entity.PlayerManager.unlockQueue = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for checkDoneFlag. Slot 2 must hold a Lua boolean.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_checkDoneFlag(System.IntPtr L)
	{
		try
		{
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			ME.Entity.PlayerManager.checkDoneFlag = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for newMailCount, the only count in the read-only group that Lua may assign; the
	/// number is truncated to int.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_newMailCount(System.IntPtr L)
	{
		try
		{
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			ME.Entity.PlayerManager.newMailCount = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for the EvpMissionStartEvent event. It takes the EventObject produced from the getter
	/// and either adds the carried function as a handler or removes the handler that wraps it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_EvpMissionStartEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			System.Action ev = null;
			System.Action v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			// Only userdata is accepted. Assigning a function or nil directly lands in the throw
			// below, which keeps Lua from overwriting the subscriber list.
			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				// luaL_throw raises the message as a Lua error, and its result is returned as the
				// callback's result.
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.EvpMissionStartEvent' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			// For an add, a new delegate wraps the Lua function each time, so adding the same
			// function twice subscribes it twice and takes two removals to undo.
			if (eo.op == LuaInterface.EventOp.Add)
			{
				v = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eo.func);
				ME.Entity.PlayerManager.EvpMissionStartEvent += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				// For a remove, the event's current delegate is fetched by name from the
				// PlayerManager type so its invocation list can be searched.
				ev = (System.Action)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "EvpMissionStartEvent");
				ds = ev.GetInvocationList();
				// The LuaState for this stack is needed to defer disposal of the removed handler's
				// function.
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action)ds[i];
					// Only handlers whose target is a LuaDelegate can match; handlers attached
					// from C# have other targets and are skipped.
					ld = ev.Target as LuaInterface.LuaDelegate;

					// Matching is by the LuaFunction held inside the wrapper, because the wrapper
					// created at add time is a different delegate object from anything built now.
					if (ld != null && ld.func == eo.func)
					{
						ME.Entity.PlayerManager.EvpMissionStartEvent -= ev;
						// The removed wrapper's function reference is released through
						// DelayDispose instead of being disposed on the spot.
						state.DelayDispose(ld.func);
						// Stops at the first match, so each removal drops one subscription even
						// when the same function was added more than once.
						break;
					}
				}

				// The function carried by the EventObject is disposed whether or not a matching
				// handler was found. When op is neither Add nor Sub, the event is left unchanged
				// and the call returns 0.
				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for EvpMissionCloseEvent. It uses the same add/remove protocol as
	/// set_EvpMissionStartEvent, applied to this event.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_EvpMissionCloseEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			System.Action ev = null;
			System.Action v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			// Anything other than userdata, such as a bare Lua function, is rejected with the
			// error below.
			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.EvpMissionCloseEvent' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			if (eo.op == LuaInterface.EventOp.Add)
			{
				// Add path: the Lua function is wrapped in a new Action and combined into
				// EvpMissionCloseEvent.
				v = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eo.func);
				ME.Entity.PlayerManager.EvpMissionCloseEvent += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				ev = (System.Action)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "EvpMissionCloseEvent");
				ds = ev.GetInvocationList();
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action)ds[i];
					ld = ev.Target as LuaInterface.LuaDelegate;

					// Remove path: the first handler wrapping the same LuaFunction is removed; its
					// reference is released through DelayDispose and the search ends.
					if (ld != null && ld.func == eo.func)
					{
						ME.Entity.PlayerManager.EvpMissionCloseEvent -= ev;
						state.DelayDispose(ld.func);
						break;
					}
				}

				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for EvpMissionCompleteEvent, using the same add/remove protocol as the other
	/// Action-typed events.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_EvpMissionCompleteEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			System.Action ev = null;
			System.Action v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.EvpMissionCompleteEvent' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			// Each add combines a fresh wrapper; duplicates are allowed and need matching
			// removals.
			if (eo.op == LuaInterface.EventOp.Add)
			{
				v = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eo.func);
				ME.Entity.PlayerManager.EvpMissionCompleteEvent += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				// The remove path looks the event up by name, so this string must stay identical
				// to the event's C# name.
				ev = (System.Action)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "EvpMissionCompleteEvent");
				ds = ev.GetInvocationList();
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action)ds[i];
					ld = ev.Target as LuaInterface.LuaDelegate;

					if (ld != null && ld.func == eo.func)
					{
						ME.Entity.PlayerManager.EvpMissionCompleteEvent -= ev;
						state.DelayDispose(ld.func);
						break;
					}
				}

				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for EVPRefreshEvent, using the add/remove protocol for Action-typed events.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_EVPRefreshEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			System.Action ev = null;
			System.Action v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.EVPRefreshEvent' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			if (eo.op == LuaInterface.EventOp.Add)
			{
				// The wrapper is built as a parameterless Action, matching the event's delegate
				// type.
				v = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eo.func);
				ME.Entity.PlayerManager.EVPRefreshEvent += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				ev = (System.Action)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "EVPRefreshEvent");
				ds = ev.GetInvocationList();
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				// Walks the invocation list in order and stops at the first handler wrapping the
				// same Lua function.
				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action)ds[i];
					ld = ev.Target as LuaInterface.LuaDelegate;

					if (ld != null && ld.func == eo.func)
					{
						ME.Entity.PlayerManager.EVPRefreshEvent -= ev;
						state.DelayDispose(ld.func);
						break;
					}
				}

				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for getMailEvent. Lua can only add or remove handlers through it, unlike the
	/// assignable getMailHandle field.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_getMailEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			System.Action ev = null;
			System.Action v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.getMailEvent' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			if (eo.op == LuaInterface.EventOp.Add)
			{
				v = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eo.func);
				ME.Entity.PlayerManager.getMailEvent += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				// Fetches the current delegate under the name getMailEvent so the handler list can
				// be searched for the wrapper to remove.
				ev = (System.Action)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "getMailEvent");
				ds = ev.GetInvocationList();
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action)ds[i];
					ld = ev.Target as LuaInterface.LuaDelegate;

					if (ld != null && ld.func == eo.func)
					{
						ME.Entity.PlayerManager.getMailEvent -= ev;
						state.DelayDispose(ld.func);
						break;
					}
				}

				// The EventObject's own function reference is released once the remove request has
				// been handled.
				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for wardrobeRefreshEvent, using the add/remove protocol for Action-typed events.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_wardrobeRefreshEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			System.Action ev = null;
			System.Action v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.wardrobeRefreshEvent' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			if (eo.op == LuaInterface.EventOp.Add)
			{
				v = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eo.func);
				ME.Entity.PlayerManager.wardrobeRefreshEvent += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				// The event name passed here must match the C# event, because the handler list is
				// looked up by that name.
				ev = (System.Action)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "wardrobeRefreshEvent");
				ds = ev.GetInvocationList();
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action)ds[i];
					ld = ev.Target as LuaInterface.LuaDelegate;

					// Only a LuaDelegate holding the same LuaFunction counts as a match, so C#
					// subscribers stay attached.
					if (ld != null && ld.func == eo.func)
					{
						ME.Entity.PlayerManager.wardrobeRefreshEvent -= ev;
						state.DelayDispose(ld.func);
						break;
					}
				}

				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for equipWardrobeRefreshEvent, using the add/remove protocol for Action-typed events.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_equipWardrobeRefreshEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			System.Action ev = null;
			System.Action v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.equipWardrobeRefreshEvent' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			if (eo.op == LuaInterface.EventOp.Add)
			{
				// Add path: the Lua function is wrapped in a new Action each time, so repeated
				// adds stack up.
				v = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eo.func);
				ME.Entity.PlayerManager.equipWardrobeRefreshEvent += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				ev = (System.Action)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "equipWardrobeRefreshEvent");
				ds = ev.GetInvocationList();
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action)ds[i];
					ld = ev.Target as LuaInterface.LuaDelegate;

					if (ld != null && ld.func == eo.func)
					{
						// Removes exactly one matching wrapper and defers release of its function
						// before leaving the loop.
						ME.Entity.PlayerManager.equipWardrobeRefreshEvent -= ev;
						state.DelayDispose(ld.func);
						break;
					}
				}

				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for panoplyUseSettingChangeEvent, using the add/remove protocol for Action-typed
	/// events.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_panoplyUseSettingChangeEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			System.Action ev = null;
			System.Action v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.panoplyUseSettingChangeEvent' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			if (eo.op == LuaInterface.EventOp.Add)
			{
				v = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eo.func);
				ME.Entity.PlayerManager.panoplyUseSettingChangeEvent += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				// Fetches the event's delegate by name so the remove path can scan its invocation
				// list.
				ev = (System.Action)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "panoplyUseSettingChangeEvent");
				ds = ev.GetInvocationList();
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action)ds[i];
					ld = ev.Target as LuaInterface.LuaDelegate;

					if (ld != null && ld.func == eo.func)
					{
						ME.Entity.PlayerManager.panoplyUseSettingChangeEvent -= ev;
						state.DelayDispose(ld.func);
						break;
					}
				}

				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for panoplyPreviewEvent, using the add/remove protocol for Action-typed events.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_panoplyPreviewEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			System.Action ev = null;
			System.Action v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.panoplyPreviewEvent' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			if (eo.op == LuaInterface.EventOp.Add)
			{
				// Wraps the carried Lua function as an Action and adds it to panoplyPreviewEvent.
				v = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eo.func);
				ME.Entity.PlayerManager.panoplyPreviewEvent += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				ev = (System.Action)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "panoplyPreviewEvent");
				ds = ev.GetInvocationList();
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action)ds[i];
					ld = ev.Target as LuaInterface.LuaDelegate;

					// A handler counts as a match only when its LuaDelegate target holds the same
					// LuaFunction as the request.
					if (ld != null && ld.func == eo.func)
					{
						ME.Entity.PlayerManager.panoplyPreviewEvent -= ev;
						state.DelayDispose(ld.func);
						break;
					}
				}

				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for panoplyEquipEvent, using the add/remove protocol for Action-typed events.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_panoplyEquipEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			System.Action ev = null;
			System.Action v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.panoplyEquipEvent' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			if (eo.op == LuaInterface.EventOp.Add)
			{
				// Each add creates its own wrapper, so the same function added twice is called
				// twice per raise.
				v = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eo.func);
				ME.Entity.PlayerManager.panoplyEquipEvent += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				ev = (System.Action)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "panoplyEquipEvent");
				ds = ev.GetInvocationList();
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action)ds[i];
					ld = ev.Target as LuaInterface.LuaDelegate;

					if (ld != null && ld.func == eo.func)
					{
						ME.Entity.PlayerManager.panoplyEquipEvent -= ev;
						state.DelayDispose(ld.func);
						break;
					}
				}

				// The request's function reference is disposed even when no matching handler was
				// removed.
				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for panoplyUnEquipEvent, using the add/remove protocol for Action-typed events.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_panoplyUnEquipEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			System.Action ev = null;
			System.Action v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.panoplyUnEquipEvent' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			if (eo.op == LuaInterface.EventOp.Add)
			{
				v = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eo.func);
				ME.Entity.PlayerManager.panoplyUnEquipEvent += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				// Looks up panoplyUnEquipEvent by name to get the delegate whose invocation list
				// is searched.
				ev = (System.Action)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "panoplyUnEquipEvent");
				ds = ev.GetInvocationList();
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action)ds[i];
					ld = ev.Target as LuaInterface.LuaDelegate;

					if (ld != null && ld.func == eo.func)
					{
						ME.Entity.PlayerManager.panoplyUnEquipEvent -= ev;
						state.DelayDispose(ld.func);
						break;
					}
				}

				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for RedPointChangeHandler. Despite the name it is an event of type Action and follows
	/// the same add/remove protocol.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_RedPointChangeHandler(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			System.Action ev = null;
			System.Action v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.RedPointChangeHandler' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			if (eo.op == LuaInterface.EventOp.Add)
			{
				// Add path: a new Action wrapping the Lua function is combined into
				// RedPointChangeHandler.
				v = (System.Action)DelegateFactory.CreateDelegate(typeof(System.Action), eo.func);
				ME.Entity.PlayerManager.RedPointChangeHandler += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				ev = (System.Action)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "RedPointChangeHandler");
				ds = ev.GetInvocationList();
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action)ds[i];
					ld = ev.Target as LuaInterface.LuaDelegate;

					// The first wrapper holding the same LuaFunction is removed, and its reference
					// goes through DelayDispose.
					if (ld != null && ld.func == eo.func)
					{
						ME.Entity.PlayerManager.RedPointChangeHandler -= ev;
						state.DelayDispose(ld.func);
						break;
					}
				}

				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Setter for SkirmishReportsChanged. It follows the same add/remove protocol but with
	/// EventHandler as the delegate type throughout.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_SkirmishReportsChanged(System.IntPtr L)
	{
		try
		{
			LuaInterface.EventObject eo = null;
			// Both locals are typed EventHandler, matching the event; casting the fetched delegate
			// to Action instead would fail.
			System.EventHandler ev = null;
			System.EventHandler v = null;
			LuaInterface.LuaDelegate ld = null;
			System.Delegate[] ds = null;

			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eo = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'ME.Entity.PlayerManager.SkirmishReportsChanged' can only appear on the left hand side of += or -= when used outside of the type 'ME.Entity.PlayerManager'");
			}

			if (eo.op == LuaInterface.EventOp.Add)
			{
				// DelegateFactory builds an EventHandler wrapper, so the Lua function is called
				// with the sender and event arguments passed by whoever raises the event.
				v = (System.EventHandler)DelegateFactory.CreateDelegate(typeof(System.EventHandler), eo.func);
				ME.Entity.PlayerManager.SkirmishReportsChanged += v;
			}
			else if (eo.op == LuaInterface.EventOp.Sub)
			{
				// Fetches the current EventHandler for SkirmishReportsChanged by name to search
				// its subscribers.
				ev = (System.EventHandler)LuaInterface.LuaMisc.GetEventHandler(null, typeof(ME.Entity.PlayerManager), "SkirmishReportsChanged");
				ds = ev.GetInvocationList();
				LuaInterface.LuaState state = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					// Each entry of the invocation list is cast back to EventHandler before its
					// target is examined.
					ev = (System.EventHandler)ds[i];
					ld = ev.Target as LuaInterface.LuaDelegate;

					if (ld != null && ld.func == eo.func)
					{
						// Removes the first matching Lua subscriber and defers release of its
						// function; any further duplicates stay attached.
						ME.Entity.PlayerManager.SkirmishReportsChanged -= ev;
						state.DelayDispose(ld.func);
						break;
					}
				}

				eo.func.Dispose();
			}

			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
