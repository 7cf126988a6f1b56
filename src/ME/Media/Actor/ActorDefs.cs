/*
 * Flag enums for actor display modes and socket groups, with Description text on each member.
 * Values are powers of two so they can be combined. ESocketFlags begins at 2, which leaves bit 1
 * unused, and its All member equals 6.
 */
using System;
using System.ComponentModel;

namespace ME.Media.Actor
{
    [Flags]
    public enum EActorMode
    {
        [Description("无")]
        None = 0,
        [Description("隐藏武器")]
        HideWeapon = 1,
        [Description("区分双手")]
        TwoHands = 2,
        [Description("半透明模式")]
        SemiTransparent = 4,
        [Description("动画不缩放")]
        NotAnimScaleSync = 8,
    }

    [Flags]
    public enum ESocketFlags
    {
        [Description("无")]
        None = 0,
        [Description("人类男性 1")]
        HumanMale = 2,
        [Description("人类女性 2")]
        HumanFemale = 4,
        [Description("@All")]
        All = HumanMale | HumanFemale,
    }
}
