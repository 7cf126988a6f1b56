/*
 * Turns the current scene into a byte array: a 4-byte version code followed by a GZip-compressed
 * body. Write goes through the grid, atmosphere, camera, decorators, zones, points, fixed area,
 * groups, four sheet tables and both players in one fixed order. A reader must take the fields
 * back in exactly that order and with the same types. Each collection is written as a count
 * followed by its records, and optional parts start with a flag or block mask. _WritePlayerTo and
 * __WriteEntitySharedContent write the per-player and per-entity parts.
 */
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;

namespace ME.Scene
{
	// 任意的场景保存器
	public class PlanetSceneWriter
	{
		private PlanetGrid _grid;
		private PlanetScene _scene;
		private ME.Entity.Session _session;
		public PlanetSceneWriter(PlanetScene scene)
		{
			_scene = scene;
			_session = _scene.session;
			_grid = _scene.grid;
		}
		// 生成版本代码
		public int MakeVersionCode()
		{
			// Written uncompressed at the start of the output; ReaderObject passes it to the scene
			// to choose a matching reader.
			return	30;// CURRENT
		}
		// 生成功能代码
		public int MakeFeatureCode()
		{
			// First value inside the compressed body.
			return	0;
		}
		// 写入二进制数据
		public byte[] Write()
		{
			int tileWidth = _grid.tileWidth;
			int tileHeight = _grid.tileHeight;
			int width = _grid.width;
			int height = _grid.height;
			// The 5 MiB starting capacity only avoids regrowth; the stream still grows for larger
			// scenes.
			using (MemoryStream memoryStream = new MemoryStream(5242880))
			{
				using (GZipOutputStream gZipOutputStream = new GZipOutputStream(memoryStream))
				{
					using (BinaryWriter binaryWriter = new BinaryWriter(gZipOutputStream))
					{
						int heightMapWidth = _grid.heightMapWidth;
						int heightMapHeight = _grid.heightMapHeight;
						// 功能代码
						binaryWriter.Write(this.MakeFeatureCode());
						// 写入世界高度图
						for (int i = 0; i < heightMapWidth - 1; i++)
						{
							for (int j = 0; j < heightMapHeight - 1; j++)
							{
								binaryWriter.Write(this._grid.ReadHeightUnwrapped(i, j));
							}
						}
						// 写入世界图块
						for (int i = 0; i < tileWidth; i++)
						{
							for (int j = 0; j < tileHeight; j++)
							{
								PlanetTile wrapped = this._grid.GetPlanetTileWrapped(i, j);
								// 图素
								for (int k = 0; k < 4; k++)
								{
									int value;
									int value2;
									wrapped.GetTileIndex(k, out value, out value2);
									binaryWriter.Write(value);
									binaryWriter.Write(value2);
								}
								// 水
								binaryWriter.Write(wrapped.waterHeight);
								binaryWriter.Write(wrapped.GetWaterColor32());
							}
						}
						// 写入世界格子
						for (int i = 0; i < width; i++)
						{
							for (int j = 0; j < height; j++)
							{
								// Only each cell's layer id is saved; occupancy and pathfinding
								// values are not.
								PlanetCell wrapped2 = this._grid.GetPlanetCellWrapped(i, j);
								// 块高度
								binaryWriter.Write(wrapped2.layerId);
							}
						}
						// 大气信息
						PlanetAtmosphere atmosphere = this._scene.atmosphere;
						binaryWriter.Write(atmosphere.fogColor);
						binaryWriter.Write(atmosphere.fogSED_Internal);
						binaryWriter.Write(atmosphere.backgroundColor);
						binaryWriter.Write(atmosphere.cloudColor);
						binaryWriter.Write(atmosphere.entityColor);
						binaryWriter.Write(atmosphere.decoratorColor);
						binaryWriter.Write(atmosphere.terrainColor);
						binaryWriter.Write(atmosphere.lightColor);
						binaryWriter.Write(atmosphere.lightVector);
						// 镜头效果
						PlanetCamera planetCamera = this._scene.planetCamera;
						binaryWriter.Write(planetCamera.position);
						binaryWriter.Write(planetCamera.bloomThreshold);
						binaryWriter.Write(planetCamera.bloomIntensity);
						binaryWriter.Write(planetCamera.bloomBlurSize);
						binaryWriter.Write(planetCamera.motionBlurAmount);
						binaryWriter.Write(planetCamera.grayscaleAmount);
						binaryWriter.Write(planetCamera.sepiatoneAmount);
						// 世界表现
						PlanetRepresent represent = this._scene.represent;
						binaryWriter.Write(represent.radius);
						binaryWriter.Write(represent.waterOffset);
						// 装饰者
						binaryWriter.Write(_scene.decoratorsCount);
						this._scene.ForEachDecorator(delegate(ME.Entity.PlanetDecorator decorator)
						{
							binaryWriter.Write(decorator.id);
							binaryWriter.Write(decorator.localId);
							binaryWriter.Write(decorator.position2d);
							binaryWriter.Write(decorator.rotation);
							binaryWriter.Write(decorator.forward);
							binaryWriter.Write(decorator.scale);
							this.__WriteEntitySharedContent(binaryWriter, decorator);
						});
						// 区域
						binaryWriter.Write(this._scene.GetZoneCount());
						this._scene.ForEachZone(delegate(PlanetZone zone)
						{
							binaryWriter.Write(zone.id);
							binaryWriter.Write(zone.name);
							binaryWriter.Write(zone.x);
							binaryWriter.Write(zone.z);
							binaryWriter.Write(zone.width);
							binaryWriter.Write(zone.height);
							binaryWriter.Write(zone.color);
							// Each zone record ends with an int 0, which a reader must consume.
							binaryWriter.Write(0);
						});
						// 期望落点
						binaryWriter.Write(this._scene.GetPointCount());
						this._scene.ForEachPoint(delegate(PlanetPoint point)
						{
							binaryWriter.Write(point.id);
							binaryWriter.Write(point.name);
							binaryWriter.Write(point.x);
							binaryWriter.Write(point.z);
						});
						// 操纵组件
						PlanetArea planetArea = this._scene.planetArea;
						// Saved only for an area fixed at a point. An area that follows a soldier
						// writes 0, because its data comes from that soldier.
						if (planetArea != null && planetArea.isValid && planetArea.who == null)
						{
							binaryWriter.Write(1);
							binaryWriter.Write(planetArea.position2d);
							binaryWriter.Write(planetArea.radius);
							binaryWriter.Write(planetArea.playerId);
						}
						else
						{
							binaryWriter.Write(0);
						}
						// 小组
						binaryWriter.Write(_scene.GetGroupCount());
						_scene.ForEachGroup(delegate(PlanetGroup group)
						{
							binaryWriter.Write(group.id);
							binaryWriter.Write(group.rate);
						});
						// 生成规则
						var spawnData = _scene.GetSheetData<ME.Sheet.SpawnValue>();
						int spawnDataCount = spawnData.Count;
						binaryWriter.Write(spawnDataCount);
						for (int i = 0; i < spawnDataCount; i++)
						{
							var spawn = spawnData[i];
							binaryWriter.Write(spawn.localId);
							binaryWriter.Write(spawn.id);
							binaryWriter.Write(spawn.level);
							binaryWriter.Write(spawn.range);
						}
						// 装备等级
						var equipData = _scene.GetSheetData<ME.Sheet.EquipValue>();
						int equipDataCount = equipData.Count;
						binaryWriter.Write(equipDataCount);
						for (int i = 0; i < equipDataCount; i++)
						{
							var equip = equipData[i];
							binaryWriter.Write(equip.localId);
							binaryWriter.Write(equip.id);
							int equipPropertyRuleCount = equip.GetPropertyRuleCount();
							binaryWriter.Write(equipPropertyRuleCount);
							for (int k = 0; k < equipPropertyRuleCount; k++)
							{
								var pr = equip.GetPropertyRuleByIndex(k);
								binaryWriter.Write((int)pr.type);
								binaryWriter.Write(pr.x);
								binaryWriter.Write(pr.y);
								binaryWriter.Write((int)pr.mode);
							}
						}
						// 技能等级
						var spellData = _scene.GetSheetData<ME.Sheet.SpellValue>();
						int spellDataCount = spellData.Count;
						binaryWriter.Write(spellDataCount);
						for (int i = 0; i < spellDataCount; i++)
						{
							var spell = spellData[i];
							binaryWriter.Write(spell.localId);
							binaryWriter.Write(spell.id);
							binaryWriter.Write(spell.level);
						}
						// 操纵目标
						var soldierInfoData = _scene.GetSheetData<ME.Sheet.SoldierInfoValue>();
						int soldierInforCount = soldierInfoData.Count;
						binaryWriter.Write(soldierInforCount);
						for (int i = 0; i < soldierInforCount; i++)
						{
							var soldier = soldierInfoData[i];
							binaryWriter.Write(soldier.localId);
							binaryWriter.Write(soldier.asMain);
							binaryWriter.Write((int)soldier.dynamicTag);
						}
						// 目标单位
						binaryWriter.Write(2);
						this._WritePlayerTo(binaryWriter, 0);
						this._WritePlayerTo(binaryWriter, 1);
						binaryWriter.Flush();
						gZipOutputStream.Flush();
						// Finish writes the GZip trailer, so memoryStream holds a complete archive
						// before it is copied.
						gZipOutputStream.Finish();
						using (MemoryStream memoryStream2 = new MemoryStream())
						{
							// BitConverter writes the version prefix in the machine's byte order.
							memoryStream2.Write(System.BitConverter.GetBytes(this.MakeVersionCode()), 0, 4);
							// Copies the compressed body after the prefix while the streams are
							// still open inside the using blocks.
							memoryStream2.Write(memoryStream.ToArray(), 0, (int)memoryStream.Length);
							memoryStream2.Flush();
							return memoryStream2.ToArray();
						}
					}
				}
			}
		}
		// 写入玩家状态
		private void _WritePlayerTo(BinaryWriter writer, int playerId)
		{
			// 玩家ID
			writer.Write(playerId);
			// 获取玩家信息
			var player = _session.GetPlayer(playerId);
			// A missing player writes 0 and nothing more, telling the reader that no soldier list
			// follows.
			if (player == null) { writer.Write(0); return; }
			// 让所有士兵定义ID
			writer.Write(1);
			// 写每个士兵的具体信息
			var allSoldiers = player.GetAllSoldiersForSave();
			// A null soldier array is saved as an empty list.
			int allSoldiersLength = allSoldiers != null ? allSoldiers.Length : 0;
			writer.Write(allSoldiersLength);
			for (int i = 0; i < allSoldiersLength; i++)
			{
				var soldier = allSoldiers[i];
				writer.Write(soldier.localId);
				writer.Write(soldier.id);
				writer.Write(soldier.level);

				writer.Write(soldier.position2d);
				writer.Write(soldier.rotation);
				writer.Write(soldier.forward);
				writer.Write(soldier.scale);
				writer.Write(soldier.isActived);
				writer.Write(soldier.configInvision);

				this.__WriteEntitySharedContent(writer, soldier);
			}
		}
		private void __WriteEntitySharedContent(BinaryWriter writer, ME.Entity.PlanetEntity entity)
		{
			// An entity that is not customized, including a null entity, proxy or top entry,
			// writes a single 0.
			if (entity != null && entity.actorProxy != null && entity.actorProxy.topEntry != null)
			{
				var top = entity.actorProxy.topEntry;
				if (top.isCustomized == true)
				{
					var blocks = EntityDataBlock.None;
					var ground = top.GetCustomizedGroundDecal();
					var shadow = top.GetCustomizedShadowDecal();
					// Each decal that exists sets one bit, and the mask tells the reader which
					// records follow, ground before shadow.
					if (ground != null) blocks |= EntityDataBlock.Ground;
					if (shadow != null) blocks |= EntityDataBlock.Shadow;
					writer.Write((int)blocks);
					if ((blocks & EntityDataBlock.Ground) != 0)
					{
						// Null names become empty strings because BinaryWriter.Write(string)
						// throws on null.
						writer.Write(ground.name ?? string.Empty);
						writer.Write(ground.color);
						writer.Write(ground.scale);
						writer.Write(ground.rotation);
						writer.Write(ground.scaleRange);
						writer.Write(ground.scaleSpeed);
						writer.Write(ground.rotateSpeed);
						writer.Write(ground.x);
						writer.Write(ground.y);
					}
					if ((blocks & EntityDataBlock.Shadow) != 0)
					{
						writer.Write(shadow.name ?? string.Empty);
						writer.Write(shadow.color);
						writer.Write(shadow.scale);
						writer.Write(shadow.rotation);
						writer.Write(shadow.scaleRange);
						writer.Write(shadow.scaleSpeed);
						writer.Write(shadow.rotateSpeed);
						writer.Write(shadow.x);
						writer.Write(shadow.y);
					}
					return;
				}
			}
			// 数据信息
			writer.Write(0);
		}
	}
}
