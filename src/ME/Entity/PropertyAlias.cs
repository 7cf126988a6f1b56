/*
 * String keys for character, economy and battle properties, grouped by topic. The string value,
 * not the C# identifier, is the key. Renaming a constant is harmless, but editing its text changes
 * which stored entry every user reads or writes. Most values are Chinese text, and a few are
 * English and match their identifier. The constants define no relation between base, added,
 * current and percentage keys; each is a separate name.
 */
namespace ME.Entity
{
    /// <summary>
    /// 属性名称,如果有特殊意义则用特殊符号开开头(让别人知道) :
    /// @@表示内部属性, 不要外部访问
    /// !!表示状态技能
    /// </summary>
    [LuaInterface.LuaBind]
    public static class PropertyAlias
    {
        /// <summary>
        /// Growth keys: experience, unspent attribute points, and the base and added amounts of the
        /// four primary attributes, each as its own entry.
        /// </summary>
        public const string Exp = "经验";
        public const string PropertyPoints = "剩余属性点";
        public const string StrengthBase = "基础力量";
        public const string AgilityBase = "基础敏捷";
        public const string IntelligenceBase = "基础智力";
        public const string StaminaBase = "基础体质";
        public const string StrengthAdd = "增加力量";
        public const string AgilityAdd = "增加敏捷";
        public const string IntelligenceAdd = "增加智力";
        public const string StaminaAdd = "增加体质";
        /// <summary>
        /// Stored amounts and the stationed guard; the two storage keys end in the word for
        /// current.
        /// </summary>
        public const string GoldStorage = "金币存储当前";
        public const string ElixirStorage = "原质存储当前";
        public const string GuardMonster = "驻扎守卫";

        /// <summary>
        /// Player resource and ranking keys, including a capped pair where SnorchMax names the cap
        /// for Snorch.
        /// </summary>
        public const string Gold = "金币数量";
        public const string Elixir = "原质数量";
        public const string Gem = "钻石数量";
        public const string Snorch = "蛇兰";
        public const string SnorchMax = "蛇兰上限";
        public const string ProtectTime = "保护盾";
        public const string Cup = "杯数";
        public const string HighCup = "今日最高杯数";
        public const string Stars = "当前星数";

        /// <summary>
        /// Battle keys; the loot-related ones share a prefix ending in a full stop, which is part
        /// of the literal key text.
        /// </summary>
        public const string BattleProgress = "战斗进度";
        public const string BattleHitPoint = "战斗HP";
        public const string BattleHitPointMax = "战斗HP最大值";
        public const string BattleGoldHave = "战斗.金币拥有";
        public const string BattleElixirHave = "战斗.原质拥有";
        public const string BattleGoldStorgeCanLoot = "战斗.金币库可夺取";
        public const string BattleElixirStorgeCanLoot = "战斗.原质库可夺取";
        public const string BattleGoldCollectorCanLoot = "战斗.金币矿可夺取";
        public const string BattleElixirCollectorCanLoot = "战斗.原质矿可夺取";
        public const string BattleGoldLoot = "战斗.金币夺取";
        public const string BattleElixirLoot = "战斗.原质夺取";
        /// <summary>
        /// Unlike their neighbours, these two values are English and identical to their
        /// identifiers.
        /// </summary>
        public const string HitPointProgress = "HitPointProgress";
        public const string SpellProgress = "SpellProgress";
        public const string ExtraDamage = "额外伤害";

        /// <summary>
        /// Four timer keys, for destroy, death, rebirth and a corpse delay, all with the @@ prefix.
        /// </summary>
        public const string DestroyTimer = "@@自动销毁";
        public const string LifeTimer = "@@自动死亡";
        public const string RebornTimer = "@@自动复活";
        public const string FakeCorpseDelayTimer = "@@临时做法_尸体延迟";
        /// <summary>
        /// These two are the only keys here with the !! prefix.
        /// </summary>
        public const string WeaponExtraHit = "!!普攻额外目标数量";
        public const string FlashRange = "!!瞬移(状态)距离";

        /// <summary>
        /// Current primary attribute values, kept as keys separate from the Base and Add keys
        /// above.
        /// </summary>
        public const string Strength = "当前力量";
        public const string Agility = "当前敏捷";
        public const string Intelligence = "当前智力";
        public const string Stamina = "当前体质";

        /// <summary>
        /// Per-attribute scaling keys; by their text, three apply to damage and the stamina one to
        /// hit points.
        /// </summary>
        public const string StrengthScale = "力量对伤害的加成";
        public const string AgilityScale = "敏捷对伤害的加成";
        public const string IntelligenceScale = "智力对伤害的加成";
        public const string StaminaScale = "体质对血量的加成";

        public const string TimeScale = "逻辑执行速度";
        public const string SizeScale = "模型额外缩放";

        /// <summary>
        /// Percentage bonuses for each primary attribute; the % sign is part of the key.
        /// </summary>
        public const string StrengthAmp = "力量加成%";
        public const string AgilityAmp = "敏捷加成%";
        public const string IntelligenceAmp = "智力加成%";
        public const string StaminaAmp = "体质加成%";

        /// <summary>
        /// Only the current and max hit point keys carry @@; the flat base and percentage keys do
        /// not, and the (abs) and (%) suffixes are literal key text.
        /// </summary>
        public const string HitPoint = "@@当前生命总值";
        public const string HitPointMax = "@@当前生命上限";
        public const string HitPointBase = "基础生命上限(abs)";
        public const string HitPointAmp = "基础生命上限(%)";

        public const string Special = "当前SP(EX)";
        public const string SpecialPointAddAmp = "SP获取增效";
        public const string SpecialPointSubAmp = "SP消耗增效";

        public const string Energy = "当前能量";
        public const string EnergyMax = "当前能量上限";

        /// <summary>
        /// Pean value and its cap, in the same shape as the Energy pair.
        /// </summary>
        public const string Pean = "当前豆豆";
        public const string PeanMax = "当前豆豆上限";

        /// <summary>
        /// The two power keys are English and match their identifiers; the other weapon keys are
        /// Chinese.
        /// </summary>
        public const string WeaponPhysicalPowerValue = "WeaponPhysicalPowerValue";
        public const string WeaponMagicPowerValue = "WeaponMagicPowerValue";
        public const string WeaponSpeed = "武器(普攻)速度";
        public const string WeaponHitPointSteal = "武器吸血";
        public const string WeaponEnergySteal = "武器吸蓝";

        //运动与回复
        public const string MoveSpeed = "@@当前移动速度";
        public const string MoveSpeedBase = "基础移动速度(abs)";
        public const string MoveSpeedAmp = "基础移动速度(%)";
        public const string HealAmp = "治疗效果加成%";

        //回血
        public const string Recover = "@@生命恢复";
        /// <summary>
        /// Same pattern as movement: the recovery amount and interval are @@ keys and only the
        /// percentage is not; energy and SP recovery below repeat this.
        /// </summary>
        public const string RecoverAmp = "生命恢复加成(%)";
        public const string RecoverInt = "@@生命恢复间隔";

        //能量恢复
        public const string EnergyRecover = "@@能量恢复";
        public const string EnergyRecoverAmp = "能量恢复加成(%)";
        public const string EnergyRecoverInt = "@@能量恢复间隔";

        //SP回复
        public const string SpecialRecover = "@@SP恢复";
        public const string SpecialRecoverAmp = "SP恢复加成(%)";
        public const string SpecialRecoverInt = "@@SP恢复间隔";


        //免伤
        public const string DodgeProb = "闪避概率";
        public const string CriticalProb = "致命一击概率";
        public const string CriticalAmp = "致命一击加成(%)";
        public const string SkipConsumptionProb = "施法不耗蓝概率(%)";
        public const string SpellCooldownRate = "全局冷却时间加成(%)";
        public const string RemoteSpellDamageAmp = "远程伤害加成(%)";
        
        //物理抵抗与增伤
        public const string Physical = "物理伤害";
        /// <summary>
        /// Physical damage modifiers: resist and hit are percentages and reduce is a flat amount,
        /// matching the magic group below.
        /// </summary>
        public const string PhysicalAmp = "物理伤害加成(%)";
        public const string PhysicalResist = "物理抗性(%)";
        public const string PhysicalReduce = "物理减免(abs)";
        public const string PhysicalHit = "物理受伤加成(%)";
        
        //护甲
        public const string Armor = "当前护甲";
        public const string ArmorBase = "护甲基础";
        public const string ArmorAmp = "护甲加成(%)";

        //法术抵抗与增伤
        public const string Magic = "魔法伤害";
        public const string MagicAmp = "魔法伤害加成(%)";
        public const string MagicResist = "魔法抗性(%)";
        public const string MagicReduce = "魔法减免(abs)";

        //魔抗
        public const string MagicArmor = "魔法护甲当前";
        public const string MagicArmorBase = "魔法护甲基础";
        public const string MagicArmorAmp = "魔法护甲加成(%)";

        public const string MagicHit = "魔法受伤加成(%)";
        
        public const string SummonCountAmp = "召唤数量加成(%)";
        public const string ShadowWeakenScale = "分身削弱(%)";
    }
}
