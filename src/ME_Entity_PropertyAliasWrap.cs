/// <summary>
/// This class is a static binding that exposes fixed string labels to Lua. It holds no state, so
/// Register can be called once for each LuaState it is given. Each field name maps to a getter that
/// always returns the same literal label.
/// </summary>
public class ME_Entity_PropertyAliasWrap
{
	/// <summary>
	/// Register must run before any Lua script reads PropertyAlias. Until this has run, the global
	/// table the fields hang on does not exist for that state.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// Registration must sit between BeginStaticLibs and EndStaticLibs. The RegVar calls attach
		// their fields to the table that BeginStaticLibs opened, under the global name
		// PropertyAlias. Calling RegVar outside that pair would register the fields on some other
		// table.
		L.BeginStaticLibs("PropertyAlias");
		// The first argument of each RegVar is the field name that Lua code reads, for example
		// PropertyAlias.Exp. The second is the getter, and null is passed as the setter. With no
		// setter, writing a field from Lua has no setter to call, which is what keeps the table
		// read-only.
		L.RegVar("Exp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Exp), null);
		L.RegVar("PropertyPoints", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_PropertyPoints), null);
		L.RegVar("StrengthBase", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_StrengthBase), null);
		L.RegVar("AgilityBase", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_AgilityBase), null);
		L.RegVar("IntelligenceBase", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_IntelligenceBase), null);
		L.RegVar("StaminaBase", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_StaminaBase), null);
		L.RegVar("StrengthAdd", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_StrengthAdd), null);
		L.RegVar("AgilityAdd", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_AgilityAdd), null);
		L.RegVar("IntelligenceAdd", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_IntelligenceAdd), null);
		L.RegVar("StaminaAdd", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_StaminaAdd), null);
		L.RegVar("GoldStorage", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_GoldStorage), null);
		L.RegVar("ElixirStorage", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_ElixirStorage), null);
		L.RegVar("GuardMonster", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_GuardMonster), null);
		L.RegVar("Gold", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Gold), null);
		L.RegVar("Elixir", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Elixir), null);
		L.RegVar("Gem", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Gem), null);
		// Snorch and SnorchMax are a current value and an upper bound registered side by side. The
		// same pattern holds for Energy/EnergyMax, Pean/PeanMax and HitPoint/HitPointMax.
		L.RegVar("Snorch", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Snorch), null);
		L.RegVar("SnorchMax", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_SnorchMax), null);
		L.RegVar("ProtectTime", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_ProtectTime), null);
		L.RegVar("Cup", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Cup), null);
		L.RegVar("HighCup", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_HighCup), null);
		L.RegVar("Stars", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Stars), null);
		L.RegVar("BattleProgress", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_BattleProgress), null);
		L.RegVar("BattleHitPoint", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_BattleHitPoint), null);
		L.RegVar("BattleHitPointMax", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_BattleHitPointMax), null);
		L.RegVar("BattleGoldHave", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_BattleGoldHave), null);
		L.RegVar("BattleElixirHave", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_BattleElixirHave), null);
		// The field names BattleGoldStorgeCanLoot and BattleElixirStorgeCanLoot are spelled this
		// way. Lua scripts have to use exactly this spelling.
		L.RegVar("BattleGoldStorgeCanLoot", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_BattleGoldStorgeCanLoot), null);
		// This field name has the same spelling as the line above, and it must be matched exactly
		// from Lua.
		L.RegVar("BattleElixirStorgeCanLoot", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_BattleElixirStorgeCanLoot), null);
		L.RegVar("BattleGoldCollectorCanLoot", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_BattleGoldCollectorCanLoot), null);
		L.RegVar("BattleElixirCollectorCanLoot", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_BattleElixirCollectorCanLoot), null);
		L.RegVar("BattleGoldLoot", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_BattleGoldLoot), null);
		L.RegVar("BattleElixirLoot", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_BattleElixirLoot), null);
		L.RegVar("HitPointProgress", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_HitPointProgress), null);
		L.RegVar("SpellProgress", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_SpellProgress), null);
		L.RegVar("ExtraDamage", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_ExtraDamage), null);
		L.RegVar("DestroyTimer", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_DestroyTimer), null);
		L.RegVar("LifeTimer", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_LifeTimer), null);
		L.RegVar("RebornTimer", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_RebornTimer), null);
		L.RegVar("FakeCorpseDelayTimer", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_FakeCorpseDelayTimer), null);
		L.RegVar("WeaponExtraHit", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_WeaponExtraHit), null);
		L.RegVar("FlashRange", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_FlashRange), null);
		L.RegVar("Strength", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Strength), null);
		L.RegVar("Agility", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Agility), null);
		L.RegVar("Intelligence", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Intelligence), null);
		L.RegVar("Stamina", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Stamina), null);
		L.RegVar("StrengthScale", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_StrengthScale), null);
		L.RegVar("AgilityScale", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_AgilityScale), null);
		L.RegVar("IntelligenceScale", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_IntelligenceScale), null);
		L.RegVar("StaminaScale", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_StaminaScale), null);
		L.RegVar("TimeScale", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_TimeScale), null);
		L.RegVar("SizeScale", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_SizeScale), null);
		L.RegVar("StrengthAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_StrengthAmp), null);
		L.RegVar("AgilityAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_AgilityAmp), null);
		L.RegVar("IntelligenceAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_IntelligenceAmp), null);
		L.RegVar("StaminaAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_StaminaAmp), null);
		L.RegVar("HitPoint", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_HitPoint), null);
		L.RegVar("HitPointMax", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_HitPointMax), null);
		L.RegVar("HitPointBase", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_HitPointBase), null);
		L.RegVar("HitPointAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_HitPointAmp), null);
		L.RegVar("Special", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Special), null);
		L.RegVar("SpecialPointAddAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_SpecialPointAddAmp), null);
		L.RegVar("SpecialPointSubAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_SpecialPointSubAmp), null);
		L.RegVar("Energy", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Energy), null);
		L.RegVar("EnergyMax", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_EnergyMax), null);
		L.RegVar("Pean", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Pean), null);
		L.RegVar("PeanMax", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_PeanMax), null);
		L.RegVar("WeaponPhysicalPowerValue", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_WeaponPhysicalPowerValue), null);
		L.RegVar("WeaponMagicPowerValue", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_WeaponMagicPowerValue), null);
		L.RegVar("WeaponSpeed", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_WeaponSpeed), null);
		L.RegVar("WeaponHitPointSteal", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_WeaponHitPointSteal), null);
		L.RegVar("WeaponEnergySteal", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_WeaponEnergySteal), null);
		L.RegVar("MoveSpeed", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_MoveSpeed), null);
		L.RegVar("MoveSpeedBase", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_MoveSpeedBase), null);
		L.RegVar("MoveSpeedAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_MoveSpeedAmp), null);
		L.RegVar("HealAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_HealAmp), null);
		L.RegVar("Recover", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Recover), null);
		L.RegVar("RecoverAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_RecoverAmp), null);
		L.RegVar("RecoverInt", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_RecoverInt), null);
		L.RegVar("EnergyRecover", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_EnergyRecover), null);
		L.RegVar("EnergyRecoverAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_EnergyRecoverAmp), null);
		L.RegVar("EnergyRecoverInt", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_EnergyRecoverInt), null);
		L.RegVar("SpecialRecover", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_SpecialRecover), null);
		L.RegVar("SpecialRecoverAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_SpecialRecoverAmp), null);
		L.RegVar("SpecialRecoverInt", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_SpecialRecoverInt), null);
		L.RegVar("DodgeProb", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_DodgeProb), null);
		L.RegVar("CriticalProb", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_CriticalProb), null);
		L.RegVar("CriticalAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_CriticalAmp), null);
		L.RegVar("SkipConsumptionProb", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_SkipConsumptionProb), null);
		L.RegVar("SpellCooldownRate", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_SpellCooldownRate), null);
		L.RegVar("RemoteSpellDamageAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_RemoteSpellDamageAmp), null);
		L.RegVar("Physical", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Physical), null);
		L.RegVar("PhysicalAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_PhysicalAmp), null);
		L.RegVar("PhysicalResist", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_PhysicalResist), null);
		L.RegVar("PhysicalReduce", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_PhysicalReduce), null);
		L.RegVar("PhysicalHit", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_PhysicalHit), null);
		L.RegVar("Armor", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Armor), null);
		L.RegVar("ArmorBase", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_ArmorBase), null);
		L.RegVar("ArmorAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_ArmorAmp), null);
		L.RegVar("Magic", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_Magic), null);
		L.RegVar("MagicAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_MagicAmp), null);
		L.RegVar("MagicResist", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_MagicResist), null);
		L.RegVar("MagicReduce", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_MagicReduce), null);
		L.RegVar("MagicArmor", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_MagicArmor), null);
		L.RegVar("MagicArmorBase", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_MagicArmorBase), null);
		L.RegVar("MagicArmorAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_MagicArmorAmp), null);
		L.RegVar("MagicHit", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_MagicHit), null);
		L.RegVar("SummonCountAmp", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_SummonCountAmp), null);
		// ShadowWeakenScale is the last field registered. A new key needs both a RegVar line above
		// EndStaticLibs and a matching getter method.
		L.RegVar("ShadowWeakenScale", new LuaInterface.LuaCSFunction(ME_Entity_PropertyAliasWrap.get_ShadowWeakenScale), null);
		// EndStaticLibs closes the table that BeginStaticLibs opened. Every RegVar call belongs
		// above this line.
		L.EndStaticLibs();
	}

	/// <summary>
	/// The MonoPInvokeCallback attribute lets this static method be called from native Lua code
	/// when the build is compiled ahead of time. Every getter in this class needs it. Without it
	/// the native callback cannot be produced and the call from Lua fails at runtime.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Exp(System.IntPtr L)
	{
		// Every getter pushes exactly one Lua string and returns 1, the count of values left on
		// the Lua stack. The return value must match the number of pushes. A higher count would
		// hand Lua stack slots that were never pushed, and a lower one would drop the label.
		LuaInterface.LuaDLL.lua_pushstring(L, "经验");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PropertyPoints(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "剩余属性点");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_StrengthBase(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "基础力量");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_AgilityBase(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "基础敏捷");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_IntelligenceBase(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "基础智力");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_StaminaBase(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "基础体质");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_StrengthAdd(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "增加力量");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_AgilityAdd(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "增加敏捷");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_IntelligenceAdd(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "增加智力");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_StaminaAdd(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "增加体质");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_GoldStorage(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "金币存储当前");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ElixirStorage(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "原质存储当前");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_GuardMonster(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "驻扎守卫");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Gold(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "金币数量");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Elixir(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "原质数量");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Gem(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "钻石数量");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Snorch(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "蛇兰");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SnorchMax(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "蛇兰上限");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ProtectTime(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "保护盾");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Cup(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "杯数");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_HighCup(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "今日最高杯数");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Stars(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "当前星数");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_BattleProgress(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "战斗进度");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_BattleHitPoint(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "战斗HP");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_BattleHitPointMax(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "战斗HP最大值");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_BattleGoldHave(System.IntPtr L)
	{
		// Several battle labels use a dot inside the string. To Lua this is just a character in
		// one string; it does not make a nested table path.
		LuaInterface.LuaDLL.lua_pushstring(L, "战斗.金币拥有");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_BattleElixirHave(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "战斗.原质拥有");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_BattleGoldStorgeCanLoot(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "战斗.金币库可夺取");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_BattleElixirStorgeCanLoot(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "战斗.原质库可夺取");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_BattleGoldCollectorCanLoot(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "战斗.金币矿可夺取");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_BattleElixirCollectorCanLoot(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "战斗.原质矿可夺取");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_BattleGoldLoot(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "战斗.金币夺取");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_BattleElixirLoot(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "战斗.原质夺取");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_HitPointProgress(System.IntPtr L)
	{
		// Unlike most of its neighbours, this label is the English key itself and not a translated
		// label. Lua code that compares these values sees the same text as the key.
		LuaInterface.LuaDLL.lua_pushstring(L, "HitPointProgress");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SpellProgress(System.IntPtr L)
	{
		// This label is also the English key itself, not a translated label.
		LuaInterface.LuaDLL.lua_pushstring(L, "SpellProgress");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ExtraDamage(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "额外伤害");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_DestroyTimer(System.IntPtr L)
	{
		// Some labels start with an "@@" or "!!" prefix. The prefix is part of the literal string,
		// so any Lua code that matches on the label must include it.
		LuaInterface.LuaDLL.lua_pushstring(L, "@@自动销毁");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_LifeTimer(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "@@自动死亡");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_RebornTimer(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "@@自动复活");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_FakeCorpseDelayTimer(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "@@临时做法_尸体延迟");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_WeaponExtraHit(System.IntPtr L)
	{
		// This label carries the "!!" prefix, and that prefix is part of the string Lua receives.
		LuaInterface.LuaDLL.lua_pushstring(L, "!!普攻额外目标数量");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_FlashRange(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "!!瞬移(状态)距离");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Strength(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "当前力量");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Agility(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "当前敏捷");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Intelligence(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "当前智力");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Stamina(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "当前体质");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_StrengthScale(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "力量对伤害的加成");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_AgilityScale(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "敏捷对伤害的加成");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_IntelligenceScale(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "智力对伤害的加成");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_StaminaScale(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "体质对血量的加成");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_TimeScale(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "逻辑执行速度");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SizeScale(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "模型额外缩放");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_StrengthAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "力量加成%");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_AgilityAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "敏捷加成%");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_IntelligenceAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "智力加成%");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_StaminaAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "体质加成%");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_HitPoint(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "@@当前生命总值");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_HitPointMax(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "@@当前生命上限");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_HitPointBase(System.IntPtr L)
	{
		// A label ending in "(abs)" and one ending in "(%)" appear as a pair for the same base
		// stat. HitPointBase and HitPointAmp are one such pair, as are MoveSpeedBase and
		// MoveSpeedAmp. The suffixes are part of the literal text returned to Lua.
		LuaInterface.LuaDLL.lua_pushstring(L, "基础生命上限(abs)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_HitPointAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "基础生命上限(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Special(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "当前SP(EX)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SpecialPointAddAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "SP获取增效");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SpecialPointSubAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "SP消耗增效");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Energy(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "当前能量");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_EnergyMax(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "当前能量上限");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Pean(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "当前豆豆");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PeanMax(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "当前豆豆上限");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_WeaponPhysicalPowerValue(System.IntPtr L)
	{
		// This label is the English key itself. WeaponMagicPowerValue below follows the same
		// pattern.
		LuaInterface.LuaDLL.lua_pushstring(L, "WeaponPhysicalPowerValue");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_WeaponMagicPowerValue(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "WeaponMagicPowerValue");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_WeaponSpeed(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "武器(普攻)速度");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_WeaponHitPointSteal(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "武器吸血");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_WeaponEnergySteal(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "武器吸蓝");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_MoveSpeed(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "@@当前移动速度");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_MoveSpeedBase(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "基础移动速度(abs)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_MoveSpeedAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "基础移动速度(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_HealAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "治疗效果加成%");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Recover(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "@@生命恢复");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_RecoverAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "生命恢复加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_RecoverInt(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "@@生命恢复间隔");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_EnergyRecover(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "@@能量恢复");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_EnergyRecoverAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "能量恢复加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_EnergyRecoverInt(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "@@能量恢复间隔");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SpecialRecover(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "@@SP恢复");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SpecialRecoverAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "SP恢复加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SpecialRecoverInt(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "@@SP恢复间隔");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_DodgeProb(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "闪避概率");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_CriticalProb(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "致命一击概率");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_CriticalAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "致命一击加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SkipConsumptionProb(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "施法不耗蓝概率(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SpellCooldownRate(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "全局冷却时间加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_RemoteSpellDamageAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "远程伤害加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Physical(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "物理伤害");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PhysicalAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "物理伤害加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PhysicalResist(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "物理抗性(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PhysicalReduce(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "物理减免(abs)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PhysicalHit(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "物理受伤加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Armor(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "当前护甲");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ArmorBase(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "护甲基础");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ArmorAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "护甲加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Magic(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "魔法伤害");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_MagicAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "魔法伤害加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_MagicResist(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "魔法抗性(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_MagicReduce(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "魔法减免(abs)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_MagicArmor(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "魔法护甲当前");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_MagicArmorBase(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "魔法护甲基础");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_MagicArmorAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "魔法护甲加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_MagicHit(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "魔法受伤加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SummonCountAmp(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "召唤数量加成(%)");
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ShadowWeakenScale(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, "分身削弱(%)");
		return 1;
	}
}
