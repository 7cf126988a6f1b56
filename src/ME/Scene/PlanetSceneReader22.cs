/*
 * Restores a planet scene saved in format 22 by reading a BinaryReader strictly in sequence, so
 * field order and sizes must match the writer. LoadSession reads the spawn, equip and spell sheet
 * values, then SoldierInfoValue entries that now carry a dynamic tag, then the player records.
 * Because _LoadSessionPlayer searches those entries while creating each soldier, they must be
 * loaded first; an entry can give a soldier a main-soldier behaviour and script, or a fixed patrol
 * script. LoadScene reads terrain, tiles, cells, global settings, decorators, zones, points and an
 * optional area, with __ReadEntitySharedContent handling decal blocks after soldiers and
 * decorators.
 */
using UnityEngine;
using System;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using ME.Entity;
using ME.Sheet;
using ME.Media.Actor;


namespace ME.Scene
{
    #region PlanetSceneReader
    [SceneFormatAttribute(version = 22)]
    public class PlanetSceneReader22 : IPlanetSceneReader
    {
        /// <summary>
        /// Always true for this format; the getter has no other branch.
        /// </summary>
        public bool isCompressed
        {
            get { return true; }
        }

        /// <summary>
        /// Reads the session part. Sheet lists come before players, so every SoldierInfoValue is in
        /// the scene before any soldier is created.
        /// </summary>
        public void LoadSession(PlanetScene scene, BinaryReader reader)
        {
            //sheet
            int spawnCount = reader.ReadInt32();
            // Each spawn entry is three ints: localId, id, level. A count of zero or less reads
            // nothing.
            for (int i = 0; i < spawnCount; i++)
            {
                SpawnValue sheetValue = new SpawnValue();
                sheetValue.localId = reader.ReadInt32();
                sheetValue.id = reader.ReadInt32();
                sheetValue.level = reader.ReadInt32();
                scene.AddSheetValue<SpawnValue>(sheetValue);
            }
            int equipCount = reader.ReadInt32();
            for (int i = 0; i < equipCount; i++)
            {
                EquipValue sheetValue = new EquipValue();
                sheetValue.localId = reader.ReadInt32();
                sheetValue.id = reader.ReadInt32();
                int rulesCount = reader.ReadInt32();
                // A rule count of zero or less leaves rules null, not an empty array. Each rule is
                // four ints, type, x, y, mode, so rulesCount 2 consumes eight ints.
                sheetValue.rules = rulesCount > 0 ? new PropertyRuleData[rulesCount] : null;
                for (int j = 0; j < rulesCount; j++)
                {
                    PropertyRuleData rdata = new PropertyRuleData();
                    rdata.type = (EPropertyRuleType)reader.ReadInt32();
                    rdata.x = reader.ReadInt32();
                    rdata.y = reader.ReadInt32();
                    rdata.mode = (ERuleMode)reader.ReadInt32();
                    sheetValue.rules[j] = rdata;
                }
                scene.AddSheetValue<EquipValue>(sheetValue);
            }
            int spellCount = reader.ReadInt32();
            for (int i = 0; i < spellCount; i++)
            {
                SpellValue sheetValue = new SpellValue();
                sheetValue.localId = reader.ReadInt32();
                sheetValue.id = reader.ReadInt32();
                sheetValue.level = reader.ReadInt32();
                scene.AddSheetValue<SpellValue>(sheetValue);
            }
            //托管士兵
            int soldierInfoCount = reader.ReadInt32();
            // Each soldier info entry is an int localId, a one-byte bool and an int cast to
            // ESoldierDynamicTags; the localId is later matched against soldier localIds.
            for (int i = 0; i < soldierInfoCount; i++)
            {
                SoldierInfoValue sheetValue = new SoldierInfoValue();
                sheetValue.localId = reader.ReadInt32();
                sheetValue.asMain = reader.ReadBoolean();
                // This int is the only field that format 21's soldier info entries do not have.
                sheetValue.dynamicTag = (ESoldierDynamicTags)reader.ReadInt32();
                scene.AddSheetValue<SoldierInfoValue>(sheetValue);
            }

            //读取编辑器会话信息 
            int playerCount = reader.ReadInt32();
            // Players are read last so that soldier creation can find the soldier info entries
            // added above.
            for (int i = 0; i < playerCount; i++)
            {
                _LoadSessionPlayer(scene, reader);
            }
        }

        /// <summary>
        /// Reads one player record: localId, a presence flag, and the soldier list only when the
        /// flag is 1.
        /// </summary>
        private void _LoadSessionPlayer(PlanetScene scene, BinaryReader reader)
        {
            int localId = reader.ReadInt32();
            int existed = reader.ReadInt32();
            // Any other flag means no soldier data follows for this player, so returning keeps the
            // stream aligned with the next record.
            if (existed != 1)
            {
                return;
            }

            PlanetPlayer player = scene.session.GetPlayer(localId);

            //士兵
            int count = reader.ReadInt32();
            // Each soldier record is three ints, a Vector3, a Quaternion, a Vector3 and an
            // elevation float, then the shared decal content.
            for (int i = 0; i < count; i++)
            {
                int localId2 = reader.ReadInt32();
                int id = reader.ReadInt32();
                int modelId = reader.ReadInt32();

                Vector3 localPosition = reader.ReadVector3();
                Quaternion localRotation = reader.ReadQuaternion();
                Vector3 localScale = reader.ReadVector3();
                float elevation = reader.ReadSingle();

                // Both stay null when no soldier info entry matches; null is passed on to
                // CreateSoldierById.
                string behaviour = null;
                string script = null;
                // The lambda captures localId2 and id from this loop pass. Each matching entry
                // overwrites behaviour and script, so a later match replaces values set by an
                // earlier one.
                scene.ForEachSheetData<SoldierInfoValue>((sheetValue) =>
                {
                    if (sheetValue.localId == localId2)
                    {
                        // For a main soldier, behaviour is a preference string looked up by a
                        // fixed key, and script comes from GetComAIScript using the clazz of the
                        // soldier data loaded by id.
                        if (sheetValue.asMain)
                        {
                            SoldierData data = GameData.LoadSoldierData(id);
                            behaviour = GameData.GetStrPref("托管BT");
                            script = GameData.GetComAIScript(data.clazz);
                        }
                        // This check runs after the asMain branch, so a patrol tag replaces the
                        // script even for a main soldier while keeping its behaviour. For example,
                        // asMain true with Patrol gives the preference behaviour plus the patrol
                        // script.
                        if (sheetValue.dynamicTag == ESoldierDynamicTags.Patrol)
                        {
                            // The patrol script is a fixed path; a patrolling soldier that is not
                            // main gets this script with a null behaviour.
                            script = "data/script/soldiers/patrol";
                        }
                    }
                });

                // Every soldier is created with the EditorMode internal tag, and its decal blocks
                // are read at once so the stream stays in step.
                PlanetSoldier soldier = scene.CreateSoldierById(localId2, player, id, modelId, behaviour, script, ESoldierInternalTags.EditorMode, localPosition, localRotation, localScale, elevation);
                __ReadEntitySharedContent(reader, soldier);
            }
        }

        /// <summary>
        /// Reads the optional decal blocks after an entity. The first int is read as
        /// EntityDataBlock flags; Ground and Shadow, when set, each add one string, one uint and
        /// seven floats, ground first. With both bits set two blocks are read, with neither only
        /// the flags int.
        /// </summary>
        private void __ReadEntitySharedContent(BinaryReader reader, PlanetEntity entity)
        {
            ActorStackEntry entry = null;
            EntityDataBlock existed = (EntityDataBlock)reader.ReadInt32();
            // Decals are attached through the actor proxy's top entry; without a proxy or entry,
            // entry stays null.
            if (entity != null && entity.actorProxy != null && entity.actorProxy.topEntry != null)
            {
                entry = entity.actorProxy.topEntry;
            }
            if ((existed & EntityDataBlock.Ground) != 0)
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
                // The fields were read before this check, so an entity with no entry skips
                // applying the decal but never reading it.
                if (entry != null)
                {
                    var d = entry.CreateCustomizedGroundDecal();
                    d.name = name;
                    d.color = color;
                    d.scale = scale;
                    d.rotation = rotation;
                    d.scaleRange = scaleRange;
                    d.scaleSpeed = scaleSpeed;
                    d.rotateSpeed = rotateSpeed;
                    d.x = x;
                    d.y = y;
                    entity.UpdateDecals();
                }
            }
            if ((existed & EntityDataBlock.Shadow) != 0)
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
                    var d = entry.CreateCustomizedShadowDecal();
                    d.name = name;
                    d.color = color;
                    d.scale = scale;
                    d.rotation = rotation;
                    d.scaleRange = scaleRange;
                    d.scaleSpeed = scaleSpeed;
                    d.rotateSpeed = rotateSpeed;
                    d.x = x;
                    d.y = y;
                    entity.UpdateDecals();
                }
            }
        }

        /// <summary>
        /// Reads the scene body. Grid dimensions come from the scene's existing PlanetGrid, not
        /// from the stream, so the grid must already match the saved size.
        /// </summary>
        public void LoadScene(PlanetScene scene, BinaryReader reader)
        {
            PlanetGrid planetGrid = scene.grid;
            TileSetManager tileSetManager = scene.represent.tileSetManager;

            int mapWidth = planetGrid.tileWidth;
            int mapHeight = planetGrid.tileHeight;
            int width = planetGrid.width;
            int height = planetGrid.height;

            // The version int is read and not used.
            reader.ReadInt32();  //版本
            {
                //地形高度
                int heightMapWidth = planetGrid.heightMapWidth;
                int heightMapHeight = planetGrid.heightMapHeight;
                // Heights are stored x-major. Every float is read, but the last column and last
                // row are not written; a 3 by 3 map reads 9 floats and writes 4.
                for (int x = 0; x < heightMapWidth; x++)
                {
                    for (int y = 0; y < heightMapHeight; y++)
                    {
                        float height_ = reader.ReadSingle();
                        if (x < heightMapWidth - 1 && y < heightMapHeight - 1)
                        {
                            planetGrid.WriteHeight(x, y, height_);
                        }
                    }
                }

                //map 
                for (int x = 0; x < mapWidth; x++)
                {
                    // Per tile: four int pairs, one per slot index, then a float water height and
                    // a Color32. Left-to-right argument evaluation makes each pair's first int the
                    // second argument of SetTileIndex.
                    for (int y = 0; y < mapHeight; y++)
                    {
                        PlanetTile tile = planetGrid.GetPlanetTileWrapped(x, y);
                        for (int i = 0; i < 4; i++)
                        {
                            tile.SetTileIndex(i, reader.ReadInt32(), reader.ReadInt32(), tileSetManager);
                        }
                        tile.waterHeight = reader.ReadSingle();
                        tile.SetWater(reader.ReadColor32());
                    }
                }

                //Cell 
                for (int x = 0; x < width; x++)
                {
                    // Four ints are read per cell and each is assigned to layerId, so the fourth
                    // one is what the cell keeps.
                    for (int y = 0; y < height; y++)
                    {
                        PlanetCell cell = planetGrid.GetPlanetCellWrapped(x, y);
                        for (int i = 0; i < 4; i++)
                        {
                            cell.layerId = reader.ReadInt32();
                        }
                    }
                }
            }
            //读取全局配置信息
            {
                PlanetAtmosphere atmosphere = scene.atmosphere;
                PlanetCamera camera = scene.planetCamera;
                PlanetRepresent represent = scene.represent;

                // These settings carry no counts or flags, so their exact order matters: six
                // Color32 values, a Vector4 and a Vector3 for the atmosphere, then camera values,
                // then radius.
                atmosphere.fogColor = reader.ReadColor32();
                atmosphere.fogSED_Internal = reader.ReadVector4();
                atmosphere.backgroundColor = reader.ReadColor32();
                atmosphere.cloudColor = reader.ReadColor32();
                atmosphere.entityColor = reader.ReadColor32();
                atmosphere.terrainColor = reader.ReadColor32();
                atmosphere.lightColor = reader.ReadColor32();
                atmosphere.lightVector = reader.ReadVector3();

                camera.position = reader.ReadVector3();
                camera.bloomThreshold = reader.ReadSingle();
                camera.bloomIntensity = reader.ReadSingle();
                camera.bloomBlurSize = reader.ReadSingle();
                // The float between bloom blur size and grayscale is consumed without being stored
                // so the next camera fields line up.
                reader.ReadSingle();
                camera.grayscaleAmount = reader.ReadSingle();
                camera.sepiatoneAmount = reader.ReadSingle();

                // 地图位置信息
                represent.radius = reader.ReadSingle();
            }
            //装饰物
            var decoratorCount = reader.ReadInt32();
            // Decorator records hold localId, modelId and a full transform with elevation,
            // followed by the same decal blocks as soldiers.
            for (int i = 0; i < decoratorCount; i++)
            {
                int localId = reader.ReadInt32();
                int modelId = reader.ReadInt32();
                Vector3 localPosition = reader.ReadVector3();
                Quaternion localRotation = reader.ReadQuaternion();
                Vector3 localScale = reader.ReadVector3();
                float elevation = reader.ReadSingle();

                PlanetDecorator decorator = scene.CreateDecorator(modelId, localId, new SDimension(localPosition, localRotation, localScale, elevation));
                __ReadEntitySharedContent(reader, decorator);
            }
            //通行区域
            var zoneCount = reader.ReadInt32();
            for (int i = 0; i < zoneCount; i++)
            {
                int localId = reader.ReadInt32();
                string name = reader.ReadString();
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();
                float width_ = reader.ReadSingle();
                float height_ = reader.ReadSingle();
                uint color = reader.ReadUInt32();
                // The last int of each zone record is read and dropped so the next record starts
                // in the right place.
                reader.ReadInt32();

                scene.CreateZone(localId, name, x, y, width_, height_, color);
            }
            //事件点
            var pointCount = reader.ReadInt32();
            for (int i = 0; i < pointCount; i++)
            {
                int localId = reader.ReadInt32();
                string name = reader.ReadString();
                float x = reader.ReadSingle();
                float y = reader.ReadSingle();
                scene.CreatePoint(localId, name, x, y);
            }

            // Only 1 marks area data: a Vector3, a float and an int follow. They are read whenever
            // the flag is 1 but applied only if the scene has a planetArea.
            bool hasPlanetArea = reader.ReadInt32() == 1;
            if (hasPlanetArea)
            {
                Vector3 origin = reader.ReadVector3();
                float size = reader.ReadSingle();
                int capacity = reader.ReadInt32();

                if (scene.planetArea != null)
                {
                    scene.planetArea.Replace(origin, size, capacity);
                }
            }
        }
    }
    #endregion
}
