using System;

namespace ME.AI.QT
{
    /// <summary>
    /// Which shifted copies of a query LoopRoot runs; one flag per axis, combined for corners.
    /// </summary>
    [Flags]
    public enum ELoopMirror
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        TopLeft = Top | Left,
        TopRight = Top | Right,
        BottomLeft = Bottom | Left,
        BottomRight = Bottom | Right,
    }
}
