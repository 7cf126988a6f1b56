/*
 * Tile corner indexes and the masks built from them. ETileCornerMask shifts 1 left by each corner
 * index, giving BL 1, TL 2, TR 4 and BR 8. Count is 4 and has no mask.
 */
using System;
using ME.Entity;
using UnityEngine;
using ME.Assets.Proxy;

namespace ME.Scene
{
    public enum ETileCorner
    {
        BL,
        TL,
        TR,
        BR,

        Count,
    }

    [Flags]
    public enum ETileCornerMask
    {
        BL = 1 << (int)ETileCorner.BL,
        TL = 1 << (int)ETileCorner.TL,
        TR = 1 << (int)ETileCorner.TR,
        BR = 1 << (int)ETileCorner.BR,
    }

    /// <summary>
    /// Resulting values: TopLeft 8, TopRight 4, BottomLeft 2 and BottomRight 1, so Top is 12, Left
    /// is 10 and Center covers all four corners as 15.
    /// </summary>
    [Flags]
    public enum ETileMask
    {
        TopLeft = (int)ETileCornerMask.BR,
        TopRight = (int)ETileCornerMask.TR,
        BottomLeft = (int)ETileCornerMask.TL,
        BottomRight = (int)ETileCornerMask.BL,

        Top = TopLeft | TopRight,
        Bottom = BottomLeft | BottomRight,
        Right = TopRight | BottomRight,
        Left = TopLeft | BottomLeft,

        Center = Top | Bottom,
    }
}
