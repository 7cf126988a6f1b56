/*
 * Loads format version 2. It is identical to version 1 for heights, tiles, cells and the five
 * colours, and adds a light colour and a light direction vector at the end. The reader keeps no
 * state of its own; it writes straight into the scene's grid, tile objects and atmosphere, with
 * counts taken from the grid's current sizes. LoadSession is a no-op.
 */
using System.IO;
using UnityEngine;

namespace ME.Scene
{
	[SceneFormat(version = 2)]
	public class PlanetSceneReader02 : IPlanetSceneReader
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
            // This leading Int32 is skipped; dropping the read would misalign all the heights that
            // follow.
            reader.ReadInt32();
            int num = entries.heightMapWidth;
            int num2 = entries.heightMapHeight;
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
                    // C# evaluates arguments left to right, so the four water bytes reach SetWater
                    // in the order they are stored.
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

            PlanetAtmosphere atmosphere = scene.atmosphere;
            atmosphere.fogColor = reader.ReadColor32();
            atmosphere.backgroundColor = reader.ReadColor32();
            atmosphere.cloudColor = reader.ReadColor32();
            atmosphere.entityColor = reader.ReadColor32();
            atmosphere.terrainColor = reader.ReadColor32();
            // Light colour and vector come after terrainColor; swapping these reads would treat
            // colour data as vector data.
            atmosphere.lightColor = reader.ReadColor32();
            atmosphere.lightVector = reader.ReadVector3();
        }
    }
}
