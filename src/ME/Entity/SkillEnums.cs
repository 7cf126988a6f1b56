/*
 * Declares the enumerations for skills, their costs, stages and modes, and for buffs, auras,
 * shots, shot movement and damage. Each [Flags] enum gives every member its own bit, so values are
 * combined with | and tested with &. The other enums hold one value at a time and are numbered
 * from 0 in the order declared.
 */
using System;

namespace ME.Entity
{
    /// <summary>
    /// One bit a type (ReservedN is bit N).
    /// </summary>
    [LuaInterface.LuaBind]
    [Serializable, Flags]
    public enum ESkillType
    {
        /// <summary>
        /// Zero is the empty set: (x &amp; None) is always 0, so test for "no type" with == None
        /// rather than with &amp;.
        /// </summary>
        None = 0,
        Physical = 0x0001,
        Technic = 0x0002,
        Magic = 0x0004,
        Sacred = 0x0008,
        Reserved4 = 0x0010,
        Reserved5 = 0x0020,
        Reserved6 = 0x0040,
        Reserved7 = 0x0080,
        Reserved8 = 0x0100,
        Reserved9 = 0x0200,
        Reserved10 = 0x0400,
        Reserved11 = 0x0800,
        Reserved12 = 0x1000,
        Reserved13 = 0x2000,
        Reserved14 = 0x4000,
        /// <summary>
        /// Bit 15 is the highest member, so every ESkillType value fits in the low 16 bits; for
        /// example, Physical | Magic is 0x0005.
        /// </summary>
        Reserved15 = 0x8000,
    }

    [LuaInterface.LuaBind]
    public enum ESkillUsage
    {
        /// <summary>
        /// Unset fields hold 0, which is None, so a usage that was never assigned reads as None
        /// rather than Point.
        /// </summary>
        None,
        Point,
        Instant,
        Switch,
        Passive,
    }

    [LuaInterface.LuaBind]
    public enum ESkillAttribute
    {
        None,
        Fire,
        Soil,
    }

    /// <summary>
    /// Pass is the one result that lets the skill go on; _NoPrompt refuses without a prompt.
    /// </summary>
    [LuaInterface.LuaBind]
    public enum ESkillUseResult
    {
        /// <summary>
        /// Pass is 0, so a default-initialised ESkillUseResult reads as Pass; a refusal has to be
        /// assigned explicitly.
        /// </summary>
        Pass,
        NoTarget,
        NoEnergy,
        OutOfRange,
        NotReady,
        OpenRange,
        Null,
        Casting,
        Managed,
        Unknown,
        NotSupported,
        NoControl,
        InvalidTarget,
        Silent,
        NoRequirement,
        /// <summary>
        /// Declared last, so its value is 15; adding a member before it shifts its number.
        /// </summary>
        _NoPrompt,
    }

    [Serializable, Flags]
    public enum ESkillMode
    {
        /// <summary>
        /// The members use bits 0 through 29. The next free bit is 0x40000000; 0x80000000 is out of
        /// range for an int-based enum without an unchecked cast.
        /// </summary>
        None = 0,
        Hidden = 0x00000001,
        IgnoreCooling = 0x00000002,
        IgnoreSilent = 0x00000004,
        IgnoreManaged = 0x00000008,
        IgnoreValidation = 0x00000010,
        NeedCombat = 0x00000020,
        NotEngaged = 0x00000040,
        Unbreakable = 0x00000080,
        RandomSelect = 0x00000100,
        RepeatCost = 0x00000200,
        RetargetedRepeat = 0x00000400,
        DontSetTarget = 0x00000800,
        UseAtTargetPosition = 0x00001000,
        SendStrikeDirect = 0x00002000,
        SelfDieAfterActive = 0x00004000,
        SelfDieAfterFinish = 0x00008000,
        ApplyDecorator = 0x00010000,
        ApplyTargetDestroy = 0x00020000,
        ReverseDamageOnFriends = 0x00040000,
        InterruptTargetSpell = 0x00080000,
        CooldownOnCreated = 0x00100000,
        DisableOnCreated = 0x00200000,
        NotCooldownOnInterrupted = 0x00400000,
        Coldsnap = 0x00800000,
        ZeroEnergy = 0x01000000,
        AsSpecialSpell = 0x02000000,
        ShowSpellProgress = 0x04000000,
        SkipOnShadow = 0x08000000,
        TryUpdateOnPhase = 0x10000000,
        AI_Skip = 0x20000000,
    }

    [Serializable, Flags]
    public enum ESkillArgs
    {
        /// <summary>
        /// Several arguments can be passed at once; for example, NeedTarget | ByScript is 0x09.
        /// </summary>
        None = 0,
        NeedTarget = 0x01,
        FromIntent = 0x02,
        FromThreat = 0x04,
        ByScript = 0x08,
        IgnoreCasting = 0x10,
        NoCosumeCheck = 0x20,
    }

    public enum ESkillStage
    {
        /// <summary>
        /// Numbered 0 (Idle) through 6 (Finish) in this order; reordering the members changes their
        /// numbers.
        /// </summary>
        Idle,
        Ready,
        Start,
        Begin,
        Cast,
        End,
        Finish,
    }

    [Serializable, Flags]
    public enum ESkillCombatMode
    {
        /// <summary>
        /// None is 0, so a field that was never set carries no combat mode.
        /// </summary>
        None = 0,
        AsRemote = 0x01,
        EnergySCT = 0x02,
        RealtimeForward = 0x04,
        SelfDestroyAfterFinish = 0x08,
    }

    [Serializable, Flags]
    public enum ESkillShowMode
    {
        None = 0,
        AttackSpell = 0x01,
        DefendSpell = 0x02,
        CureSpell = 0x04,
        CloseSpell = 0x08,
        PredictSpell = 0x10,
        RelativeSpell = 0x20,
    }

    public enum ESkillCostType
    {
        /// <summary>
        /// One cost kind at a time, with None as 0.
        /// </summary>
        None,
        Energy,
        AllEnergy,
        Special,
        AllSpecial,
        HitPoint,
        Pean,
    }

    [Serializable, Flags]
    public enum EBuffMode
    {
        /// <summary>
        /// The members use bits 0 through 10; for example, Profitable | DoNotResetTimer is 0x0011.
        /// </summary>
        None = 0,
        Profitable = 0x0001,
        Special = 0x0002,
        Coldsnap = 0x0004,
        DamageByRel = 0x0008,
        DoNotResetTimer = 0x0010,
        LockTarget = 0x0020,
        CasterDieEnd = 0x0040,
        ActiveReceiverDie = 0x0080,
        NotEndReceiverDie = 0x0100,
        EndOnStartScene = 0x0200,
        SynchronousCasterLevel = 0x0400,
    }

    [Serializable, Flags]
    public enum EBuffShowMode
    {
        None = 0,
        PredictBuff = 0x01,
        RelativeBuff = 0x02,
    }

    [Serializable, Flags]
    public enum EAuraMode
    {
        /// <summary>
        /// Several targets can be affected together; for example, AffectSoldier | AffectDead is
        /// 0x03.
        /// </summary>
        None = 0,
        AffectSoldier = 0x01,
        AffectDead = 0x02,
        AffectShot = 0x04,
        AffectShotReceiver = 0x08,
    }

    public enum EAuraSourceType
    {
        /// <summary>
        /// None is the only member, so 0 is the only named value.
        /// </summary>
        None,
    }

    [Serializable, Flags]
    public enum EShotMode
    {
        /// <summary>
        /// The members use bits 0 through 12, so 0x2000 is the next free bit.
        /// </summary>
        None = 0,
        IgnoreBarrier = 0x0001,
        IgnoreBlock = 0x0002,
        NoRotation = 0x0004,
        CreateAtTarget = 0x0008,
        ActivateNext = 0x0010,
        DestructDecorator = 0x0020,
        Pull = 0x0040,
        DrivePull = 0x0080,
        DriveTarget = 0x0100,
        DriveFromCaster = 0x0200,
        Taxi = 0x0400,
        UseSeqHitAnim = 0x0800,
        ZeroCasterEnergy = 0x1000,
    }

    public enum EMoveType
    {
        /// <summary>
        /// Straight is 0, so an unset move type reads as Straight.
        /// </summary>
        Straight,
        StraightTo,
        Target,
        TargetPosition,
        Paracurve,
        Wave,
        ToCaster,
        TimedStraight,
        IntervalStraightMove,
        ManualStraight,
        ManualLaser,
        IntervalLaser,
    }

    public enum EDamageType
    {
        /// <summary>
        /// None is 0 and the others count up from 1 in order; Direct is 4.
        /// </summary>
        None,
        Physical,
        Magic,
        Healing,
        Direct,
    }

    [Serializable, Flags]
    public enum EDamageAttr
    {
        /// <summary>
        /// Only Hidden is defined, so the only named values are 0 and 0x01.
        /// </summary>
        None = 0,
        Hidden = 0x01,
    }

    [Serializable, Flags]
    public enum EDamageResult
    {
        /// <summary>
        /// One result can carry several outcomes; for example, a critical hit that kills is Hit |
        /// Critical | ReceiverDie, which is 0x43.
        /// </summary>
        None = 0,
        Hit = 0x01,
        Critical = 0x02,
        Dodged = 0x04,
        Absorbed = 0x08,
        Invincible = 0x10,
        IgnoreResist = 0x20,
        ReceiverDie = 0x40,
    }
}
