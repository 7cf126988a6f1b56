/*
 * Terrain and water edit modes, numbered 0 to 5 in declaration order.
 */
namespace ME.Scene
{
    public enum ETerrainEditMode
    {
        TerrainHeight = 0,
        TerrainTexture,
        PathLayer,

        WaterColor,
        WaterAlpha,
        WaterHeight,
    }
}
