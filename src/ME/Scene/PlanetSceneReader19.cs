/*
 * Rebuilds a planet scene from a binary stream read in one fixed order. LoadSession reads session
 * players and their soldiers, then the spawn, equip and spell sheet values. LoadScene reads the
 * height map, tile and cell data, atmosphere and camera settings, decorators, zones and points.
 * After the fixed fields of each soldier and each decorator comes a flags int with optional ground
 * and shadow decal blocks. __ReadEntitySharedContent reads these and, where the entity has an
 * actor entry, turns them into customized decals that also carry scale range, scale speed and
 * rotate speed. The height map holds one float per point, but the last row and column are read
 * without being written to the grid.
 */
using UnityEngine;
using ME.Entity;
using ME.Media.Actor;

namespace ME.Scene {
	[SceneFormatAttribute(version = 19)]
	public class PlanetSceneReader19 : IPlanetSceneReader {

		public PlanetSceneReader19() {
			
		}

		public bool isCompressed {
			get {
				return true;
			}
		}

		public void LoadSession(PlanetScene scene, System.IO.BinaryReader reader) {

			// Each of the four sections, players, spawn, equip and spell, starts with its int
			// count; a count of zero or less reads nothing more for it.
			int sessionCount = reader.ReadInt32();

			for (int i = 0; i < sessionCount; i++) {

				this._LoadSessionPlayer(scene, reader);
				
			}

			int spawnCount = reader.ReadInt32();

			for (int i = 0; i < spawnCount; i++) {

				var sheetValue = new ME.Sheet.SpawnValue();
				sheetValue.localId = reader.ReadInt32();
				sheetValue.id = reader.ReadInt32();
				sheetValue.level = reader.ReadInt32();
				scene.AddSheetValue(sheetValue);

			}

			int equipCount = reader.ReadInt32();

			for (int i = 0; i < equipCount; i++) {

				var sheetValue = new ME.Sheet.EquipValue();
				sheetValue.localId = reader.ReadInt32();
				sheetValue.id = reader.ReadInt32();

				int rulesCount = reader.ReadInt32();
				// A rules count of zero or less stores null and reads no rules; a count of 3 reads
				// twelve ints, type, x, y and mode per rule.
				if (rulesCount > 0) {

					sheetValue.rules = new ME.Entity.PropertyRuleData[rulesCount];

					for (int j = 0; j < rulesCount; ++j) {

						var ruleData = new ME.Entity.PropertyRuleData();
						ruleData.type = (ME.Entity.EPropertyRuleType)reader.ReadInt32();
						ruleData.x = reader.ReadInt32();
						ruleData.y = reader.ReadInt32();
						ruleData.mode = (ME.Entity.ERuleMode)reader.ReadInt32();
						sheetValue.rules[j] = ruleData;

					} 

				} else {

					sheetValue.rules = null;

				}

				scene.AddSheetValue(sheetValue);

			} 

			int spellCount = reader.ReadInt32();

			for (int i = 0; i < spellCount; i++) {

				var sheetValue = new ME.Sheet.SpellValue();
				sheetValue.localId = reader.ReadInt32();
				sheetValue.id = reader.ReadInt32();
				sheetValue.level = reader.ReadInt32();
				scene.AddSheetValue(sheetValue);

			}

		}

		private void _LoadSessionPlayer(PlanetScene scene, System.IO.BinaryReader reader) {

			int sessionId = reader.ReadInt32();
			int typeId = reader.ReadInt32();
			// A player of any type other than PlayerType.Self contributes only its sessionId and
			// typeId ints; no soldier list is read for it.
			if (typeId != (int)PlayerType.Self) {
				return;
			}

			var sessionPlayer = scene.session.GetPlayer(sessionId);

			int soliderCount = reader.ReadInt32();
			for (int i = 0; i < soliderCount; i++) {

				int sessionSoliderId = reader.ReadInt32();
				int soliderAssetId = reader.ReadInt32();
				int soliderTagId = reader.ReadInt32();
				Vector3 position = reader.ReadVector3();
				Quaternion rotation = reader.ReadQuaternion();
				Vector3 scale = reader.ReadVector3();
				float radius = reader.ReadSingle();

				var soldier = scene.CreateSoldierById(sessionSoliderId, sessionPlayer, soliderAssetId, soliderTagId, null, null, ESoldierInternalTags.EditorMode, position, rotation, scale, radius);
				// Called for every soldier, even if CreateSoldierById returns null, because the
				// decal data sits in the stream either way.
				this.__ReadEntitySharedContent(reader, soldier);
				
			}

		}

		/// <summary>
		/// Reads the flags int and then the ground block and shadow block for whichever of
		/// EntityDataBlock.Ground and Shadow are set, ground first. Each block is nine values: a
		/// length-prefixed name, a uint color and seven floats for scale, rotation, scale range,
		/// scale speed, rotate speed, x and y. The block is always read in full; only creating and
		/// filling the decal depends on the entity having an actor stack top entry.
		/// </summary>
		void __ReadEntitySharedContent (System.IO.BinaryReader reader, PlanetEntity entity) {
			ME.Media.Actor.ActorStackEntry actorProxy = null;

			var content = (EntityDataBlock)reader.ReadInt32();

			// actorProxy stays null when the entity, its actor proxy or the proxy's top entry is
			// null.
			if (
				entity != null &&
				entity.actorProxy != null &&
				entity.actorProxy.topEntry != null
			) {

				actorProxy = entity.actorProxy.topEntry;

			}

			if ((content & EntityDataBlock.Ground) != 0) {
				
				string groundName = reader.ReadString();
				uint groundColor = reader.ReadUInt32();
				float groundScale = reader.ReadSingle();
				float groundRotation = reader.ReadSingle();
				float groundScaleRange = reader.ReadSingle();
				float groundScaleSpeed = reader.ReadSingle();
				float groundRotateSpeed = reader.ReadSingle();
				float groundX = reader.ReadSingle();
				float groundY = reader.ReadSingle();

				if (actorProxy != null) {

					var decal = actorProxy.CreateCustomizedGroundDecal();
					decal.name = groundName;
					decal.color = groundColor;
					decal.scale = groundScale;
					decal.rotation = groundRotation;
					decal.scaleRange = groundScaleRange;
					decal.scaleSpeed = groundScaleSpeed;
					decal.rotateSpeed = groundRotateSpeed;
					decal.x = groundX;
					decal.y = groundY;
					// UpdateDecals follows each applied block, so an entity with both bits set
					// triggers it twice.
					entity.UpdateDecals();
				}

			}

			// The shadow block has the same nine-value layout as the ground block and is read only
			// after it.
			if ((content & EntityDataBlock.Shadow) != 0) {

				string shadowName = reader.ReadString();
				uint shadowColor = reader.ReadUInt32();
				float shadowScale = reader.ReadSingle();
				float shadowRotation = reader.ReadSingle();
				float shadowScaleRange = reader.ReadSingle();
				float shadowScaleSpeed = reader.ReadSingle();
				float shadowRotateSpeed = reader.ReadSingle();
				float shadowX = reader.ReadSingle();
				float shadowY = reader.ReadSingle();

				if (actorProxy != null) {

					var decal = actorProxy.CreateCustomizedShadowDecal();
					decal.name = shadowName;
					decal.color = shadowColor;
					decal.scale = shadowScale;
					decal.rotation = shadowRotation;
					decal.scaleRange = shadowScaleRange;
					decal.scaleSpeed = shadowScaleSpeed;
					decal.rotateSpeed = shadowRotateSpeed;
					decal.x = shadowX;
					decal.y = shadowY;
					entity.UpdateDecals();

				}

			}

		}

		public void LoadScene(PlanetScene scene, System.IO.BinaryReader reader) {

			var grid = scene.grid;
			var tsm = scene.represent.tileSetManager;

			int tileWidth = grid.tileWidth;
			int tileHeight = grid.tileHeight;
			int gridWidth = grid.width;
			int gridHeight = grid.height;

			int heightVersion = reader.ReadInt32();

			int heightMapWidth = grid.heightMapWidth;
			int heightMapHeight = grid.heightMapHeight;
			// Every height-map point is read x-outer, y-inner, but only points with x below
			// heightMapWidth - 1 and y below heightMapHeight - 1 are written. For a 4 by 3 map,
			// twelve floats are read and the six with x in 0..2 and y in 0..1 are written; the
			// rest are consumed only to keep the stream aligned.
			for (int x = 0; x < heightMapWidth; ++x) {
				for (int y = 0; y < heightMapHeight; ++y) {

					float h = reader.ReadSingle();
					if (x < heightMapWidth - 1 && y < heightMapHeight - 1) {
						grid.WriteHeight(x, y, h);
					}
					
				}
			}

			for (int x = 0; x < tileWidth; ++x) {
				for (int y = 0; y < tileHeight; ++y) {
					var tile = grid.GetPlanetTileWrapped(x, y);
					for (int i = 0; i < 4; ++i) {
						// Left-to-right argument evaluation makes the first int of each pair the
						// second parameter and the next int the third; four pairs precede each
						// tile's water height and color.
						tile.SetTileIndex(i, reader.ReadInt32(), reader.ReadInt32(), tsm);
					}
					tile.waterHeight = reader.ReadSingle();
					tile.SetWater(reader.ReadColor32());
				}
			}

			for (int x = 0; x < gridWidth; ++x) {
				for (int y = 0; y < gridHeight; ++y) {
					var cell = grid.GetPlanetCellWrapped(x, y);
					for (int i = 0; i < 4; ++i) {
						cell.layerId = reader.ReadInt32();
					}
				}
			}

			var atmos = scene.atmosphere;
			var cameraPlanet = scene.planetCamera;
			var represent = scene.represent;

			atmos.fogColor = reader.ReadColor32();
			atmos.fogSED_Internal = reader.ReadVector4();
			atmos.backgroundColor = reader.ReadColor32();
			atmos.cloudColor = reader.ReadColor32();
			atmos.entityColor = reader.ReadColor32();
			atmos.terrainColor = reader.ReadColor32();
			atmos.lightColor = reader.ReadColor32();

			atmos.lightVector = reader.ReadVector3();
			cameraPlanet.position = reader.ReadVector3();
			cameraPlanet.bloomThreshold = reader.ReadSingle();
			cameraPlanet.bloomIntensity = reader.ReadSingle();
			cameraPlanet.bloomBlurSize = reader.ReadSingle();
			reader.ReadSingle();
			cameraPlanet.grayscaleAmount = reader.ReadSingle();
			cameraPlanet.sepiatoneAmount = reader.ReadSingle();

			represent.radius = reader.ReadSingle();

			int decoratorCount = reader.ReadInt32();
			for (int i = 0; i < decoratorCount; ++i) {
				int netId = reader.ReadInt32();
				int tagId = reader.ReadInt32();
				Vector3 position = reader.ReadVector3();
				Quaternion rotation = reader.ReadQuaternion();
				Vector3 scale = reader.ReadVector3();
				float radius = reader.ReadSingle();
				var deco = scene.CreateDecorator(tagId, netId, new SDimension(position, rotation, scale, radius));
				// Decorators carry the same flags-and-decal data as soldiers, read right after
				// their fixed fields, even when CreateDecorator returns null.
				this.__ReadEntitySharedContent(reader, deco);
			}

			int zoneCount = reader.ReadInt32();
			for (int i = 0; i < zoneCount; ++i) {
				int id = reader.ReadInt32();
				string name = reader.ReadString();
				float left = reader.ReadSingle();
				float bottom = reader.ReadSingle();
				float width = reader.ReadSingle();
				float height = reader.ReadSingle();
				uint flag = reader.ReadUInt32();
				int serverId = reader.ReadInt32();
				scene.CreateZone(id, name, left, bottom, width, height, flag);
			}

			int pointCount = reader.ReadInt32();
			for (int i = 0; i < pointCount; ++i) {
				int id = reader.ReadInt32();
				string name = reader.ReadString();
				float x = reader.ReadSingle();
				float y = reader.ReadSingle();
				// Points are the last section: an id, a length-prefixed name, then x and y floats.
				scene.CreatePoint(id, name, x, y);
			}

		}
	}

}
