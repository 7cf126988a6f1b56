using System;

namespace ME.Scene
{
    [Flags]
    public enum EAreaHint
    {
        /// <summary>
        /// Flags with no zero member, so a hint value of 0 has no named member.
        /// </summary>
        Show = 0x01, // 显示
        Wait = 0x02, // 等待
        Hide = 0x04, // 隐藏
        Again = 0x08, // 重现
    }
}
