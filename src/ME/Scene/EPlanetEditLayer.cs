/*
 * Editor layers for planet editing. None is 0 and has no Description; the rest carry Description
 * text and count up from Terrain as 1 to Group as 9.
 */
using System.ComponentModel;

namespace ME.Scene
{
    public enum EPlanetEditLayer
    {
        None,
        [Description("地形")]
        Terrain,
        [Description("角色")]
        Soldier,
        [Description("装饰物")]
        Decorator,
        [Description("区域")]
        Zone,
        [Description("云")]
        Cloud,
        [Description("环境")]
        Environment,
        [Description("任务")]
        Task,
        [Description("位置")]
        Point,
        [Description("怪物组别")]
        Group,
    }
}
