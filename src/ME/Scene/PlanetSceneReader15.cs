/*
 * Loads a version-15 planet scene and its session into an existing PlanetScene. LoadScene matches
 * the version-14 layout. In LoadSession, player blocks now hold only soldiers, and two
 * session-wide lists follow all the players: spawn values, then equip values that carry property
 * rules. Every value is passed to scene.AddSheetValue in stream order. Each list starts with its
 * own int32 count, so an empty list takes up just that count.
 */
using System.IO;
using UnityEngine;
using ME.Entity;
using ME.Sheet;

namespace ME.Scene
{
    [SceneFormatAttribute(version = 15)]
    public class PlanetSceneReader15 : IPlanetSceneReader
    {

        public PlanetSceneReader15()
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
        /// Session order is: players, then spawn values, then equip values. Each section is read
        /// only after the one before it has been fully consumed.
        /// </summary>
        public void LoadSession(PlanetScene scene, BinaryReader reader)
        {
            int playerCount = reader.ReadInt32();
            for (int i = 0; i < playerCount; i++)
            {
                this._LoadSessionPlayer(scene, reader);
            }
            // Spawn values now follow all players instead of sitting inside each player's block,
            // as they did in version 14.
            int spawnValueCount = reader.ReadInt32();
            for (int i = 0; i < spawnValueCount; i++)
            {
                SpawnValue spawnValue = new SpawnValue();
                spawnValue.localId = reader.ReadInt32();
                spawnValue.id = reader.ReadInt32();
                spawnValue.level = reader.ReadInt32();
                scene.AddSheetValue(spawnValue);
            }
            // Each equip value is stored as localId, id, a rule count, and then that many rules.
            int equipValueCount = reader.ReadInt32();
            for (int i = 0; i < equipValueCount; i++)
            {
                EquipValue value = new EquipValue();
                value.localId = reader.ReadInt32();
                value.id = reader.ReadInt32();
                int propertyRuleCount = reader.ReadInt32();
                // A count of zero or less leaves rules null instead of holding an empty array; the
                // loop below then does not run, so null is never indexed.
                value.rules = propertyRuleCount > 0 ? new PropertyRuleData[propertyRuleCount] : null;
                // Each rule is four int32 values. With propertyRuleCount = 2, eight ints are read
                // after the count and rules has length 2.
                for (int j = 0; j < propertyRuleCount; ++j)
                {
                    PropertyRuleData propertyRuleData = new PropertyRuleData();
                    // The enum casts accept any int32 as stored, without a range check.
                    propertyRuleData.type = (EPropertyRuleType)reader.ReadInt32();
                    propertyRuleData.x = reader.ReadInt32();
                    propertyRuleData.y = reader.ReadInt32();
                    propertyRuleData.mode = (ERuleMode)reader.ReadInt32();
                    value.rules[j] = propertyRuleData;
                }
                // Added only after all of its rules are filled.
                scene.AddSheetValue(value);
            }
        }

        /// <summary>
        /// Reads one player block: the id, a version, and if the version is 1, the soldier list.
        /// </summary>
        private void _LoadSessionPlayer(PlanetScene scene, BinaryReader reader)
        {
            int playerId = reader.ReadInt32();
            int version = reader.ReadInt32();
            // For a version other than 1, the method returns after reading only the id and
            // version.
            if (version != 1)
                return;//skip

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
                // Every soldier loaded here gets ESoldierInternalTags.EditorMode and null for both
                // object arguments.
                scene.CreateSoldierById(sceneId, planetPlayer, modelId, soldierId, null, null, ESoldierInternalTags.EditorMode, position, rotation, scale, direction);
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

            // First int32 of the scene section; the heights come next.
            int tileSetCount = reader.ReadInt32();
            int heightMapWidth = planetGrid.heightMapWidth;
            int heightMapHeight = planetGrid.heightMapHeight;
            // Heights are read column by column over the grid's height-map size.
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
                        // Per tile: four slots, each taking two int32 values in argument order.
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
                        // layerId keeps the fourth of the four values read per cell.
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

            // The camera position comes between the light vector and bloom, as in versions 12
            // through 14.
            planetCamera.position = reader.ReadVector3();

            planetCamera.bloomThreshold = reader.ReadSingle();
            planetCamera.bloomIntensity = reader.ReadSingle();
            planetCamera.bloomBlurSize = reader.ReadSingle();

            // Skips one float so the following fields land correctly.
            reader.ReadSingle();

            planetCamera.grayscaleAmount = reader.ReadSingle();
            planetCamera.sepiatoneAmount = reader.ReadSingle();

            represent.radius = reader.ReadSingle();

            {
                int decoratorCount = reader.ReadInt32();
                for (int i = 0; i < decoratorCount; i++)
                {
                    int modelId = reader.ReadInt32();
                    // Type id after model id, as in version 13 onward.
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
                    // Length-prefixed string key, followed by four floats and a uint colour.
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
                // Points are read last.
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
