/*
 * Reads a compressed binary planet scene into a PlanetScene through two entry points: LoadSession
 * for gameplay records and LoadScene for terrain and environment. LoadSession first fills the
 * scene's sheet store with spawn, equip, spell and soldier-info records. It then reads controller
 * blocks and creates soldiers for slot-1 players, using those soldier-info records to choose each
 * soldier's behaviour and script. LoadScene reads heights, tile and cell layers, atmosphere,
 * camera and radius, then decorators, zones, points and an optional area. Soldiers and decorators
 * both end with a shared block that may attach ground and shadow decals. The stream has no field
 * tags, so adding, dropping or reordering any read shifts everything after it.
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
        /// The SceneFormat attribute tags this reader with format version 23.
        /// </summary>
        [SceneFormat(version = 23)]
        public class PlanetSceneReader23 : IPlanetSceneReader
        {
            /// <summary>
            /// A constant true for this format.
            /// </summary>
            public bool isCompressed { get { return true; } }

            /// <summary>
            /// Reads five count-prefixed sections in fixed order: spawns, equips, spells, soldier
            /// infos, then controllers. Each count is an Int32, and a count of zero or below skips
            /// its loop.
            /// </summary>
            public void LoadSession(PlanetScene scene, BinaryReader reader)
            {
                // Each spawn record is three Int32s, in the order localId, id, level.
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
                    // A ruleCount of zero leaves rules null rather than an empty array, so readers
                    // of EquipValue.rules must handle null. Example: ruleCount 2 allocates two
                    // slots and consumes 2 × 4 Int32s = 32 bytes.
                    sheetValue.rules = ruleCount > 0 ? new PropertyRuleData[ruleCount] : null;
                    for (int r = 0; r < ruleCount; ++r)
                    {
                        var rule = new PropertyRuleData();
                        // Each rule is four Int32s, and both enum fields are cast straight from
                        // the stored integer without range checks.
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
                // These records must be stored before the controller section, because
                // _LoadSessionPlayer looks them up by localId when it creates each soldier.
                int soldierCount = reader.ReadInt32();
                for (int i = 0; i < soldierCount; ++i)
                {
                    var sheetValue = new SoldierInfoValue();
                    sheetValue.localId = reader.ReadInt32();
                    // Each soldier-info record is a one-byte boolean followed by an Int32 tag, 5
                    // bytes after the localId.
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
            /// Reads one controller block: an Int32 level and an Int32 slot, then a soldier list
            /// only when the slot is 1. For any other slot it returns after the two header ints, so
            /// in this format a non-player block ends there.
            /// </summary>
            private void _LoadSessionPlayer(PlanetScene scene, BinaryReader reader)
            {
                int level = reader.ReadInt32();
                int playerSlot = reader.ReadInt32();
                if (playerSlot != 1)
                {
                    return; //过滤非Player
                }
                // The level value is the key used to fetch the owning player from the session.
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
                    // Both stay null unless a matching SoldierInfoValue sets them, so a soldier
                    // with no info record is created without a behaviour or script.
                    string behaviour = null;
                    string script = null;
                    // Scans every stored SoldierInfoValue. When a record for this localId has
                    // asMain set, the soldier's data is loaded to pick the shared behaviour
                    // preference and the class AI script. A Patrol tag then overrides only the
                    // script. If several records share the localId, the later ones overwrite the
                    // earlier values.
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
                    // The soldier is created in EditorMode with the transform and gravity just
                    // read. The controller's level selected the player, and teamId comes from this
                    // soldier's own record.
                    PlanetSoldier entity = scene.CreateSoldierById(localId, player, soldierId, teamId, behaviour, script, ESoldierInternalTags.EditorMode, p, q, vScale, gravity);
                    // The shared block follows every soldier record and is read even when creation
                    // returned null, because skipping it would misalign the next soldier.
                    __ReadEntitySharedContent(reader, entity);
                }
            }

            /// <summary>
            /// Reads an Int32 bitmask and then, for each of the Ground and Shadow bits that is set,
            /// nine decal fields. The fields are always consumed, but they are applied only when
            /// the entity has an actor proxy with a top entry.
            /// </summary>
            private void __ReadEntitySharedContent(BinaryReader reader, PlanetEntity entity)
            {
                ActorStackEntry entry = null;
                // Example: a mask with both bits reads two nine-field blocks, ground first. A mask
                // with neither bit reads only these four bytes.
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
                    // Without a top entry the values are discarded, which still leaves the reader
                    // at the next entity's data.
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
                        // The decal is filled in first so that UpdateDecals sees the final values.
                        entity.UpdateDecals();
                    }
                }
                // Uses the same nine-field layout as the ground block, but applies it to a shadow
                // decal.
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
            /// Loop sizes come from the grid the scene already holds, not from the stream. The grid
            /// dimensions must therefore match those used when the file was written.
            /// </summary>
            public void LoadScene(PlanetScene scene, BinaryReader reader)
            {
                PlanetGrid grid = scene.grid;
                TileSetManager tileSetManager = scene.represent.tileSetManager;
                int tileWidth = grid.tileWidth;
                int tileHeight = grid.tileHeight;
                int width = grid.width;
                int height = grid.height;

                // A 4-byte value precedes the height samples and is read here to advance past it.
                uint gridSize = reader.ReadUInt32();
                int heightMapWidth = grid.heightMapWidth;
                int heightMapHeight = grid.heightMapHeight;
                // Reads heightMapWidth × heightMapHeight floats but writes only those whose
                // indices are both below the last, so the final row and column are consumed and
                // dropped. Example: for a 5 × 5 map it reads 25 floats and writes 16.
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
                // Each tile stores four layers, each an Int32 layer id plus an Int32 height-map
                // type. A float water height and a Color32 water colour follow. Tiles are fetched
                // through the wrapped accessor.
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
                // Each cell record is four Int32s, assigned in turn to the same layerId, so the
                // cell is left with the fourth value.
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

                // The fog colour and a Vector4 of fog parameters come first, then five Color32
                // tints, then the light colour and light direction.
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
                // This float lies between blur size and grayscale in the layout. It is read
                // without being stored so the following fields stay aligned.
                reader.ReadSingle();
                camera.grayscaleAmount = reader.ReadSingle();
                camera.sepiatoneAmount = reader.ReadSingle();

                represent.radius = reader.ReadSingle();

                // Each decorator record holds an id, level, transform and gravity, followed by the
                // shared block. The decorator is created before that block is read so its decals
                // can attach to the new entity.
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
                // Each zone holds a soldier id, name, x, z, width, height, colour and team id. The
                // team id is read to keep the stream aligned, and CreateZone receives the other
                // seven values.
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
                // Point records hold only a soldier id, a name and x/z coordinates.
                int pointCount = reader.ReadInt32();
                for (int i = 0; i < pointCount; ++i)
                {
                    int soldierId = reader.ReadInt32();
                    string name = reader.ReadString();
                    float x = reader.ReadSingle();
                    float z = reader.ReadSingle();
                    scene.CreatePoint(soldierId, name, x, z);
                }
                // The flag is an Int32 compared with 1, so any other value means no area fields
                // follow. When it is 1 the fields are always read, but they are applied only if
                // the scene has a planetArea.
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
