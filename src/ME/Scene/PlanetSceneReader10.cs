/*
 * Loads a version-10 planet scene from a binary stream into an existing PlanetScene. It fills in
 * terrain heights, then tile indices and water, then cell layers, and finally atmosphere colours,
 * camera post-processing values and the representation radius. Every loop bound comes from the
 * scene's current grid rather than from the stream, so the grid must already have the dimensions
 * the data was written with. LoadSession reads nothing, and isCompressed returns false.
 */
using System.IO;
using UnityEngine;
using ME.Entity;

namespace ME.Scene
{
    [SceneFormatAttribute(version = 10)]
    public class PlanetSceneReader10 : IPlanetSceneReader
    {

        public PlanetSceneReader10()
        {

        }

        public bool isCompressed
        {
            get
            {
                // Version 10 is the only reader in this set that returns false; versions 11 to 16
                // return true.
                return false;
            }
        }

        /// <summary>
        /// Reads nothing, so the stream position is left unchanged.
        /// </summary>
        public void LoadSession(PlanetScene scene, BinaryReader reader)
        {

        }

        public void LoadScene(PlanetScene scene, BinaryReader reader)
        {
            PlanetGrid planetGrid = scene.grid;
            TileSetManager tileSetManager = scene.represent.tileSetManager;
            int tileWidth = planetGrid.tileWidth;
            int tileHeight = planetGrid.tileHeight;
            int width = planetGrid.width;
            int height = planetGrid.height;

            // An int32 leads the layout; the height values start right after it.
            int tileSetCount = reader.ReadInt32();
            int heightMapWidth = planetGrid.heightMapWidth;
            int heightMapHeight = planetGrid.heightMapHeight;
            // x is the outer loop, so heights are stored column by column: a 2 by 3 map is read as
            // (0,0), (0,1), (0,2), (1,0), (1,1), (1,2).
            for (int x = 0; x < heightMapWidth; x++)
            {
                for (int y = 0; y < heightMapHeight; y++)
                {
                    planetGrid.WriteHeight(x, y, reader.ReadSingle());
                }
            }
            for (int x = 0; x < tileWidth; x++)
            {
                for (int y = 0; y < tileHeight; y++)
                {
                    PlanetTile planetTile = planetGrid.GetPlanetTileWrapped(x, y);
                    for (int m = 0; m < 4; m++)
                    {
                        // C# evaluates arguments left to right, so the first int32 of each pair
                        // becomes the second argument. Each tile takes four pairs, then its water
                        // height and colour.
                        planetTile.SetTileIndex(m, reader.ReadInt32(), reader.ReadInt32(), tileSetManager);
                    }
                    planetTile.waterHeight = reader.ReadSingle();
                    planetTile.SetWater(reader.ReadColor32());
                }
            }

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    PlanetCell planetCell = planetGrid.GetPlanetCellWrapped(x, y);
                    // Four int32 values are consumed per cell, and layerId keeps the fourth.
                    for (int m = 0; m < 4; m++)
                    {
                        planetCell.layerId = reader.ReadInt32();
                    }
                }
            }

            PlanetAtmosphere atmosphere = scene.atmosphere;
            PlanetCamera planetCamera = scene.planetCamera;
            PlanetRepresent represent = scene.represent;

            atmosphere.fogColor = reader.ReadColor32();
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

            // This float lies between the bloom blur size and the grayscale amount; reading and
            // dropping it keeps the later fields aligned.
            reader.ReadSingle();

            planetCamera.grayscaleAmount = reader.ReadSingle();
            planetCamera.sepiatoneAmount = reader.ReadSingle();

            represent.radius = reader.ReadSingle();
        }
    }
}
