/*
 * Reads the version 1 scene layout. It matches version 0 through the height, tile and cell
 * sections, then adds five atmosphere colours at the end. Everything is read in a fixed sequence
 * with sizes taken from the scene's existing grid, so a stream written with other dimensions
 * throws off every following field. LoadSession consumes nothing.
 */
using System.IO;
using UnityEngine;

namespace ME.Scene
{
    [SceneFormat(version = 1)]
    public class PlanetSceneReader01 : IPlanetSceneReader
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
                        // Each tile takes four pairs of Int32, one pair for each slot 0 to 3, each
                        // passed with the tile set manager, and then four water bytes.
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
                        // Four Int32 values are consumed per cell; each is assigned in turn, so
                        // layerId keeps the fourth.
                        planetCellWrapped.layerId = reader.ReadInt32();
                    }
                }
            }
            // The atmosphere block follows the last cell and is read in exactly this field order.
            PlanetAtmosphere atmosphere = scene.atmosphere;
            atmosphere.fogColor = reader.ReadColor32();
            atmosphere.backgroundColor = reader.ReadColor32();
            atmosphere.cloudColor = reader.ReadColor32();
            atmosphere.entityColor = reader.ReadColor32();
            atmosphere.terrainColor = reader.ReadColor32();
        }
    }
}
