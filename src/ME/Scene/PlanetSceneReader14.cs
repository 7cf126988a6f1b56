/*
 * Loads a version-14 planet scene and its session data into an existing PlanetScene. LoadScene
 * reads the same layout as version 13. LoadSession is new here: it reads a count of players, and
 * for each player a version-tagged block of soldiers and spawn values. Soldiers are created for
 * the player that scene.session returns for the stored id, and spawn values are added to the scene
 * as sheet values. LoadScene and LoadSession each take their own stream section, and only their
 * internal read order is fixed here.
 */
using System.IO;
using UnityEngine;
using ME.Entity;
using ME.Sheet;

namespace ME.Scene
{
    [SceneFormatAttribute(version = 14)]
    public class PlanetSceneReader14 : IPlanetSceneReader
    {

        public PlanetSceneReader14()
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
        /// The session stream starts with the player count. Each player block is then read by
        /// _ReadPlayer, one after another, with no length prefix, so each block has to be fully
        /// consumed before the next id is read.
        /// </summary>
        public void LoadSession(PlanetScene scene, BinaryReader reader)
        {
            int playerCount = reader.ReadInt32();
            for (int i = 0; i < playerCount; i++)
            {
                this._ReadPlayer(scene, reader);
            }
        }

        private void _ReadPlayer(PlanetScene scene, BinaryReader reader)
        {
            // Each player block begins with the player id, followed by a block version.
            int playerId = reader.ReadInt32();
            int version = reader.ReadInt32();
            // For any version other than 1, only these two ints are consumed before returning.
            if (version != 1)
                return;//skip

            // The player is looked up once and shared by every soldier in this block.
            PlanetPlayer planetPlayer = scene.session.GetPlayer(playerId);
            int soldierCount = reader.ReadInt32();
            for (int i = 0; i < soldierCount; i++)
            {
                int sceneId = reader.ReadInt32();
                int modelId = reader.ReadInt32();
                int soldierId = reader.ReadInt32();
                Vector3 position = reader.ReadVector3();
                Quaternion rotation = reader.ReadQuaternion();
                Vector3 scale = reader.ReadVector3();
                float direction = reader.ReadSingle();
                // The two null arguments and the EditorMode tag are the same for every loaded
                // soldier; only the stored values vary.
                scene.CreateSoldierById(sceneId, planetPlayer, modelId, soldierId, null, null, ESoldierInternalTags.EditorMode, position, rotation, scale, direction);
            }
            // In this version, spawn values are stored inside each player's block, after that
            // player's soldiers. Version 15 moves them to the session level.
            int spawnValueCount = reader.ReadInt32();
            for (int i = 0; i < spawnValueCount; i++)
            {
                // A new SpawnValue is created for each record, so each AddSheetValue call receives
                // a separate object.
                SpawnValue spawnValue = new SpawnValue();
                spawnValue.localId = reader.ReadInt32();
                spawnValue.id = reader.ReadInt32();
                spawnValue.level = reader.ReadInt32();
                scene.AddSheetValue(spawnValue);
            }
        }

        public void LoadScene(PlanetScene scene, BinaryReader reader)
        {
            PlanetGrid planetGrid = scene.grid;
            TileSetManager tileSetManager = scene.represent.tileSetManager;
            int tileWidth = planetGrid.tileWidth;
            int tileHeight = planetGrid.tileHeight;
            int width = planetGrid.width;
            int height = planetGrid.height;

            // The int32 that comes before the heights.
            int tileSetCount = reader.ReadInt32();
            int heightMapWidth = planetGrid.heightMapWidth;
            int heightMapHeight = planetGrid.heightMapHeight;
            // Column-major: every y is read for one x before moving on.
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
                        // Four slots per tile, each with two int32 values read left to right into
                        // the second and third arguments.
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
                    for (int m = 0; m < 4; m++)
                    {
                        // Of the four int32 values read per cell, layerId is left with the fourth.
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

            // The camera position comes before the bloom settings, as in versions 12 and 13.
            planetCamera.position = reader.ReadVector3();

            planetCamera.bloomThreshold = reader.ReadSingle();
            planetCamera.bloomIntensity = reader.ReadSingle();
            planetCamera.bloomBlurSize = reader.ReadSingle();

            // Dropping this float keeps grayscaleAmount and the values after it aligned.
            reader.ReadSingle();

            planetCamera.grayscaleAmount = reader.ReadSingle();
            planetCamera.sepiatoneAmount = reader.ReadSingle();

            represent.radius = reader.ReadSingle();

            {
                int decoratorCount = reader.ReadInt32();
                for (int i = 0; i < decoratorCount; i++)
                {
                    int modelId = reader.ReadInt32();
                    // The type id comes after the model id, matching version 13.
                    int sceneTypeId = reader.ReadInt32();
                    Vector3 position = reader.ReadVector3();
                    Quaternion rotation = reader.ReadQuaternion();
                    Vector3 scale = reader.ReadVector3();
                    float direction = reader.ReadSingle();
                    scene.CreateDecorator(sceneTypeId, modelId, new SDimension(position, rotation, scale, direction));
                }
            }
            {
                int zoneCount = reader.ReadInt32();
                for (int i = 0; i < zoneCount; i++)
                {
                    int sceneZoneId = reader.ReadInt32();
                    // ReadString consumes its own length prefix, so the zone's floats follow
                    // directly after the key.
                    string uniqueKey = reader.ReadString();
                    float x = reader.ReadSingle();
                    float y = reader.ReadSingle();
                    float zoneWidth = reader.ReadSingle();
                    float radius = reader.ReadSingle();
                    uint color = reader.ReadUInt32();
                    scene.CreateZone(sceneZoneId, uniqueKey, x, y, zoneWidth, radius, color);
                }
            }
            {
                // The final block of the scene stream.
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
