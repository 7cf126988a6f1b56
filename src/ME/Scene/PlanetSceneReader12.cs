/*
 * Loads a version-12 planet scene into an existing PlanetScene. The terrain part matches version
 * 11: a leading int32, heights, tile indices and water, then cell layers. Two additions follow. A
 * camera position vector is read after the light vector, and three counted lists of decorators,
 * zones and points are handed to the scene's Create methods. The grid decides how many terrain
 * values are read, while each of the three lists carries its own count in the stream. LoadSession
 * reads nothing.
 */
using System.IO;
using UnityEngine;
using ME.Entity;

namespace ME.Scene
{
    [SceneFormatAttribute(version = 12)]
    public class PlanetSceneReader12 : IPlanetSceneReader
    {

        public PlanetSceneReader12()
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
        /// Leaves the reader untouched.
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

            // This int32 is the first value in the stream; the heights follow it.
            int tileSetCount = reader.ReadInt32();
            int heightMapWidth = planetGrid.heightMapWidth;
            int heightMapHeight = planetGrid.heightMapHeight;
            // Heights are written by column: x stays fixed while y runs through the full height.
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
                        // The two int32 reads run left to right, so the stream order within each
                        // pair matches the parameter order.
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
                    // Four ints per cell are read; the assignment keeps only the fourth.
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

            // New in version 12 compared with 11. It sits between the light vector and the bloom
            // values, so any reader of this layout must consume it in exactly this place.
            planetCamera.position = reader.ReadVector3();

            planetCamera.bloomThreshold = reader.ReadSingle();
            planetCamera.bloomIntensity = reader.ReadSingle();
            planetCamera.bloomBlurSize = reader.ReadSingle();

            // Read and discarded so that grayscale, sepia and radius line up with their stored
            // values.
            reader.ReadSingle();

            planetCamera.grayscaleAmount = reader.ReadSingle();
            planetCamera.sepiatoneAmount = reader.ReadSingle();

            represent.radius = reader.ReadSingle();

            {
                // A count of zero or less skips the loop entirely, and no decorators are created.
                int decoratorCount = reader.ReadInt32();
                for (int i = 0; i < decoratorCount; i++)
                {
                    int modelId = reader.ReadInt32();
                    Vector3 position = reader.ReadVector3();
                    Quaternion rotation = reader.ReadQuaternion();
                    Vector3 scale = reader.ReadVector3();
                    float direction = reader.ReadSingle();
                    // This layout stores no type id for decorators, so 0 is passed; version 13
                    // adds a stored one.
                    scene.CreateDecorator(0, modelId, new SDimension(position, rotation, scale, direction));
                }
            }
            {
                int zoneCount = reader.ReadInt32();
                for (int i = 0; i < zoneCount; i++)
                {
                    int sceneZoneId = reader.ReadInt32();
                    // BinaryReader.ReadString reads a length-prefixed string, so keys of any
                    // length follow directly after the id.
                    string uniqueKey = reader.ReadString();
                    float x = reader.ReadSingle();
                    float y = reader.ReadSingle();
                    float zoneWidth = reader.ReadSingle();
                    float radius = reader.ReadSingle();
                    // The colour is stored as a raw uint and passed through unchanged.
                    uint color = reader.ReadUInt32();
                    scene.CreateZone(sceneZoneId, uniqueKey, x, y, zoneWidth, radius, color);
                }
            }
            {
                // Points are the last block; after it the stream holds nothing more for LoadScene.
                int pointCount = reader.ReadInt32();
                for (int i = 0; i < pointCount; i++)
                {
                    int scenePointId = reader.ReadInt32();
                    string uniqueKey = reader.ReadString();
                    float x = reader.ReadSingle();
                    float y = reader.ReadSingle();
                    scene.CreatePoint(scenePointId, uniqueKey, x, y);
                }
            }
        }
    }
}
