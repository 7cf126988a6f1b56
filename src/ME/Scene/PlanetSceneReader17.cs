/*
 * Rebuilds a planet scene from a binary stream by reading values in one fixed order and writing
 * each into the scene object it belongs to. LoadSession reads session players and their soldiers
 * through _LoadSessionPlayer, then the spawn, equip and spell sheet values. LoadScene reads the
 * height map, tile and cell data, atmosphere and camera settings, decorators, zones and points. No
 * section carries a size or marker that gets checked, so every read must match the writer's layout
 * exactly. One read too many or too few shifts all later values, and a stream that ends early
 * makes BinaryReader throw EndOfStreamException.
 */
using UnityEngine;
using ME.Entity;
using ME.Media.Actor;

namespace ME.Scene {
	[SceneFormatAttribute(version = 17)]
	public class PlanetSceneReader17 : IPlanetSceneReader {

		public PlanetSceneReader17() {
			
		}

		public bool isCompressed {
			get {
				return true;
			}
		}

		/// <summary>
		/// Reads four count-prefixed sections in order: session players, spawn values, equip
		/// values, spell values. A zero or negative count runs its loop no times, so the very next
		/// int is taken as the following section's count.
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
				// A rules count of zero or less stores null rather than an empty array and reads
				// no rule data; a count of 2 reads eight more ints, type, x, y and mode for each
				// rule.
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

		/// <summary>
		/// Only a player whose type equals PlayerType.Self has a soldier list read; for any other
		/// type only the sessionId and typeId ints are consumed, and the next read begins right
		/// after them.
		/// </summary>
		private void _LoadSessionPlayer(PlanetScene scene, System.IO.BinaryReader reader) {

			int sessionId = reader.ReadInt32();
			int typeId = reader.ReadInt32();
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

				scene.CreateSoldierById(sessionSoliderId, sessionPlayer, soliderAssetId, soliderTagId, null, null, ESoldierInternalTags.EditorMode, position, rotation, scale, radius);
				
			}

		}

		/// <summary>
		/// Sizes for the height map, tiles and cells come from scene.grid rather than the stream,
		/// so the grid must already have the dimensions the data was written with, or every later
		/// read is shifted.
		/// </summary>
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
			// Values run x-outer, y-inner: for a 3 by 2 map the floats fill (0,0), (0,1), (1,0),
			// (1,1), (2,0), (2,1).
			for (int x = 0; x < heightMapWidth; ++x) {
				for (int y = 0; y < heightMapHeight; ++y) {
					grid.WriteHeight(x, y, reader.ReadSingle());
				}
			}

			for (int x = 0; x < tileWidth; ++x) {
				for (int y = 0; y < tileHeight; ++y) {
					var tile = grid.GetPlanetTileWrapped(x, y);
					for (int i = 0; i < 4; ++i) {
						// C# evaluates arguments left to right, so the first int read becomes
						// SetTileIndex's second argument and the next one its third; each tile
						// takes four such pairs before its water height and color.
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

			// The stream holds netId before tagId, while CreateDecorator takes tagId first, so the
			// call passes them in the reverse of their stream order.
			int decoratorCount = reader.ReadInt32();
			for (int i = 0; i < decoratorCount; ++i) {
				int netId = reader.ReadInt32();
				int tagId = reader.ReadInt32();
				Vector3 position = reader.ReadVector3();
				Quaternion rotation = reader.ReadQuaternion();
				Vector3 scale = reader.ReadVector3();
				float radius = reader.ReadSingle();
				scene.CreateDecorator(tagId, netId, new SDimension(position, rotation, scale, radius));
			}

			// Each zone record is an id, a length-prefixed name as BinaryReader.ReadString
			// expects, four rectangle floats, a uint flag and a trailing int.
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
				scene.CreatePoint(id, name, x, y);
			}

		}
	}

}
