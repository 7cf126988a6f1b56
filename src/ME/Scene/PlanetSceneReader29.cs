/*
 * Rebuilds a planet scene from a version-29 save stream. Every field is read in a fixed order with
 * no tags or lengths between sections, so changing one read shifts every later one. LoadSession
 * first registers spawn, equip, spell and soldier-info sheet values in the scene, then creates the
 * soldiers of each team-1 player; those soldiers look up the soldier-info entries while they are
 * created. LoadScene writes heights, tile layers, cell layers, atmosphere, camera and planet
 * settings into objects the scene already owns, then adds decorators, zones, points, the grass
 * area and groups. Soldier and decorator records both use an EntityDataBlock flag word to decide
 * which optional decal records follow.
 */
using System.IO;
using ME.Sheet;
using ME.Entity;
using ME.Media.Actor;
using UnityEngine;

namespace ME.Scene
{
    /* save format 29:

     * session:
     * - spawn data END
     * - equip data END
     * - spell data END
     * - soldier info data END
     * - player END
     *   - sold in player END: { local_id, sold_id, level, position, rotation, extent, extratio, active } END
     *     - shared entity content END
     *       - ground decal END: { (name, color, scale, rotation, scaleRange, scaleSpeed, rotateSpeed, x, y) } END
     *       - shadow decal END: { (name, color, scale, rotation, scaleRange, scaleSpeed, rotateSpeed, x, y) } END

     * scene:
     * - version END
     * - heightmap { 0 .. width { 0 .. height { height } } } END
     * - tilemap { 0 .. #tileX { 0..#tileY {
     *   type[#0] save
     *   type[#1] save
     *   type[#2] save
     *   type[#3] save
     *   water_height save
     *   color save
     * } } } END
     * - celltypemap { 0 .. #cellX { 0..#cellY { shape } } } END
     * - fog : color END
     * - background : color END
     * - cloud : color END
     * - entity : color END
     * - decorator : color END
     * - terrain : color END
     * - light : color END
     * - lightVector : vector * 3 END
     * - cameraPos : vector * 3 END
     * - Bright Threshold : float END
     * - Bright Intensity : float END
     * - Bright Blur Size : float END
     * - Saturate Amount : float END
     * - Grayscale Amount : float END
     * - Sepiatone Amount : float END
     * - planet.radius : float END
     * - planet.waterOffset : float END
     * - decorator:
     *   - size() END
     *   - id END
     *   - localId END
     *   - pos2d END
     *   - rotation END
     *   - forward END
     *   - scale END
     *   - blocks END: enum@EntityDataBlock
     *   - [block.Ground]
     *     - name END
     *     - color END
     *     - scale END
     *     - rotation END
     *     - scaleRange END
     *     - scaleSpeed END
     *     - rotateSpeed END
     *     - x END
     *     - y END
     *   - [block.Shadow]
     *     - name END
     *     - color END
     *     - scale END
     *     - rotation END
     *     - scaleRange END
     *     - scaleSpeed END
     *     - rotateSpeed END
     *     - x END
     *     - y END
     * - zone data:
     *   - size() END
     *   - local_id END
     *   - name END
     *   - x END
     *   - y END
     *   - radius END
     *   - rotation END
     *   - color END
     *   - select_scale END
     * - point data:
     *   - size() END
     *   - local_id END
     *   - name END
     *   - x END
     *   - y END
     * - area { 0:have 1:size, 2:posX, 3:posY, 4:radius, 5:count } END
     * - groups: ( localId, reinforcement )
     */

    [SceneFormat(version = 29)]
    public class PlanetSceneReader29 : IPlanetSceneReader
    {
        public PlanetSceneReader29()
        {
        }

        public bool isCompressed { get { return true; } }

        /// <summary>
        /// Sections are read in stream order. Soldier-info values must be added before any player
        /// is read, because each soldier searches them by local id while it is being created. A
        /// count of zero or less skips its section and adds nothing.
        /// </summary>
        public void LoadSession(PlanetScene scene, BinaryReader reader)
        {
            int spawnCount = reader.ReadInt32();
            for (int i = 0; i < spawnCount; ++i)
            {
                var sheetValue = new SpawnValue();
                sheetValue.localId = reader.ReadInt32();
                sheetValue.id = reader.ReadInt32();
                sheetValue.level = reader.ReadInt32();
                sheetValue.range = reader.ReadSingle();
                scene.AddSheetValue(sheetValue);
            }

            int equipCount = reader.ReadInt32();
            for (int i = 0; i < equipCount; ++i)
            {
                var sheetValue = new EquipValue();
                sheetValue.localId = reader.ReadInt32();
                sheetValue.id = reader.ReadInt32();

                int ruleCount = reader.ReadInt32();
                // A rule count of zero or less leaves rules null rather than an empty array, and
                // the loop below then reads no rule records.
                sheetValue.rules = ruleCount > 0 ? new PropertyRuleData[ruleCount] : null;
                for (int j = 0; j < ruleCount; ++j)
                {
                    PropertyRuleData rule = new PropertyRuleData();
                    // Each rule is four int32 values in a fixed order: type, x, y and mode. Type
                    // and mode are cast straight to their enums.
                    rule.type = (EPropertyRuleType)reader.ReadInt32();
                    rule.x = reader.ReadInt32();
                    rule.y = reader.ReadInt32();
                    rule.mode = (ERuleMode)reader.ReadInt32();
                    sheetValue.rules[j] = rule;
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

            int soldierInfoCount = reader.ReadInt32();
            for (int i = 0; i < soldierInfoCount; ++i)
            {
                var sheetValue = new SoldierInfoValue();
                sheetValue.localId = reader.ReadInt32();
                // A one-byte boolean is followed by an int32 tag. Together they choose the
                // behaviour and script for soldiers with the same local id in _LoadSessionPlayer.
                sheetValue.asMain = reader.ReadBoolean();
                sheetValue.dynamicTag = (ESoldierDynamicTags)reader.ReadInt32();
                scene.AddSheetValue(sheetValue);
            }

            // Each player record is parsed by _LoadSessionPlayer, which must consume exactly that
            // record so the next player starts at the right byte.
            int playerCount = reader.ReadInt32();
            for (int i = 0; i < playerCount; ++i)
            {
                _LoadSessionPlayer(scene, reader);
            }
        }

        /// <summary>
        /// Reads one player record: an id and a team, then, for team 1 only, the soldier list. Each
        /// soldier is created in editor mode for the player that scene.session returns for that id.
        /// </summary>
        private void _LoadSessionPlayer(PlanetScene scene, BinaryReader reader)
        {
            int playerId = reader.ReadInt32();
            int playerTeam = reader.ReadInt32();
            // Returning here reads no soldier count. A record for any team other than 1 must
            // therefore hold only the id and the team, or every later read in the session falls
            // out of step.
            if (playerTeam != 1)
                return;

            PlanetPlayer player = scene.session.GetPlayer(playerId);
            int soldierCount = reader.ReadInt32();
            for (int i = 0; i < soldierCount; ++i)
            {
                int localId = reader.ReadInt32();
                int soldierId = reader.ReadInt32();
                int level = reader.ReadInt32();
                Vector3 pos = reader.ReadVector3();
                Quaternion rotation = reader.ReadQuaternion();
                Vector3 extent = reader.ReadVector3();
                float extratio = reader.ReadSingle();
                bool isActived = reader.ReadBoolean();

                // Both values stay null unless a matching soldier-info entry sets them. In that
                // case CreateSoldierById receives null for behaviour and script.
                string behaviour = null;
                string script = null;
                // Every soldier-info value is visited, and matches are applied in visiting order,
                // so a later match can overwrite what an earlier one set. A main soldier gets its
                // behaviour from a string preference and its script from the class of its soldier
                // data. A Patrol tag then replaces only the script. For example, asMain true with
                // the Patrol tag yields the preference behaviour together with the patrol script
                // path.
                scene.ForEachSheetData<SoldierInfoValue>((sheetValue) =>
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
                            script = "data/script/soldiers/patrol";
                    }
                });

                var soldier = scene.CreateSoldierById(
                    localId, player, soldierId, level, behaviour, script, ESoldierInternalTags.EditorMode, pos, rotation, extent, extratio);
                // A null soldier is tolerated here: the active flag is not applied, but reading
                // goes on.
                if (soldier != null)
                {
                    soldier.isActived = isActived;
                }
                // The decal blocks belong to this soldier record, so they are read even when
                // creation returned null. In that case the values are consumed and dropped.
                __ReadEntitySharedContent(reader, soldier);
            }
        }

        /// <summary>
        /// Reads one decorator record into a DeferredDecorator and passes it to the scene through
        /// AddDeferredDecorator. No entity is created in this method.
        /// </summary>
        private void __ReadDeferredDecorator(BinaryReader reader, PlanetScene scene)
        {
            DeferredDecorator def = new ME.Entity.DeferredDecorator();
            def.id = reader.ReadInt32();
            def.localId = reader.ReadInt32();
            def.pos2d = reader.ReadVector3();
            def.rotation = reader.ReadQuaternion();
            def.forward = reader.ReadVector3();
            def.scale = reader.ReadSingle();
            // blocks is a flag word. When its Ground bit is set the ground record is read first,
            // and when its Shadow bit is set the shadow record follows. With neither bit set, the
            // record ends after this int32. Each block present is nine values: a string, a uint32
            // colour and seven floats.
            def.blocks = (EntityDataBlock)reader.ReadInt32();
            if ((def.blocks & EntityDataBlock.Ground) != 0)
            {
                def.ground_name = reader.ReadString();
                def.ground_color = reader.ReadUInt32();
                def.ground_scale = reader.ReadSingle();
                def.ground_rotation = reader.ReadSingle();
                def.ground_scaleRange = reader.ReadSingle();
                def.ground_scaleSpeed = reader.ReadSingle();
                def.ground_rotateSpeed = reader.ReadSingle();
                def.ground_x = reader.ReadSingle();
                def.ground_y = reader.ReadSingle();
            }
            if ((def.blocks & EntityDataBlock.Shadow) != 0)
            {
                def.shadow_name = reader.ReadString();
                def.shadow_color = reader.ReadUInt32();
                def.shadow_scale = reader.ReadSingle();
                def.shadow_rotation = reader.ReadSingle();
                def.shadow_scaleRange = reader.ReadSingle();
                def.shadow_scaleSpeed = reader.ReadSingle();
                def.shadow_rotateSpeed = reader.ReadSingle();
                def.shadow_x = reader.ReadSingle();
                def.shadow_y = reader.ReadSingle();
            }
            scene.AddDeferredDecorator(def);
        }

        /// <summary>
        /// Reads a soldier's flag word and its optional ground and shadow decal records, and
        /// attaches them to the entity's top actor stack entry when one exists. The values are read
        /// whatever the entity state, so the stream stays aligned for the next soldier.
        /// </summary>
        private void __ReadEntitySharedContent(BinaryReader reader, PlanetEntity entity)
        {
            var stackEntry = null as ActorStackEntry;

            EntityDataBlock blocks = (EntityDataBlock)reader.ReadInt32();
            // The checks run in this order so none of them dereferences null. stackEntry stays
            // null when the entity is null, when it has no actor proxy, or when the proxy has no
            // top entry.
            if (entity != null && entity.actorProxy != null && entity.actorProxy.topEntry != null)
            {
                stackEntry = entity.actorProxy.topEntry;
            }
            // Ground comes before Shadow in the stream, the same order as the decorator record's
            // blocks.
            if ((blocks & EntityDataBlock.Ground) != 0)
            {
                string name = reader.ReadString();
                uint color = reader.ReadUInt32();
                float scale = reader.ReadSingle();
                float rotation = reader.ReadSingle();
                float scaleRng = reader.ReadSingle();
                float scaleSpd = reader.ReadSingle();
                float rotateSpd = reader.ReadSingle();
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();
                if (stackEntry != null)
                {
                    var ex = stackEntry.CreateCustomizedGroundDecal();
                    ex.name = name;
                    ex.color = color;
                    ex.scale = scale;
                    ex.rotation = rotation;
                    ex.scaleRange = scaleRng;
                    ex.scaleSpeed = scaleSpd;
                    ex.rotateSpeed = rotateSpd;
                    ex.x = x;
                    ex.y = y;
                    // Decals are refreshed after each customised decal is filled in, so an entity
                    // with both blocks refreshes twice.
                    entity.UpdateDecals();
                }
            }
            if ((blocks & EntityDataBlock.Shadow) != 0)
            {
                string name = reader.ReadString();
                uint color = reader.ReadUInt32();
                float scale = reader.ReadSingle();
                float rotation = reader.ReadSingle();
                float scaleRng = reader.ReadSingle();
                float scaleSpd = reader.ReadSingle();
                float rotateSpd = reader.ReadSingle();
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();
                if (stackEntry != null)
                {
                    var ex = stackEntry.CreateCustomizedShadowDecal();
                    ex.name = name;
                    ex.color = color;
                    ex.scale = scale;
                    ex.rotation = rotation;
                    ex.scaleRange = scaleRng;
                    ex.scaleSpeed = scaleSpd;
                    ex.rotateSpeed = rotateSpd;
                    ex.x = x;
                    ex.y = y;
                    entity.UpdateDecals();
                }
            }
        }

        /// <summary>
        /// Fills the scene's existing grid, atmosphere, camera and representation from the stream,
        /// then adds decorators, zones, points, the grass area and groups. The sizes that drive the
        /// grid loops come from the scene's grid, not from the stream. The file must therefore have
        /// been written for a grid of the same dimensions.
        /// </summary>
        public void LoadScene(PlanetScene scene, BinaryReader reader)
        {
            PlanetGrid grid = scene.grid;
            TileSetManager mgr = scene.represent.tileSetManager;

            int newWidth = grid.tileWidth;
            int newHeight = grid.tileHeight;
            int cellWidth = grid.width;
            int cellHeight = grid.height;

            // The value is consumed but not compared with anything.
            reader.ReadInt32();	// version

            int hWidth = grid.heightMapWidth;
            int hHeight = grid.heightMapHeight;
            // Heights are read with x as the outer loop. Each loop stops one short of its
            // height-map dimension, so a 65 by 65 height map reads 64 × 64 = 4096 floats.
            for (int i = 0; i < hWidth - 1; ++i)
            {
                for (int j = 0; j < hHeight - 1; ++j)
                    grid.WriteHeight(i, j, reader.ReadSingle());
            }

            for (int x = 0; x < newWidth; ++x)
            {
                for (int y = 0; y < newHeight; ++y)
                {
                    var it = grid.GetPlanetTileWrapped(x, y);
                    // Each tile starts with 32 bytes holding four pairs of int32 values, one pair
                    // per layer. Layer n uses the values at byte offsets 8n and 8n + 4; layer 2,
                    // for example, reads offsets 16 and 20. A water height float and a water
                    // colour follow.
                    var data = reader.ReadBytes(8 * 4);
                    it.SetTileIndex(0, System.BitConverter.ToInt32(data, 0), System.BitConverter.ToInt32(data, 4), mgr);
                    it.SetTileIndex(1, System.BitConverter.ToInt32(data, 8), System.BitConverter.ToInt32(data, 12), mgr);
                    it.SetTileIndex(2, System.BitConverter.ToInt32(data, 16), System.BitConverter.ToInt32(data, 20), mgr);
                    it.SetTileIndex(3, System.BitConverter.ToInt32(data, 24), System.BitConverter.ToInt32(data, 28), mgr);
                    it.waterHeight = reader.ReadSingle();
                    it.SetWater(reader.ReadColor32());
                }
            }

            // Each cell holds one int32 layer id, and x is again the outer loop.
            for (int x = 0; x < cellWidth; ++x)
            {
                for (int y = 0; y < cellHeight; ++y)
                {
                    var it = grid.GetPlanetCellWrapped(x, y);
                    it.layerId = reader.ReadInt32();
                }
            }

            PlanetAtmosphere at = scene.atmosphere;
            PlanetCamera ca = scene.planetCamera;
            PlanetRepresent re = scene.represent;

            // These reads follow the colour list of the format comment. Between the fog colour and
            // the background colour, however, sits a Vector4 that is stored in fogSED_Internal.
            at.fogColor = reader.ReadColor32();
            at.fogSED_Internal = reader.ReadVector4();
            at.backgroundColor = reader.ReadColor32();
            at.cloudColor = reader.ReadColor32();
            at.entityColor = reader.ReadColor32();
            at.decoratorColor = reader.ReadColor32();
            at.terrainColor = reader.ReadColor32();
            at.lightColor = reader.ReadColor32();
            at.lightVector = reader.ReadVector3();

            ca.position = reader.ReadVector3();
            ca.bloomThreshold = reader.ReadSingle();
            ca.bloomIntensity = reader.ReadSingle();
            ca.bloomBlurSize = reader.ReadSingle();
            // This float sits where the format comment puts the saturate amount. It is read but
            // not stored, and the read is still needed so the grayscale and sepia values line up.
            reader.ReadSingle();
            ca.grayscaleAmount = reader.ReadSingle();
            ca.sepiatoneAmount = reader.ReadSingle();

            re.radius = reader.ReadSingle();
            re.waterOffset = reader.ReadSingle();

            // Decorator records vary in length because of their optional blocks, so they can only
            // be walked in order.
            int decoratorCount = reader.ReadInt32();
            for (int i = 0; i < decoratorCount; ++i)
            {
                this.__ReadDeferredDecorator(reader, scene);
            }

            int zoneCount = reader.ReadInt32();
            for (int i = 0; i < zoneCount; ++i)
            {
                // Each zone record holds a local id, a string passed to CreateZone as its type, x,
                // y, radius, rotation and a uint32 colour. One more int32 follows and is consumed
                // before the next record.
                var localId = reader.ReadInt32();
                var type = reader.ReadString();
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                var radius = reader.ReadSingle();
                var rotation = reader.ReadSingle();
                var color = reader.ReadUInt32();
                var colorA = reader.ReadInt32();
                scene.CreateZone(localId, type, x, y, radius, rotation, color);
            }

            int pointCount = reader.ReadInt32();
            for (int i = 0; i < pointCount; ++i)
            {
                var localId = reader.ReadInt32();
                var type = reader.ReadString();
                var x = reader.ReadSingle();
                var y = reader.ReadSingle();
                scene.CreatePoint(localId, type, x, y);
            }

            // The area section opens with an int32 flag. Only the value 1 means a position, an
            // extent and a count follow; for any other value the next int32 is already the group
            // count.
            bool hasGrass = reader.ReadInt32() == 1;
            if (hasGrass)
            {
                Vector3 pos = reader.ReadVector3();
                float extent = reader.ReadSingle();
                int count = reader.ReadInt32();
                // When the scene has no planet area, the three values are still read and then
                // dropped, which keeps the group count in place.
                if (scene.planetArea != null) scene.planetArea.Replace(pos, extent, count);
            }

            // Groups close the stream. Each group is an int32 local id followed by a float
            // reinforcement value.
            int groupCount = reader.ReadInt32();
            for (int i = 0; i < groupCount; ++i)
            {
                var localId = reader.ReadInt32();
                var reinforcement = reader.ReadSingle();
                scene.CreateGroup(localId, reinforcement);
            }
        }
    }
}
