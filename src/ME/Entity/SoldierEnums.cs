/*
 * Declares the enumerations that classify soldiers and their states: kind, type, race, routine,
 * cat and tags, modes, volatile and primary states, relations, decorators, path and range results,
 * skirmish stages and expression kinds. Each [Flags] enum gives every member its own bit, and some
 * add members that combine several bits for single & tests. The other enums hold one value at a
 * time, numbered from 0 in the order declared.
 */
using System;

namespace ME.Entity
{
    /// <summary>
    /// One bit a kind, so filters and the Ex groups below test kinds with &amp;.
    /// </summary>
    [LuaInterface.LuaBind]
    [Serializable, Flags]
    public enum ESoldierKind
    {
        /// <summary>
        /// Zero is the empty set, so check for no kind with == None; (kind &amp; None) is always 0.
        /// </summary>
        None = 0,
        Generic = 0x00000001,
        Camp = 0x00000002,
        Home = 0x00000004,
        DefenseTower = 0x00000008,
        Obstacle = 0x00000010,
        GoldStorage = 0x00000020,
        GoldCollector = 0x00000040,
        ElixirStorage = 0x00000080,
        ElixirCollector = 0x00000100,
        Capsule = 0x00000200,
        Furnace = 0x00000400,
        MoonWell = 0x00000800,
        Trap = 0x00001000,
        TreasureChest = 0x00002000,
        Leader = 0x00004000,
        Legendary = 0x00008000,
        Unselctable = 0x00010000,
        EquipmentNPC = 0x00020000,
        WarehouseNPC = 0x00040000,
        BossNPC = 0x00080000,
        MissionNPC = 0x00100000,
        ScienceNPC = 0x00200000,
        EquipmentNPC2 = 0x00400000,
        /// <summary>
        /// 0x20 | 0x80 makes 0xA0; (kind &amp; ExStorage) != 0 is true for either storage.
        /// </summary>
        ExStorage = GoldStorage | ElixirStorage,
        ExCollector = GoldCollector | ElixirCollector,
        /// <summary>
        /// ExStorage 0xA0 plus ExCollector 0x140 makes 0x1E0, covering all four resource kinds.
        /// </summary>
        ExResource = ExStorage | ExCollector,
        /// <summary>
        /// Evaluates to 0xFEE, which covers bits 1 through 11 except bit 4; Generic, Obstacle, Trap
        /// and the higher kinds are left out.
        /// </summary>
        ExBuildings = Camp | Home | DefenseTower | ExResource | Capsule | Furnace | MoonWell,
    }

    /// <summary>
    /// One bit a type (ReservedN is bit N); filters hold several types at once.
    /// </summary>
    [LuaInterface.LuaBind]
    [Serializable, Flags]
    public enum ESoldierType
    {
        None = 0,
        Creature = 0x0001,
        Building = 0x0002,
        Invalid0 = 0x0004,
        Trigger = 0x0008,
        Zombie = 0x0010,
        Decorator = 0x0020,
        Faked = 0x0040,
        Dropper = 0x0080,
        GroundMark_Empty = 0x0100,
        Air_Empty = 0x0200,
        GroundMark_Filled = 0x0400,
        Air_Filled = 0x0800,
        Reserved12 = 0x1000,
        Reserved13 = 0x2000,
        Reserved14 = 0x4000,
        Reserved15 = 0x8000,
        // types that write a barrier, and those that write a crowd, on the path grid
        ExBarrier = Building | Decorator,
        /// <summary>
        /// Creature | Zombie is 0x11, and ExBarrier above is 0x22.
        /// </summary>
        ExCrowd = Creature | Zombie,
    }

    [LuaInterface.LuaBind]
    public enum ESoldierRace
    {
        /// <summary>
        /// One race at a time; None is 0, the value of an unset field.
        /// </summary>
        None,
        Human,
        Undead,
        Dragonkin,
        Machinery,
        Beast,
        Element,
        Insect,
        Daemon,
        Void,
    }

    [LuaInterface.LuaBind]
    public enum ESoldierBehave
    {
        None,
        Return,
    }

    /// <summary>
    /// A bit set: a soldier may move on several routines.
    /// </summary>
    [LuaInterface.LuaBind]
    [Serializable, Flags]
    public enum ERoutineType
    {
        /// <summary>
        /// A soldier on both Ground and Air holds 0x03.
        /// </summary>
        None = 0,
        Ground = 0x01,
        Air = 0x02,
        Water = 0x04,
    }

    /// <summary>
    /// The index of each routine bit of ERoutineType.
    /// </summary>
    [LuaInterface.LuaBind]
    public enum ERoutineIndex
    {
        /// <summary>
        /// Ground is 0, Air 1 and Water 2, so 1 &lt;&lt; (int)index gives the matching ERoutineType
        /// bit; for example, Water gives 0x04.
        /// </summary>
        Ground,
        Air,
        Water,
    }

    /// <summary>
    /// One bit a cat: PlanetScene.FindSoldiersByCat and the skill filters test cats with &amp;.
    /// </summary>
    [Serializable, Flags]
    public enum ESoldierCat
    {
        /// <summary>
        /// A soldier can be in several cats; for example, Elite | Hero is 0x06.
        /// </summary>
        None = 0,
        Monster = 0x01,
        Elite = 0x02,
        Hero = 0x04,
        LegendaryLeader = 0x08,
    }

    public enum ESoldierSpec
    {
        None,
    }

    public enum ESoldierStyle
    {
        None,
        Tank,
    }

    public enum ESoldierDynamicTags
    {
        None,
        Patrol,
    }

    [Serializable, Flags]
    public enum ESoldierTags
    {
        NONE = 0,
        /// <summary>
        /// Both names are 0 and compare equal, so a value of 0 matches either name.
        /// </summary>
        None = NONE,
        NoSyncPos = 0x01,
        Recycled = 0x02,
        Shadow = 0x04,
    }

    [Serializable, Flags]
    public enum ESoldierMode
    {
        /// <summary>
        /// The members use bits 0 through 13; for example, Fixed | CantBeTarget is 0x09.
        /// </summary>
        NONE = 0,
        Fixed = 0x00000001,
        NPCFlag = 0x00000002,
        FragFlag = 0x00000004,
        CantBeTarget = 0x00000008,
        AlwaysLookAtTarget = 0x00000010,
        AsMainSoldier = 0x00000020,
        DieSyncToMaster = 0x00000040,
        DieSyncToSlaves = 0x00000080,
        DontActivateNext = 0x00000100,
        EnergySCT = 0x00000200,
        IgnoreTroopCount = 0x00000400,
        ProductionDialog = 0x00000800,
        BuyExtraTraining = 0x00001000,
        BuyExtraEquipShopBuilding = 0x00002000,
    }

    [Serializable, Flags]
    public enum ESoldierInternalTags
    {
        None = 0,
        Save = 0x00000001,
        /// <summary>
        /// Save and DontSave are separate bits, so both can be set at once.
        /// </summary>
        DontSave = 0x00000002,
        EditorMode = 0x00000004,
        Summoned = 0x00000008,
        Chainable = 0x00000010,
        Unclickable = 0x00000020,
        ActivatorRequest = 0x00000040,
        /// <summary>
        /// This member has the same name as ESoldierMode.AlwaysLookAtTarget but a different bit
        /// (0x80 against 0x10), so casting between the two enums does not carry the flag over.
        /// </summary>
        AlwaysLookAtTarget = 0x00000080,
        MainSoldierSCT = 0x00000100,
        DebugAnimation = 0x00000200,
        IgnoreTask = 0x00000400,
        IgnoreDataMain = 0x00000800,
        UseProtoMain = 0x00001000,
        IgnoreConfigSpells = 0x00002000,
        IgnoreProtoSpells = 0x00004000,
    }

    /// <summary>
    /// The volatile states a soldier holds at once, one bit each; the upper-case members are the
    /// groups of states that stop its behaviour or its broadcasts.
    /// </summary>
    [Serializable, Flags]
    public enum EVolatileState
    {
        None = 0,
        Stun = 0x00000001,
        Frozen = 0x00000002,
        Silent = 0x00000004,
        Invincible = 0x00000008,
        Invisible = 0x00000010,
        Terrified = 0x00000020,
        Taunting = 0x00000040,
        Poisoned = 0x00000080,
        Rigidify = 0x00000100,
        Managed = 0x00000200,
        Deactived = 0x00000400,
        Doze = 0x00000800,
        Burrow = 0x00001000,
        Flying = 0x00002000,
        FlashMove = 0x00004000,
        Flaged = 0x00008000,
        FlagSeeker = 0x00010000,
        ShadowObject = 0x00020000,
        SkipFatalStrike = 0x00040000,
        StopAutoAttack = 0x00080000,
        StopAutoSpell = 0x00100000,
        NoCostAndCooling = 0x00200000,
        SpecialPointUnavailable = 0x00400000,
        _Hidden = 0x00800000,
        /// <summary>
        /// Evaluates to 0xD03; (state &amp; BEHAVIOUR_DISABLED) != 0 is true when any of these five
        /// states is set.
        /// </summary>
        BEHAVIOUR_DISABLED = Stun | Frozen | Rigidify | Deactived | Doze,
        /// <summary>
        /// Evaluates to 0x801410; Deactived is in both groups, so it sets off both tests.
        /// </summary>
        BROADCAST_DISABLED = Invisible | Burrow | Deactived | _Hidden,
    }

    [Serializable, Flags]
    public enum EPrimaryState
    {
        /// <summary>
        /// No member is 0, so default(EPrimaryState) matches no named value.
        /// </summary>
        Alive = 0x01,
        Dead = 0x02,
    }

    [Serializable, Flags]
    public enum ERelationType
    {
        /// <summary>
        /// Several relations can hold at once; for example, Friend | Master is 0x0A.
        /// </summary>
        None = 0,
        Self = 0x01,
        Friend = 0x02,
        Enemy = 0x04,
        Master = 0x08,
        Slave = 0x10,
        Previous = 0x20,
        Next = 0x40,
    }

    public enum EDecoratorType
    {
        None,
        Tree,
    }

    [Serializable, Flags]
    public enum EDecoratorMode
    {
        /// <summary>
        /// For example, Destructible | HitKillable is 0x03.
        /// </summary>
        NONE = 0,
        Destructible = 0x01,
        HitKillable = 0x02,
        DeployPoint = 0x04,
    }

    public enum EPathResult
    {
        /// <summary>
        /// None is 0, so a result that was never set reads as None.
        /// </summary>
        None,
        New,
        Old,
        Busy,
    }

    public enum ERangeCase
    {
        /// <summary>
        /// Invalid is 0, so an unset range case reads as Invalid rather than Near.
        /// </summary>
        Invalid,
        Near,
        Fit,
        Far,
    }

    public enum ETargetUnionType
    {
        None,
        Soldier,
        Position,
    }

    [Serializable, Flags]
    public enum EUpdatingMask
    {
        None = 0,
        Rotation = 0x01,
        Docking = 0x02,
    }

    public enum ESkirmishCat
    {
        Attack,
        Defense,
    }

    public enum ESkirmishStage
    {
        /// <summary>
        /// Numbered 0 to 3 in the order declared; Failed is 3.
        /// </summary>
        Finding,
        Finded,
        Confirmed,
        Failed,
    }

    public enum EExpressionType
    {
        /// <summary>
        /// None is 0 and the others count up from 1 in order; HasCorpseActor_a is 7.
        /// </summary>
        None,
        HitPointFull,
        HitPointEmpty,
        HitPointGreaterEquals,
        HitPointLessEquals,
        HitPointRange,
        HasBuff_a,
        HasCorpseActor_a,
    }

    public enum EMoneyType
    {
        None,
    }

    public enum ECupsType
    {
        None,
    }
}
