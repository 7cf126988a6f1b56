/*
 * Holds one skill row as read by XmlSerializer, together with its per-level data and its animation
 * phases. Enum fields are ignored by the serializer and travel through int properties with short
 * attribute names. Int arrays travel as strings converted by Converter. GetPhase and GetLevelData
 * clamp an index into their arrays, and CreateLevelData grows the level array on demand. The time
 * properties sum the durations held in SkillPhase.
 */
using UnityEngine;
using System;
using System.Xml;
using Vector2 = UnityEngine.Vector2;
using XmlA = System.Xml.Serialization.XmlAttributeAttribute;
using XmlE = System.Xml.Serialization.XmlElementAttribute;
using XmlL = System.Xml.Serialization.XmlArrayAttribute;
using XmlI = System.Xml.Serialization.XmlIgnoreAttribute;
using XmlAE = System.Xml.Serialization.XmlArrayItemAttribute;
using ME.Utils;

namespace ME.Entity
{
	/// <summary>
	/// Data. 
	/// </summary>
	[Serializable]
	public class SkillData : ME.Data.IdObject {
		/// <summary> 技能用法 </summary>
		[XmlI] public ESkillUsage usage;
		/// <summary> 消耗类型 </summary>
		[XmlI] public ESkillCostType costType;
		/// <summary> 职业 </summary>
		[XmlI] public pelvavio.Profession clazz;
		/// <summary> 技能类型 </summary>
		[XmlI] public ESkillType type;
		/// <summary> 伤害类型 </summary>
		[XmlI] public EDamageType damageType;
		/// <summary> 模式 </summary>
		[XmlI] public ESkillMode mode;
		/// <summary> 战斗模式 </summary>
		[XmlI] public ESkillCombatMode cmode;
		/// <summary> 展示模式 </summary>
		[XmlI] public ESkillShowMode showMode;
		/// <summary> 技能属性 </summary>
		[XmlI] public ESkillAttribute attribute;
		/// <summary> 解除被施放者的指定状态标记 </summary>
		[XmlI] public EVolatileState clearState;
		/// <summary> 解除施放者自身的指定状态标记 </summary>
		[XmlI] public EVolatileState clearSelfState;
		/// <summary> 技能选择目标规则 </summary>
		[XmlE] public EntityFilterData select;
		/// <summary> 技能施放规则 </summary>
		[XmlE] public EntityFilterData apply;
		/// <summary> 指定的兵种类型 </summary>
		[XmlI] public ESoldierKind exKind;
		/// <summary> 子弹散射的最大和最小偏移 </summary>
		[XmlA("sO")] public float shot_offset_max;
		[XmlA("s1")] public float shot_offset_min;
		/// <summary> 总子弹数目 </summary>
		[XmlA("s_c")] public int shot_count;
		/// <summary> 战斗力等级因子 </summary>
		[XmlA("xf")] public float exFactor;
		/// <summary> 力量 </summary>
		[XmlA("ext_str")] public float extStrength;
		/// <summary> 敏捷 </summary>
		[XmlA("ext_agi")] public float extAgility;
		/// <summary> 智力 </summary>
		[XmlA("ext_int")] public float extIntelligence;
		/// <summary> 体力 </summary>
		[XmlA("ext_sta")] public float extStamina;
		/// <summary> 生命 </summary>
		[XmlA("ext_hp")] public float extHitPoint;
		/// <summary> 生命回复 </summary>
		[XmlA("ext_hp_r")] public float extHitPointRcv;
		/// <summary> 装甲 </summary>
		[XmlA("ext_arm")] public float extArmor;
		/// <summary> 攻击力 </summary>
		[XmlA("ext_wp")] public float extWeapon;
		/// <summary> 攻击怪的对象（乱数调整） </summary>
		[XmlA("e_e")] public float extEnemy;
		/// <summary> 消费ep对伤害的影响 </summary>
		[XmlA("e_ep")] public float extEnergy;
		/// <summary> 需求的buff </summary>
		[XmlA("req_b")] public int reqBuff;
		/// <summary> 需求的等级 </summary>
		[XmlA("req_lv")] public int reqLevel;
		/// <summary> 需求的力量 </summary>
		[XmlA("req_str")] public int reqStrength;
		/// <summary> 需求的敏捷 </summary>
		[XmlA("req_agi")] public int reqAgility;
		/// <summary> 需求的智力 </summary>
		[XmlA("req_int")] public int reqIntelligence;
		/// <summary> 需求的体力 </summary>
		[XmlA("req_sta")] public int reqStamina;
		/// <summary> 需求HP下限 </summary>
		[XmlA("req_hp1")] public float reqHitPointMin;
		/// <summary> 需求HP上限 </summary>
		[XmlA("req_hp2")] public float reqHitPointMax;
		/// <summary> 开始时的特效 </summary>
		[XmlA("f_st")] public int start_fx;
		/// <summary> 开始时的目标特效 </summary>
		[XmlA("f_st_t")] public int start_target_fx;
		// 施放中的特效
		[XmlA("f_b")] public int begin_fx;
		[XmlA("baf")] public int begin_at_fx;
		[XmlA("f_p")] public int apply_fx;
		[XmlA("f_mp")] public int mapply_fx;
		[XmlA("f_cp")] public int capply_fx;
		[XmlA("f_a")] public int active_fx;
		[XmlA("f_aF")] public int active_at_fx;
		[XmlA("f_as")] public int active_sfx;
		[XmlA("f_f")] public int finish_fx;
		[XmlA("sW")] public float summon_weak;
		[XmlA("sI")] public float summon_int;
		[XmlA("f_s")] public int summon_fx;
		[XmlA("f_se")] public int summonend_fx;
		[XmlA("f_av")] public int available_fx;
		/// <summary>
		/// Serialized as an array whose entries are elements named phase. When the XML has none the
		/// field stays null, and GetPhase then falls back to SkillPhase.Empty.
		/// </summary>
		[XmlAE("phase")] public SkillPhase[] phases;
		/// <summary>
		/// Level rows, indexed by level from 0. GetLevelData clamps a level into this range, and
		/// CreateLevelData extends the array up to a requested level.
		/// </summary>
		[XmlAE("level")] public	SkillLevelData[] levels;
		//技能点数
		[XmlA("pt")] public int maxPoint;
		[XmlA("Ds")] public int deco_summon;
		[XmlA("DsF")] public float deco_summon_rate;
		[XmlA("DsC")] public int deco_summon_count;
		[XmlA("DsL")] public float deco_summon_life;
		[XmlA("Ds1")] public float deco_summon_range_min;
		[XmlA("Ds2")] public float deco_summon_range_max;
		[XmlA("dlim")] public int deco_summon_limit;
		[XmlA("ddlm")] public int deco_destroy_limit;
		[XmlA] public int summon;
		[XmlA("su_ct")] public int suCount;
		[XmlA("su_lt")] public float suLifetime;
		[XmlA("Sc1")] public int summon_oncaster;			//技能放置在施法者本身上使用
		[XmlA("Sc2")] public int summon_oncaster_count;	//召唤对象数
		[XmlA("Sc3")] public float summon_oncaster_life;	//使用时间
		[XmlA] public float threat; 						//本技能的威胁能力倍率，影响NPC目标选择的计算
		//脚本
		[XmlA] public string script; 
		/// <summary>
		/// 攻击序号，用于判断是否有相关技能动做，比如连击，-1就是无技能动作和变形 
		/// </summary>
		[XmlA("seq")] public int strikeSequence;
		/// <summary> 空闲动画 </summary>
		[XmlA("aX")] public string freeAnim;
		/// <summary> 施放前摇动画 </summary>
		[XmlA("ani_r")] public string readyAnim;
		/// <summary> 施放大型技能特效</summary>
		[XmlA("AOV")] public string castAnim_ov;
		[XmlA("b1")] public string bind_self; // 施放者头顶读条特效
		[XmlA("b2")] public string bind_target; // 目标浮空读条
		/// <summary> 技能解说 </summary>
		[XmlA] public string text;
		/// <summary>显示用图标 </summary>
		[XmlA] public string icon;
		/// <summary>动画特效 </summary>
		[XmlA] public string movie;
		/// <summary> 消耗 </summary>
		[XmlA("energy")] public float costValue;
		/// <summary> 增加 </summary>
		[XmlA("gsp")] public float get_special_point;	//PK获取特殊点数
		[XmlA("gb")] public int get_bean_point;		//PK获取豆豆点数
		/// <summary> 显示出来作为参考的技能 </summary>
		[XmlI] public int[] refSpells;
		/// <summary> 子弹 </summary>
		[XmlA] public int shot;
		[XmlA] public int shot_at;
		[XmlA] public int shot_self;
		[XmlA("DD")] public float drive_dist;
		[XmlA("DS")] public float drive_speed;
		/// <summary> 光环技能 </summary>
		[XmlA] public int aura_at;
		/// <summary> 总攻阶段使用的技能 </summary>
		[XmlA("fs")] public int finish_spell;

		[XmlA("rp1")] public	float range_preactive1;
		[XmlA("rp2")] public	float range_preactive2;
		[XmlA("apa1")] public	float angle_preactive1;
		[XmlA("apa2")] public	float angle_preactive2;
		[XmlA("ra1")] public	float range_active1;
		[XmlA("ra2")] public	float range_active2;
		[XmlA("aa1")] public	float angle_active1;
		[XmlA("aa2")] public	float angle_active2;
		/// <summary>
		/// Added to the first phase's time by totalTime, but not counted by GetFullPhaseTime.
		/// </summary>
		[XmlA("rt")]	public	float readyTime;

		/// <summary>
		/// 子技能 
		/// </summary>
		[XmlA("sb")] public string subBehaviour; 
		[XmlA("sl")] public string subScript; 
		[XmlA("rs")] public int replace; 	// 替换技能
		/// <summary>
		/// Ignored by the serializer; filled from the ss attribute through subSpellsXml.
		/// </summary>
		[XmlI] public int[] subSpells;
		[XmlI] public int[] subBuffs;
		/// <summary>
		/// Each ...Xml property in this group carries an enum field to XML as its number. The
		/// getter casts the field to int, and the setter casts back with no range check, so an
		/// undefined number read from XML stays in the field as that number.
		/// </summary>
		[XmlA("usage")] public int usageXml { get { return (int)usage; } set { usage = (ESkillUsage)value; } }
		[XmlA("cst")] public int costTypeXml { get { return (int)costType; } set { costType = (ESkillCostType)value; } }
		[XmlA("cls")] public int clazzXml { get { return (int)clazz; } set { clazz = (pelvavio.Profession)value; } }
		[XmlA("type")] public int typeXml { get { return (int)type; } set { type = (ESkillType)value; } }
		[XmlA("dmg_tp")] public int damageTypeXml { get { return (int)damageType; } set { damageType = (EDamageType)value; } }
		[XmlA("mode")] public int modeXml { get { return (int)mode; } set { mode = (ESkillMode)value; } }
		[XmlA("Cm")] public int cmodeXml { get { return (int)cmode; } set { cmode = (ESkillCombatMode)value; } }
		[XmlA("sm")] public int showModeXml { get { return (int)showMode; } set { showMode = (ESkillShowMode)value; } }
		[XmlA("atb")] public int attributeXml { get { return (int)attribute; } set { attribute = (ESkillAttribute)value; } }
		[XmlA("cs")] public int clearStateXml { get { return (int)clearState; } set { clearState = (EVolatileState)value; } }
		[XmlA("css")] public int clearSelfStateXml { get { return (int)clearSelfState; } set { clearSelfState = (EVolatileState)value; } }
		[XmlA("xk")] public int exKindXml { get { return (int)exKind; } set { exKind = (ESoldierKind)value; } }
		/// <summary>
		/// Stores refSpells as a single attribute string. Reading the attribute replaces the whole
		/// array with whatever Converter parses from it.
		/// </summary>
		[XmlA("rsp")] public string refSpellsXml { get { return Converter.ArrayToStringDefault(refSpells); } set { refSpells = Converter.StringToIntArrayDefault(value); } }
		/// <summary>
		/// Ready time plus the full time of the first phase only. For example, readyTime 0.5 with
		/// phase 0 at 0.2 + 0.3 + 0.1 + 0.4 gives 0.5 + 1.0 = 1.5; any later phases are left out.
		/// </summary>
		[XmlI] public float totalTime { get { return readyTime + fullTime; } } // 前摇时间 + 技能相位时间
		[XmlI] public float fullTime {
			get {
				// For a skill without phases, GetPhase returns Empty rather than null, which gives
				// 0 here. The null check covers a null entry inside the array.
				SkillPhase phase = GetPhase(0);
				return phase != null ? phase.fullTime: 0;
			}
		}
		/// <summary>
		/// subSpells and subBuffs are stored as strings in the same way as refSpellsXml above.
		/// </summary>
		[XmlA("ss")] public string subSpellsXml { get { return Converter.ArrayToStringDefault(subSpells); } set { subSpells = Converter.StringToIntArrayDefault(value); } }
		[XmlA("sB")] public string subBuffsXml { get { return Converter.ArrayToStringDefault(subBuffs); } set { subBuffs = Converter.StringToIntArrayDefault(value); } }

		/// <summary>
		/// Returns the raw text attribute, which is null when the XML has none.
		/// </summary>
		public override string ToString() {
			return text;
		}
		public int GetPhaseCount() {
			return phases != null ? phases.Length : 0;
		}
		/// <summary>
		/// Sums fullTime over every phase, e.g. phases of 1.0 and 0.5 give 1.5. No phases gives 0.
		/// </summary>
		public float GetFullPhaseTime() {
			float val = 0;
			if(phases != null) {
				for(int i = 0, length = phases.Length; i < length; i++) {
					SkillPhase phase = phases[i];
					val += phase.fullTime;
				}
			}
			return val;
		}
		// 获取阶段
		public SkillPhase GetPhase(int index) {
			// Clamps the index instead of failing. With 3 phases, index 5 returns the last one
			// (phases[2]) and index -1 the first. With no phases, the single static Empty is
			// returned, and all its times are 0.
			if(phases != null && phases.Length > 0) {
				if(index >= 0) {
					int count = phases.Length;
					if(index < count) {
						return phases[index];
					} else {
						return phases[count - 1];
					}
				} else {
					return phases[0];
				}
			}
			return SkillPhase.Empty;
		}
		// 获取数据等级
		public SkillLevelData GetLevelData(int lv) {
			// An empty table is logged as an error with the skill id and the requested level, and
			// null is returned.
			if(levels == null || levels.Length == 0) {
				GameLog.Error(ELogCat.Spell, "empty level table ({0}:{1})", this.id, lv);
				return null;
			}
			// Out-of-range levels are clamped the same way as phases: with 4 levels, -2 gives
			// levels[0] and 7 gives levels[3].
			if(lv < 0) {
				return levels[0];
			} else if(lv >= levels.Length) {
				return levels[levels.Length - 1];
			}
			return levels[lv];
		}
		// 创建数据等级
		public SkillLevelData CreateLevelData(int lv) {
			int length = 0;
			// A negative level is treated as 0, so after this method the array holds at least lv +
			// 1 entries.
			if(lv < 0) { lv = 0; }
			if(levels == null || levels.Length == 0) {
				// With no table yet, every slot from 0 to lv gets a new SkillLevelData.
				levels = new SkillLevelData[lv + 1];
				for(int i = 0; i < (lv + 1); i++) {
					levels[i] = new SkillLevelData();
				}
			} else {
				length = levels.Length;
				// Only a table that is too short grows. With 2 levels and lv 4, Array.Resize makes
				// a 5-entry array that keeps entries 0 and 1, and slots 2 to 4 are filled with new
				// rows. A table that is long enough is left as it is, and its existing entry is
				// returned.
				if(levels.Length < (lv + 1)) {
					Array.Resize(ref levels, (lv + 1));
					for(int i = length; i < (lv + 1); i++) {
						levels[i] = new SkillLevelData();
					}
				}
			}
			return levels[lv];
		}
		// 获取最后数据等级
		public SkillLevelData GetMaxLevelData() {
			// Returns the highest level row, or null when there is no table; unlike GetLevelData,
			// nothing is logged.
			if(levels == null || levels.Length == 0) { return null; }
			return levels[levels.Length - 1];
		}
		public string GetTextName() {
			// Names and descriptions come from Strings.GetSkillVars by key, using text here and
			// desc or detaildesc below, not from the text field.
			return Strings.GetSkillVars(this, null, "text");
		}
		public string GetDescription(int level) {
			return Strings.GetSkillVars(this, null, "desc");
		}
		public string GetDetailDescription(int level) {
			return Strings.GetSkillVars(this, null, "detaildesc");
		}
	}
	/// <summary>
	/// SkillLevelData.
	/// </summary>
	public class SkillLevelData {
		/// <summary>被施放者中状态 </summary>
		[XmlA] public int backBuff;
		/// <summary>施放者中状态 </summary>
		[XmlA] public int foreBuff;
		/// <summary>施放技能时给施放者自身增加buff </summary>
		[XmlA("fib")] public int finish_buff;
		/// <summary>
		/// Ignored by the serializer; filled from the buff attribute through buffsXml.
		/// </summary>
		[XmlI] public int[] buffs;
		// 目标增加Buff几率 
		[XmlA("buff_r")] public float buffRatio;
		[XmlI] public int[] buffsSelf;
		[XmlA("bmer")] public float buffSelfRatio;
		/// <summary>持续性光环技能 </summary>
		[XmlA("aus")] public int auraSelf;
		/// <summary>技能准备之前出现的持续性光环技能 </summary>
		[XmlA("asp")] public int auraSelfPre;
		/// <summary>技能释放 召唤怪的匹配等级 </summary>
		[XmlA("slv")] public int summonLevel;
		/// <summary>技能释放 召唤怪出现在以自身一定范围的区域，没有目标的时候 </summary>
		[XmlA("smr")] public int summonRange;
		[XmlA("smM")] public int summonRange_min;	//最小距离
		/// <summary> 技能冷却时间 </summary>
		[XmlA("cd")] public float cooldown;
		/// <summary> 技能力量系数。增加技能伤害的时候会用到：技能加成公式：伤害=技能攻击力*技能系数+技能等级*技能固定值 </summary>
		[XmlA] public float power;

		[XmlA("bf")] public	float backFactor;	// 反伤系数
		[XmlA("cr")] public float castRange;	// 距离，对于有目标的技能来说，表示目标与自己的距离超过该值，则无法放技能
		[XmlA("ht")] public float hintTime;
		[XmlA("cl")] public	int castLimit;	//同时施放技能制限，以技能本身差异建议不要作成会互相施放的制限或数量等

		//动态包围盒字段
		[XmlA("ca")]
		public float castAngle;
		[XmlA("min")]
		public float minRange;
		[XmlA("max")]
		public float maxRange;

		/// <summary>
		/// buffs and buffsSelf pass through Converter strings, the same way as the int arrays of
		/// SkillData.
		/// </summary>
		[XmlA("buff")] public string buffsXml { get { return Converter.ArrayToStringDefault(buffs); } set { buffs = Converter.StringToIntArrayDefault(value); } }
		[XmlA("bme")] public string buffsSelfXml { get { return Converter.ArrayToStringDefault(buffsSelf); } set { buffsSelf = Converter.StringToIntArrayDefault(value); } }
	}


	//技能相位时间，这里是动画阶段时间定义
	public class SkillPhase {
		/// <summary>
		/// Shared by every GetPhase call on a skill without phases. All its times are 0, so
		/// fullTime and castTime both give 0.
		/// </summary>
		[XmlI]
		public static readonly SkillPhase Empty = new SkillPhase();
		/// <summary>
		/// 施放开始时间 
		/// </summary>
		[XmlA("b")]
		public float castBegin;
		/// <summary>
		///  正在施放时间
		/// </summary>
		[XmlA("c")]
		public float castCast;
		/// <summary>
		/// 施放结束时间 
		/// </summary>
		[XmlA("e")]
		public float castEnd;
		/// <summary>
		/// 施放后空等时间 
		/// </summary>
		[XmlA("i")]
		public float castIdle;
		[XmlA("ac")] // 动画
		public string castAnim;
		[XmlA("ai")]
		public string idleAnim;
		[XmlA("C")]
		public int code;
		[XmlA("s")]
		public int shot;
		[XmlA("S")]
		public int shot_at;
		/// <summary>
		/// All four durations added together, e.g. 0.2 + 0.3 + 0.1 + 0.4 = 1.0.
		/// </summary>
		[XmlI] // 全部时间
		public float fullTime { get { return castBegin + castCast + castEnd + castIdle; } }
		/// <summary>
		/// The same sum without castIdle, e.g. 0.2 + 0.3 + 0.1 = 0.6 for the phase above.
		/// </summary>
		[XmlI] // 施放时间
		public float castTime { get { return castBegin + castCast + castEnd; } }
	}
}
