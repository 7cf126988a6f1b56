/*
 * Rebuilds a planet scene from a binary stream in the layout tagged as scene format 25. The public
 * entry points are LoadSession and LoadScene, and each takes the scene and a BinaryReader.
 * LoadSession registers spawn, equip, spell and soldier-info sheet values with the scene, then
 * creates soldiers per player, looking up the soldier-info values it has just added to pick a
 * behaviour and script. LoadScene fills the grid's height map, tiles and cells, then the
 * atmosphere, camera and radius settings, deferred decorators, zones, points and an optional area.
 * Fields are read strictly in stream order, so every read stays even where its value is dropped,
 * and one changed read shifts every later field.
 */
using UnityEngine;
using System.IO;
using ME.Entity;
using ME.Media.Actor;
using ME.Sheet;

namespace ME.Scene
{
    [SceneFormat(version = 25)]
    public class PlanetSceneReader25 : IPlanetSceneReader
    {
        /// <summary>
        /// Always reports true for this format.
        /// </summary>
        public bool isCompressed { get { return true; } }

        /// <summary>
        /// Reads five count-prefixed sections in a fixed order: spawns, equips, spells, soldier
        /// infos, then players, and the sheet sections must come first because player loading
        /// searches them.
        /// </summary>
        public void LoadSession(PlanetScene scene, System.IO.BinaryReader reader)
        {
            // Each section starts with an Int32 count; a count of zero or less skips the loop and
            // reads no records.
            int spawnCount = reader.ReadInt32();
            for (int i = 0; i < spawnCount; i++)
            {
                var value = new SpawnValue();
                value.localId = reader.ReadInt32();
                value.id = reader.ReadInt32();
                value.level = reader.ReadInt32();
                value.range = reader.ReadSingle();
                scene.AddSheetValue(value);
            }

            int equipCount = reader.ReadInt32();
            for (int i = 0; i < equipCount; i++)
            {
                var value = new EquipValue();
                value.localId = reader.ReadInt32();
                value.id = reader.ReadInt32();
                // For example, a rule count of 2 is followed by 2 × 4 = 8 Int32 values. A count of
                // zero or less leaves rules null and reads nothing more for this equip.
                int ruleCount = reader.ReadInt32(); // 属性规则数
                value.rules = ruleCount > 0 ? new PropertyRuleData[ruleCount] : null;
                for (int j = 0; j < ruleCount; j++)
                {
                    PropertyRuleData rule = new PropertyRuleData();
                    // Type and mode are cast straight from raw Int32 values with no range check.
                    rule.type = (EPropertyRuleType)reader.ReadInt32();
                    rule.x = reader.ReadInt32();
                    rule.y = reader.ReadInt32();
                    rule.mode = (ERuleMode)reader.ReadInt32();
                    value.rules[j] = rule;
                }
                scene.AddSheetValue(value);
            }

            int spellCount = reader.ReadInt32();
            for (int i = 0; i < spellCount; i++)
            {
                var value = new SpellValue();
                value.localId = reader.ReadInt32();
                value.id = reader.ReadInt32();
                value.level = reader.ReadInt32();
                scene.AddSheetValue(value);
            }

            // These values have to be in the scene before the player loop below, because each
            // soldier's behaviour and script are chosen by matching its localId against them.
            int infoCount = reader.ReadInt32();
            for (int i = 0; i < infoCount; i++)
            {
                var value = new SoldierInfoValue();
                value.localId = reader.ReadInt32();
                value.asMain = reader.ReadBoolean();
                value.dynamicTag = (ESoldierDynamicTags)reader.ReadInt32();
                scene.AddSheetValue(value);
            }

            int playerCount = reader.ReadInt32();
            for (int i = 0; i < playerCount; i++)
            {
                _LoadSessionPlayer(scene, reader);
            }
        }

        /// <summary>
        /// Reads one player record: id, camp and, only when camp is 1, a unit list in which every
        /// unit ends with a shared-content block.
        /// </summary>
        private void _LoadSessionPlayer(PlanetScene scene, BinaryReader reader)
        {
            int id = reader.ReadInt32();

            int camp = reader.ReadInt32();
            // For any camp other than 1, only the id and camp are consumed and no unit data is
            // read for this player.
            if (camp != 1)
            {
                return;
            }

            var player = scene.session.GetPlayer(id);

            int unitCount = reader.ReadInt32();
            for (int j = 0; j < unitCount; j++)
            {
                int localId = reader.ReadInt32();
                int soldierId = reader.ReadInt32();
                int level = reader.ReadInt32();
                // Per-unit layout is localId, soldier id, level, position, rotation, start
                // direction, scale and collected flag, followed by the shared-content block.
                Vector3 position = reader.ReadVector3();
                Quaternion rotation = reader.ReadQuaternion();
                Vector3 startDirection = reader.ReadVector3();
                float scale = reader.ReadSingle();
                bool isCollected = reader.ReadBoolean();
                string behaviour = null;
                string script = null;

                // Every SoldierInfoValue with the same localId is visited. An asMain match sets
                // both behaviour and a class-based AI script, and a Patrol match then replaces
                // only the script, so a main patrol unit keeps the preference behaviour but runs
                // the patrol script.
                scene.ForEachSheetData<SoldierInfoValue>((sheetValue) =>
                {
                    if (sheetValue.localId == localId)
                    {
                        if (sheetValue.asMain)
                        {
                            var ml = GameData.LoadSoldierData(soldierId);
                            behaviour = GameData.GetStrPref("托管BT");
                            script = GameData.GetComAIScript(ml.clazz);
                        }
                        if (sheetValue.dynamicTag == ESoldierDynamicTags.Patrol)
                        {
                            script = "data/script/soldiers/patrol";
                        }
                    }
                });

                // Units are created with the EditorMode internal tag; behaviour and script stay
                // null when no soldier info matched.
                var unit = scene.CreateSoldierById(localId, player, soldierId, level, behaviour, script, ESoldierInternalTags.EditorMode, position, rotation, startDirection, scale);
                if (unit != null)
                {
                    // The collected flag becomes isActived only when creation returned a unit.
                    // Otherwise the value read is dropped.
                    unit.isActived = isCollected;
                }

                // Called even when unit is null so that its ground and shadow fields are still
                // consumed and the next unit starts at the right offset.
                __ReadEntitySharedContent(reader, unit);
            }
        }

        /// <summary>
        /// Reads one decorator record and hands it to the scene as a DeferredDecorator rather than
        /// building anything now, keeping any ground and shadow settings on the record itself.
        /// </summary>
        private void __ReadDeferredDecorator(BinaryReader reader, PlanetScene scene)
        {
            DeferredDecorator data = new DeferredDecorator();
            data.id = reader.ReadInt32();
            data.localId = reader.ReadInt32();
            data.pos2d = reader.ReadVector3();
            data.rotation = reader.ReadQuaternion();
            data.forward = reader.ReadVector3();
            data.scale = reader.ReadSingle();

            // The blocks bitmask says which optional sections follow; both can be present, and
            // ground is always read before shadow.
            data.blocks = (EntityDataBlock)reader.ReadInt32();

            if ((data.blocks & EntityDataBlock.Ground) != 0)
            {
                data.ground_name = reader.ReadString();
                data.ground_color = reader.ReadUInt32();
                data.ground_scale = reader.ReadSingle();
                data.ground_rotation = reader.ReadSingle();
                data.ground_scaleRange = reader.ReadSingle();
                data.ground_scaleSpeed = reader.ReadSingle();
                data.ground_rotateSpeed = reader.ReadSingle();
                data.ground_x = reader.ReadSingle();
                data.ground_y = reader.ReadSingle();
            }
            if ((data.blocks & EntityDataBlock.Shadow) != 0)
            {
                data.shadow_name = reader.ReadString();
                data.shadow_color = reader.ReadUInt32();
                data.shadow_scale = reader.ReadSingle();
                data.shadow_rotation = reader.ReadSingle();
                data.shadow_scaleRange = reader.ReadSingle();
                data.shadow_scaleSpeed = reader.ReadSingle();
                data.shadow_rotateSpeed = reader.ReadSingle();
                data.shadow_x = reader.ReadSingle();
                data.shadow_y = reader.ReadSingle();
            }

            scene.AddDeferredDecorator(data);
        }
        
        /// <summary>
        /// Reads a blocks bitmask and its optional ground and shadow decal sections, applying them
        /// to the entity's top actor entry when there is one.
        /// </summary>
        private void __ReadEntitySharedContent(BinaryReader reader, PlanetEntity entity)
        {
            ActorStackEntry entry = null;
            var blocks = (EntityDataBlock)reader.ReadInt32();
            // entry stays null when the entity, its actor proxy or top entry is missing, and the
            // decal fields are then read but discarded.
            if (entity != null && entity.actorProxy != null && entity.actorProxy.topEntry != null)
            {
                entry = entity.actorProxy.topEntry;
            }

            if ((blocks & EntityDataBlock.Ground) != 0)
            {
                string name = reader.ReadString();
                uint color = reader.ReadUInt32();
                float scale = reader.ReadSingle();
                float rotation = reader.ReadSingle();
                float scaleRange = reader.ReadSingle();
                float scaleSpeed = reader.ReadSingle();
                float rotateSpeed = reader.ReadSingle();
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();

                // Each present section creates a new customized decal on the entry, copies all
                // nine values onto it, and calls UpdateDecals right after it is filled.
                if (entry != null)
                {
                    ActorDataDecal decal = entry.CreateCustomizedGroundDecal();
                    decal.name = name;
                    decal.color = color;
                    decal.scale = scale;
                    decal.rotation = rotation;
                    decal.scaleRange = scaleRange;
                    decal.scaleSpeed = scaleSpeed;
                    decal.rotateSpeed = rotateSpeed;
                    decal.x = x;
                    decal.y = y;
                    entity.UpdateDecals();
                }
            }
            if ((blocks & EntityDataBlock.Shadow) != 0)
            {
                string name = reader.ReadString();
                uint color = reader.ReadUInt32();
                float scale = reader.ReadSingle();
                float rotation = reader.ReadSingle();
                float scaleRange = reader.ReadSingle();
                float scaleSpeed = reader.ReadSingle();
                float rotateSpeed = reader.ReadSingle();
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();

                if (entry != null)
                {
                    ActorDataDecal decal = entry.CreateCustomizedShadowDecal();
                    decal.name = name;
                    decal.color = color;
                    decal.scale = scale;
                    decal.rotation = rotation;
                    decal.scaleRange = scaleRange;
                    decal.scaleSpeed = scaleSpeed;
                    decal.rotateSpeed = rotateSpeed;
                    decal.x = x;
                    decal.y = y;
                    entity.UpdateDecals();
                }
            }
        }
        
        
        /// <summary>
        /// Reads terrain, then visual settings, then placed objects, in this order, using the
        /// grid's existing dimensions to decide how many values each grid section holds.
        /// </summary>
        public void LoadScene(PlanetScene scene, BinaryReader reader)
        {
            PlanetGrid grid = scene.grid;
            TileSetManager setManager = scene.represent.tileSetManager;
            int tileWidth = grid.tileWidth;
            int tileHeight = grid.tileHeight;
            int cellWidth = grid.width;
            int cellHeight = grid.height;
            // The value of this Int32 is not stored.
            reader.ReadInt32();
            int heightMapWidth = grid.heightMapWidth;
            int heightMapHeight = grid.heightMapHeight;
            // The stream holds one float per height-map point, but only points below the last row
            // and column are written. For a 5 × 5 map, 25 floats are read and 16 are written.
            for (int i = 0; i < heightMapWidth; i++)
            {
                for (int j = 0; j < heightMapHeight; j++)
                {
                    float height = reader.ReadSingle();
                    if (i >= heightMapWidth - 1 || j >= heightMapHeight - 1)
                    {
                        continue;
                    }
                    grid.WriteHeight(i, j, height);
                }
            }
            // Each tile holds four pairs of Int32 passed to SetTileIndex for slots 0 to 3, then a
            // water height float and a water color.
            for (int i = 0; i < tileWidth; i++)
            {
                for (int j = 0; j < tileHeight; j++)
                {
                    PlanetTile tile = grid.GetPlanetTileWrapped(i, j);
                    // The two ReadInt32 calls inside the argument list are evaluated left to
                    // right, so the first value of each pair is the second argument.
                    for (int k = 0; k < 4; k++)
                    {
                        tile.SetTileIndex(k, reader.ReadInt32(), reader.ReadInt32(), setManager);
                    }
                    tile.waterHeight = reader.ReadSingle();
                    tile.SetWater(reader.ReadColor32());
                }
            }
            // Each cell holds four Int32 values, and each one is assigned to layerId in turn, so
            // the cell ends with the fourth.
            for (int i = 0; i < cellWidth; i++)
            {
                for (int j = 0; j < cellHeight; j++)
                {
                    PlanetCell cell = grid.GetPlanetCellWrapped(i, j);
                    for (int k = 0; k < 4; k++)
                    {
                        cell.layerId = reader.ReadInt32();
                    }
                }
            }
            PlanetAtmosphere atmosphere = scene.atmosphere;
            PlanetCamera camera = scene.planetCamera;
            PlanetRepresent represent = scene.represent;
            // The atmosphere colors and light vector are followed by the camera position and
            // post-effect values, then the planet radius, and this sequence must match the stream
            // exactly.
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
            float ignorevalue = reader.ReadSingle();
            camera.grayscaleAmount = reader.ReadSingle();
            camera.sepiatoneAmount = reader.ReadSingle();
            represent.radius = reader.ReadSingle();
            // Each decorator is read by __ReadDeferredDecorator and queued on the scene.
            int decoratorCount = reader.ReadInt32();
            for (int i = 0; i < decoratorCount; i++)
            {
                __ReadDeferredDecorator(reader, scene);
            }
            // A zone record holds an id, name, 2D position, 2D vector, color and a trailing Int32,
            // and all of them are consumed before the next zone.
            int zoneCount = reader.ReadInt32();
            for (int i = 0; i < zoneCount; i++)
            {
                int localId = reader.ReadInt32();
                string name = reader.ReadString();
                float pos_x = reader.ReadSingle();
                float pos_y = reader.ReadSingle();
                float vec_x = reader.ReadSingle();
                float vec_y = reader.ReadSingle();
                uint color = reader.ReadUInt32();
                int count = reader.ReadInt32();
                scene.CreateZone(localId, name, pos_x, pos_y, vec_x, vec_y, color);
            }
            // A point record holds an id, name and 2D position.
            int pointCount = reader.ReadInt32();
            for (int i = 0; i < pointCount; i++)
            {
                int localId = reader.ReadInt32();
                string name = reader.ReadString();
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();
                scene.CreatePoint(localId, name, x, y);
            }
            // An area section follows only when this Int32 is exactly 1. Any other value ends the
            // read here.
            bool hasArea = reader.ReadInt32() == 1;
            if (!hasArea) return;
            Vector3 center = reader.ReadVector3();
            float radiu = reader.ReadSingle();
            int type = reader.ReadInt32();

            // When the scene has no planetArea, the center, radius and type are read and
            // discarded.
            if (scene.planetArea != null)
            {
                scene.planetArea.Replace(center, radiu, type);
            }
        }
    }
}
