/*
 * Loads a version-11 planet scene into an existing PlanetScene, using the same byte layout as the
 * version-10 reader. isCompressed returns true here, and that is the only difference between the
 * two. Data arrives in a fixed sequence: a leading int32, the height map, per-tile indices and
 * water, per-cell layers, then atmosphere, camera and radius values. Grid sizes decide how many
 * values are read, so the grid must match the writer.
 */
using System.IO;
using UnityEngine;
using ME.Entity;

namespace ME.Scene
{
    [SceneFormatAttribute(version = 11)]
    public class PlanetSceneReader11 : IPlanetSceneReader
    {

        public PlanetSceneReader11()
        {

        }

        public bool isCompressed
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Consumes no bytes; this format carries no session data.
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

            // An int32 precedes the height map.
            int tileSetCount = reader.ReadInt32();
            int heightMapWidth = planetGrid.heightMapWidth;
            int heightMapHeight = planetGrid.heightMapHeight;
            // Column-major order: for each x, every y from 0 to heightMapHeight - 1 is read before
            // x advances.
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
                        // Argument order decides which int32 goes where: the first read fills the
                        // second parameter and the second read fills the third. This repeats for
                        // four slots, m = 0..3.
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
                    // Each pass overwrites layerId, so after four reads the cell holds the last
                    // value.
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

            // A float that is skipped over. Without this read, grayscaleAmount would receive it
            // and every later field would shift by one.
            reader.ReadSingle();

            planetCamera.grayscaleAmount = reader.ReadSingle();
            planetCamera.sepiatoneAmount = reader.ReadSingle();

            represent.radius = reader.ReadSingle();
        }
    }
}
