/*
 * Loads a compressed binary planet scene into a PlanetScene through LoadSession, for gameplay
 * records, and LoadScene, for terrain and environment. LoadSession stores spawn, equip, spell and
 * soldier-info sheet values. It then reads controller blocks, creating soldiers for slot-1 players
 * and setting each one's active flag from the stream. The stored soldier-info records decide each
 * soldier's behaviour and script. LoadScene reads the height map, tile and cell layers,
 * atmosphere, camera, radius, decorators, zones, points and an optional area. Soldiers and
 * decorators share one trailing block of optional ground and shadow decals, and all data is
 * positional, so the read order is the format.
 */
using System;
using System.IO;
using UnityEngine;
using ME.Media;
using ME.Media.Actor;
using ME.Entity;
using ME.Sheet;
using ICSharpCode.SharpZipLib.Zip;

namespace ME
{
    namespace Scene
    {
        /// <summary>
        /// The SceneFormat attribute tags this reader with format version 24.
        /// </summary>
        [SceneFormat(version = 24)]
        public class PlanetSceneReader24 : IPlanetSceneReader
        {
            /// <summary>
            /// A constant true for this format.
            /// </summary>
            public bool isCompressed { get { return true; } }

            /// <summary>
            /// Reads spawns, equips, spells, soldier infos and controllers in that order, each
            /// section preceded by an Int32 count. A count of zero or below reads nothing for its
            /// section.
            /// </summary>
            public void LoadSession(PlanetScene scene, BinaryReader reader)
            {
                // Each spawn record is localId, id and level, all Int32.
                int spawnCount = reader.ReadInt32();
                for (int i = 0; i < spawnCount; ++i)
                {
                    var sheetValue = new SpawnValue();
                    sheetValue.localId = reader.ReadInt32();
                    sheetValue.id = reader.ReadInt32();
                    sheetValue.level = reader.ReadInt32();
                    scene.AddSheetValue(sheetValue);
                }
                int equipCount = reader.ReadInt32();
                for (int i = 0; i < equipCount; ++i)
                {
                    var sheetValue = new EquipValue();
                    sheetValue.localId = reader.ReadInt32();
                    sheetValue.id = reader.ReadInt32();
                    int ruleCount = reader.ReadInt32();
                    // When ruleCount is zero or below, rules is set to null instead of an empty
                    // array. Example: ruleCount 3 allocates three slots and reads 48 bytes of
                    // rules.
                    sheetValue.rules = ruleCount > 0 ? new PropertyRuleData[ruleCount] : null;
                    for (int r = 0; r < ruleCount; ++r)
                    {
                        var rule = new PropertyRuleData();
                        // Each rule is four Int32s; the type and mode enums are cast directly from
                        // the stored integers.
                        rule.type = (EPropertyRuleType)reader.ReadInt32();
                        rule.x = reader.ReadInt32();
                        rule.y = reader.ReadInt32();
                        rule.mode = (ERuleMode)reader.ReadInt32();
                        sheetValue.rules[r] = rule;
                    }
                    scene.AddSheetValue(sheetValue);
                }
                int spellCount = reader.ReadInt32();
                for (int i = 0; i < spellCount; ++i)
                {
                    var sheetValue = new SpellValue();
                    sheetValue.localId = reader.ReadInt32();
                    sheetValue.id = reader.ReadInt32();
                    sheetValue.level = reader.ReadInt32();
                    scene.AddSheetValue(sheetValue);
                }
                // These records must be stored before the controllers are read, since each soldier
                // is matched to its info record by localId.
                int soldierCount = reader.ReadInt32();
                for (int i = 0; i < soldierCount; ++i)
                {
                    var sheetValue = new SoldierInfoValue();
                    sheetValue.localId = reader.ReadInt32();
                    // Each record is a one-byte boolean followed by an Int32 dynamic tag.
                    sheetValue.asMain = reader.ReadBoolean();
                    sheetValue.dynamicTag = (ESoldierDynamicTags)reader.ReadInt32();
                    scene.AddSheetValue(sheetValue);
                }
                int controllerCount = reader.ReadInt32();
                for (int i = 0; i < controllerCount; ++i)
                {
                    _LoadSessionPlayer(scene, reader);
                }
            }

            /// <summary>
            /// Reads a controller's level and slot, and returns right after those two Int32s unless
            /// the slot is 1. Only slot-1 blocks carry a soldier count and soldier records.
            /// </summary>
            private void _LoadSessionPlayer(PlanetScene scene, BinaryReader reader)
            {
                int level = reader.ReadInt32();
                int playerSlot = reader.ReadInt32();
                if (playerSlot != 1)
                {
                    return; //过滤非Player
                }
                // The player is fetched from the session using the level read above.
                PlanetPlayer player = scene.session.GetPlayer(level);
                int soldierCount = reader.ReadInt32();
                for (int s = 0; s < soldierCount; ++s)
                {
                    int localId = reader.ReadInt32();
                    int soldierId = reader.ReadInt32();
                    int teamId = reader.ReadInt32();
                    Vector3 p = reader.ReadVector3();
                    Quaternion q = reader.ReadQuaternion();
                    Vector3 vScale = reader.ReadVector3();
                    float gravity = reader.ReadSingle();
                    // Each soldier record in this format ends its fixed fields with a one-byte
                    // active flag, read before the shared block.
                    bool isActive = reader.ReadBoolean();
                    // These remain null for a soldier with no matching info record.
                    string behaviour = null;
                    string script = null;
                    // For a record matching localId, asMain loads the soldier's data and picks the
                    // shared behaviour preference and the class AI script. A Patrol tag replaces
                    // only the script. When several records match, later ones overwrite earlier
                    // values.
                    scene.ForEachSheetData<SoldierInfoValue>((SoldierInfoValue sheetValue) =>
                    {
                        if (sheetValue.localId == localId)
                        {
                            if (sheetValue.asMain)
                            {
                                var soldierData = GameData.LoadSoldierData(soldierId);
                                behaviour = GameData.GetStrPref("托管BT");
                                script = GameData.GetComAIScript(soldierData.clazz);
                            }
                            if (sheetValue.dynamicTag == ESoldierDynamicTags.Patrol)
                            {
                                script = "data/script/soldiers/patrol";
                            }
                        }
                    });
                    // The soldier is created in EditorMode using the transform, scale and gravity
                    // read for this record.
                    var entity = scene.CreateSoldierById(localId, player, soldierId, teamId, behaviour, script, ESoldierInternalTags.EditorMode, p, q, vScale, gravity);
                    // The active flag is applied only when creation succeeded; the byte has
                    // already been consumed either way.
                    if (entity != null)
                    {
                        entity.isActived = isActive;
                    }
                    // The shared block is read even for a null entity so the stream stays in step
                    // for the next soldier.
                    __ReadEntitySharedContent(reader, entity);
                }
            }

            /// <summary>
            /// Reads an Int32 mask and, for each set Ground or Shadow bit, nine decal fields. The
            /// data is always consumed but applied only when the entity's actor proxy has a top
            /// entry.
            /// </summary>
            private void __ReadEntitySharedContent(BinaryReader reader, PlanetEntity entity)
            {
                ActorStackEntry entry = null;
                // Example: a mask with only the Shadow bit skips the ground block and reads one
                // nine-field shadow block.
                EntityDataBlock dataBlock = (EntityDataBlock)reader.ReadInt32();
                if (entity != null && entity.actorProxy != null && entity.actorProxy.topEntry != null)
                {
                    entry = entity.actorProxy.topEntry;
                }
                if ((dataBlock & EntityDataBlock.Ground) != 0)
                {
                    string decalName = reader.ReadString();
                    uint decalColor = reader.ReadUInt32();
                    float decalScale = reader.ReadSingle();
                    float decalRotation = reader.ReadSingle();
                    float decalScaleRange = reader.ReadSingle();
                    float decalScaleSpeed = reader.ReadSingle();
                    float decalRotateSpeed = reader.ReadSingle();
                    float decalX = reader.ReadSingle();
                    float decalY = reader.ReadSingle();
                    // With no top entry the values are dropped, and the reader is still positioned
                    // at the next record.
                    if (entry != null)
                    {
                        var decal = entry.CreateCustomizedGroundDecal();
                        decal.name = decalName;
                        decal.color = decalColor;
                        decal.scale = decalScale;
                        decal.rotation = decalRotation;
                        decal.scaleRange = decalScaleRange;
                        decal.scaleSpeed = decalScaleSpeed;
                        decal.rotateSpeed = decalRotateSpeed;
                        decal.x = decalX;
                        decal.y = decalY;
                        // UpdateDecals runs after every field is set, so the entity applies the
                        // complete decal.
                        entity.UpdateDecals();
                    }
                }
                // Same nine-field layout as the ground block, applied to a shadow decal.
                if ((dataBlock & EntityDataBlock.Shadow) != 0)
                {
                    string decalName = reader.ReadString();
                    uint decalColor = reader.ReadUInt32();
                    float decalScale = reader.ReadSingle();
                    float decalRotation = reader.ReadSingle();
                    float decalScaleRange = reader.ReadSingle();
                    float decalScaleSpeed = reader.ReadSingle();
                    float decalRotateSpeed = reader.ReadSingle();
                    float decalX = reader.ReadSingle();
                    float decalY = reader.ReadSingle();
                    if (entry != null)
                    {
                        var decal = entry.CreateCustomizedShadowDecal();
                        decal.name = decalName;
                        decal.color = decalColor;
                        decal.scale = decalScale;
                        decal.rotation = decalRotation;
                        decal.scaleRange = decalScaleRange;
                        decal.scaleSpeed = decalScaleSpeed;
                        decal.rotateSpeed = decalRotateSpeed;
                        decal.x = decalX;
                        decal.y = decalY;
                        entity.UpdateDecals();
                    }
                }
            }

            /// <summary>
            /// All loop sizes come from the scene's existing grid, so it must have the dimensions
            /// used when the file was written.
            /// </summary>
            public void LoadScene(PlanetScene scene, BinaryReader reader)
            {
                PlanetGrid grid = scene.grid;
                TileSetManager tileSetManager = scene.represent.tileSetManager;
                int tileWidth = grid.tileWidth;
                int tileHeight = grid.tileHeight;
                int width = grid.width;
                int height = grid.height;

                // Four bytes precede the height samples and are read to advance past them.
                uint gridSize = reader.ReadUInt32();
                int heightMapWidth = grid.heightMapWidth;
                int heightMapHeight = grid.heightMapHeight;
                // Reads heightMapWidth × heightMapHeight floats but writes only those with both
                // indices below the last, dropping the final row and column. Example: a 4 × 4 map
                // reads 16 floats and writes 9.
                for (int y = 0; y < heightMapWidth; ++y)
                {
                    for (int x = 0; x < heightMapHeight; ++x)
                    {
                        float heightValue = reader.ReadSingle();
                        if ((y < heightMapWidth - 1) && (x < heightMapHeight - 1))
                        {
                            grid.WriteHeight(y, x, heightValue);
                        }
                    }
                }
                // Each tile has four layers of Int32 layer id plus Int32 height-map type, followed
                // by a float water height and a Color32 water colour, addressed via the wrapped
                // accessor.
                for (int y = 0; y < tileWidth; ++y)
                {
                    for (int x = 0; x < tileHeight; ++x)
                    {
                        PlanetTile tile = grid.GetPlanetTileWrapped(y, x);
                        for (int i = 0; i < 4; ++i)
                        {
                            int layerId = reader.ReadInt32();
                            int heightMapType = reader.ReadInt32();
                            tile.SetTileIndex(i, layerId, heightMapType, tileSetManager);
                        }
                        tile.waterHeight = reader.ReadSingle();
                        tile.SetWater(reader.ReadColor32());
                    }
                }
                // Each cell has four Int32s written in turn to layerId, so the cell is left with
                // the last value.
                for (int y = 0; y < width; ++y)
                {
                    for (int x = 0; x < height; ++x)
                    {
                        PlanetCell cell = grid.GetPlanetCellWrapped(y, x);
                        for (int i = 0; i < 4; ++i)
                        {
                            cell.layerId = reader.ReadInt32();
                        }
                    }
                }

                PlanetAtmosphere atmosphere = scene.atmosphere;
                PlanetCamera camera = scene.planetCamera;
                PlanetRepresent represent = scene.represent;

                // Fog colour and a Vector4 of fog parameters, then five Color32 tints, then light
                // colour and light direction.
                atmosphere.fogColor = reader.ReadColor32();
                atmosphere.fogSED_Internal = reader.ReadVector4();
                atmosphere.backgroundColor = reader.ReadColor32();
                atmosphere.cloudColor = reader.ReadColor32();
                atmosphere.entityColor = reader.ReadColor32();
                atmosphere.decoratorColor = reader.ReadColor32();
                atmosphere.terrainColor = reader.ReadColor32();
                atmosphere.lightColor = reader.ReadColor32();
                atmosphere.lightVector = reader.ReadVector3();

                camera.position = reader.ReadVector3();
                camera.bloomThreshold = reader.ReadSingle();
                camera.bloomIntensity = reader.ReadSingle();
                camera.bloomBlurSize = reader.ReadSingle();
                // This float between blur size and grayscale is read only to keep the next fields
                // aligned.
                reader.ReadSingle();
                camera.grayscaleAmount = reader.ReadSingle();
                camera.sepiatoneAmount = reader.ReadSingle();

                represent.radius = reader.ReadSingle();

                // A decorator record is an id, level, transform and gravity, then the shared
                // block. Creating the decorator first lets that block attach decals to it.
                int decoratorCount = reader.ReadInt32();
                for (int i = 0; i < decoratorCount; ++i)
                {
                    int decoratorId = reader.ReadInt32();
                    int level = reader.ReadInt32();
                    Vector3 pos = reader.ReadVector3();
                    Quaternion rot = reader.ReadQuaternion();
                    Vector3 vScale = reader.ReadVector3();
                    float gravity = reader.ReadSingle();
                    PlanetDecorator decorator = scene.CreateDecorator(level, decoratorId, new SDimension(pos, rot, vScale, gravity));
                    __ReadEntitySharedContent(reader, decorator);
                }
                // A zone record holds a soldier id, name, x, z, width, height, colour and team id.
                // The team id is read for alignment, and CreateZone takes the other seven.
                int zoneCount = reader.ReadInt32();
                for (int i = 0; i < zoneCount; ++i)
                {
                    int soldierId = reader.ReadInt32();
                    string name = reader.ReadString();
                    float x = reader.ReadSingle();
                    float z = reader.ReadSingle();
                    float width_ = reader.ReadSingle();
                    float height_ = reader.ReadSingle();
                    uint color = reader.ReadUInt32();
                    int teamId = reader.ReadInt32();
                    scene.CreateZone(soldierId, name, x, z, width_, height_, color);
                }
                // Point records carry a soldier id, a name and x/z only.
                int pointCount = reader.ReadInt32();
                for (int i = 0; i < pointCount; ++i)
                {
                    int soldierId = reader.ReadInt32();
                    string name = reader.ReadString();
                    float x = reader.ReadSingle();
                    float z = reader.ReadSingle();
                    scene.CreatePoint(soldierId, name, x, z);
                }
                // Only the value 1 means area fields follow. They are read whenever present and
                // applied only if planetArea exists.
                bool hasArea = reader.ReadInt32() == 1;
                if (hasArea)
                {
                    Vector3 pos = reader.ReadVector3();
                    float rand = reader.ReadSingle();
                    int probability = reader.ReadInt32();
                    if (scene.planetArea != null)
                    {
                        scene.planetArea.Replace(pos, rand, probability);
                    }
                }
            }
        }
    }
}
