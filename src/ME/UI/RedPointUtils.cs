/*
 * Works out the red-dot notification flags and counts for the UI by comparing game data and the
 * main player's state against "seen" markers stored in PlayerPrefs. Every stored key is the main
 * player's guid with a category prefix and an id appended, so each character keeps its own markers
 * on the same device. The small Get/Set helpers at the top do all the storage, and each
 * higher-level check builds its key and calls them. Once a marker or known count has been saved
 * through a setter, the matching check stops reporting that entry.
 */
using ME.Entity;
using ME.Scene;
using UnityEngine;

namespace ME.UI
{
	public static class RedPointUtils
	{
        /// <summary>
        /// True only once SetSaveState has written 1 for this key; PlayerPrefs.GetInt returns 0 for
        /// a missing key, so anything never marked reads as false.
        /// </summary>
        public static bool GetSaveState(string key)
        {
            // With no main player there is no guid to prefix, so nothing counts as seen and
            // nothing is written.
            if (PlayerManager.mainPlayer == null)
            {
                return false;
            }
            // The guid and key are joined with no separator, so a guid "abc" and key "Skill12"
            // give the stored key "abcSkill12".
            return PlayerPrefs.GetInt(PlayerManager.mainPlayer.guid + key) > 0;
        }

        public static void SetSaveState(string key)
        {
            if (PlayerManager.mainPlayer == null)
            {
                return;
            }
            PlayerPrefs.SetInt(PlayerManager.mainPlayer.guid + key, 1);
        }

        /// <summary>
        /// Returns 0 both when no value was saved and when there is no main player, so callers
        /// cannot tell those cases apart.
        /// </summary>
        public static int GetSaveValue(string key)
        {
            if (PlayerManager.mainPlayer == null)
            {
                return 0;
            }
            return PlayerPrefs.GetInt(PlayerManager.mainPlayer.guid + key);
        }

        public static void SetSaveValue(string key, int value)
        {
            if (PlayerManager.mainPlayer == null)
            {
                return;
            }
            PlayerPrefs.SetInt(PlayerManager.mainPlayer.guid + key, value);
        }

        /// <summary>
        /// Timestamps are stored as strings because a long does not fit PlayerPrefs' 32-bit integer
        /// storage.
        /// </summary>
        public static long GetSaveTimeStamp(string key)
        {
            if (PlayerManager.mainPlayer == null)
            {
                return 0;
            }
            key = PlayerManager.mainPlayer.guid + key;
            // The HasKey check makes an unsaved timestamp read as 0 instead of reaching
            // long.Parse.
            if(PlayerPrefs.HasKey(key))
            {
                var value = PlayerPrefs.GetString(key);
                return long.Parse(value);
            }
            return 0;
        }

        public static void SetSaveTimeStamp(string key, long time)
        {
            if (PlayerManager.mainPlayer == null)
            {
                return;
            }

            // Writes the decimal text that GetSaveTimeStamp parses back.
            PlayerPrefs.SetString(PlayerManager.mainPlayer.guid + key, time.ToString());
        }

		public static int GetBuildingAvailableCount(int buildingID)
		{
			SoldierData buildingData = GameData.LoadSoldierData(buildingID);
			return GetBuildingAvailableCount(buildingData);
		}

		public static int GetBuildingAvailableCount(SoldierData buildingData)
		{
			int count = 0;
			return count;
		}

		public static int GetTotalBuildingAvailableCount()
		{
			int buildingCount = 0;
            GameData.ForEachSoldierData((soldierData) =>
			{
				buildingCount += GetBuildingAvailableCount(soldierData);
			});
			return buildingCount;
		}

		/// <summary>
		/// A skill is new only when it belongs to the main soldier's class, its required level is
		/// at least 1 and no higher than the player's level, and its "Skill" + id marker is unset.
		/// </summary>
		public static bool IsSkillNew(SkillData skillData)
		{
			if (PlayerManager.mainSoldier == null)
			{
				return false;
			}
			if (skillData == null)
			{
				return false;
			}
			if (skillData.clazz != PlayerManager.mainSoldier.clazz)
			{
				return false;
			}
			if (skillData.reqLevel <= 0 || skillData.reqLevel > PlayerManager.mainPlayer.level)
			{
				return false;
			}
			if (RedPointUtils.GetSaveState("Skill" + skillData.id))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Counts the new skills among the regular spells that GameData lists for the main
		/// soldier's class.
		/// </summary>
		public static int GetTotalSkillNewCount()
		{
			if (PlayerManager.mainSoldier == null)
			{
				return 0;
			}
			int skillCount = 0;
            GameData.ForEachSpell(PlayerManager.mainSoldier.clazz, (skillData) =>
			{
                if (RedPointUtils.IsSkillNew(skillData))
				{
					skillCount++;
				}
				return true;
			});
			return skillCount;
		}

		/// <summary>
		/// Same count as GetTotalSkillNewCount, but over the special spells for the class, using
		/// the same "Skill" + id markers.
		/// </summary>
		public static int GetTotalExskillNewCount()
		{
			if (PlayerManager.mainSoldier == null)
			{
				return 0;
			}
			int skillCount = 0;
            GameData.ForEachSpecialSpell(PlayerManager.mainSoldier.clazz, (skillData) =>
			{
                if (RedPointUtils.IsSkillNew(skillData))
				{
					++skillCount;
				}
				return true;
			});
			return skillCount;
		}

		/// <summary>
		/// Equipment items are never counted here; IsEquipmentBetter and the equipment counts
		/// handle them instead.
		/// </summary>
		public static bool IsItemNew(PlayerItemBase itemBase)
		{
			if (itemBase == null)
			{
				return false;
			}
			if (itemBase.itemType == EItemType.Equip)
			{
				return false;
			}
			if (RedPointUtils.GetSaveState("Item" + itemBase.id))
			{
				return false;
			}
			return true;
		}

		public static int GetTotalItemNewCount()
		{
			if (PlayerManager.mainPlayer == null)
			{
				return 0;
			}
			int itemCount = 0;
            PlayerManager.mainPlayer.ForeachItem((itemBase) =>
			{
                if (RedPointUtils.IsItemNew(itemBase))
				{
					itemCount++;
				}
				return false;
			});
			return itemCount;
		}

		/// <summary>
		/// Marks unseen equipment that beats whatever the player has equipped in the same part,
		/// keyed by the equipment's guid.
		/// </summary>
		public static bool IsEquipmentBetter(PlayerEquip equipment)
		{
			if (PlayerManager.mainPlayer == null)
			{
				return false;
			}
			if (equipment == null)
			{
				return false;
			}
			if (RedPointUtils.GetSaveState("Equipment" + equipment.guid))
			{
				return false;
			}
			PlayerEquip equipment_equiped = PlayerManager.mainPlayer.profession.GetEquipByPart(equipment.part);
			// An empty slot makes any unseen piece for that part count as better.
			if (equipment_equiped == null)
			{
				return true;
			}
			// Better means higher level with no lower quality, or higher quality with no lower
			// level. With level 10 quality 2 equipped, level 12 quality 2 passes, level 10 quality
			// 3 passes, level 12 quality 1 fails, and an identical piece fails.
			if (((equipment.data.level > equipment_equiped.data.level) && (equipment.data.quality >= equipment_equiped.data.quality))
				|| ((equipment.data.level >= equipment_equiped.data.level) && equipment.data.quality > equipment_equiped.data.quality))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Counts better pieces for one part, limited to equipment whose required class matches the
		/// player's profession.
		/// </summary>
		public static int GetEquipmentBetterCount(EEquipPart part)
		{
			if (PlayerManager.mainPlayer == null)
			{
				return 0;
			}
			int itemCount = 0;
            PlayerManager.mainPlayer.ForeachEquipment((equipment) =>
			{
                if (equipment.part != part)
				{
					return false;
				}
                if (equipment.data.reqClass != PlayerManager.mainPlayer.professionType)
				{
					return false;
				}
                if (RedPointUtils.IsEquipmentBetter(equipment))
				{
					// Adds the stack count, so a stack of three better pieces adds 3.
					itemCount += equipment.count;
				}
				return false;
			});
			return itemCount;
		}

		/// <summary>
		/// Same as GetEquipmentBetterCount, but without the part filter.
		/// </summary>
		public static int GetTotalEquipmentBetterCount()
		{
			if (PlayerManager.mainPlayer == null)
			{
				return 0;
			}
			int itemCount = 0;
			PlayerManager.mainPlayer.ForeachEquipment((equipment) =>
			{
				if (equipment.data.reqClass != PlayerManager.mainPlayer.professionType)
				{
					return false;
				}
                if (RedPointUtils.IsEquipmentBetter(equipment))
				{
					itemCount += equipment.count;
				}
				return false;
			});
			return itemCount;
		}

        public static int GetNewScienceLevel(int starID, int scienceID)
        {
            // The "S" keeps keys distinct: star 1 science 23 gives "NewScience1S23", while star 12
            // science 3 gives "NewScience12S3".
            return RedPointUtils.GetSaveValue("NewScience" + starID + "S" + scienceID);
        }

        public static void SetNewScienceLevel(int starID, int scienceID, int level)
        {
            RedPointUtils.SetSaveValue("NewScience" + starID + "S" + scienceID, level);
        }

        /// <summary>
        /// Reports a star as soon as one of its techs has a new level. A tech qualifies when it is
        /// below max level, the player's level meets needLevel for its current level, and that
        /// current level is above the last one saved with SetNewScienceLevel.
        /// </summary>
        public static bool AnyNewScienceLevel(PlayerStar star)
        {
            if (PlayerManager.mainPlayer == null)
            {
                return false;
            }
            bool result = false;
            if (star != null)
            {
                int[] techList = star.data.techList;
                for (int i = 0, length = techList.Length; i < length; i++)
                {
                    int scienceId = techList[i];
                    int playerScienceLevel = star.GetScienceLevel(scienceId);
                    var scienceData = GameData.LoadStarScienceData(scienceId);
                    var playerLevel = PlayerManager.mainPlayer.level;
                    var scienceLevelData = scienceData.GetStarScienceLevelData(playerScienceLevel);
                    bool enoughLevel = playerLevel >= scienceLevelData.needLevel;
                    bool isMaxLevel = playerScienceLevel == scienceData.MaxScienceLevel;
                    // For example, with a saved level of 2 and a current level of 3 below max, the
                    // check passes once the player reaches needLevel.
                    bool isNewLevel = !isMaxLevel && enoughLevel && playerScienceLevel > RedPointUtils.GetNewScienceLevel(star.id, scienceId);
                    result = isNewLevel;
                    if (result)
                    {
                        break;
                    }
                }
            }
            return result;
        }

		public static bool AnyScienceCanUpgrade()
		{
            if (PlayerManager.mainPlayer == null)
			{
				return false;
			}
            bool result = false;
            // While any star or planet upgrade is cooling down, the star check is skipped and the
            // result stays false.
            bool anyCooling = PlayerManager.mainPlayer.IsAnyStarPlanetUpgradeCooling();
            if (!anyCooling)
            {
                Player player = PlayerManager.mainPlayer;
                // Stars the player does not hold count as false; each held star is asked whether
                // any of its sciences can be upgraded.
                result = GameData.ForEachStarCheck((data) =>
                {
                    PlayerStar star = player.GetStar(data.id);
                    if (star != null)
                    {
                        return star.EnoughUpgradeAnyScience();
                    }
                    return false;
                });
            }
			return result;
		}

        public static bool AnyPlanetNewScienceLevel()
        {
            if (PlayerManager.mainPlayer == null)
            {
                return false;
            }
            bool result = false;
            Player player = PlayerManager.mainPlayer;
            // Gives the result of checking AnyNewScienceLevel on each star the player holds.
            result = GameData.ForEachStarCheck((data) =>
            {
                PlayerStar star = player.GetStar(data.id);
                if (star != null)
                {
                    return RedPointUtils.AnyNewScienceLevel(star);
                }
                return false;
            });
            return result;
        }

        public static bool AnyUnlockableStar()
        {
            if (PlayerManager.mainPlayer == null)
            {
                return false;
            }
            bool result = false;
            Player player = PlayerManager.mainPlayer;
            result = GameData.ForEachStarCheck((data) =>
            {
                PlayerStar star = player.GetStar(data.id);
                if (star != null)
                {
                    int id = star.id;
                    // A star needs both an unset "UnlockStar" + id marker and the player's
                    // CanUnlockStar result.
                    bool isNewLevel = !RedPointUtils.GetSaveState("UnlockStar" + id);
                    bool isUnlockable = isNewLevel && PlayerManager.mainPlayer.CanUnlockStar(id);
                    return isUnlockable;
                }
                return false;
            });
            return result;
        }

		/// <summary>
		/// Compares the current boss queue size, and the owned boss-slot count when IsNajaUnlocked
		/// holds, with the counts last saved under "KnownBoss" and "KnownBossSlot". For example, 3
		/// queued bosses against a saved 2 gives true.
		/// </summary>
		public static bool AnyNewBossOrNewStarSlot()
		{
			if (PlayerManager.mainPlayer == null)
			{
				return false;
			}
			PlayerRoster playerRoster = PlayerManager.mainPlayer.roster;
            bool result = false;
            if (playerRoster != null)
            {
                int bossCount = playerRoster.bossQueue.Count;
                int knownBossCount = RedPointUtils.GetSaveValue("KnownBoss");
                bool hasNewBossSoltCount = false;
                if (PlayerManager.IsNajaUnlocked())
                {
                    int ownBossSlotCount = GetOwnBossSlotAmount();
                    int knwonBossSlotCount = RedPointUtils.GetSaveValue("KnownBossSlot");
                    hasNewBossSoltCount = ownBossSlotCount > knwonBossSlotCount;
                }
                // Only increases count; if a count falls below the saved value, nothing is
                // reported.
                result = ((bossCount > knownBossCount) || hasNewBossSoltCount);
            }
			return result;
		}

        public static bool GetUnlockableBoss(int bossID)
        {
            return RedPointUtils.GetSaveState("UnlockableBoss" + bossID);
        }

        public static void SetUnlockableBoss(int bossID)
        {
            RedPointUtils.SetSaveState("UnlockableBoss" + bossID);
        }

        /// <summary>
        /// Stores the highest craft group already acknowledged for an equipment part, which
        /// CanCraftNewEquipment compares against.
        /// </summary>
        public static int GetCraftEquipmentGroup(int part)
        {
            return RedPointUtils.GetSaveValue("CraftEquipGroup" + part);
        }

        public static void SetCraftEquipmentGroup(int part, int group)
        {
            RedPointUtils.SetSaveValue("CraftEquipGroup" + part, group);
        }

        public static bool IsEquipmentCraftDone()
		{
            if (PlayerManager.mainPlayer == null)
			{
				return false;
			}
            // Any equipment waiting in the forge counts as finished crafting.
            return PlayerManager.mainPlayer.forge.equipments.Count > 0;
		}

		public static bool CanUnlockAnyBoss()
		{
            // CanUnlockBoss is run over the boss data through ForEachBossDataCheck.
            return GameData.ForEachBossDataCheck(CanUnlockBoss);
		}

        public static bool CanCraftNewEquipment()
        {
            if (PlayerManager.mainPlayer == null)
            {
                return false;
            }
            bool result = false;
            // Walks the parts from Head up to the enum value 5 and stops at the first part that
            // qualifies.
            for (EEquipPart part = EEquipPart.Head; (int)part <= 5; ++part)
            {
                var data = GameData.LoadEquipComposeData((int)part, PlayerManager.mainPlayer.level);
                if (data != null)
                {
                    int select = RedPointUtils.GetCraftEquipmentGroup((int)part);
                    // A part qualifies when compose data exists for the player's level and its
                    // group is above the saved group.
                    if (select < data.group)
                    {
                        result = true;
                    }
                    PlayerEquip equip = PlayerManager.mainPlayer.profession.GetEquipByPart(part);
                    // An equipped piece whose level already reaches the group cancels the dot.
                    // With a saved group of 0 and a data group of 20, an equipped level 15 piece
                    // leaves it set, while level 20 clears it.
                    if (equip != null && equip.data.level >= data.group)
                        result = false;
                }
                if (result)
                    break;
            }
            return result;
        }

		public static bool SystemUnlock(int systemId)
		{
			OpenData od = GameData.LoadOpenDataBySystemId(systemId);
			// Systems with no open data count as locked; otherwise the player's level must reach
			// the required playerLevel.
			bool unlock = od == null ? false : PlayerManager.mainPlayer.level >= od.playerLevel;
			return unlock;
		}

        /// <summary>
        /// Counts the boss entries other than -1 on each star found through the galaxy switch's
        /// planets, matched by collider name. Stars with no data or not held by the player are
        /// skipped.
        /// </summary>
        private static int GetOwnBossSlotAmount()
        {
            if (PlayerManager.mainPlayer == null)
            {
                return 0;
            }
            GalaxySwitch controller = Controller.galaxySwitch;
            int bossesCount = 0;
            if (controller != null)
            {
                // Starts at index 1, so the first planet in the array is never counted.
                for (int i = 1, length = controller.planets.Length; i < length; ++i)
                {
                    var star = GameData.LoadStarDataByColliderName(controller.planets[i].name);
                    if (star == null)
                    {
                        continue;
                    }
                    var playerStar = PlayerManager.mainPlayer.GetStar(star.id);
                    if (playerStar == null)
                    {
                        continue;
                    }
                    for (int j = 0, count = playerStar.bosses.Count; j < count; ++j)
                    {
                        if (playerStar.bosses[j] != -1)
                        {
                            bossesCount++;
                        }
                    }
                }
            }
            return bossesCount;
        }

        /// <summary>
        /// Only bosses not yet in the roster can qualify. Their level-0 data needs a material list,
        /// no "UnlockableBoss" marker, and enough of every listed resource.
        /// </summary>
        private static bool CanUnlockBoss(SoldierData boss)
        {
            if (PlayerManager.mainPlayer == null)
            {
                return false;
            }
            bool result = false;
            if (boss == null)
            {
                return false;
            }
            var roster = PlayerManager.mainPlayer.roster.GetBoss(boss.id);
            if (roster == null)
            {
                var bossData = boss.GetLevelData(0);
                if (bossData == null)
                {
                    return false;
                }
                if (bossData.upMaterialList != null)
                {
                    bool isNew = !RedPointUtils.GetUnlockableBoss(boss.id);
                    if (isNew)
                    {
                        result = true;
                        foreach (var kv in bossData.upMaterialList)
                        {
                            int amount = PlayerManager.mainPlayer.GetResource(kv.Key);
                            // One material short fails the check: needing 5 of a resource while
                            // holding 4 gives false.
                            if (amount < kv.Value)
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }
	}
}
