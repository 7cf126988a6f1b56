/*
 * Defines the enums shared by items, equipment rules, services and map cells. Most members take
 * implicit values counted from 0 in declaration order, so those numbers are what gets stored or
 * cast. EEquipPart.Count and the two flag enums set their values explicitly. EServiceMode and
 * JumpRoutine are bit flags whose members combine with | and are tested with &.
 */
using System;

namespace ME.Entity
{
    /// <summary>
    /// Where a rule of an equipment comes from.
    /// </summary>
    [LuaInterface.LuaBind]
    public enum ERuleMode
    {
        /// <summary>
        /// Random is 0, Fixed 1, Rune 2 and Suite 3. ERuleClass has the same numbers, so a cast
        /// between the two enums maps each member to its namesake.
        /// </summary>
        Random,
        Fixed,
        Rune,
        Suite,
    }

    /// <summary>
    /// The rule class of a rule prototype; the same order as ERuleMode.
    /// </summary>
    public enum ERuleClass
    {
        Random,
        Fixed,
        Rune,
        Suite,
    }

    /// <summary>
    /// Scene files and tables store the rule type as its number, so members keep their order.
    /// </summary>
    [LuaInterface.LuaBind]
    public enum EPropertyRuleType
    {
        /// <summary>
        /// None is 0, the default of an unset field. Each later member is one more than the one
        /// above it, e.g. StrAdd is 1 and AgiAdd is 2, so inserting or removing a member shifts
        /// every number after it.
        /// </summary>
        None,
        StrAdd,
        AgiAdd,
        IntAdd,
        StaAdd,
        HitPointAbs,
        HitPointRel,
        ArmorAbs,
        ArmorRel,
        MoveSpeedRel,
        CriticalProb,
        TimeScale,
        AddSpell,
        SizeScale,
        SpecialPointAddAmp,
        SpecialPointSubAmp,
        CriticalAdd,
        PhysicalDamageRel,
        CameraTransSpeedSmooth,
        ActivateNextOnHitPointChanged,
        MagicDamageRel,
        PhysicalDamageAbs,
        MagicDamageAbs,
        RecoverAmp,
        Recover,
        RecoverInt,
        BasicPropertiesAbs,
        AnyResistRel,
        MoveSpeedAbs,
        SpecialRecover,
        SpecialRecoverInt,
        WeaponMagic,
        SpecialRecoverAmp,
        HitPointOnEnergyChanged,
        HumanDamageRel,
        UndeadDamageRel,
        DragonDamageRel,
        MachineryDamageRel,
        BeastDamageRel,
        ElementDamageRel,
        InsectDamageRel,
        DaemonDamageRel,
        AnyDamageRel,
        CreatureDamageRel,
        BuildingDamageRel,
        ZombieDamageRel,
        DecoratorDamageRel,
        WeaponHitPointSteal,
        PhysicalReduceAbs,
        MagicReduceAbs,
        MagicResist,
        PhysicalResist,
        WeaponDamageAbs,
        WeaponDamageRel,
        WeaponBuff,
        WeaponBuffSelf,
        HitPointStealRel,
        AmpSpellSpeed,
        WeaponSpeed,
        EnergyMaxAbs,
        EnergyRecover,
        EnergyRecoverInt,
        SpellHitPointStealRel,
        EnergyRecoverAmp,
        AmpAnySpellSpeed,
        WeaponHitPointCondSteal,
        SpellOnStrike,
        SpellOnStriken,
        SpellStrikePower,
        AnySpellStrikePower,
        EnergyOnStriken,
        EnergyOnCriticalStriken,
        AnyDamageAbs,
        FormulaEnergyOnStriken,
        NewShape,
        NewActor,
        HealOnStrike,
        VolatileState,
        WeaponExtraHit,
        EnergyOnCritStrike,
        SelfBuffOnCritStrike,
        ExtendBuffTime,
        NoEnergyConsumption,
        EnergyOnStrike,
        SpellCooldownRate,
        BuffOnHealStriken,
        Buff,
        Sta2TypedDamage,
        MagicArmorAbs,
        MagicArmorRel,
        DodgeRel,
        Aura,
        HumanWeaponDamageRel,
        UndeadWeaponDamageRel,
        DragonWeaponDamageRel,
        MachineryWeaponDamageRel,
        BeastWeaponDamageRel,
        ElementWeaponDamageRel,
        InsectWeaponDamageRel,
        DaemonWeaponDamageRel,
        AnyWeaponDamageRel,
        CreatureWeaponDamageRel,
        BuildingWeaponDamageRel,
        ZombieWeaponDamageRel,
        DecoratorWeaponDamageRel,
        Str2TypedDamage,
        Agi2TypedDamage,
        Int2TypedDamage,
        HealAmp,
        VStateCritProb,
        VStateDamageAmp,
        SpellOnSelfDie,
        VStateSpellOnTargetDie,
        EnergyOnDodge,
        HealOnDodge,
        WeaponPhysicalPowerValue,
        WeaponMagicPowerValue,
        WeaponAnyPowerValue,
        SoldierHitPointAbs,
        SoldierDamageAbs,
        SoldierArmorAbs,
        SoldierMagicArmorAbs,
        SoldierAddSpell,
        SummonCountAmp,
        SpellCoolingAmp,
        RemoteSpellDamageAmp,
        PhysicalDamageHitRel,
        MagicDamageHitRel,
        HitSummonAt,
        BuffOnStriken,
        Skill,
    }

    /// <summary>
    /// Phases take the values 0 (None) to 11 (HitPointChanged) in declaration order.
    /// </summary>
    [LuaInterface.LuaBind]
    public enum EPropertyRulePhase
    {
        None,
        CalcDamage_Dodge,
        CalcDamage_Before,
        CalcDamage_Add,
        CalcDamage_PreRecv,
        CalcDamage_PostRecv,
        Buff_Start,
        Strike_Post,
        Striken_Post,
        Die,
        EnergyChanged,
        HitPointChanged,
    }

    /// <summary>
    /// The equipment slots, Head first (the soldier's loops run from Head, UIUtils lists the parts in this
    /// order); Count (the size of a soldier's slot table) also stands for any part.
    /// </summary>
    public enum EEquipPart
    {
        /// <summary>
        /// Head is 0 and Boot is 7. Because Count is set to 11, the values 8 to 10 have no name,
        /// and a loop from Head up to Count visits 11 values.
        /// </summary>
        Head,
        Body,
        Hand,
        Neck,
        Ring,
        Accessory,
        Glove,
        Boot,
        Count = 11,
    }

    /// <summary>
    /// Qualities run from Poor, 0, to Panoply, 7, in declaration order.
    /// </summary>
    public enum EQuality
    {
        Poor,
        Common,
        Uncommon,
        Rare,
        Epic,
        Legendary,
        Artifact,
        Panoply,
    }

    /// <summary>
    /// Count comes out as 6, the number of item types declared before it, so it can serve as the
    /// size of a table indexed by type.
    /// </summary>
    public enum EItemType
    {
        Equip,
        Rune,
        Material,
        SSource,
        NSource,
        Stuff,
        Count,
    }

    public enum EItemBranch
    {
        None,
    }

    public enum EItemSubtype
    {
        None,
    }

    public enum EWeaponType
    {
        None,
        Hand,
        Sword,
        Blade,
        Dagger,
        Hammer,
        Staff,
        Bow,
        Gun,
        Shield,
    }

    public enum EBossTaskType
    {
        None,
        LevelEqual,
        LevelMore,
        LevelLess,
        BossLocked,
        PlayerLevel,
        TaskComplete,
    }

    /// <summary>
    /// Each named mode is its own bit, so modes combine. For example, Question | BossRedPoint is
    /// 0x05, and (mode &amp; EpicTask) != 0 tests for a single mode. None, 0, means no mode is set.
    /// </summary>
    [Serializable, Flags]
    public enum EServiceMode
    {
        None = 0,
        Question = 0x01,
        EpicTask = 0x02,
        BossRedPoint = 0x04,
        StarScienceRedPoint = 0x08,
    }

    /// <summary>
    /// Put results are numbered from Normal, 0, to Duplicated, 4.
    /// </summary>
    public enum EPutResult
    {
        Normal,
        Pass,
        Null,
        Collided,
        Duplicated,
    }

    public enum EBitmapStyle
    {
        Scroll,
        Rotate,
    }

    /// <summary>
    /// The directions of a jump between cells: the sides are bits, a corner is two sides.
    /// </summary>
    [Serializable, Flags]
    public enum JumpRoutine
    {
        None = 0,
        Up = 0x01,
        Down = 0x02,
        Left = 0x04,
        Right = 0x08,
        /// <summary>
        /// A corner is the OR of its two sides, e.g. UpLeft is 0x01 | 0x04 = 0x05. UpLeft &amp;
        /// Left is therefore non-zero, so a corner counts as each of its sides.
        /// </summary>
        UpLeft = Up | Left,
        UpRight = Up | Right,
        DownLeft = Down | Left,
        DownRight = Down | Right,
    }
}
