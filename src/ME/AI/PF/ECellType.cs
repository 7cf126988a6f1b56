/*
 * Flags naming a cell's sides; corners combine two bits, e.g. TopLeft = 1 | 4 = 5.
 */
using System;

namespace ME.AI.PF
{
    [Flags]
    public enum ECellType
    {
        Empty = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8,
        TopLeft = Top | Left,
        TopRight = Top | Right,
        BottomRight = Bottom | Right,
        BottomLeft = Bottom | Left,
        /// <summary>
        /// Full is its own bit, 16, not Top | Bottom | Left | Right, which would be 15.
        /// </summary>
        Full = 16,
    }
}
