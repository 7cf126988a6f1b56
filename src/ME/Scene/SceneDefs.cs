/*
 * Scene, battle and task enums, most with Description text. ETaskType describes its per-task
 * parameters a and b in that text. Its explicit values leave gaps, so stored numbers depend on
 * each member's position.
 */
using System;
using System.ComponentModel;

namespace ME.Scene
{
    [LuaInterface.LuaBind]
    public enum EBattleResult
    {
        None,

        [Description("胜利")]
        Win,
        [Description("失败")]
        Lose,

        [Description("依赖星数判定胜负")]
        AskStars,
        [Description("增加一星")]
        AddStar,

        /// <summary>
        /// Unknown is 5 and ToHarvest is 6; adding a member above them renumbers both.
        /// </summary>
        [Description("未知(内部值)")]
        Unknown,

        [Description("进入收获时间")]
        ToHarvest,
    }

    /// <summary>
    /// States are numbered from Loading 0 through Destroy 8 in declaration order, so ordinal
    /// comparisons follow this list.
    /// </summary>
    [LuaInterface.LuaBind]
    public enum EBattleState
    {
        Loading, // 正在加载

        Staging,
        Loaded,
        Prepare, // 已加载, 准备进入
        Ready, // 已在战场, 准备开始
        Run, // 进行中
        Harvest, // 结算收获
        End, // 结束
        Destroy // 销毁
    }

    /// <summary>
    /// ESceneType, ESceneKind and ENebulaePlanetType give every member an explicit value, starting
    /// from None at 0.
    /// </summary>
    public enum ESceneType
    {
        None = 0,
        Home = 1,
        Battle = 2,
    }

    [LuaInterface.LuaBind]
    public enum ESceneKind
    {
        None = 0,
        Volcano = 1,
        Desert = 2,
        Snow = 3,
        Forest = 4,
        Candy = 5,
    }

    [LuaInterface.LuaBind]
    public enum ENebulaePlanetType
    {
        None = 0,
        PVE = 1,
        PVP = 2,
        Limit = 3,
        Reward = 4,
        EVP = 5,
    }

    /// <summary>
    /// Implicit numbering gives EnemyDie 1 through FriendWipe 5. EnemyZone then jumps to 10 and
    /// Stars to 15, so Time is 16 and SpellKill ends at 23. Inserting a member shifts the implicit
    /// values after it.
    /// </summary>
    [LuaInterface.LuaBind]
    public enum ETaskType
    {
        None,

        [Description("敌方死亡计数 (a: soldier_id)")]
        EnemyDie,
        [Description("我方死亡计数 (a: soldier_id)")]
        FriendDie,
        [Description("我方英雄死亡计数")]
        HeroDie,

        [Description("消灭 (敌方)")]
        EnemyWipe,
        [Description("消灭 (我方)")]
        FriendWipe,

        [Description("敌人抵达区域  (a: zone_id, b: soldier_id)")]
        EnemyZone = 10,
        [Description("我方抵达区域  (a: zone_id, b: soldier_id)")]
        FriendZone,
        [Description("英雄抵达区域  (a: zone_id)")]
        HeroZone,

        [Description("星数达到 (a: star)")]
        Stars = 15,
        [Description("计时 (a: seconds)")]
        Time,
        [Description("绝对计时 (a: seconds)")]
        Realtime,
        [Description("场景进度超过 (a: progress)")]
        Progress,

        [Description("敌人基地死亡")]
        EnemyHomeDie,
        [Description("敌人英雄死亡")]
        EnemyHeroDie,

        [Description("时限额外加星 (a: seconds b: if_stars)")]
        StarTime,

        [Description("敌人BOSS死亡")]
        EnemyBossDie,

        [Description("技能杀死敌人计数(a:杀死敌人数)")]
        SpellKill
    }

    /// <summary>
    /// Flags combine; for example, Hidden | Repeat is 5.
    /// </summary>
    [Flags]
    public enum ETaskHint
    { 
        None = 0,
        Hidden = 1, //隐藏： 最终胜负不算这个任务
        RT_Enabled = 2, //动态配置 实时配置星数
        Repeat = 4 //重复达成
    }
}
