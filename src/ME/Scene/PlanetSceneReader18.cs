/*
 * Rebuilds a planet scene from a binary stream read in one fixed order. LoadSession reads session
 * players and their soldiers, then the spawn, equip and spell sheet values. LoadScene reads the
 * height map, tile and cell data, atmosphere and camera settings, decorators, zones and points.
 * Every soldier and every decorator record is followed by a flags int and optional ground and
 * shadow decal blocks, which __ReadEntitySharedContent reads and applies to the entity just
 * created. Nothing in the stream is checked, so the reads must mirror the writer exactly; a
 * missing or extra read shifts every later value.
 */
using UnityEngine;
using ME.Entity;
using ME.Media.Actor;

namespace ME.Scene {
	[SceneFormatAttribute(version = 18)]
	public class PlanetSceneReader18 : IPlanetSceneReader {

		public PlanetSceneReader18() {
			
		}

		public bool isCompressed {
			get {
				return true;
			}
		}

		/// <summary>
		/// Sections come in the order players, spawn, equip, spell, each prefixed by an int count;
		/// a count of zero or less reads nothing for that section.
		/// </summary>
		public void LoadSession(PlanetScene scene, System.IO.BinaryReader reader) {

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
				// Zero or fewer rules leave rules null, not empty, and read no rule data;
				// otherwise each rule is four ints: type, x, y, mode.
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
			// Only PlayerType.Self players carry a soldier list here; for any other type just the
			// two header ints are read.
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
				// The decal data is read right after each soldier's fixed fields even if
				// CreateSoldierById returns null, so the stream stays aligned for the next
				// soldier.
				this.__ReadEntitySharedContent(reader, soldier);
				
			}

		}

		/// <summary>
		/// Reads a flags int and then, in a fixed order, a ground block and a shadow block for
		/// whichever of EntityDataBlock.Ground and Shadow are set. Each block is read in full
		/// whether or not the entity can show it, so a null entity, a null actorProxy or a missing
		/// topEntry only skips applying the values, never the reads.
		/// </summary>
		void __ReadEntitySharedContent (System.IO.BinaryReader reader, PlanetEntity entity) {
			ME.Media.Actor.ActorStackEntry actorProxy = null;

			var content = (EntityDataBlock)reader.ReadInt32();

			// The decal target is the top entry of the entity's actor stack; any null link along
			// the way leaves actorProxy null.
			if (
				entity != null &&
				entity.actorProxy != null &&
				entity.actorProxy.topEntry != null
			) {

				actorProxy = entity.actorProxy.topEntry;

			}

			// With both bits set, the ground block (name, color, scale, rotation, x, y) comes
			// first and the shadow block with the same layout follows.
			if ((content & EntityDataBlock.Ground) != 0) {
				
				string groundName = reader.ReadString();
				uint groundColor = reader.ReadUInt32();
				float groundScale = reader.ReadSingle();
				float groundRotation = reader.ReadSingle();
				float groundX = reader.ReadSingle();
				float groundY = reader.ReadSingle();

				if (actorProxy != null) {

					var decal = actorProxy.CreateCustomizedGroundDecal();
					decal.name = groundName;
					decal.color = groundColor;
					decal.scale = groundScale;
					decal.rotation = groundRotation;
					decal.x = groundX;
					decal.y = groundY;
					// UpdateDecals runs after each applied block, so an entity with both bits set
					// triggers it twice.
					entity.UpdateDecals();

				}

			}

			if ((content & EntityDataBlock.Shadow) != 0) {

				string shadowName = reader.ReadString();
				uint shadowColor = reader.ReadUInt32();
				float shadowScale = reader.ReadSingle();
				float shadowRotation = reader.ReadSingle();
				float shadowX = reader.ReadSingle();
				float shadowY = reader.ReadSingle();

				if (actorProxy != null) {

					var decal = actorProxy.CreateCustomizedShadowDecal();
					decal.name = shadowName;
					decal.color = shadowColor;
					decal.scale = shadowScale;
					decal.rotation = shadowRotation;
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
			// Heights arrive x-outer, y-inner, one float per height-map point, with the count
			// taken from scene.grid rather than the stream.
			for (int x = 0; x < heightMapWidth; ++x) {
				for (int y = 0; y < heightMapHeight; ++y) {
					grid.WriteHeight(x, y, reader.ReadSingle());
				}
			}

			for (int x = 0; x < tileWidth; ++x) {
				for (int y = 0; y < tileHeight; ++y) {
					var tile = grid.GetPlanetTileWrapped(x, y);
					for (int i = 0; i < 4; ++i) {
						// Arguments are evaluated left to right, so each pair's first int goes to
						// the second parameter and the second int to the third.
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
				// netId precedes tagId in the stream, while CreateDecorator takes tagId first.
				int netId = reader.ReadInt32();
				int tagId = reader.ReadInt32();
				Vector3 position = reader.ReadVector3();
				Quaternion rotation = reader.ReadQuaternion();
				Vector3 scale = reader.ReadVector3();
				float radius = reader.ReadSingle();
				var deco = scene.CreateDecorator(tagId, netId, new SDimension(position, rotation, scale, radius));
				// Decorators carry the same flag-and-decal data as soldiers, read right after
				// their fixed fields.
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
				// Points are an id, a length-prefixed name and x, y floats.
				int id = reader.ReadInt32();
				string name = reader.ReadString();
				float x = reader.ReadSingle();
				float y = reader.ReadSingle();
				scene.CreatePoint(id, name, x, y);
			}

		}
	}

}
