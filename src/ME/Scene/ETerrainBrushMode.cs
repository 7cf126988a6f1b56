namespace ME.Scene
{
    /// <summary>
    /// 刷子模式
    /// </summary>
    public enum ETerrainBrushMode
    {
        /// <summary>
        /// Up and Down pick the stroke direction of the brush.
        /// </summary>
        Up,
        Down,
    }
}
