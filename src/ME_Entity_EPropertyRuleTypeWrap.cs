/*
 * Exposes the C# enum ME.Entity.EPropertyRuleType to Lua scripts through the LuaInterface/ToLua
 * binding layer. Scripts can read its members by name and can turn plain numbers into the enum.
 * Register runs against a LuaState and, between BeginEnum and EndEnum, binds each member name to a
 * static getter and adds the IntToEnum converter. When a script later reads one of those names,
 * the runtime calls the matching getter, which pushes that one enum value onto the Lua stack and
 * reports one result. The class keeps no state; each value comes straight from the enum definition
 * at call time.
 */
using System;
using LuaInterface;

/// <summary>
/// Serves only as a container for the static registration routine and its callbacks. It declares no
/// field, so nothing needs initialising or keeping in sync between calls, and each LuaState passed
/// to Register gets its own bindings.
/// </summary>
public class ME_Entity_EPropertyRuleTypeWrap
{
	/// <summary>
	/// An instance carries no data and no member needs one; Register and all callbacks are static,
	/// so constructing this type has no effect on the Lua bindings.
	/// </summary>
	public ME_Entity_EPropertyRuleTypeWrap()
	{
	}

	/// <summary>
	/// Must run before any Lua script indexes the enum table, because scripts can only see the
	/// names bound here. Each RegVar pairs a Lua-visible string with a getter delegate, so exposing
	/// a new enum member to Lua takes three matching edits: the enum itself, a getter below, and a
	/// RegVar line inside this block.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Opens the table for the enum type. Every RegVar and RegFunction up to EndEnum attaches
		// to that table, so moving a registration above this call or below EndEnum would take it
		// out of the enum's scope.
		L.BeginEnum(typeof(ME.Entity.EPropertyRuleType));
		// The string is the key Lua code writes, and the second argument is the method run when
		// that key is read. The null third argument registers no setter, so Lua is given no path
		// that writes back to an enum value.
		L.RegVar("None", get_None, null);
		// Throughout this list the string and the member pushed by its getter are kept identical.
		// The compiler cannot check that pairing because any member name is a valid target, so a
		// mismatched pair would still build and would silently hand Lua a different value under
		// that name.
		L.RegVar("StrAdd", get_StrAdd, null);
		L.RegVar("AgiAdd", get_AgiAdd, null);
		L.RegVar("IntAdd", get_IntAdd, null);
		L.RegVar("StaAdd", get_StaAdd, null);
		// Names ending in Abs and Rel are separate enum members with separate getters, each
		// registered on its own line; removing one line takes only that name away from Lua while
		// the C# member stays.
		L.RegVar("HitPointAbs", get_HitPointAbs, null);
		L.RegVar("HitPointRel", get_HitPointRel, null);
		L.RegVar("ArmorAbs", get_ArmorAbs, null);
		L.RegVar("ArmorRel", get_ArmorRel, null);
		L.RegVar("MoveSpeedRel", get_MoveSpeedRel, null);
		L.RegVar("CriticalProb", get_CriticalProb, null);
		L.RegVar("TimeScale", get_TimeScale, null);
		L.RegVar("AddSpell", get_AddSpell, null);
		L.RegVar("SizeScale", get_SizeScale, null);
		L.RegVar("SpecialPointAddAmp", get_SpecialPointAddAmp, null);
		L.RegVar("SpecialPointSubAmp", get_SpecialPointSubAmp, null);
		L.RegVar("CriticalAdd", get_CriticalAdd, null);
		L.RegVar("PhysicalDamageRel", get_PhysicalDamageRel, null);
		L.RegVar("CameraTransSpeedSmooth", get_CameraTransSpeedSmooth, null);
		// A long name is still a single string key; Lua must use it with exactly this spelling and
		// case, since the lookup matches the whole string.
		L.RegVar("ActivateNextOnHitPointChanged", get_ActivateNextOnHitPointChanged, null);
		L.RegVar("MagicDamageRel", get_MagicDamageRel, null);
		L.RegVar("PhysicalDamageAbs", get_PhysicalDamageAbs, null);
		L.RegVar("MagicDamageAbs", get_MagicDamageAbs, null);
		L.RegVar("RecoverAmp", get_RecoverAmp, null);
		L.RegVar("Recover", get_Recover, null);
		L.RegVar("RecoverInt", get_RecoverInt, null);
		L.RegVar("BasicPropertiesAbs", get_BasicPropertiesAbs, null);
		L.RegVar("AnyResistRel", get_AnyResistRel, null);
		L.RegVar("MoveSpeedAbs", get_MoveSpeedAbs, null);
		L.RegVar("SpecialRecover", get_SpecialRecover, null);
		L.RegVar("SpecialRecoverInt", get_SpecialRecoverInt, null);
		L.RegVar("WeaponMagic", get_WeaponMagic, null);
		L.RegVar("SpecialRecoverAmp", get_SpecialRecoverAmp, null);
		L.RegVar("HitPointOnEnergyChanged", get_HitPointOnEnergyChanged, null);
		// The DamageRel entries from here through DecoratorDamageRel bind one name per member in
		// the same form as the rest; the Weapon variants further down are different members with
		// getters of their own.
		L.RegVar("HumanDamageRel", get_HumanDamageRel, null);
		L.RegVar("UndeadDamageRel", get_UndeadDamageRel, null);
		L.RegVar("DragonDamageRel", get_DragonDamageRel, null);
		L.RegVar("MachineryDamageRel", get_MachineryDamageRel, null);
		L.RegVar("BeastDamageRel", get_BeastDamageRel, null);
		L.RegVar("ElementDamageRel", get_ElementDamageRel, null);
		L.RegVar("InsectDamageRel", get_InsectDamageRel, null);
		L.RegVar("DaemonDamageRel", get_DaemonDamageRel, null);
		L.RegVar("AnyDamageRel", get_AnyDamageRel, null);
		L.RegVar("CreatureDamageRel", get_CreatureDamageRel, null);
		L.RegVar("BuildingDamageRel", get_BuildingDamageRel, null);
		L.RegVar("ZombieDamageRel", get_ZombieDamageRel, null);
		L.RegVar("DecoratorDamageRel", get_DecoratorDamageRel, null);
		L.RegVar("WeaponHitPointSteal", get_WeaponHitPointSteal, null);
		L.RegVar("PhysicalReduceAbs", get_PhysicalReduceAbs, null);
		L.RegVar("MagicReduceAbs", get_MagicReduceAbs, null);
		L.RegVar("MagicResist", get_MagicResist, null);
		L.RegVar("PhysicalResist", get_PhysicalResist, null);
		L.RegVar("WeaponDamageAbs", get_WeaponDamageAbs, null);
		L.RegVar("WeaponDamageRel", get_WeaponDamageRel, null);
		L.RegVar("WeaponBuff", get_WeaponBuff, null);
		L.RegVar("WeaponBuffSelf", get_WeaponBuffSelf, null);
		L.RegVar("HitPointStealRel", get_HitPointStealRel, null);
		L.RegVar("AmpSpellSpeed", get_AmpSpellSpeed, null);
		L.RegVar("WeaponSpeed", get_WeaponSpeed, null);
		L.RegVar("EnergyMaxAbs", get_EnergyMaxAbs, null);
		L.RegVar("EnergyRecover", get_EnergyRecover, null);
		L.RegVar("EnergyRecoverInt", get_EnergyRecoverInt, null);
		L.RegVar("SpellHitPointStealRel", get_SpellHitPointStealRel, null);
		L.RegVar("EnergyRecoverAmp", get_EnergyRecoverAmp, null);
		L.RegVar("AmpAnySpellSpeed", get_AmpAnySpellSpeed, null);
		L.RegVar("WeaponHitPointCondSteal", get_WeaponHitPointCondSteal, null);
		// SpellOnStrike and SpellOnStriken differ by one letter yet are separate keys bound to
		// separate getters, so a script must spell the one it means exactly.
		L.RegVar("SpellOnStrike", get_SpellOnStrike, null);
		L.RegVar("SpellOnStriken", get_SpellOnStriken, null);
		L.RegVar("SpellStrikePower", get_SpellStrikePower, null);
		L.RegVar("AnySpellStrikePower", get_AnySpellStrikePower, null);
		L.RegVar("EnergyOnStriken", get_EnergyOnStriken, null);
		L.RegVar("EnergyOnCriticalStriken", get_EnergyOnCriticalStriken, null);
		L.RegVar("AnyDamageAbs", get_AnyDamageAbs, null);
		L.RegVar("FormulaEnergyOnStriken", get_FormulaEnergyOnStriken, null);
		L.RegVar("NewShape", get_NewShape, null);
		L.RegVar("NewActor", get_NewActor, null);
		L.RegVar("HealOnStrike", get_HealOnStrike, null);
		L.RegVar("VolatileState", get_VolatileState, null);
		L.RegVar("WeaponExtraHit", get_WeaponExtraHit, null);
		L.RegVar("EnergyOnCritStrike", get_EnergyOnCritStrike, null);
		L.RegVar("SelfBuffOnCritStrike", get_SelfBuffOnCritStrike, null);
		L.RegVar("ExtendBuffTime", get_ExtendBuffTime, null);
		L.RegVar("NoEnergyConsumption", get_NoEnergyConsumption, null);
		L.RegVar("EnergyOnStrike", get_EnergyOnStrike, null);
		L.RegVar("SpellCooldownRate", get_SpellCooldownRate, null);
		L.RegVar("BuffOnHealStriken", get_BuffOnHealStriken, null);
		L.RegVar("Buff", get_Buff, null);
		// Sta2TypedDamage is bound here while the other ...2TypedDamage names come later in the
		// list; each name has its own key and getter, so its position in this list does not change
		// which value it yields.
		L.RegVar("Sta2TypedDamage", get_Sta2TypedDamage, null);
		L.RegVar("MagicArmorAbs", get_MagicArmorAbs, null);
		L.RegVar("MagicArmorRel", get_MagicArmorRel, null);
		L.RegVar("DodgeRel", get_DodgeRel, null);
		L.RegVar("Aura", get_Aura, null);
		// Each WeaponDamageRel entry here mirrors a DamageRel name registered above, yet points at
		// a distinct member and getter; a script must use the exact string to reach the weapon
		// form.
		L.RegVar("HumanWeaponDamageRel", get_HumanWeaponDamageRel, null);
		L.RegVar("UndeadWeaponDamageRel", get_UndeadWeaponDamageRel, null);
		L.RegVar("DragonWeaponDamageRel", get_DragonWeaponDamageRel, null);
		L.RegVar("MachineryWeaponDamageRel", get_MachineryWeaponDamageRel, null);
		L.RegVar("BeastWeaponDamageRel", get_BeastWeaponDamageRel, null);
		L.RegVar("ElementWeaponDamageRel", get_ElementWeaponDamageRel, null);
		L.RegVar("InsectWeaponDamageRel", get_InsectWeaponDamageRel, null);
		L.RegVar("DaemonWeaponDamageRel", get_DaemonWeaponDamageRel, null);
		L.RegVar("AnyWeaponDamageRel", get_AnyWeaponDamageRel, null);
		L.RegVar("CreatureWeaponDamageRel", get_CreatureWeaponDamageRel, null);
		L.RegVar("BuildingWeaponDamageRel", get_BuildingWeaponDamageRel, null);
		L.RegVar("ZombieWeaponDamageRel", get_ZombieWeaponDamageRel, null);
		L.RegVar("DecoratorWeaponDamageRel", get_DecoratorWeaponDamageRel, null);
		L.RegVar("Str2TypedDamage", get_Str2TypedDamage, null);
		L.RegVar("Agi2TypedDamage", get_Agi2TypedDamage, null);
		L.RegVar("Int2TypedDamage", get_Int2TypedDamage, null);
		L.RegVar("HealAmp", get_HealAmp, null);
		// The VState prefix is part of each Lua key, so scripts must include it when reading these
		// three names.
		L.RegVar("VStateCritProb", get_VStateCritProb, null);
		L.RegVar("VStateDamageAmp", get_VStateDamageAmp, null);
		L.RegVar("SpellOnSelfDie", get_SpellOnSelfDie, null);
		L.RegVar("VStateSpellOnTargetDie", get_VStateSpellOnTargetDie, null);
		L.RegVar("EnergyOnDodge", get_EnergyOnDodge, null);
		L.RegVar("HealOnDodge", get_HealOnDodge, null);
		L.RegVar("WeaponPhysicalPowerValue", get_WeaponPhysicalPowerValue, null);
		L.RegVar("WeaponMagicPowerValue", get_WeaponMagicPowerValue, null);
		L.RegVar("WeaponAnyPowerValue", get_WeaponAnyPowerValue, null);
		// The Soldier entries follow the same read-only pattern; each string maps to the getter of
		// the member with the identical name.
		L.RegVar("SoldierHitPointAbs", get_SoldierHitPointAbs, null);
		L.RegVar("SoldierDamageAbs", get_SoldierDamageAbs, null);
		L.RegVar("SoldierArmorAbs", get_SoldierArmorAbs, null);
		L.RegVar("SoldierMagicArmorAbs", get_SoldierMagicArmorAbs, null);
		L.RegVar("SoldierAddSpell", get_SoldierAddSpell, null);
		L.RegVar("SummonCountAmp", get_SummonCountAmp, null);
		L.RegVar("SpellCoolingAmp", get_SpellCoolingAmp, null);
		L.RegVar("RemoteSpellDamageAmp", get_RemoteSpellDamageAmp, null);
		L.RegVar("PhysicalDamageHitRel", get_PhysicalDamageHitRel, null);
		L.RegVar("MagicDamageHitRel", get_MagicDamageHitRel, null);
		L.RegVar("HitSummonAt", get_HitSummonAt, null);
		L.RegVar("BuffOnStriken", get_BuffOnStriken, null);
		// Skill is the last member bound. A member added to the enum stays invisible to Lua until
		// a RegVar line for it is placed before EndEnum, together with a getter like those below.
		L.RegVar("Skill", get_Skill, null);
		// Registered as a callable function on the same table rather than as a read-only variable,
		// so Lua calls it with a numeric argument instead of reading it as a field.
		L.RegFunction("IntToEnum", IntToEnum);
		// Closes the table opened by BeginEnum. The BeginEnum/EndEnum pair must stay balanced, and
		// no registration for this enum belongs after this call.
		L.EndEnum();
	}

	/// <summary>
	/// Lua calls these getters from native code through a function pointer. The attribute names the
	/// delegate type so that ahead-of-time builds such as IL2CPP can produce a native entry point
	/// for this static method; without it, such a build cannot call back into it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		// Pushes the enum value onto the Lua stack of the state passed in L. The getter reads
		// nothing from the stack and ignores any arguments Lua supplied.
		ToLua.Push(L, ME.Entity.EPropertyRuleType.None);
		// Tells the Lua runtime how many values on top of the stack are results. The count must
		// match the single push above, so a getter that pushed more or fewer values would need
		// this number changed with it.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_StrAdd(IntPtr L)
	{
		// Each read from Lua runs this push again. Because the member is referenced by name, a
		// change to the enum's numeric values takes effect after a rebuild without touching this
		// wrapper.
		ToLua.Push(L, ME.Entity.EPropertyRuleType.StrAdd);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AgiAdd(IntPtr L)
	{
		// Every getter follows the same form: the callback attribute, one push of a fixed member,
		// and a return count of one. A getter for a new member can be copied from any of them by
		// changing only the member name.
		ToLua.Push(L, ME.Entity.EPropertyRuleType.AgiAdd);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IntAdd(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.IntAdd);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_StaAdd(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.StaAdd);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HitPointAbs(IntPtr L)
	{
		// The member pushed here must be the one whose name was bound to this getter in Register;
		// the string HitPointAbs there and this member form one pair.
		ToLua.Push(L, ME.Entity.EPropertyRuleType.HitPointAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HitPointRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.HitPointRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ArmorAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.ArmorAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ArmorRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.ArmorRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MoveSpeedRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.MoveSpeedRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CriticalProb(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.CriticalProb);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TimeScale(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.TimeScale);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AddSpell(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.AddSpell);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SizeScale(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SizeScale);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpecialPointAddAmp(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SpecialPointAddAmp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpecialPointSubAmp(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SpecialPointSubAmp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CriticalAdd(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.CriticalAdd);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PhysicalDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.PhysicalDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CameraTransSpeedSmooth(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.CameraTransSpeedSmooth);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ActivateNextOnHitPointChanged(IntPtr L)
	{
		// Pushed like any plain value; reading this name from Lua only yields the value and runs
		// nothing else.
		ToLua.Push(L, ME.Entity.EPropertyRuleType.ActivateNextOnHitPointChanged);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MagicDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.MagicDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PhysicalDamageAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.PhysicalDamageAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MagicDamageAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.MagicDamageAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RecoverAmp(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.RecoverAmp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Recover(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.Recover);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RecoverInt(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.RecoverInt);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BasicPropertiesAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.BasicPropertiesAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AnyResistRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.AnyResistRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MoveSpeedAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.MoveSpeedAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpecialRecover(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SpecialRecover);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpecialRecoverInt(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SpecialRecoverInt);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WeaponMagic(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.WeaponMagic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpecialRecoverAmp(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SpecialRecoverAmp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HitPointOnEnergyChanged(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.HitPointOnEnergyChanged);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HumanDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.HumanDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UndeadDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.UndeadDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DragonDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.DragonDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MachineryDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.MachineryDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BeastDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.BeastDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ElementDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.ElementDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InsectDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.InsectDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DaemonDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.DaemonDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AnyDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.AnyDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CreatureDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.CreatureDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BuildingDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.BuildingDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ZombieDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.ZombieDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DecoratorDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.DecoratorDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WeaponHitPointSteal(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.WeaponHitPointSteal);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PhysicalReduceAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.PhysicalReduceAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MagicReduceAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.MagicReduceAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MagicResist(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.MagicResist);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PhysicalResist(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.PhysicalResist);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WeaponDamageAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.WeaponDamageAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.WeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WeaponBuff(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.WeaponBuff);
		// WeaponBuff and WeaponBuffSelf are pushed by two separate getters, each tied to its own
		// registered name.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WeaponBuffSelf(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.WeaponBuffSelf);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HitPointStealRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.HitPointStealRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AmpSpellSpeed(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.AmpSpellSpeed);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WeaponSpeed(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.WeaponSpeed);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnergyMaxAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.EnergyMaxAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnergyRecover(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.EnergyRecover);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnergyRecoverInt(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.EnergyRecoverInt);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpellHitPointStealRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SpellHitPointStealRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnergyRecoverAmp(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.EnergyRecoverAmp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AmpAnySpellSpeed(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.AmpAnySpellSpeed);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WeaponHitPointCondSteal(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.WeaponHitPointCondSteal);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpellOnStrike(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SpellOnStrike);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpellOnStriken(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SpellOnStriken);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpellStrikePower(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SpellStrikePower);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AnySpellStrikePower(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.AnySpellStrikePower);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnergyOnStriken(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.EnergyOnStriken);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnergyOnCriticalStriken(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.EnergyOnCriticalStriken);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AnyDamageAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.AnyDamageAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FormulaEnergyOnStriken(IntPtr L)
	{
		// L is the raw state pointer handed in by the runtime, so the push lands on the stack of
		// whichever Lua thread or coroutine performed the read.
		ToLua.Push(L, ME.Entity.EPropertyRuleType.FormulaEnergyOnStriken);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_NewShape(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.NewShape);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_NewActor(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.NewActor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HealOnStrike(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.HealOnStrike);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_VolatileState(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.VolatileState);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WeaponExtraHit(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.WeaponExtraHit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnergyOnCritStrike(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.EnergyOnCritStrike);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SelfBuffOnCritStrike(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SelfBuffOnCritStrike);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ExtendBuffTime(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.ExtendBuffTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_NoEnergyConsumption(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.NoEnergyConsumption);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnergyOnStrike(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.EnergyOnStrike);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpellCooldownRate(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SpellCooldownRate);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BuffOnHealStriken(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.BuffOnHealStriken);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Buff(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.Buff);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Sta2TypedDamage(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.Sta2TypedDamage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MagicArmorAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.MagicArmorAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MagicArmorRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.MagicArmorRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DodgeRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.DodgeRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Aura(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.Aura);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HumanWeaponDamageRel(IntPtr L)
	{
		// Weapon-specific getters like this one use the same push as the general DamageRel
		// getters; only the member differs, which is why both name lists in Register must each
		// point at their own getter.
		ToLua.Push(L, ME.Entity.EPropertyRuleType.HumanWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UndeadWeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.UndeadWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DragonWeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.DragonWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MachineryWeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.MachineryWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BeastWeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.BeastWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ElementWeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.ElementWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InsectWeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.InsectWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DaemonWeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.DaemonWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AnyWeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.AnyWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CreatureWeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.CreatureWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BuildingWeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.BuildingWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ZombieWeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.ZombieWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DecoratorWeaponDamageRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.DecoratorWeaponDamageRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Str2TypedDamage(IntPtr L)
	{
		// The Str, Agi and Int ...2TypedDamage getters sit together here, while Sta2TypedDamage
		// has its getter earlier; each still pushes exactly its own member.
		ToLua.Push(L, ME.Entity.EPropertyRuleType.Str2TypedDamage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Agi2TypedDamage(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.Agi2TypedDamage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Int2TypedDamage(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.Int2TypedDamage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HealAmp(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.HealAmp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_VStateCritProb(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.VStateCritProb);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_VStateDamageAmp(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.VStateDamageAmp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpellOnSelfDie(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SpellOnSelfDie);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_VStateSpellOnTargetDie(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.VStateSpellOnTargetDie);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EnergyOnDodge(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.EnergyOnDodge);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HealOnDodge(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.HealOnDodge);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WeaponPhysicalPowerValue(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.WeaponPhysicalPowerValue);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WeaponMagicPowerValue(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.WeaponMagicPowerValue);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WeaponAnyPowerValue(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.WeaponAnyPowerValue);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SoldierHitPointAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SoldierHitPointAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SoldierDamageAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SoldierDamageAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SoldierArmorAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SoldierArmorAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SoldierMagicArmorAbs(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SoldierMagicArmorAbs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SoldierAddSpell(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SoldierAddSpell);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SummonCountAmp(IntPtr L)
	{
		// Getters receive only the state pointer and keep no reference to it after returning, so
		// the same static method serves every LuaState that Register was called on.
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SummonCountAmp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SpellCoolingAmp(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.SpellCoolingAmp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RemoteSpellDamageAmp(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.RemoteSpellDamageAmp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PhysicalDamageHitRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.PhysicalDamageHitRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MagicDamageHitRel(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.MagicDamageHitRel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HitSummonAt(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.HitSummonAt);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BuffOnStriken(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.BuffOnStriken);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Skill(IntPtr L)
	{
		ToLua.Push(L, ME.Entity.EPropertyRuleType.Skill);
		// Skill is the last named getter; IntToEnum below is the only callback that reads input
		// from the Lua stack.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// Reads the first argument. lua_tonumber yields a double and gives 0 when the argument is
		// missing or cannot be converted, while numeric strings such as "5" do convert. The cast
		// to int truncates toward zero, so 7.9 becomes 7 and -2.5 becomes -2; for doubles outside
		// the int range the C# conversion result is unspecified.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// Casting an int to an enum in C# performs no check. A number with no named member, say
		// 9999, still produces an EPropertyRuleType holding 9999; Enum.IsDefined can tell such
		// values apart from named ones.
		ME.Entity.EPropertyRuleType o = (ME.Entity.EPropertyRuleType)arg0;
		// Uses the same ToLua.Push call as the getters, so the converted value reaches Lua in the
		// same form as a value read from one of the named fields.
		ToLua.Push(L, o);
		// Reports one result, the converted enum value. The argument remains below it on the
		// stack, and the runtime discards it when the call returns.
		return 1;
	}
}
