/*
 * Turns game data into display text: helpers load localized strings from StringProvider by table
 * and key and, for templates, run them through Replace or ReplaceEx, which call a resolver for one
 * kind of data (skills, buffs, soldiers, equipment, rules, players, tasks) for each {name}
 * placeholder. Resolvers may load and escape further templates, so one description can pull values
 * from other skills, buffs or soldiers by id. Unknown names become visible marker text. All
 * assembly shares one static StringBuilder pool: a builder from GetStringBuilder goes back through
 * SaveStringBuilder or DropStringBuilder, which clear it and queue it for reuse.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using ME.Localization;
using ME.Entity;
using ME.Utils;
using ME.Scene;


#pragma warning disable

namespace ME
{
    /// <summary>
    /// Static only, so every caller shares the one builder pool kept in _sbs.
    /// </summary>
    public static class Strings
    {
		/// <summary>
		/// Builds the row key from the chapter and passes the episode as the column, e.g. chapter
		/// 3, episode 2 loads key "STORY_NAME.3" with "2" from the story table. The pooled builder
		/// is returned by SaveStringBuilder before the lookup runs.
		/// </summary>
		public static string StoryName(int chapter, int episode)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Append("STORY_NAME.");
			stringBuilder.Append(chapter);
			return StringProvider.LoadString("story", SaveStringBuilder(stringBuilder), episode.ToString());
		}

		/// <summary>
		/// Chapter-level title: the chapter number is the column under the single STORY_NAME key,
		/// unlike the two-argument overload that folds the chapter into the key.
		/// </summary>
		public static string StoryName(int chapter)
		{
			return StringProvider.LoadString("story", "STORY_NAME", chapter.ToString());
		}

		/// <summary>
		/// Same key scheme as StoryName(chapter, episode) but under HERO_NAME, e.g. "HERO_NAME.3"
		/// with column "2".
		/// </summary>
		public static string StoryHeroName(int chapter, int episode)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Append("HERO_NAME.");
			stringBuilder.Append(chapter);
			return StringProvider.LoadString("story", SaveStringBuilder(stringBuilder), episode.ToString());
		}

		public static string Common(string name)
		{
			return StringProvider.LoadString("common", name);
		}

		/// <summary>
		/// Guide text is escaped, so it may hold {main.*} player values and {g.*} references to
		/// other guide entries, resolved by GetGuideVars.
		/// </summary>
		public static string Guide(string name)
		{
			return EscapeGuide(StringProvider.LoadString("guide", name));
		}

		public static string Guide(string id, string name)
		{
			return EscapeGuide(StringProvider.LoadString("guide", id, name));
		}

		/// <summary>
		/// Looks up an equipment UI label under a fixed sub-key of the ui table; name selects the
		/// column.
		/// </summary>
		public static string UIEquip(string name)
		{
			return StringProvider.LoadString("ui", "家园.装备", name);
		}

		public static string Error(string name)
		{
			return StringProvider.LoadString("error", name);
		}

		public static string Escape(PropertyRuleData data)
		{
			return Escape(data, false);
		}

		public static string GetUIPath(string name)
		{
			return StringProvider.LoadString("ui", "path", name);
		}

		/// <summary>
		/// Picks the rule template by the numeric value of data.type, from the fixed-property
		/// sub-key when isFixed is set. Null or empty text is returned as is, which also keeps
		/// Replace from reading Length on a null string. Placeholders resolve against data.x and
		/// data.y through GetRuleVars.
		/// </summary>
		public static string Escape(PropertyRuleData data, bool isFixed)
		{
			string text = (!isFixed) ? StringProvider.LoadString("rule", ((int)data.type).ToString()) : StringProvider.LoadString("rule", "固有属性", ((int)data.type).ToString());
			return string.IsNullOrEmpty(text) ? text : Replace(text, delegate(string name)
			{
				return GetRuleVars(data, name);
			});
		}

		/// <summary>
		/// Same as the PropertyRuleData form without a data object: the caller supplies the rule
		/// type and both operands directly.
		/// </summary>
		public static string Escape(EPropertyRuleType type, int x, int y)
		{
			string text = StringProvider.LoadString("rule", ((int)type).ToString());
			return string.IsNullOrEmpty(text) ? text : Replace(text, delegate(string name)
			{
				return GetRawRuleVars(x, y, name);
			});
		}

		/// <summary>
		/// Resolves placeholders against a soldier at the given level; see GetSoldierVars for the
		/// names.
		/// </summary>
		public static string Escape(SoldierData data, int level, string text)
		{
			return Replace(text, (string name) => GetSoldierVars(data, level, name));
		}

		/// <summary>
		/// Resolves names with no actor and no soldier through the three-argument GetSkillVars,
		/// which runs at skill level 0.
		/// </summary>
		public static string Escape(SkillData data, SkillLevelData ld, string text)
		{
			return Replace(text, (string name) => GetSkillVars(data, ld, name));
		}

		/// <summary>
		/// Full-context form: who feeds damage calculations, soldierData and soldierLevel feed
		/// staticPower and soldier.* lookups, and skillLevel selects the level data for castRange,
		/// castLimit and staticPower.
		/// </summary>
		public static string Escape(IRuleActor who, SoldierData soldierData, int soldierLevel, SkillData skillData, int skillLevel, string text)
		{
			return Replace(text, (string name) => GetSkillVars(who, soldierData, soldierLevel, skillData, skillLevel, name));
		}

		public static string EscapeGuide(string text)
		{
			return Replace(text, GetGuideVars);
		}

		public static string Escape(Player player, string text)
		{
			return Replace(text, (string name) => GetPlayerVars(player, name));
		}

		/// <summary>
		/// Uses PlayerManager.mainPlayer as it is at call time; when it is null every name resolves
		/// to the NULL marker.
		/// </summary>
		public static string EscapeMainPlayer(string text)
		{
			return Replace(text, (string name) => GetPlayerVars(PlayerManager.mainPlayer, name));
		}

		/// <summary>
		/// Falls back to dname when name is null or empty.
		/// </summary>
		public static string Default(string name, string dname)
		{
			return string.IsNullOrEmpty(name) ? dname : name;
		}

		/// <summary>
		/// Marker placed in the output when a resolver does not know a name, e.g. UNDEFINED("foo")
		/// gives "(UNDEFINED_VAR:foo)", so gaps show up in the UI text.
		/// </summary>
		public static string UNDEFINED(string name)
		{
			return new StringBuilder().Append("(UNDEFINED_VAR:").Append(name).Append(")")
				.ToString();
		}

		/// <summary>
		/// Marker for a name that is recognized but produces no value, such as guild in
		/// GetPlayerVars.
		/// </summary>
		public static string UNIMPLEMENTED(string name)
		{
			return new StringBuilder().Append("(UNIMPLEMENTED_VAR:").Append(name).Append(")")
				.ToString();
		}

		/// <summary>
		/// Marker for a missing object or empty field, e.g. a null player or an empty player name.
		/// </summary>
		public static string NULL(string name)
		{
			return new StringBuilder().Append("(NULL_OBJECT:").Append(name).Append(")")
				.ToString();
		}

		public static string GetSuiteName(SuiteData suite)
		{
			return StringProvider.LoadString("suite", suite.id.ToString());
		}

		/// <summary>
		/// Resolver for guide templates. "main.name" strips the five-character prefix and asks
		/// GetPlayerVars for "name" on the main player; "g.intro" loads guide entry "intro" and
		/// escapes it in turn, so guide entries can nest. Anything else becomes the UNDEFINED
		/// marker.
		/// </summary>
		public static string GetGuideVars(string name)
		{
			if (name.StartsWith("main."))
			{
				return GetPlayerVars(PlayerManager.mainPlayer, name.Substring(5));
			}
			if (name.StartsWith("g."))
			{
				return EscapeGuide(StringProvider.LoadString("guide", name.Substring(2)));
			}
			return UNDEFINED(name);
		}

		/// <summary>
		/// Only name and guild are known; an empty player name counts as missing and yields the
		/// NULL marker.
		/// </summary>
		public static string GetPlayerVars(Player player, string name)
		{
			if (player != null)
			{
				switch (name)
				{
				case "name":
					return string.IsNullOrEmpty(player.name) ? NULL(name) : player.name;
				case "guild":
					return UNIMPLEMENTED(name);
				default:
					return UNDEFINED(name);
				}
			}
			return NULL(name);
		}

		public static string GetRuleVars(PropertyRuleData data, string name)
		{
			return GetRawRuleVars(data.x, data.y, name);
		}

		/// <summary>
		/// Exact names are tried first, e.g. x=-20 gives "-20" for x, "20" for x.abs and "20%" for
		/// x%, and x=150 gives "1.5" for x.ps. Bare x.buff and x.skill return the text of the buff
		/// or skill whose id is x; y.dt reads y as an EDamageType. Names not matched exactly are
		/// split at the first colon into a prefix and an expression, so "x.buff:desc" asks
		/// GetBuffVars for desc of buff x and "x.sign:+/-" goes to GetSignVars.
		/// </summary>
		public static string GetRawRuleVars(int x, int y, string name)
		{
			switch (name)
			{
			case "x":
				return x.ToString();
			case "y":
				return y.ToString();
			case "x.abs":
				return Mathf.Abs(x).ToString();
			case "y.abs":
				return Mathf.Abs(y).ToString();
			case "x.buff":
				return GetBuffVars(x, "text");
			case "y.buff":
				return GetBuffVars(y, "text");
			case "x.skill":
				return GetSkillVars(x, "text");
			case "y.skill":
				return GetSkillVars(y, "text");
			case "x%":
				return Mathf.Abs(x) + "%";
			case "y%":
				return Mathf.Abs(y) + "%";
			case "x.ps":
				return (x * 0.01f).ToString();
			case "y.ps":
				return (y * 0.01f).ToString();
			case "y.dt":
				return GetDamageType((EDamageType)y);
			}
			int num = name.IndexOf(':');
			// num > 0 requires text before the colon; a leading colon or no colon at all ends in
			// the UNDEFINED marker.
			if (num > 0)
			{
				string text = name.Substring(0, num);
				string expr = name.Substring(num + 1);
				switch (text)
				{
				case "x.buff":
					return GetBuffVars(x, expr);
				case "y.buff":
					return GetBuffVars(y, expr);
				case "x.skill":
					return GetSkillVars(x, expr);
				case "y.skill":
					return GetSkillVars(y, expr);
				case "x.sign":
					return GetSignVars(x, expr);
				case "y.sign":
					return GetSignVars(y, expr);
				}
			}
			return UNDEFINED(name);
		}

		/// <summary>
		/// expr lists sign prefixes separated by '/'. With two parts, zero and positives take the
		/// first and negatives take the second with the magnitude: "+/-" gives "+3" for 3 and "-5"
		/// for -5. With three parts, positive, zero and negative each take their own prefix, zero
		/// printed as 0. Any other part count returns an EXPR_ERROR marker holding expr.
		/// </summary>
		public static string GetSignVars(int val, string expr)
		{
			string[] array = expr.Split('/');
			if (array.Length == 2)
			{
				if (val >= 0)
				{
					return new StringBuilder().Append(array[0]).Append(val.ToString())
						.ToString();
				}
				return new StringBuilder().Append(array[1]).Append((-val).ToString())
					.ToString();
			}
			if (array.Length == 3)
			{
				if (val > 0)
				{
					return new StringBuilder().Append(array[0]).Append(val.ToString())
						.ToString();
				}
				if (val == 0)
				{
					return new StringBuilder().Append(array[1]).Append(val.ToString())
						.ToString();
				}
				return new StringBuilder().Append(array[2]).Append((-val).ToString())
					.ToString();
			}
			return "(EXPR_ERROR:" + expr + ")";
		}

		public static string GetPanoplyName(string panoplyName)
		{
			return StringProvider.LoadString("item", "时装.名字", panoplyName);
		}

		/// <summary>
		/// When GameInstance.isDebug is set the raw id replaces the localized name. A null data, or
		/// an empty name, is returned as is with no prefix. Any nonzero prefix argument prepends
		/// the quality affix from GetEquipVars; only zero suppresses it, and qualities other than
		/// Uncommon and Rare add nothing.
		/// </summary>
		public static string GetEquipName(EquipData data, int prefix)
		{
			string text = (data != null) ? (GameInstance.isDebug ? data.id.ToString() : StringProvider.LoadString("equip", "名字", data.textId.ToString())) : null;
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			if (prefix == 0)
			{
				return text;
			}
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Append(GetEquipVars(data, "prefix"));
			stringBuilder.Append(text);
			return SaveStringBuilder(stringBuilder);
		}

		/// <summary>
		/// power adds the equipment's rule bonuses to the base power of its skill at level 0: magic
		/// power when the damage type is not Physical, physical power otherwise, plus the any-type
		/// bonus. E.g. a physical weapon with physical bonus 10, any bonus 5 and skill power 100
		/// gives "115". A missing skill or level data yields an empty string; other names go to the
		/// EquipData overload.
		/// </summary>
		public static string GetEquipVars(PlayerEquip equip, string name)
		{
			EquipData data = equip.data;
			switch (name)
			{
			case "power":
			{
				float num = 0f;
				num = ((equip.damageType != EDamageType.Physical) ? (num + equip.GetRuleValueX(EPropertyRuleType.WeaponMagicPowerValue)) : (num + equip.GetRuleValueX(EPropertyRuleType.WeaponPhysicalPowerValue)));
				num += equip.GetRuleValueX(EPropertyRuleType.WeaponAnyPowerValue);
				SkillData skillData = GameData.LoadSkillData(data.skill);
				if (skillData != null)
				{
					SkillLevelData levelData = skillData.GetLevelData(0);
					return (levelData == null) ? string.Empty : (levelData.power + num).ToString();
				}
				return string.Empty;
			}
			default:
				return GetEquipVars(data, name);
			}
		}

		/// <summary>
		/// desc, quality, part and type are localized lookups; totalTime and power come from the
		/// linked skill and are empty when data.skill is 0. prefix loads a quality-specific affix
		/// keyed by the equipment id.
		/// </summary>
		public static string GetEquipVars(EquipData data, string name)
		{
			switch (name)
			{
			case "desc":
				return StringProvider.LoadString("equip", "描述", data.textId.ToString());
			case "quality":
				return StringProvider.LoadString("rule", "EQuality", ((int)data.quality).ToString());
			case "part":
				return StringProvider.LoadString("rule", "EEquipPart", data.part.ToString());
			case "type":
				return StringProvider.LoadString("rule", "EWeaponType", data.weaponType.ToString());
			case "totalTime":
				return (data.skill != 0) ? GetSkillVars(data.skill, "totalTime") : string.Empty;
			case "power":
				return (data.skill != 0) ? GetSkillVars(data.skill, "power") : string.Empty;
			case "prefix":
				switch (data.quality)
				{
				case EQuality.Uncommon:
					return StringProvider.LoadString("rule", "优良词缀", data.id.ToString());
				case EQuality.Rare:
					return StringProvider.LoadString("rule", "稀有词缀", data.id.ToString());
				default:
					return string.Empty;
				}
			default:
				return UNDEFINED(name);
			}
		}

		/// <summary>
		/// Rune names and descriptions come from item sub-keys keyed by textId; GetCardVars reads
		/// the same sub-keys.
		/// </summary>
		public static string GetRuneVars(RuneData data, string name)
		{
			switch (name)
			{
			case "text":
				return StringProvider.LoadString("item", "废弃雕像素材.名字", data.textId.ToString());
			case "desc":
				return StringProvider.LoadString("item", "废弃雕像素材.描述", data.textId.ToString());
			default:
				return UNDEFINED(name);
			}
		}

		public static string GetCardVars(CardData data, string name)
		{
			switch (name)
			{
			case "text":
				return StringProvider.LoadString("item", "废弃雕像素材.名字", data.textId.ToString());
			case "desc":
				return StringProvider.LoadString("item", "废弃雕像素材.描述", data.textId.ToString());
			default:
				return UNDEFINED(name);
			}
		}

		/// <summary>
		/// Generic item name and description, keyed by textId.
		/// </summary>
		public static string GetItemVars(ItemBaseData data, string name)
		{
			switch (name)
			{
			case "text":
				return StringProvider.LoadString("item", "道具.名字", data.textId.ToString());
			case "desc":
				return StringProvider.LoadString("item", "道具.描述", data.textId.ToString());
			default:
				return UNDEFINED(name);
			}
		}

		/// <summary>
		/// A missing shot returns a marker holding the id; for a found shot, unknown names get the
		/// UNDEFINED marker.
		/// </summary>
		public static string GetShotVars(int id, string name)
		{
			ShotData shotData = GameData.LoadShotData(id);
			if (shotData != null)
			{
				switch (name)
				{
				case "range":
					return shotData.range.ToString();
				case "radius":
					return shotData.radius.ToString();
				case "hitCount":
					return shotData.hitCount.ToString();
				default:
					return UNDEFINED(name);
				}
			}
			return "(UNDEFINED_SOLDIER:" + id + ")";
		}

		/// <summary>
		/// Resolves against level 0 of the skill with no actor or soldier context; an unknown id
		/// gives an UNDEFINED_SKILL marker.
		/// </summary>
		public static string GetSkillVars(int id, string name)
		{
			SkillData skillData = GameData.LoadSkillData(id);
			return (skillData != null) ? GetSkillVars(skillData, skillData.GetLevelData(0), name) : ("(UNDEFINED_SKILL:" + id + ")");
		}

		/// <summary>
		/// Runs the full resolver with no actor or soldier and with level 0 for both the soldier
		/// and the skill.
		/// </summary>
		public static string GetSkillVars(SkillData data, SkillLevelData levelData, string name)
		{
			return GetSkillVars(null, null, 0, data, 0, name);
		}

		/// <summary>
		/// Pooled formatting helpers: each takes a builder, formats the value with the current
		/// culture and returns the builder through SaveStringBuilder.
		/// </summary>
		private static string _ToString(string fmt, float value)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.AppendFormat(fmt, value);
			return SaveStringBuilder(stringBuilder);
		}

		private static string _ToString(float value)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Append(value);
			return SaveStringBuilder(stringBuilder);
		}

		private static string _ToString(int value)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Append(value);
			return SaveStringBuilder(stringBuilder);
		}

		private static string _ToString(string fmt, int value)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.AppendFormat(fmt, value);
			return SaveStringBuilder(stringBuilder);
		}

		/// <summary>
		/// Central skill resolver. Fixed names read skillData or compute from it; if none matches,
		/// dotted names of the form prefix.id.var are tried for skill, buff, soldier and aura, each
		/// needing exactly three dot-separated parts. staticPower needs soldierData and reads the
		/// soldier and skill level data.
		/// </summary>
		public static string GetSkillVars(IRuleActor who, SoldierData soldierData, int soldierLevel, SkillData skillData, int skillLevel, string name)
		{
			switch (name)
			{
			case "CB":
				return "<color=#307ba6>";
			case "CE":
				return "</color>";
			case "text":
				// text shows the raw id when GameInstance.isDebug is set.
				return GameInstance.isDebug ? skillData.id.ToString() : StringProvider.LoadString("skill", "名字", _ToString(skillData.id));
			case "desc":
				// Descriptions are themselves templates and are escaped with the same context, so
				// they may use any name this method knows, including prefixed references.
				return Escape(who, soldierData, soldierLevel, skillData, skillLevel, StringProvider.LoadString("skill", "描述", _ToString(skillData.id)));
			case "detaildesc":
				return Escape(who, soldierData, soldierLevel, skillData, skillLevel, StringProvider.LoadString("skill", "详细描述", _ToString(skillData.id)));
			case "castRepeat":
				return _ToString(skillData.GetPhaseCount());
			case "castTime":
				return _ToString(skillData.GetFullPhaseTime());
			case "totalTime":
				// Two decimals via N2, e.g. 3.5 becomes "3.50" in a culture that uses a period.
				return _ToString("{0:N2}", skillData.totalTime);
			case "summon":
				return GetSoldierVars(skillData.summon, "text");
			case "summonCount":
				return _ToString(skillData.suCount);
			case "power":
				// Damage.CalcDamage with who is truncated to int; totalDamage multiplies the
				// truncated value by the phase count, e.g. 12.7 over 3 phases gives "12" and "36".
				return _ToString((int)Damage.CalcDamage(who, skillData));
			case "totalDamage":
				return _ToString((int)Damage.CalcDamage(who, skillData) * skillData.GetPhaseCount());
			case "staticPower":
				return _ToString((int)Damage.CalcStaticDamage(soldierData, soldierData.GetLevelData(soldierLevel), skillData, skillData.GetLevelData(skillLevel)));
			case "castRange":
				return _ToString(skillData.GetLevelData(skillLevel).castRange);
			case "select.routine":
				return GetRoutineExpr(skillData.select.routine);
			case "apply.routine":
				return GetRoutineExpr(skillData.apply.routine);
			case "damageType":
				return StringProvider.LoadString("rule", "EDamageType", skillData.damageType.ToString());
			case "extHitPointRcv":
				// Printed as the unrounded float percentage, while hprEx rounds the same value,
				// e.g. 0.125 gives "12.5" here and "12" there.
				return _ToString(skillData.extHitPointRcv * 100f);
			case "castLimit":
				return _ToString(skillData.GetLevelData(skillLevel).castLimit);
			case "shotPower":
			{
				ShotData shotData2 = GameData.LoadShotData(skillData.shot);
				// One more than the truncated damage scaled by 1 plus the shot's powerScale, e.g.
				// damage 20 and powerScale 0.5 give 1 + 30 = 31. The shot id comes from
				// skillData.shot here and from skillData.shot_at in the next case.
				return (shotData2 != null) ? _ToString(1 + (int)(Damage.CalcDamage(who, skillData) * (1f + shotData2.powerScale))) : UNDEFINED(name);
			}
			case "shotatPower":
			{
				ShotData shotData = GameData.LoadShotData(skillData.shot_at);
				return (shotData != null) ? _ToString(1 + (int)(Damage.CalcDamage(who, skillData) * (1f + shotData.powerScale))) : UNDEFINED(name);
			}
			case "strEx":
				// The ext* factors are fractions shown as rounded percentages, e.g. 0.25 gives
				// "25".
				return _ToString(Mathf.RoundToInt(skillData.extStrength * 100f));
			case "agiEx":
				return _ToString(Mathf.RoundToInt(skillData.extAgility * 100f));
			case "intEx":
				return _ToString(Mathf.RoundToInt(skillData.extIntelligence * 100f));
			case "staEx":
				return _ToString(Mathf.RoundToInt(skillData.extStamina * 100f));
			case "hpEx":
				return _ToString(Mathf.RoundToInt(skillData.extHitPoint * 100f));
			case "hprEx":
				return _ToString(Mathf.RoundToInt(skillData.extHitPointRcv * 100f));
			case "armEx":
				return _ToString(Mathf.RoundToInt(skillData.extArmor * 100f));
			case "wpEx":
				return _ToString(Mathf.RoundToInt(skillData.extWeapon * 100f));
			case "enEx":
				return _ToString(Mathf.RoundToInt(skillData.extEnergy * 100f));
			case "emEx":
				return _ToString(Mathf.RoundToInt(skillData.extEnemy * 100f));
			}
			// e.g. "skill.12.power" loads skill 12 and resolves power with the same actor and
			// levels. A variable part that holds a dot, as in "skill.12.select.routine", splits
			// into four parts and falls through. The id goes through Converter.Parse with -1 as
			// the second argument, and a result of -1 skips the prefix.
			if (name.StartsWith("skill."))
			{
				string[] array = name.Split('.');
				if (array.Length == 3)
				{
					int num = Converter.Parse(array[1], -1);
					if (num != -1)
					{
						SkillData skillData2 = GameData.LoadSkillData(num);
						return GetSkillVars(who, soldierData, soldierLevel, skillData2, skillLevel, array[2]);
					}
				}
			}
			if (name.StartsWith("buff."))
			{
				string[] array2 = name.Split('.');
				if (array2.Length == 3)
				{
					int num2 = Converter.Parse(array2[1], -1);
					if (num2 != -1)
					{
						return GetBuffVars(who, num2, array2[2]);
					}
				}
			}
			if (name.StartsWith("soldier."))
			{
				string[] array3 = name.Split('.');
				if (array3.Length == 3)
				{
					int num3 = Converter.Parse(array3[1], -1);
					if (num3 != -1)
					{
						SoldierData soldierData2 = GameData.LoadSoldierData(num3);
						// The referenced soldier is read at the current soldierLevel, not at level
						// 0.
						return GetSoldierVars(soldierData2, soldierLevel, array3[2]);
					}
				}
			}
			if (name.StartsWith("aura."))
			{
				string[] array4 = name.Split('.');
				if (array4.Length == 3)
				{
					int num4 = Converter.Parse(array4[1], -1);
					if (num4 != -1)
					{
						return GetAuraVars(num4, array4[2]);
					}
				}
			}
			return UNDEFINED(name);
		}

		/// <summary>
		/// Bounds-checked read: a null array or an out-of-range index gives 0.
		/// </summary>
		private static int _GetArrayElement(int[] obj, int index)
		{
			return (obj != null && index >= 0 && index < obj.Length) ? obj[index] : 0;
		}

		private static string GetDamageType(EDamageType type)
		{
			return StringProvider.LoadString("rule", "EDamageType", type.ToString());
		}

		/// <summary>
		/// Joins the localized names of the set flags with '&amp;' in the order Ground, Air, Water,
		/// e.g. Ground|Water gives the Ground name, '&amp;', then the Water name; flag records that
		/// a name is already written. No flag set gives an empty string.
		/// </summary>
		private static string GetRoutineExpr(ERoutineType type)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			bool flag = false;
			if ((type & ERoutineType.Ground) != 0)
			{
				if (flag)
				{
					stringBuilder.Append("&");
				}
				else
				{
					flag = true;
				}
				stringBuilder.Append(StringProvider.LoadString("rule", "ERoutineType", ERoutineType.Ground.ToString()));
			}
			if ((type & ERoutineType.Air) != 0)
			{
				if (flag)
				{
					stringBuilder.Append("&");
				}
				else
				{
					flag = true;
				}
				stringBuilder.Append(StringProvider.LoadString("rule", "ERoutineType", ERoutineType.Air.ToString()));
			}
			if ((type & ERoutineType.Water) != 0)
			{
				if (flag)
				{
					stringBuilder.Append("&");
				}
				else
				{
					flag = true;
				}
				stringBuilder.Append(StringProvider.LoadString("rule", "ERoutineType", ERoutineType.Water.ToString()));
			}
			return SaveStringBuilder(stringBuilder);
		}

		/// <summary>
		/// Loads the rule template keyed by text and fills lv, str, sta, int and agi from the
		/// skill's requirements.
		/// </summary>
		public static string Escape(string text, SkillData data, PlayerSoldier ps)
		{
			return Replace(StringProvider.LoadString("rule", text), delegate(string name)
			{
				return EscapeVar(name, data, ps);
			});
		}

		/// <summary>
		/// lv is shown one higher than reqLevel, unlike the EquipData overload; unknown names
		/// become empty strings rather than markers.
		/// </summary>
		public static string EscapeVar(string name, SkillData data, PlayerSoldier ps)
		{
			switch (name)
			{
			case "lv":
				return (data.reqLevel + 1).ToString();
			case "str":
				return data.reqStrength.ToString();
			case "sta":
				return data.reqStamina.ToString();
			case "int":
				return data.reqIntelligence.ToString();
			case "agi":
				return data.reqAgility.ToString();
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Task templates are chosen by task.type and go through ReplaceEx, so they may hold
		/// {cond?then:else} blocks judged by _TaskExpr as well as plain names resolved by
		/// GetTaskVars.
		/// </summary>
		public static string Escape(PlanetTask task)
		{
			return ReplaceEx(StringProvider.LoadString("task", task.type.ToString()), delegate(string name)
			{
				return GetTaskVars(task, name);
			}, (string name) => _TaskExpr(task, name));
		}

		/// <summary>
		/// o and a are the objective and achieved counts; x.text and y.text read task.x and task.y
		/// as soldier ids. Unknown names give a fixed marker without the name.
		/// </summary>
		public static string GetTaskVars(PlanetTask task, string name)
		{
			switch (name)
			{
			case "o":
				return task.objective.ToString();
			case "a":
				return task.achieved.ToString();
			case "x.text":
				return GetSoldierVars(task.x, "text");
			case "y.text":
				return GetSoldierVars(task.y, "text");
			case "x":
				return task.x.ToString();
			case "y":
				return task.y.ToString();
			default:
				return "UNDEFINED_TASK_VAR";
			}
		}

		/// <summary>
		/// Conditions for ReplaceEx: the two building keys test whether task.x or task.y is a
		/// soldier of Building kind, and a=0 and o=0 test the counts. Any other condition is false,
		/// which selects the else branch.
		/// </summary>
		private static bool _TaskExpr(PlanetTask task, string name)
		{
			switch (name)
			{
			case "x.建筑":
				return GameData.IsSoldierKind(task.x, ESoldierType.Building);
			case "y.建筑":
				return GameData.IsSoldierKind(task.y, ESoldierType.Building);
			case "a=0":
				return task.achieved == 0;
			case "o=0":
				return task.objective == 0;
			default:
				return false;
			}
		}

		public static string Escape(string text, EquipData data, PlayerSoldier ps)
		{
			return Replace(StringProvider.LoadString("rule", text), delegate(string name)
			{
				return EscapeVar(name, data, ps);
			});
		}

		/// <summary>
		/// Equipment lv is shown as reqLevel itself.
		/// </summary>
		public static string EscapeVar(string name, EquipData data, PlayerSoldier ps)
		{
			switch (name)
			{
			case "lv":
				return data.reqLevel.ToString();
			case "str":
				return data.reqStrength.ToString();
			case "sta":
				return data.reqStamina.ToString();
			case "int":
				return data.reqIntelligence.ToString();
			case "agi":
				return data.reqAgility.ToString();
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Lists each nonzero requirement in the order level, strength, agility, intelligence,
		/// stamina, joined by " &amp; ". Each piece is the escaped REQ_* rule text wrapped by
		/// AppendToggled in a tag that marks whether ps meets it; a null ps counts as meeting all.
		/// With no requirements the builder is dropped and the result is empty.
		/// </summary>
		public static string GetSkillRequirements(SkillData data, PlayerSoldier ps)
		{
			if (data == null)
			{
				return string.Empty;
			}
			bool flag = false;
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Length = 0;
			if (data.reqLevel != 0)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				AppendToggled(stringBuilder, CheckLevel(ps, data.reqLevel), Escape("REQ_LV", data, ps));
				flag = true;
			}
			if (data.reqStrength != 0)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				AppendToggled(stringBuilder, CheckStrength(ps, data.reqStrength), Escape("REQ_STR", data, ps));
				flag = true;
			}
			if (data.reqAgility != 0)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				AppendToggled(stringBuilder, CheckAgility(ps, data.reqAgility), Escape("REQ_AGI", data, ps));
				flag = true;
			}
			if (data.reqIntelligence != 0)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				AppendToggled(stringBuilder, CheckIntelligence(ps, data.reqIntelligence), Escape("REQ_INT", data, ps));
				flag = true;
			}
			if (data.reqStamina != 0)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				AppendToggled(stringBuilder, CheckStamina(ps, data.reqStamina), Escape("REQ_STA", data, ps));
				flag = true;
			}
			return flag ? SaveStringBuilder(stringBuilder) : DropStringBuilder(stringBuilder);
		}

		/// <summary>
		/// Same layout and order as GetSkillRequirements, with the equipment level shown unshifted
		/// through the EquipData EscapeVar.
		/// </summary>
		public static string GetEquipRequirements(EquipData data, PlayerSoldier ps)
		{
			if (data == null)
			{
				return string.Empty;
			}
			bool flag = false;
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Length = 0;
			if (data.reqLevel != 0)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				AppendToggled(stringBuilder, CheckLevel(ps, data.reqLevel), Escape("REQ_LV", data, ps));
				flag = true;
			}
			if (data.reqStrength != 0)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				AppendToggled(stringBuilder, CheckStrength(ps, data.reqStrength), Escape("REQ_STR", data, ps));
				flag = true;
			}
			if (data.reqAgility != 0)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				AppendToggled(stringBuilder, CheckAgility(ps, data.reqAgility), Escape("REQ_AGI", data, ps));
				flag = true;
			}
			if (data.reqIntelligence != 0)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				AppendToggled(stringBuilder, CheckIntelligence(ps, data.reqIntelligence), Escape("REQ_INT", data, ps));
				flag = true;
			}
			if (data.reqStamina != 0)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				AppendToggled(stringBuilder, CheckStamina(ps, data.reqStamina), Escape("REQ_STA", data, ps));
				flag = true;
			}
			return flag ? SaveStringBuilder(stringBuilder) : DropStringBuilder(stringBuilder);
		}

		/// <summary>
		/// Wraps text as [tag]text[-], where tag is the localized REQ_YES or REQ_NO rule string
		/// chosen by available.
		/// </summary>
		private static void AppendToggled(StringBuilder builder, bool available, string text)
		{
			if (available)
			{
				builder.AppendFormat("[{0}]{1}[-]", StringProvider.LoadString("rule", "REQ_YES"), text);
			}
			else
			{
				builder.AppendFormat("[{0}]{1}[-]", StringProvider.LoadString("rule", "REQ_NO"), text);
			}
		}

		/// <summary>
		/// Requirement checks treat a null soldier as meeting the requirement and otherwise compare
		/// with &gt;=, so a value equal to the requirement passes.
		/// </summary>
		private static bool CheckStamina(PlayerSoldier ps, int reqStamina)
		{
			return (ps != null) ? (ps.GetStamina() >= reqStamina) : true;
		}

		private static bool CheckIntelligence(PlayerSoldier ps, int reqIntelligence)
		{
			return (ps != null) ? (ps.GetIntelligence() >= reqIntelligence) : true;
		}

		private static bool CheckAgility(PlayerSoldier ps, int reqAgility)
		{
			return (ps != null) ? (ps.GetAgility() >= reqAgility) : true;
		}

		private static bool CheckStrength(PlayerSoldier ps, int reqStrength)
		{
			return (ps != null) ? (ps.GetStrength() >= reqStrength) : true;
		}

		public static bool CheckLevel(PlayerSoldier ps, int reqLevel)
		{
			return (ps != null) ? (ps.level >= reqLevel) : true;
		}

		/// <summary>
		/// Lists the nonzero strength, agility, intelligence and stamina factors as percentages
		/// inside square brackets, e.g. extStrength 0.5 and extAgility 0.25 give "[50% " plus the
		/// STR name, " &amp; 25% " plus the AGI name, then "]". The brackets go in up front, so
		/// with no nonzero factor the builder is dropped and the result is empty instead of "[]".
		/// </summary>
		public static string GetSkillExtraVars(SkillData data)
		{
			if (data == null)
			{
				return string.Empty;
			}
			bool flag = false;
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Append('[');
			if (data.extStrength != 0f)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				stringBuilder.AppendFormat("{0}% {1}", data.extStrength * 100f, StringProvider.LoadString("rule", "STR"));
				flag = true;
			}
			if (data.extAgility != 0f)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				stringBuilder.AppendFormat("{0}% {1}", data.extAgility * 100f, StringProvider.LoadString("rule", "AGI"));
				flag = true;
			}
			if (data.extIntelligence != 0f)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				stringBuilder.AppendFormat("{0}% {1}", data.extIntelligence * 100f, StringProvider.LoadString("rule", "INT"));
				flag = true;
			}
			if (data.extStamina != 0f)
			{
				if (flag)
				{
					stringBuilder.Append(" & ");
				}
				stringBuilder.AppendFormat("{0}% {1}", data.extStamina * 100f, StringProvider.LoadString("rule", "STA"));
				flag = true;
			}
			stringBuilder.Append(']');
			return flag ? SaveStringBuilder(stringBuilder) : DropStringBuilder(stringBuilder);
		}

		/// <summary>
		/// Sums each stat factor times the actor's current stat read by property name, e.g.
		/// extStrength 0.5 with strength 40 plus extAgility 0.25 with agility 20 gives 25, then
		/// appends the localized DMG suffix. A null prop gives an empty string.
		/// </summary>
		public static string GetSkillExtraDamage(SkillData data, IProperties prop)
		{
			if (prop == null)
			{
				return string.Empty;
			}
			float strength = prop.GetFloat("当前力量");
			float agility = prop.GetFloat("当前敏捷");
			float intelligence = prop.GetFloat("当前智力");
			float stamina = prop.GetFloat("当前体质");
			float v = data.extStrength * strength + data.extAgility * agility + data.extIntelligence * intelligence + data.extStamina * stamina;
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Length = 0;
			stringBuilder.Append(v);
			stringBuilder.Append(StringProvider.LoadString("rule", "DMG"));
			return SaveStringBuilder(stringBuilder);
		}

		/// <summary>
		/// Level 0 of the soldier; an unknown id gives an UNDEFINED_SOLDIER marker.
		/// </summary>
		public static string GetSoldierVars(int id, string name)
		{
			SoldierData soldierData = GameData.LoadSoldierData(id);
			return (soldierData != null) ? GetSoldierVars(soldierData, 0, name) : ("(UNDEFINED_SOLDIER:" + id + ")");
		}

		/// <summary>
		/// A null soldier yields the literal "null". Numeric fields print as stored; staticPower
		/// goes through the soldier's default skill at skill level 0 and the given soldier level,
		/// with no actor.
		/// </summary>
		public static string GetSoldierVars(SoldierData data, int level, string name)
		{
			if (data == null)
			{
				return "null";
			}
			switch (name)
			{
			case "text":
				return GameInstance.isDebug ? data.id.ToString() : StringProvider.LoadString("soldier", "名字", data.id.ToString());
			case "desc":
				return StringProvider.LoadString("soldier", "描述", data.id.ToString());
			case "dialog":
				return StringProvider.LoadString("soldier", "对话", data.id.ToString());
			case "birth":
				return StringProvider.LoadString("soldier", "出身地", data.id.ToString());
			case "feature":
				return StringProvider.LoadString("soldier", "特性", data.id.ToString());
			case "spawn":
				return data.spawnInt.ToString();
			case "food":
				return data.food.ToString();
			case "extend":
				return data.extend.ToString();
			case "view":
				return data.view.ToString();
			case "speed":
				return data.speed.ToString();
			case "routine":
				return data.routine.ToString();
			case "staticPower":
				return GetSkillVars(null, data, level, data.GetDefaultSkill(), 0, name);
			default:
				return UNDEFINED(name);
			}
		}

		/// <summary>
		/// Resolves with no actor, which only matters for names forwarded to GetSkillVars.
		/// </summary>
		public static string GetBuffVars(int id, string name)
		{
			return GetBuffVars(null, id, name);
		}

		/// <summary>
		/// Simple names read buffData directly: time is count times interval, e.g. count 5 and
		/// interval 2 give 10; absorb, hitpoint and weapon are fractions shown as truncated
		/// percentages. x1..x5 and y1..y5 print the absolute operands of that rule, and when the
		/// rule does not exist the switch breaks out to the prefix checks. Anything unmatched, or
		/// an unknown buff id, ends in an UNDEFINED_BUFF marker with the id.
		/// </summary>
		public static string GetBuffVars(IRuleActor who, int id, string name)
		{
			BuffData buffData = GameData.LoadBuffData(id);
			if (buffData != null)
			{
				switch (name)
				{
				case "text":
					return StringProvider.LoadString("buff", "名字", buffData.textId.ToString());
				case "desc":
					return StringProvider.LoadString("buff", "描述", buffData.textId.ToString());
				case "hp":
					return Mathf.Abs(buffData.damageValue).ToString();
				case "ep":
					return Mathf.Abs(buffData.energy).ToString();
				case "i":
					return buffData.interval.ToString();
				case "time":
					return (buffData.count * buffData.interval).ToString();
				case "count":
					return buffData.count.ToString();
				case "stack":
					return buffData.stack.ToString();
				case "energy":
					return buffData.energy.ToString();
				case "absorb":
					return ((int)(buffData.absorbValue * 100f)).ToString();
				case "hitpoint":
					return ((int)(buffData.damageValue * 100f)).ToString();
				case "weapon":
					return ((int)(buffData.exWeapon * 100f)).ToString();
				case "dot":
					// Spreads the weapon percentage over count, e.g. exWeapon 0.75 over count 3
					// gives 25.
					return ((int)(buffData.exWeapon * 100f / buffData.count)).ToString();
				case "x1":
					if (buffData.rules != null && buffData.rules.Length > 0)
					{
						return Mathf.Abs(buffData.rules[0].x).ToString();
					}
					break;
				case "x2":
					if (buffData.rules != null && buffData.rules.Length > 1)
					{
						return Mathf.Abs(buffData.rules[1].x).ToString();
					}
					break;
				case "x3":
					if (buffData.rules != null && buffData.rules.Length > 2)
					{
						return Mathf.Abs(buffData.rules[2].x).ToString();
					}
					break;
				case "x4":
					if (buffData.rules != null && buffData.rules.Length > 3)
					{
						return Mathf.Abs(buffData.rules[3].x).ToString();
					}
					break;
				case "x5":
					if (buffData.rules != null && buffData.rules.Length > 4)
					{
						return Mathf.Abs(buffData.rules[4].x).ToString();
					}
					break;
				case "y1":
					if (buffData.rules != null && buffData.rules.Length > 0)
					{
						return Mathf.Abs(buffData.rules[0].y).ToString();
					}
					break;
				case "y2":
					if (buffData.rules != null && buffData.rules.Length > 1)
					{
						return Mathf.Abs(buffData.rules[1].y).ToString();
					}
					break;
				case "y3":
					if (buffData.rules != null && buffData.rules.Length > 2)
					{
						return Mathf.Abs(buffData.rules[2].y).ToString();
					}
					break;
				case "y4":
					if (buffData.rules != null && buffData.rules.Length > 3)
					{
						return Mathf.Abs(buffData.rules[3].y).ToString();
					}
					break;
				case "y5":
					if (buffData.rules != null && buffData.rules.Length > 4)
					{
						return Mathf.Abs(buffData.rules[4].y).ToString();
					}
					break;
				}
				// skill.<var> picks the first skill found among skill_begin, skill_absorb and then
				// each rule's y operand read as a skill id, and resolves the part after the
				// six-character prefix against it.
				if (name.StartsWith("skill."))
				{
					SkillData skillData = GameData.LoadSkillData(buffData.skill_begin);
					if (skillData == null)
					{
						skillData = GameData.LoadSkillData(buffData.skill_absorb);
					}
					if (skillData == null && buffData.rules != null && buffData.rules.Length > 0)
					{
						for (int i = 0; i < buffData.rules.Length; i++)
						{
							skillData = GameData.LoadSkillData(buffData.rules[i].y);
							if (skillData != null)
							{
								break;
							}
						}
					}
					if (skillData != null)
					{
						return GetSkillVars(who, null, 0, skillData, 0, name.Substring(6));
					}
				}
				// buff.<var> resolves against the first rule whose y loads as a buff, recursing
				// with the same actor, so chained buffs are reached by repeating the prefix, as in
				// "buff.buff.time".
				if (name.StartsWith("buff."))
				{
					BuffData buffData2 = null;
					if (buffData2 == null && buffData.rules != null && buffData.rules.Length > 0)
					{
						for (int j = 0; j < buffData.rules.Length; j++)
						{
							buffData2 = GameData.LoadBuffData(buffData.rules[j].y);
							if (buffData2 != null)
							{
								break;
							}
						}
					}
					if (buffData2 != null)
					{
						return GetBuffVars(who, buffData2.id, name.Substring(5));
					}
				}
			}
			return "(UNDEFINED_BUFF:" + id + ")";
		}

		/// <summary>
		/// Only time is known; unknown names and unknown ids both give the UNDEFINED_AURA marker.
		/// </summary>
		public static string GetAuraVars(int id, string name)
		{
			AuraData auraData = GameData.LoadAuraData(id);
			if (auraData != null)
			{
				switch (name)
				{
				case "time":
					return _ToString(auraData.time);
				}
			}
			return "(UNDEFINED_AURA:" + id + ")";
		}

		public static string GetServiceVars(ServiceData data, string name)
		{
			switch (name)
			{
			case "text":
				return StringProvider.LoadString("service", "名字", data.id.ToString());
			case "desc":
				return StringProvider.LoadString("service", "描述", data.id.ToString());
			default:
				return UNDEFINED(name);
			}
		}

		public static string GetComposeVars(EquipComposeData data, string name)
		{
			switch (name)
			{
			case "desc":
				return StringProvider.LoadString("equip", "合成描述", data.id.ToString());
			default:
				return UNDEFINED(name);
			}
		}

		/// <summary>
		/// Name and description use two separate ids of the goods record, text and dec.
		/// </summary>
		public static string GetGoodsVars(GoodsData data, string name)
		{
			switch (name)
			{
			case "text":
				return StringProvider.LoadString("goods", "名字", data.text.ToString());
			case "desc":
				return StringProvider.LoadString("goods", "描述", data.dec.ToString());
			default:
				return UNDEFINED(name);
			}
		}

		public static string GetStarVars(StarData data, string name)
		{
			switch (name)
			{
			case "text":
				// A null star loads the entry for id 0 instead; GetStarSceneVars does the same for
				// scenes.
				return (data != null) ? StringProvider.LoadString("star", "名字", data.id.ToString()) : StringProvider.LoadString("star", "名字", 0.ToString());
			case "desc":
				return (data != null) ? StringProvider.LoadString("star", "描述", data.id.ToString()) : StringProvider.LoadString("star", "描述", 0.ToString());
			default:
				return UNDEFINED(name);
			}
		}

		public static string GetStarSceneVars(StarSceneData data, string name)
		{
			switch (name)
			{
			case "text":
				return (data != null) ? StringProvider.LoadString("scene", "名字", data.id.ToString()) : StringProvider.LoadString("scene", "名字", 0.ToString());
			case "desc":
				return (data != null) ? StringProvider.LoadString("scene", "描述", data.id.ToString()) : StringProvider.LoadString("scene", "描述", 0.ToString());
			default:
				return UNDEFINED(name);
			}
		}

		public static string GetQuestionnaireVars(int id, string name)
		{
			switch (name)
			{
			case "text":
				return StringProvider.LoadString("questionnaire", "名字", id.ToString());
			default:
				return UNDEFINED(name);
			}
		}

		public static string GetWalkerBookVars(int id, string name)
		{
			switch (name)
			{
			case "text":
				return StringProvider.LoadString("walkerbook", "名字", id.ToString());
			case "desc":
				return StringProvider.LoadString("walkerbook", "描述", id.ToString());
			default:
				return UNDEFINED(name);
			}
		}

		/// <summary>
		/// Localized message for a skill-use result, keyed by the enum name.
		/// </summary>
		public static string GetSkillUseResult(ESkillUseResult re)
		{
			return StringProvider.LoadString("error", "ESkillUseResult", re.ToString());
		}

		/// <summary>
		/// Expands each {name} in text with handler(name). Braces nest: the inner text is expanded
		/// first, so "{x.buff:{k}}" asks handler for the key built from the value of {k}. Any '?'
		/// inside braces marks a conditional; with no expression callback the condition counts as
		/// false, so {c?a:b} gives b and {c?a} gives nothing. Text outside braces is copied as is.
		/// </summary>
		public static string Replace(string text, Func<string, string> handler)
		{
			int questionPos = 0;
			int colonPos = 0;
			StringBuilder builder = GetStringBuilder();
			_ReplaceEx(text, 0, text.Length, ref questionPos, ref colonPos, builder, handler, null);
			return SaveStringBuilder(builder);
		}

		/// <summary>
		/// Like Replace, but expr judges the text before '?' in a brace block: true keeps the part
		/// between '?' and ':' (or everything after '?' when there is no ':'), false keeps the part
		/// after ':'. E.g. with achieved 0, "{a=0?none:{a}}" gives "none"; with achieved 2 it gives
		/// "2".
		/// </summary>
		public static string ReplaceEx(string text, Func<string, string> handler, Func<string, bool> expr)
		{
			int questionPos = 0;
			int colonPos = 0;
			StringBuilder builder = GetStringBuilder();
			_ReplaceEx(text, 0, text.Length, ref questionPos, ref colonPos, builder, handler, expr);
			return SaveStringBuilder(builder);
		}

		/// <summary>
		/// Scans from index and appends to builder until a '}' closes this level, returning that
		/// brace's index; at the end of text it returns length. Each '{' recurses with a fresh
		/// pooled builder and fresh markers, so conditionals nest independently. expr_0 and expr_1
		/// receive the builder offsets of the last '?' and ':' seen at this level; they are
		/// positions in the expanded output, not in the source.
		/// </summary>
		private static int _ReplaceEx(string text, int index, int length, ref int expr_0, ref int expr_1, StringBuilder builder, Func<string, string> handler, Func<string, bool> expr)
		{
			for (; index < length; index++)
			{
				char c = text[index];
				switch (c)
				{
				case '{':
				{
					StringBuilder stringBuilder = GetStringBuilder();
					int questionPos = -1;
					int colonPos = -1;
					// The returned index is the closing brace; the loop's increment then steps
					// past it.
					index = _ReplaceEx(text, index + 1, length, ref questionPos, ref colonPos, stringBuilder, handler, expr);
					string text2 = SaveStringBuilder(stringBuilder);
					// Offsets index text2, the already expanded block. In "a=0?none:0", '?' is at
					// 3 and ':' at 8, so the then-part is Substring(4, 4) = "none" and the
					// else-part is Substring(9) = "0".
					if (questionPos != -1)
					{
						string text3 = text2.Substring(0, questionPos);
						if (expr != null && expr(text3))
						{
							if (colonPos != -1)
							{
								string value = text2.Substring(questionPos + 1, colonPos - questionPos - 1);
								builder.Append(value);
							}
							else
							{
								string value2 = text2.Substring(questionPos + 1);
								builder.Append(value2);
							}
						}
						else if (colonPos != -1)
						{
							string value3 = text2.Substring(colonPos + 1);
							builder.Append(value3);
						}
					}
					else
					{
						// No '?' in the block: the whole expanded text, colons included, is the
						// name, as in "x.sign:+/-".
						builder.Append(handler(text2));
					}
					break;
				}
				case '?':
					expr_0 = builder.Length;
					builder.Append(c);
					break;
				case ':':
					expr_1 = builder.Length;
					builder.Append(c);
					break;
				case '}':
					return index;
				default:
					builder.Append(c);
					break;
				}
			}
			return index;
		}

		public static string GetString(int value)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Append(value);
			return SaveStringBuilder(stringBuilder);
		}

		/// <summary>
		/// Appends the values with no separator, e.g. ("lv", 3, 12) gives "lv312".
		/// </summary>
		public static string Combine(string str0, int val1, int val2)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Append(str0);
			stringBuilder.Append(val1);
			stringBuilder.Append(val2);
			return SaveStringBuilder(stringBuilder);
		}

		public static string Combine(string str0, int val1, string str2, int val3)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Append(str0);
			stringBuilder.Append(val1);
			stringBuilder.Append(str2);
			stringBuilder.Append(val3);
			return SaveStringBuilder(stringBuilder);
		}

		public static string Combine(string s0, string s1)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Append(s0);
			stringBuilder.Append(s1);
			return SaveStringBuilder(stringBuilder);
		}

		public static string Combine(string s0, string s1, string s2)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Append(s0);
			stringBuilder.Append(s1);
			stringBuilder.Append(s2);
			return SaveStringBuilder(stringBuilder);
		}

		public static string Combine(string s0, string s1, string s2, string s3)
		{
			StringBuilder stringBuilder = GetStringBuilder();
			stringBuilder.Append(s0);
			stringBuilder.Append(s1);
			stringBuilder.Append(s2);
			stringBuilder.Append(s3);
			return SaveStringBuilder(stringBuilder);
		}

		/// <summary>
		/// Pool of cleared builders. GetStringBuilder removes one, so a builder is never handed out
		/// twice while in use, which lets nested Replace calls and resolvers each hold their own.
		/// </summary>
		private static LinkedList<StringBuilder> _sbs = new LinkedList<StringBuilder>();

		public static StringBuilder GetStringBuilder()
		{
			LinkedListNode<StringBuilder> first = _sbs.First;
			if (first != null)
			{
				_sbs.Remove(first);
				return first.Value;
			}
			return new StringBuilder();
		}

		/// <summary>
		/// Copies out the text before clearing, then queues the builder for reuse; the caller must
		/// not touch sb afterwards.
		/// </summary>
		public static string SaveStringBuilder(StringBuilder sb)
		{
			string result = sb.ToString();
			sb.Length = 0;
			_sbs.AddLast(sb);
			return result;
		}

		/// <summary>
		/// Returns the builder with its content discarded, for paths that decide nothing was
		/// written; the result is always an empty string.
		/// </summary>
		public static string DropStringBuilder(StringBuilder sb)
		{
			sb.Length = 0;
			_sbs.AddLast(sb);
			return string.Empty;
		}

		/// <summary>
		/// Empties the pool whatever the type, so idle builders can be reclaimed; later calls
		/// allocate new ones.
		/// </summary>
		public static void OnMemorySuppress(EMemoryDrainType type)
		{
			_sbs.Clear();
		}
    }
}

#pragma warning restore
