/*
 * Reads format version 8: the version 7 layout with one more float after the bloom blur size,
 * which is read and not stored. Heights go into the grid; each tile gets four index pairs, a
 * shifted water height and a water colour; each cell gets four Int32 values; atmosphere and camera
 * fields come last. Loop sizes come from the grid rather than the stream, and LoadSession reads
 * nothing.
 */
using System.IO;
using UnityEngine;

namespace ME.Scene
{
	[SceneFormat(version = 8)]
    public class PlanetSceneReader08 : IPlanetSceneReader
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
            // Skipped header Int32; the heights begin right after it.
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
                    // Water height is the stored float plus -23.9f; for example, 40.0 becomes
                    // 16.1.
                    planetTileWrapped.waterHeight = reader.ReadSingle() + -23.9f;
                    planetTileWrapped.SetWater(reader.ReadColor32());
                }
            }
            for (int n = 0; n < width; n++)
            {
                for (int num8 = 0; num8 < height; num8++)
                {
                    PlanetCell planetCellWrapped = entries.GetPlanetCellWrapped(n, num8);
                    for (int num9 = 0; num9 < 4; num9++)
                    {
                        // layerId ends with the fourth of the four values read for the cell.
                        planetCellWrapped.layerId = reader.ReadInt32();
                    }
                }
            }
            PlanetAtmosphere atmosphere = scene.atmosphere;
            PlanetCamera planetCamera = scene.planetCamera;
            atmosphere.fogColor = reader.ReadColor32();
            // The fog vector is read directly after fogColor, the same as in version 7.
            atmosphere.fogSED_Internal = reader.ReadVector4();
            atmosphere.backgroundColor = reader.ReadColor32();
            atmosphere.cloudColor = reader.ReadColor32();
            atmosphere.entityColor = reader.ReadColor32();
            atmosphere.terrainColor = reader.ReadColor32();
            atmosphere.lightColor = reader.ReadColor32();
            atmosphere.lightVector = reader.ReadVector3();
            planetCamera.bloomThreshold = reader.ReadSingle();
            planetCamera.bloomIntensity = reader.ReadSingle();
            planetCamera.bloomBlurSize = reader.ReadSingle();
            // Consumed and dropped; any field added to this format has to be read after it.
            reader.ReadSingle();
        }

    }
}
