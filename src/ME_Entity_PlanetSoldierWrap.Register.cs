/*
 * Registers PlanetSoldier for Lua. BeginClass opens the class with PlanetEntity named as its base
 * type. Each RegFunction between that call and EndClass binds a Lua-side name to a LuaCSFunction
 * of this class, and EndClass closes the registration.
 */
using LuaInterface;

public partial class ME_Entity_PlanetSoldierWrap
{
	// ME_Entity_PlanetSoldierWrap.cs holds the functions of this wrap; this part registers them.
	public static void Register(LuaState L)
	{
		// PlanetEntity is passed as the base type, so the class is declared to Lua as a subclass
		// of PlanetEntity, as it is in C#.
		L.BeginClass(typeof(ME.Entity.PlanetSoldier), typeof(ME.Entity.PlanetEntity));
		// Each Lua name is the same string as the C# member it calls, the SetServicesFrist
		// spelling included, so scripts must use these exact names.
		L.RegFunction("SetServicesFrist", SetServicesFrist);
		L.RegFunction("GetSpell", GetSpell);
		L.RegFunction("GetSpellById", GetSpellById);
		L.RegFunction("GetSpecial", GetSpecial);
		L.RegFunction("UseSpell", UseSpell);
		L.RegFunction("UseSpecial", UseSpecial);
		L.RegFunction("UseAny", UseAny);
		L.RegFunction("UseSpellWithUsage", UseSpellWithUsage);
		L.RegFunction("UseSpellWithTarget", UseSpellWithTarget);
		L.RegFunction("UseSpellWithRangeAt", UseSpellWithRangeAt);
		L.RegFunction("OpenRange", OpenRange);
		L.RegFunction("CloseRange", CloseRange);
		L.RegFunction("SetSoldierTags", SetSoldierTags);
		L.RegFunction("ClearSoldierTags", ClearSoldierTags);
		L.RegFunction("PushSingleState", PushSingleState);
		L.RegFunction("PullSingleState", PullSingleState);
		L.RegFunction("ClearStates", ClearStates);
		L.RegFunction("CheckStates", CheckStates);
		L.RegFunction("HasMode", HasMode);
		L.RegFunction("SetInternalTags", SetInternalTags);
		L.RegFunction("ClearInternalTags", ClearInternalTags);
		L.RegFunction("HasInternalTags", HasInternalTags);
		L.RegFunction("PlayFx", PlayFx);
		L.RegFunction("PlayFxSrc", PlayFxSrc);
		L.RegFunction("StopFx", StopFx);
		L.RegFunction("SetOutline", SetOutline);
		L.RegFunction("SetTarget", SetTarget);
		L.RegFunction("EnterCombat", EnterCombat);
		L.RegFunction("LeaveCombat", LeaveCombat);
		L.RegFunction("PushShape", PushShape);
		L.RegFunction("PopShape", PopShape);
		L.RegFunction("SetSoldierData", SetSoldierData);
		// Names with a leading underscore are bound like the others and are called from Lua under
		// that same name.
		L.RegFunction("_AddAttacks", _AddAttacks);
		L.RegFunction("_AddSpells", _AddSpells);
		L.RegFunction("ChangeLevel", ChangeLevel);
		L.RegFunction("SetStaging", SetStaging);
		L.RegFunction("CombineActorProxy", CombineActorProxy);
		L.RegFunction("GetBubble", GetBubble);
		L.RegFunction("GetName", GetName);
		L.RegFunction("AddFloat", AddFloat);
		L.RegFunction("SetFloat", SetFloat);
		// Every RegFunction must stay above this call to belong to PlanetSoldier's registration.
		L.EndClass();
	}
}
