/*
 * Builds pooled descriptions of the units to spawn in a skirmish from one of three sources:
 * another template, a hero with its player (always a main unit), or a building with its planet
 * player. The static Create overloads take an instance from the pool or make one, then fill it.
 * Delete drops list and prototype references and returns the instance to the pool, and
 * OnMemorySuppress empties the pool. Because instances are reused, values set by a fill replace
 * those left from the instance's last use.
 */
using System.Collections.Generic;
using ME.Utils;

using pelvavio;
using pelvavio.battle;

namespace ME.Entity {
	public class SoldierTemplate {

		public int localId = 0;//实例序列号
		public bool asMain = false;//主将？

		public ESoldierInternalTags tags = ESoldierInternalTags.None;//角色线上标签，用于在战斗中传递特殊buff
		public long guid = 0;//全服唯一ID，建筑、单挑Boss等目前用到（renId、buildId、eliteId）
		public int id = 0;//表格里的ID，单兵是Id，建筑是本服唯一ID，精英怪同Id
		public int level = 0;//等级
		public SoldierData data;
		public SoldierLevelData levelData;

		public Profession clazz = Profession.enmProfession_None;//职业
		public Sex socket = Sex.enmSex_None;//性别
		public List<ClientBattleEquip> equips;//外形装备
		public List<int> panoplys;//装备外形（需要求和）

		public List<int> spells;//主特技
		public int special = 0;//主特殊技能

		public int guard_id;//关联的守卫兵种（加载守卫时需要）
		public int guard_level;//关联的守卫兵种等级（加载守卫时需要）

		public long gold = 0;//收集兵，金币存储米
		public long elixir = 0;//收集兵，药水存储数

		public float x = 0;//初始位置
		public float z = 0;

		//本地角色
		public PlayerSoldier prototype;

		/// <summary>
		/// The private constructor keeps creation going through Create and this pool.
		/// </summary>
		private static ObjectPool<SoldierTemplate> _pool = new ObjectPool<SoldierTemplate>(0);

		public static void OnMemorySuppress(EMemoryDrainType type) {
			_pool.Clear();
		}

		public static SoldierTemplate Create(SoldierTemplate other) {
			SoldierTemplate ret = _pool.GetObject() ?? new SoldierTemplate();
			ret._Create(other);
			return ret;
		}

		public static SoldierTemplate Create(ClientBattleHero hero, ClientBattlePlayer splayer, Player player) {
            SoldierTemplate ret = _pool.GetObject() ?? new SoldierTemplate();
            ret._Create(hero, splayer, player);
			return ret;
		}

		public static SoldierTemplate Create(ClientBattleBuild build, PlanetPlayer planetPlayer) {
			SoldierTemplate ret = _pool.GetObject() ?? new SoldierTemplate();
			ret._Create(build, planetPlayer);
			return ret;
		}

		public void Delete() {
			spells = null;
			equips = null;
			prototype = null;
			_pool.RetObject(this);
		}

		private SoldierTemplate() {}

		/// <summary>
		/// Returns null when no soldier data was loaded, otherwise the entry for the current level.
		/// data and level must be set before calling it.
		/// </summary>
		private SoldierLevelData _GetSoldierLevelData() {
			return data == null ? null : data.GetLevelData(level);
		}

		/// <summary>
		/// Copies values and shares the list and prototype references with the source. data is
		/// reloaded from id rather than copied.
		/// </summary>
		private void _Create(SoldierTemplate other) {
			localId = other.localId;
			asMain = other.asMain;
			tags = other.tags;
			guid = other.guid;
			id = other.id;
			level = other.level;
			data = GameData.LoadSoldierData(id);
			levelData = _GetSoldierLevelData();
			clazz = other.clazz;
			socket = other.socket;
			equips = other.equips;
			spells = other.spells;
			special = other.special;
			guard_id = other.guard_id;
			guard_level = other.guard_level;
			x = other.x;
			z = other.z;
			gold = other.gold;
			elixir = other.elixir;
			panoplys = other.panoplys;
			prototype = other.prototype;
		}

		/// <summary>
		/// A hero is always the main unit at the origin, with no guid, guard or stored resources.
		/// Spells and the special skill come from the battle player, not the hero.
		/// </summary>
		private void _Create(ClientBattleHero hero, ClientBattlePlayer splayer, Player player) {
			localId = hero.localid;
			asMain = true;
			tags = ESoldierInternalTags.None;
			guid = 0;
			id = hero.id;
			level = hero.level;
			data = GameData.LoadSoldierData(id);
			levelData = _GetSoldierLevelData();
			clazz = (Profession)hero.profession;
			socket = (Sex)hero.gender;
			equips = hero.equips;
			spells = splayer.skills;
			special = splayer.exskill;
			guard_id = 0;
			guard_level = 0;
			x = 0;
			z = 0;
			gold = 0;
			elixir = 0;
			prototype = player == null ? null : player.GetMainSoldier();
			panoplys = hero.Avatar;
		}

		private void _Create(ClientBattleBuild build, PlanetPlayer planetPlayer) {
            Player player = planetPlayer.prototype;
			// The camp matching the building's guid supplies the guard unit type and level. With
			// no camp, both stay 0.
			ClientBattleCamp camp = planetPlayer.FindSkirmishCampByGuid(build.guid);
			localId = build.localid;
			asMain = false;
			tags = ESoldierInternalTags.None;
			guid = build.guid;
			id = build.build;
			level = build.level;
			data = GameData.LoadSoldierData(id);
			levelData = _GetSoldierLevelData();
			clazz = Profession.enmProfession_None;
			socket = Sex.enmSex_None;
			equips = null;
			spells = null;
			special = 0;
			if(camp == null) {
				guard_id = 0;
				guard_level = 0;
			} else {
				guard_id = camp.monsterid;
				guard_level = camp.level;
			}
			x = build.x;
			z = build.z;
			prototype = player == null ? null : player.GetSoldierByGuid(build.guid);
			gold = 0;
			elixir = 0;

			// The stored amount goes to gold or elixir by building kind, so a GoldCollector with
			// store 500 gets gold 500 and elixir 0. Other kinds keep both at 0.
			if(data != null) {
				switch(data.kind) {
				case ESoldierKind.GoldStorage:
				case ESoldierKind.GoldCollector:
					gold = build.store;
					break;
				case ESoldierKind.ElixirStorage:
				case ESoldierKind.ElixirCollector:
					elixir = build.store;
					break;
				}
			}
		}
	}
}
