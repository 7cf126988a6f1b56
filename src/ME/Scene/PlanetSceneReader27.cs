/*
 * Rebuilds a planet scene from a binary stream laid out as format 27, reading fields strictly in
 * stream order, so each read depends on every read before it. LoadSession fills the scene's spawn,
 * equip, spell and soldier-info tables, then reads per-player soldier lists. Each soldier's
 * behaviour and script are resolved from the soldier-info table it has just filled. LoadScene
 * reads terrain heights, tile and cell layers, atmosphere and camera settings, deferred
 * decorators, zones, points and an optional follow area. Soldiers and decorators share one layout
 * for optional ground and shadow decal blocks, which a bit mask selects.
 */
using UnityEngine;
using System.IO;
using Internal = System.Int32;
using Color32 = System.UInt32;
using ME.Entity;
using ME.Sheet;
using ME.Media.Actor;

namespace ME.Scene
{
	[SceneFormat(version = 27)]
    public class PlanetSceneReader27 : IPlanetSceneReader
    {
		public PlanetSceneReader27()
		{
		}

		/// <summary>
		/// Constant true; nothing in this class decompresses, so the reader passed to the load
		/// methods must already yield the plain record bytes.
		/// </summary>
		public bool isCompressed{get{return true;}}

		/// <summary>
		/// Reads four count-prefixed tables in a fixed order, then the player blocks. The
		/// soldier-info table must be loaded before the players, because _LoadSessionPlayer
		/// searches it for every soldier. A count of zero or less skips its table with nothing read
		/// after the count.
		/// </summary>
		public void LoadSession(PlanetScene scene, BinaryReader reader)
		{
			for (int num = reader.ReadInt32(), i = 0; i < num; i++)
			{
				SpawnValue sheetValue = new SpawnValue();
				sheetValue.localId = reader.ReadInt32();
				sheetValue.id = reader.ReadInt32();
				sheetValue.level = reader.ReadInt32();
				sheetValue.range = reader.ReadSingle();
				scene.AddSheetValue(sheetValue);
			}

			for (int num = reader.ReadInt32(), i = 0; i < num; i++)
			{
				EquipValue sheetValue = new EquipValue();
				sheetValue.localId = reader.ReadInt32();
				sheetValue.id = reader.ReadInt32();
				// A rule count of zero or below leaves rules null rather than an empty array, and
				// the loop reads nothing. Each rule is four int32 values, so a count of 2 consumes
				// 32 bytes.
				int sheetRuleNum = reader.ReadInt32();
				sheetValue.rules = sheetRuleNum > 0 ? new PropertyRuleData[sheetRuleNum] : null;
				for (int j = 0; j < sheetRuleNum; j++)
				{
					PropertyRuleData ruleData = new PropertyRuleData();
					ruleData.type = (EPropertyRuleType)reader.ReadInt32();
					ruleData.x = reader.ReadInt32();
					ruleData.y = reader.ReadInt32();
					ruleData.mode = (ERuleMode)reader.ReadInt32();
					sheetValue.rules[j] = ruleData;
				}
				scene.AddSheetValue(sheetValue);
			}

			for (int num = reader.ReadInt32(), i = 0; i < num; i++)
			{
				SpellValue sheetValue = new SpellValue();
				sheetValue.localId = reader.ReadInt32();
				sheetValue.id = reader.ReadInt32();
				sheetValue.level = reader.ReadInt32();
				scene.AddSheetValue(sheetValue);
			}

			// After its localId, each entry holds a one-byte bool and an int32 tag; these are what
			// soldiers are matched against by localId.
			for (int num = reader.ReadInt32(), i = 0; i < num; i++)
			{
				SoldierInfoValue sheetValue = new SoldierInfoValue();
				sheetValue.localId = reader.ReadInt32();
				sheetValue.asMain = reader.ReadBoolean();
				sheetValue.dynamicTag = (ESoldierDynamicTags)reader.ReadInt32();
				scene.AddSheetValue(sheetValue);
			}

			for (int num = reader.ReadInt32(), i = 0; i < num; i++)
			{
				_LoadSessionPlayer(scene, reader);
			}
		}

		private void _LoadSessionPlayer(PlanetScene scene, BinaryReader reader)
		{
            int clan = reader.ReadInt32();
            int group = reader.ReadInt32();
            // For any group other than 1 the method returns after these two ints. No soldier count
            // or soldier records are consumed for this entry, so the next bytes are read as the
            // next player's header.
            if (group != 1)
            {
                return;
            }
			PlanetPlayer player = scene.session.GetPlayer(clan);
			for (int num = reader.ReadInt32(), i = 0; i < num; i++)
			{
				int localId = reader.ReadInt32();
				int id = reader.ReadInt32();
				int level = reader.ReadInt32();
				Vector3 pos = reader.ReadVector3();
				Quaternion rot = reader.ReadQuaternion();
				Vector3 forward = reader.ReadVector3();
				float ditch = reader.ReadSingle();
				bool isActived = reader.ReadBoolean();

                string behaviour = null;
                string script = null;

				// Visits every soldier-info entry, not just the first match, so when several share
				// a localId the later ones overwrite earlier values. asMain sets the behaviour
				// from a string preference and the script from the soldier's class. The Patrol tag
				// is checked afterwards, so it replaces only the script with the fixed patrol path
				// and leaves the behaviour as set.
				scene.ForEachSheetData<SoldierInfoValue>(delegate(SoldierInfoValue sheetValue)
				{
					if (sheetValue.localId == localId)
					{
						if (sheetValue.asMain)
						{
                            SoldierData soldierData = GameData.LoadSoldierData(id);
                            behaviour = GameData.GetStrPref("托管BT");
                            script = GameData.GetComAIScript(soldierData.clazz);
						}
						if (sheetValue.dynamicTag == ESoldierDynamicTags.Patrol)
						{
							script = "data/script/soldiers/patrol";
						}
					}
				});
				PlanetSoldier soldier = scene.CreateSoldierById(localId, player, id, level, behaviour, script, ESoldierInternalTags.EditorMode, pos, rot, forward, ditch);

				// Creation can return null; the active flag is then dropped, but the decal content
				// below is still read, keeping the stream aligned for the next soldier.
				if (soldier != null)
					soldier.isActived = isActived;

				__ReadEntitySharedContent(reader, soldier);
			}
		}

		private void __ReadDeferredDecorator(BinaryReader reader, PlanetScene scene)
		{
			DeferredDecorator decorator = new DeferredDecorator();
			{
				decorator.id = reader.ReadInt32();
				decorator.localId = reader.ReadInt32();
				decorator.pos2d = reader.ReadVector3();
				decorator.rotation = reader.ReadQuaternion();
				decorator.forward = reader.ReadVector3();
				decorator.scale = reader.ReadSingle();

				// When both bits are set the ground block comes before the shadow block. Each
				// block is a string name, a uint32 color and seven floats, and a cleared bit means
				// that block is absent from the stream.
				decorator.blocks = (EntityDataBlock)reader.ReadInt32();
				if ((decorator.blocks & EntityDataBlock.Ground) != 0)
				{
					decorator.ground_name = reader.ReadString();
					decorator.ground_color = reader.ReadUInt32();
					decorator.ground_scale = reader.ReadSingle();
					decorator.ground_rotation = reader.ReadSingle();
					decorator.ground_scaleRange = reader.ReadSingle();
					decorator.ground_scaleSpeed = reader.ReadSingle();
					decorator.ground_rotateSpeed = reader.ReadSingle();
					decorator.ground_x = reader.ReadSingle();
					decorator.ground_y = reader.ReadSingle();
				}
				if ((decorator.blocks & EntityDataBlock.Shadow) != 0)
				{
					decorator.shadow_name = reader.ReadString();
					decorator.shadow_color = reader.ReadUInt32();
					decorator.shadow_scale = reader.ReadSingle();
					decorator.shadow_rotation = reader.ReadSingle();
					decorator.shadow_scaleRange = reader.ReadSingle();
					decorator.shadow_scaleSpeed = reader.ReadSingle();
					decorator.shadow_rotateSpeed = reader.ReadSingle();
					decorator.shadow_x = reader.ReadSingle();
					decorator.shadow_y = reader.ReadSingle();
				}
			}
			scene.AddDeferredDecorator(decorator);
		}

		private void __ReadEntitySharedContent(BinaryReader reader, PlanetEntity entity)
		{
			ActorStackEntry entry = null;
			{
				EntityDataBlock mask = (EntityDataBlock)reader.ReadInt32();
				// entry stays null when the entity, its actorProxy or topEntry is missing. Each
				// block's fields are still read in full before the entry check, so the stream
				// advances by the same amount whether or not a decal is applied.
				if (entity != null && entity.actorProxy != null && entity.actorProxy.topEntry != null)
				{
					entry = entity.actorProxy.topEntry;
				}
				if ((mask & EntityDataBlock.Ground) != 0)
				{
					string ground_name = reader.ReadString();
					Color32 ground_color = reader.ReadUInt32();
					float ground_scale = reader.ReadSingle();
					float ground_rotation = reader.ReadSingle();
					float ground_scaleRange = reader.ReadSingle();
					float ground_scaleSpeed = reader.ReadSingle();
					float ground_rotateSpeed = reader.ReadSingle();
					float ground_x = reader.ReadSingle();
					float ground_y = reader.ReadSingle();
					if (entry != null)
					{
						ActorDataDecal dataDecal = entry.CreateCustomizedGroundDecal();
						dataDecal.name = ground_name;
						dataDecal.color = ground_color;
						dataDecal.scale = ground_scale;
						dataDecal.rotation = ground_rotation;
						dataDecal.scaleRange = ground_scaleRange;
						dataDecal.scaleSpeed = ground_scaleSpeed;
						dataDecal.rotateSpeed = ground_rotateSpeed;
						dataDecal.x = ground_x;
						dataDecal.y = ground_y;
						entity.UpdateDecals();
					}
				}
				if ((mask & EntityDataBlock.Shadow) != 0)
				{
					string shadow_name = reader.ReadString();
					Color32 shadow_color = reader.ReadUInt32();
					float shadow_scale = reader.ReadSingle();
					float shadow_rotation = reader.ReadSingle();
					float shadow_scaleRange = reader.ReadSingle();
					float shadow_scaleSpeed = reader.ReadSingle();
					float shadow_rotateSpeed = reader.ReadSingle();
					float shadow_x = reader.ReadSingle();
					float shadow_y = reader.ReadSingle();
					if (entry != null)
					{
						ActorDataDecal dataDecal = entry.CreateCustomizedShadowDecal();
						dataDecal.name = shadow_name;
						dataDecal.color = shadow_color;
						dataDecal.scale = shadow_scale;
						dataDecal.rotation = shadow_rotation;
						dataDecal.scaleRange = shadow_scaleRange;
						dataDecal.scaleSpeed = shadow_scaleSpeed;
						dataDecal.rotateSpeed = shadow_rotateSpeed;
						dataDecal.x = shadow_x;
						dataDecal.y = shadow_y;
						entity.UpdateDecals();
					}
				}
			}
		}

		/// <summary>
		/// The grid must already be sized: all loop bounds come from scene.grid, not from the
		/// stream, so the stream has to match those dimensions exactly.
		/// </summary>
		public void LoadScene(PlanetScene scene, BinaryReader reader)
		{
			PlanetGrid planetGrid = scene.grid;
			TileSetManager tileSetManager = scene.represent.tileSetManager;

			int tileCountX = planetGrid.tileWidth;
			int tileCountY = planetGrid.tileHeight;
			int cellCountX = planetGrid.width;
			int cellCountY = planetGrid.height;
			int tileSize = (int)reader.ReadInt32();
			int pointCountX = planetGrid.heightMapWidth;
			int pointCountY = planetGrid.heightMapHeight;
			// Reads one height per point except the last row and column, with x outer. A 65 by 65
			// height map consumes 64 × 64 = 4096 floats, ordered all y for x = 0, then all y for x
			// = 1, and so on.
			for (int j = 0; j < pointCountX - 1; j++)
			{
				for (int k = 0; k < pointCountY - 1; k++)
				{
					planetGrid.WriteHeight(j, k, reader.ReadSingle());
				}
			}

			for (int readerTileHIndex = 0; readerTileHIndex < tileCountX; readerTileHIndex++)
			{
				for (int readerTileVIndex = 0; readerTileVIndex < tileCountY; readerTileVIndex++)
				{
					PlanetTile tile = planetGrid.GetPlanetTileWrapped(readerTileHIndex, readerTileVIndex);
                    // Layer n takes its two int32 values at byte offsets 8n and 8n+4. BitConverter
                    // decodes in the platform's byte order, while BinaryReader reads
                    // little-endian. If fewer than 32 bytes remain, ReadBytes returns a shorter
                    // array and ToInt32 throws.
                    byte[] bytes = reader.ReadBytes(32);
					tile.SetTileIndex(0, System.BitConverter.ToInt32(bytes, 0), System.BitConverter.ToInt32(bytes, 4), tileSetManager);
					tile.SetTileIndex(1, System.BitConverter.ToInt32(bytes, 8), System.BitConverter.ToInt32(bytes, 12), tileSetManager);
					tile.SetTileIndex(2, System.BitConverter.ToInt32(bytes, 16), System.BitConverter.ToInt32(bytes, 20), tileSetManager);
					tile.SetTileIndex(3, System.BitConverter.ToInt32(bytes, 24), System.BitConverter.ToInt32(bytes, 28), tileSetManager);
					tile.waterHeight = reader.ReadSingle();
					tile.SetWater(reader.ReadColor32());
				}
			}
			for (int readerCellHIndex = 0; readerCellHIndex < cellCountX; readerCellHIndex++)
			{
				for (int readerCellVIndex = 0; readerCellVIndex < cellCountY; readerCellVIndex++)
				{
					PlanetCell cell = planetGrid.GetPlanetCellWrapped(readerCellHIndex, readerCellVIndex);
					cell.layerId = reader.ReadInt32();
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
			atmosphere.decoratorColor = reader.ReadColor32();
			atmosphere.terrainColor = reader.ReadColor32();
			atmosphere.lightColor = reader.ReadColor32();
			atmosphere.lightVector = reader.ReadVector3();

			planetCamera.position = reader.ReadVector3();
			planetCamera.bloomThreshold = reader.ReadSingle();
			planetCamera.bloomIntensity = reader.ReadSingle();
			planetCamera.bloomBlurSize = reader.ReadSingle();
			{
				float depthOfField = reader.ReadSingle();
			}
			planetCamera.grayscaleAmount = reader.ReadSingle();
			planetCamera.sepiatoneAmount = reader.ReadSingle();

			represent.radius = reader.ReadSingle();

			for (int num = reader.ReadInt32(), i = 0; i < num; i++)
			{
				__ReadDeferredDecorator(reader, scene);
			}

			for (int num = reader.ReadInt32(), i = 0; i < num; i++)
			{
				int localId = reader.ReadInt32();
				string text = reader.ReadString();
				float shapeX = reader.ReadSingle();
				float shapeY = reader.ReadSingle();
				float shapeH = reader.ReadSingle();
				float shapeR = reader.ReadSingle();
				Color32 color = reader.ReadUInt32();
				float shapeType = reader.ReadInt32();
				scene.CreateZone(localId, text, shapeX, shapeY, shapeH, shapeR, color);
			}
			for (int num = reader.ReadInt32(), i = 0; i < num; i++)
			{
				int localId = reader.ReadInt32();
				string text = reader.ReadString();
				float shapeX = reader.ReadSingle();
				float shapeY = reader.ReadSingle();
				scene.CreatePoint(localId, text, shapeX, shapeY);
			}

			// The flag is an int32, and only the exact value 1 means an area block follows. When
			// planetArea is null, the center, radius and clan are still read, so the stream ends
			// at the same place either way.
			bool existsFollowArea = reader.ReadInt32() == 1;
			if (existsFollowArea)
			{
				Vector3 center = reader.ReadVector3();
				float r = reader.ReadSingle();
				int clan = reader.ReadInt32();
				if (scene.planetArea != null)
				{
					scene.planetArea.Replace(center, r, clan);
				}
			}
		}
    }
}
