/*
 * Restores a planet scene saved in format 20 by reading a BinaryReader strictly in sequence, so
 * every field, count and order must match what was written. LoadSession first rebuilds each
 * player's soldiers, then reads the spawn, equip and spell sheet values. LoadScene fills the
 * grid's heights, tiles and cells, then the atmosphere, camera and radius settings, then
 * decorators, zones, points and an optional area. Soldiers and decorators both go through
 * __ReadEntitySharedContent, which reads the optional decal blocks that follow each entity's
 * transform. The class keeps no state of its own; every result is written into the PlanetScene
 * passed in.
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
    [SceneFormatAttribute(version = 20)]
    public class PlanetSceneReader20 : IPlanetSceneReader
    {
        /// <summary>
        /// Always true for this format; the getter has no other branch.
        /// </summary>
        public bool isCompressed
        {
            get { return true; }
        }

        /// <summary>
        /// Reads the session part of the stream. In this format the player records come before the
        /// sheet lists, so soldiers are created before any SpawnValue, EquipValue or SpellValue has
        /// been added to the scene.
        /// </summary>
        public void LoadSession(PlanetScene scene, BinaryReader reader)
        {
            //读取编辑器会话信息 
            int playerCount = reader.ReadInt32();
            for (int i = 0; i < playerCount; i++)
            {
                _LoadSessionPlayer(scene, reader);
            }

            //sheet
            int spawnCount = reader.ReadInt32();
            // Each spawn entry is three ints in the order localId, id, level; a count of zero or
            // less skips the loop and reads nothing more.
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
                // A rule count of zero or less leaves rules null rather than an empty array, so
                // code using EquipValue.rules must handle null. With rulesCount 2, eight ints
                // follow: type, x, y and mode for each rule in turn.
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
        }

        /// <summary>
        /// Reads one player record: localId, a presence flag, then the player's soldiers only when
        /// the flag is set.
        /// </summary>
        private void _LoadSessionPlayer(PlanetScene scene, BinaryReader reader)
        {
            int localId = reader.ReadInt32();
            int existed = reader.ReadInt32();
            // Any flag other than 1 ends the record here with no soldier count after it, so
            // returning at once keeps the stream aligned with the next player record.
            if (existed != 1)
            {
                return;
            }

            // The player is looked up in the session by localId and passed unchanged to soldier
            // creation.
            PlanetPlayer player = scene.session.GetPlayer(localId);

            //士兵
            int count = reader.ReadInt32();
            // Each soldier record is three ints, a Vector3, a Quaternion, a Vector3 and a float
            // elevation, followed by that entity's shared decal content.
            for (int i = 0; i < count; i++)
            {
                int localId2 = reader.ReadInt32();
                int id = reader.ReadInt32();
                int modelId = reader.ReadInt32();

                Vector3 localPosition = reader.ReadVector3();
                Quaternion localRotation = reader.ReadQuaternion();
                Vector3 localScale = reader.ReadVector3();
                float elevation = reader.ReadSingle();

                // In this format behaviour and script are always null, and each soldier is created
                // with the EditorMode internal tag.
                PlanetSoldier soldier = scene.CreateSoldierById(localId2, player, id, modelId, null, null, ESoldierInternalTags.EditorMode, localPosition, localRotation, localScale, elevation);
                __ReadEntitySharedContent(reader, soldier);
            }
        }

        /// <summary>
        /// Reads the optional decal blocks after an entity. The leading int is treated as
        /// EntityDataBlock flags; Ground and Shadow, when set, each add a block of one string, one
        /// uint and seven floats, with the ground block first. With both bits set, two blocks are
        /// read; with neither, only the flags int is consumed.
        /// </summary>
        private void __ReadEntitySharedContent(BinaryReader reader, PlanetEntity entity)
        {
            ActorStackEntry entry = null;
            EntityDataBlock existed = (EntityDataBlock)reader.ReadInt32();
            // Decals can be applied only when the entity has an actor proxy with a top entry;
            // otherwise entry stays null.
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
                // The block's fields are read above whether or not entry exists, so an entity
                // without an actor never shifts the stream; only applying the values is skipped.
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
        /// Reads the scene body. All grid sizes come from the scene's existing PlanetGrid, not from
        /// the stream, so the grid must already have the dimensions used when the data was written.
        /// </summary>
        public void LoadScene(PlanetScene scene, BinaryReader reader)
        {
            PlanetGrid planetGrid = scene.grid;
            TileSetManager tileSetManager = scene.represent.tileSetManager;

            int mapWidth = planetGrid.tileWidth;
            int mapHeight = planetGrid.tileHeight;
            int width = planetGrid.width;
            int height = planetGrid.height;

            // The version int is consumed but not compared with anything.
            reader.ReadInt32();  //版本
            {
                //地形高度
                int heightMapWidth = planetGrid.heightMapWidth;
                int heightMapHeight = planetGrid.heightMapHeight;
                // Heights are stored x-major, all y values for each x. Every value is read, but
                // the last column and last row are not written; with a 5 by 5 height map, 25
                // floats are read and 16 are written.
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
                    // Each tile holds four pairs of ints, then a float water height and a Color32.
                    // C# evaluates arguments left to right, so in each pair the first int read
                    // becomes the second argument of SetTileIndex.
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
                    // Each cell consumes four ints; each is assigned to layerId in turn, so the
                    // fourth value is the one left on the cell.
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

                // Global settings are fixed-size values in this exact order: six Color32 values, a
                // Vector4 and a Vector3 for the atmosphere, then camera position and effects, then
                // the map radius.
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
                // This float, between bloom blur size and grayscale, is read without being stored
                // so the following camera fields stay aligned.
                reader.ReadSingle();
                camera.grayscaleAmount = reader.ReadSingle();
                camera.sepiatoneAmount = reader.ReadSingle();

                // 地图位置信息
                represent.radius = reader.ReadSingle();
            }
            //装饰物
            var decoratorCount = reader.ReadInt32();
            // Each decorator record is localId, modelId, position, rotation, scale and elevation,
            // followed by the same optional decal blocks that soldiers carry.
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
                // The trailing int of each zone record is consumed and dropped so the next record
                // starts in the right place.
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

            // Only the value 1 marks area data, after which a Vector3, a float and an int follow.
            // They are read even when the scene has no planetArea, in which case they are simply
            // not applied.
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
