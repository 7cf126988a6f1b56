/*
 * Fills an already sized planet scene from an uncompressed binary stream in format version 0. The
 * stream holds one skipped Int32, a height map of floats, then each tile's index pairs and water
 * bytes, then each cell's layer values. Every loop bound comes from the scene's grid, not the
 * stream, so the grid must already match the stored dimensions or every later read shifts.
 * LoadSession reads nothing.
 */
using System.IO;
using UnityEngine;

namespace ME.Scene
{
    [SceneFormat(version = 0)]
    public class PlanetSceneReader00 : IPlanetSceneReader
    {
        public bool isCompressed { get { return false; } }

        public void LoadSession(PlanetScene scene, BinaryReader reader)
        {
        }

        public void LoadScene(PlanetScene scene, BinaryReader reader)
        {
            PlanetGrid entries = scene.grid;
            TileSetManager tsm = scene.represent.tileSetManager;

            int tileWidth = entries.tileWidth;
            int tileHeight = entries.tileHeight;
            int width = entries.width;
            int height = entries.height;
            // Discarded, but it must still be consumed so the height floats start at the right
            // offset.
            reader.ReadInt32();
            int num = entries.heightMapWidth;
            int num2 = entries.heightMapHeight;

            // Heights are stored with the first index outer; for a 2x2 map the order is (0,0),
            // (0,1), (1,0), (1,1).
            for (int i = 0; i < num; i++)
            {
                for (int j = 0; j < num2; j++)
                {
                    entries.WriteHeight(i, j, reader.ReadSingle());
                }
            }
            for (int k = 0; k < tileWidth; k++)
            {
                for (int l = 0; l < tileHeight; l++)
                {
                    PlanetTile planetTileWrapped = entries.GetPlanetTileWrapped(k, l);

                    for (int m = 0; m < 4; m++)
                    {
                        planetTileWrapped.SetTileIndex(m, reader.ReadInt32(), reader.ReadInt32(), tsm);
                    }
                    planetTileWrapped.SetWater(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                }
            }
            for (int n = 0; n < width; n++)
            {
                for (int num8 = 0; num8 < height; num8++)
                {
                    PlanetCell planetCellWrapped = entries.GetPlanetCellWrapped(n, num8);

                    for (int num9 = 0; num9 < 4; num9++)
                    {
                        planetCellWrapped.layerId = reader.ReadInt32();
                    }
                }
            }
        }
    }
}
