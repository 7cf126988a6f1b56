/*
 * Defines shared game enums: bit-flag game options with Description labels, log categories, levels
 * and timestamp parts, login phase, memory drain severity, performance level, platform, social
 * account source, and sound flags paired with sound indices.
 */
using System;

namespace ME
{
    /// <summary>
    /// Serializable so it can be stored in serialized data; each option is its own bit, so options
    /// combine, e.g. Debug | NoFx = 0x3, and Null (0) means none set.
    /// </summary>
    [Serializable, Flags]
    public enum EGameOptions
    {
        Null = 0,
        [Description("调试")] Debug = 0x00000001,
        [Description("禁止所有效果")] NoFx = 0x00000002,
        [Description("[A] 自由镜头")] FreeCamera = 0x00000004,
        [Description("[A] 禁止技能错误提示")] NoSpellUseResults = 0x00000008,
        [Description("[A] 启用新手引导")] UseGuide = 0x00000010,
        [Description("USE_SNORCH")] UseSnorch = 0x00000020,
        [Description("使用测试按钮")] UseDevButtons = 0x00000040,
        [Description("[A] 切换场景内存施压")] ManualMemorySuppress = 0x00000080,
        [Description("USE_CONSOLE")] UseConsole = 0x00000100,
        [Description("总是播放片头")] NoIntroOnce = 0x00000200,
        [Description("禁止胜负判定")] NoBattleEnd = 0x00000400,
        [Description("禁止时间效果")] NoTimeFreezeFx = 0x00000800,
        [Description("[A] 禁止勾边效果")] NoOutline = 0x00001000,
        [Description("禁止一切召唤")] NoSummon = 0x00002000,
        [Description("禁止一切分身")] NoClone = 0x00004000,
        [Description("禁止多个召唤")] NoMutiSummon = 0x00008000,
        [Description("FPS")] FPS = 0x00010000,
        [Description("可选创角职业")] CreateRoleByClass = 0x00020000,
        [Description("[A] 优化场景内存")] OptSceneMemory = 0x00040000,
    }

    /// <summary>
    /// Each category is one bit, so a mask such as GUI | NET (1 | 2 = 3) selects several categories
    /// at once; None (0) selects none.
    /// </summary>
    [Flags]
    public enum ELogCat
    {
        None = 0x00000000,
            GUI = (1 << 0), // Graphic User Interface
            NET = (1 << 1), // Network
            REPLAY = (1 << 2), // Replay
            ASSERT = (1 << 3), // Assert
            _UN_4 = (1 << 4), // Unused
            SYS = (1 << 5), // System
            _UN_6 = (1 << 6), // Unused
            _UN_7 = (1 << 7), // Unused
            Player = (1 << 8), // Player
            _UN_9 = (1 << 9), // Unused
            Transact = (1 << 10), // Transaction
            Scene = (1 << 11), // Scene
            Spell = (1 << 12), // Spell
            _UN_13 = (1 << 13), // Unused
            _UN_14 = (1 << 14), // Unused
            Skirmish = (1 << 15), // Skirmish
            Visit = (1 << 16), // Visit
            Editor = (1 << 17), // Editor
            Story = (1 << 18), // Story
            Card = (1 << 19), // Card
            _UN_20 = (1 << 20), // Unused
            _UN_21 = (1 << 21), // Unused
            _UN_22 = (1 << 22), // Unused
            Equip = (1 << 23), // Equipment
            Guide = (1 << 24), // Guide
            Profile = (1 << 25), // Profile
            _UN_26 = (1 << 26), // Unused
            Unity = (1 << 27), // Unity
    }

    /// <summary>
    /// Levels rise from Anything (0) to Nothing (6), so an integer comparison orders them, with
    /// Anything below and Nothing above every real level.
    /// </summary>
    public enum ELogLevel
    {
        Anything = 0,
        Verbose,
        Info,
        Warning,
        Error,
        Fatal,
        Nothing,
    }

    /// <summary>
    /// Timestamp parts combine as bits, e.g. Time | Frame = 1 | 4 = 5.
    /// </summary>
    [Flags]
    public enum ELogTime
    {
        [Description("无")] None = 0,
        [Description("时间")] Time = (1 << 0),
        [Description("日期")] Date = (1 << 1),
        [Description("帧数")] Frame = (1 << 2),
        [Description("毫秒")] Milliseconds = (1 << 3),
    }

    /// <summary>
    /// Values follow declaration order: None 0, Connect 1, Signing 2, Signed 3.
    /// </summary>
    public enum ELoginPhase
    {
        None = 0,
        Connect,
            Signing,
            Signed,
    }

    /// <summary>
    /// Huge lies between Optional (0) and Critical (99); other numbers in between have no member.
    /// </summary>
    public enum EMemoryDrainType
    {
        Optional = 0,
        Huge = 50,
        Critical = 99,
    }

    public enum EPerformanceLevel
    {
        Low = 0,
            High,
    }

    /// <summary>
    /// Values follow declaration order from Win32 = 0 to Flash = 5, so inserting a member renumbers
    /// every one after it.
    /// </summary>
    public enum EPlatform
    {
        Win32 = 0,
            Android,
            WebPlayer,
            iOS,
            OSX,
            Flash,
    }

    /// <summary>
    /// Explicit values 0 to 3 keep each source's number stable regardless of member order.
    /// </summary>
    public enum ESocialType
    {
        [Description("系统默认")] Default = 0,
        [Description("机器码")] Null = 1,
        [Description("手工指定")] Specified = 2,
        [Description("Ixnelix")] Ixnelix = 3,
    }

    /// <summary>
    /// Bit i here lines up with index i in ESoundIndex, e.g. Watch is index 3 and flag 1 &lt;&lt; 3
    /// = 8.
    /// </summary>
    [Flags]
    public enum ESoundFlags
    {
        None = 0x00000000,
            [Description("家园")] Home = (1 << 0),
            [Description("开始战斗")] Battle = (1 << 1),
            [Description("星系")] Universe = (1 << 2),
            [Description("观察对手")] Watch = (1 << 3),
            [Description("选择对手")] Find = (1 << 4),
    }

    /// <summary>
    /// Count is 5, one past the last real index, so it equals the number of sounds and fits sizing
    /// an array.
    /// </summary>
    public enum ESoundIndex
    {
        Home = 0,
            Battle,
            Universe,
            Watch,
            Find,
            Count,
    }
}
