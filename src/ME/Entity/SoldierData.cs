/*
 * Holds a unit's configuration: per-unit settings, effect, spell and buff ids, plus an array of
 * per-level stat blocks, all readable from XML attributes or protobuf. Enum and int-array values
 * live in fields the XML serializer ignores, and wrapper properties expose them as an int or a
 * delimited string. Level lookups either clamp an index into the levels array or grow the array to
 * reach it. The max-level queries cap the last index by a preference fetched from GameData under
 * the soldier type's name. Actor, corpse and skill lookups try per-level or first-listed ids
 * before falling back to unit-wide ones.
 */
namespace ME.Entity
{
	using System;
	using System.Collections.Generic;
	using ProtoBuf;
	using ME.Utils;
	using ME.Data;
	using ME.Media.Actor;
	
	/// <summary>
	/// ProtoMember numbers are the protobuf identity of each field, so renumbering or reusing one
	/// breaks reading data written earlier; a new field needs an unused number, such as one in the
	/// gap between 840 and 1000.
	/// </summary>
	[Serializable, ProtoContract]
	public class SoldierData : EntityData
	{
		/// <summary>
		/// Not written to XML directly; it reaches XML and protobuf only through modeXml (tag 10),
		/// and its Fixed bit also through isFixedXml.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public ESoldierMode mode;
		[System.Xml.Serialization.XmlAttribute("mode"), ProtoMember(10)]
		public int modeXml
		{
			get{return (int)mode;}
			// The setter ORs the incoming bits into the current mode instead of replacing it, so
			// bits set earlier (for example Fixed from isFixedXml) are kept; with Fixed already
			// set, a value of 2 gives Fixed|2.
			set{mode = (ESoldierMode)((int)mode | value);}
		}
		[System.Xml.Serialization.XmlAttribute("fix"), ProtoMember(20)]
		public string isFixedXml
		{
			// The getter reports the Fixed bit as "1" or "0", so the same bit is stored both here
			// and inside modeXml.
			get{return ((mode & ESoldierMode.Fixed) != 0) ? "1" : "0";}
			set
			{
				// Only a value that Converter.Parse reads as true changes mode; any other result
				// leaves it unchanged, so this setter can add Fixed but never removes it.
				if(Converter.Parse(value, false))
					mode |= ESoldierMode.Fixed;
			}
		}
		[System.Xml.Serialization.XmlAttribute("c_delay"), ProtoMember(30)]
		public float corpse_delay;
		[System.Xml.Serialization.XmlAttribute("dt"), ProtoMember(40)]
		public float destroyTime;
		
		[System.Xml.Serialization.XmlAttribute, ProtoMember(50)]
		public int food;
		
		[System.Xml.Serialization.XmlAttribute, ProtoMember(60)]
		public float energyInit;
		
		[System.Xml.Serialization.XmlAttribute("sl"), ProtoMember(70)]
		public float sp_loot;
		
		[System.Xml.Serialization.XmlAttribute("lv"), ProtoMember(80)]
		public int level;
		
		[System.Xml.Serialization.XmlIgnore]
		public EQuality quality;
		[System.Xml.Serialization.XmlAttribute("quality"), ProtoMember(90)]
		public int qualityXml
		{
			get{ return (int)quality; }
			// The int is cast to EQuality without a range check, so any number from the data is
			// accepted as a quality.
			set { quality = (EQuality)value; }
		}
		
		[System.Xml.Serialization.XmlAttribute("spawn"), ProtoMember(100)]
		public float spawnInt;
		
		[System.Xml.Serialization.XmlAttribute("lag"), ProtoMember(110)]
		public float spawnLag;
		
		[System.Xml.Serialization.XmlAttribute("max"), ProtoMember(120)]
		public int spawnMax;
		
		[System.Xml.Serialization.XmlAttribute, ProtoMember(130)]
		public int corpse;
		[System.Xml.Serialization.XmlAttribute, ProtoMember(140)]
		public float corpse_t;
		
		[System.Xml.Serialization.XmlAttribute, ProtoMember(150)]
		public float view;
		
		[System.Xml.Serialization.XmlAttribute("va"), ProtoMember(160)]
		public float viewAngle;
		
		[System.Xml.Serialization.XmlAttribute("Cs"), ProtoMember(170)]
		public int code_staging;
		
		[System.Xml.Serialization.XmlAttribute("Cc"), ProtoMember(180)]
		public int code_chain;
		
		[System.Xml.Serialization.XmlAttribute("Cd"), ProtoMember(190)]
		public int code_die;
		
		[System.Xml.Serialization.XmlAttribute, ProtoMember(200)]
		public float threat;
		[System.Xml.Serialization.XmlAttribute("tr"), ProtoMember(210)]
		public float threatRange;
		
		[System.Xml.Serialization.XmlAttribute("fb_"), ProtoMember(220)]
		public int basic_fx;
		[System.Xml.Serialization.XmlAttribute("fb0"), ProtoMember(230)]
		public int break0_fx;
		[System.Xml.Serialization.XmlAttribute("fb2"), ProtoMember(240)]
		public int break2_fx;
		[System.Xml.Serialization.XmlAttribute("f_s"), ProtoMember(250)]
		public int stage_fx;
		[System.Xml.Serialization.XmlAttribute("f_c"), ProtoMember(260)]
		public int combat_fx;
		[System.Xml.Serialization.XmlAttribute("fDc"), ProtoMember(270)]
		public int decombat_fx;
		[System.Xml.Serialization.XmlAttribute("FA"), ProtoMember(280)]
		public int active_fx;
		[System.Xml.Serialization.XmlAttribute("FD"), ProtoMember(290)]
		public int deactive_fx;
		[System.Xml.Serialization.XmlAttribute("f_t"), ProtoMember(300)]
		public int threat_fx;
		[System.Xml.Serialization.XmlAttribute("f_sp"), ProtoMember(310)]
		public int spawn_fx;
		[System.Xml.Serialization.XmlAttribute("f_cl"), ProtoMember(320)]
		public int collect_fx;
		[System.Xml.Serialization.XmlAttribute("f_d"), ProtoMember(330)]
		public int die_fx;
		[System.Xml.Serialization.XmlAttribute("f_up"), ProtoMember(340)]
		public int upgrade_fx;
		
		/// <summary>
		/// Arrays take two routes: protobuf writes the int[] itself under tag 350, while XML skips
		/// it and goes through attacksXml, which carries no ProtoMember so the list is not written
		/// twice.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore, ProtoMember(350)]
		public int[] attacks;
		[System.Xml.Serialization.XmlAttribute("atk")]
		public string attacksXml
		{
			// Both directions are delegated to Converter; GetDefaultSkill uses attacks[0] before
			// looking at spells.
			get{return Converter.ArrayToStringDefault(attacks);}
			set{attacks = Converter.StringToIntArrayDefault(value);}
		}
		
		[System.Xml.Serialization.XmlAttribute("aura"), ProtoMember(360)]
		public int aura;
		[System.Xml.Serialization.XmlAttribute("a2"), ProtoMember(370)]
		public int aura2;
		
		[System.Xml.Serialization.XmlAttribute("bf"), ProtoMember(380)]
		public int buff;
		[System.Xml.Serialization.XmlAttribute("Pb"), ProtoMember(390)]
		public int prev_buff;
		[System.Xml.Serialization.XmlAttribute("Nb"), ProtoMember(400)]
		public int next_buff;
		
		[System.Xml.Serialization.XmlAttribute("sbf"), ProtoMember(410)]
		public int slave_buff;
		[System.Xml.Serialization.XmlAttribute("sbf2"), ProtoMember(420)]
		public int slave_buff2;
		[System.Xml.Serialization.XmlAttribute("ss"), ProtoMember(430)]
		public int slave_spell;
		
		[System.Xml.Serialization.XmlAttribute("cbf"), ProtoMember(440)]
		public int clone_buff;
		[System.Xml.Serialization.XmlAttribute("cs"), ProtoMember(450)]
		public int clone_spell;
		
		[System.Xml.Serialization.XmlAttribute("dsp"), ProtoMember(460)]
		public int die_spell;
		[System.Xml.Serialization.XmlAttribute("ds2"), ProtoMember(470)]
		public int die_spell2;
		[System.Xml.Serialization.XmlAttribute("ds3"), ProtoMember(480)]
		public int die_spell3;
		[System.Xml.Serialization.XmlAttribute("da"), ProtoMember(490)]
		public int die_aura;
		[System.Xml.Serialization.XmlAttribute("dsi"), ProtoMember(500)]
		public int die_summon;
		[System.Xml.Serialization.XmlAttribute("dsR"), ProtoMember(510)]
		public float die_summon_miss_ratio;
		[System.Xml.Serialization.XmlAttribute("dsL"), ProtoMember(520)]
		public int die_summon_level;
		[System.Xml.Serialization.XmlAttribute("dsc"), ProtoMember(530)]
		public int die_summon_count;
		[System.Xml.Serialization.XmlAttribute("dsr"), ProtoMember(540)]
		public int die_summon_range;
		[System.Xml.Serialization.XmlAttribute("dsl"), ProtoMember(550)]
		public float die_summon_life;
		
		[System.Xml.Serialization.XmlAttribute("cb"), ProtoMember(560)]
		public int combat_buff;
		/// <summary>
		/// Second source for GetDefaultSkill, used only when attacks is null or empty.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore, ProtoMember(570)]
		public int[] spells;
		[System.Xml.Serialization.XmlAttribute("skills")]
		public string spellsXml
		{
			get{return Converter.ArrayToStringDefault(spells);}
			set{spells = Converter.StringToIntArrayDefault(value);}
		}
		
		[System.Xml.Serialization.XmlIgnore, ProtoMember(580)]
		public int[] services;
		[System.Xml.Serialization.XmlAttribute("services")]
		public string servicesXml
		{
			get{return Converter.ArrayToStringDefault(services);}
			set{services = Converter.StringToIntArrayDefault(value);}
		}
		
		[System.Xml.Serialization.XmlAttribute("agent"), ProtoMember(590)]
		public int agentType;
		
		[System.Xml.Serialization.XmlIgnore]
		public ESoldierSpec spec;
		[System.Xml.Serialization.XmlAttribute("sc"), ProtoMember(600)]
		public int specXml
		{
			get{return (int)spec;}
			set{spec = (ESoldierSpec)value;}
		}
		
		[System.Xml.Serialization.XmlIgnore]
		public ESoldierType type;
		[System.Xml.Serialization.XmlAttribute("type"), ProtoMember(610)]
		public int typeXml
		{
			get{return (int)type;}
			set{type = (ESoldierType)value;}
		}
		
		[System.Xml.Serialization.XmlIgnore]
		public ESoldierStyle style;
		[System.Xml.Serialization.XmlAttribute("style"), ProtoMember(620)]
		public int styleXml
		{
			get{return (int)style;}
			set{style = (ESoldierStyle)value;}
		}
		
		[System.Xml.Serialization.XmlIgnore]
		public ESoldierRace race;
		[System.Xml.Serialization.XmlAttribute("race"), ProtoMember(630)]
		public int raceXml
		{
			get{return (int)race;}
			set{race = (ESoldierRace)value;}
		}
		
		[System.Xml.Serialization.XmlIgnore]
		public pelvavio.Profession clazz;
		[System.Xml.Serialization.XmlAttribute("cls"), ProtoMember(640)]
		public int clazzXml
		{
			get{return (int)clazz;}
			set{clazz = (pelvavio.Profession)value;}
		}
		
		[System.Xml.Serialization.XmlIgnore]
		public ESoldierKind favKind;
		[System.Xml.Serialization.XmlAttribute("fv"), ProtoMember(650)]
		public int favKindXml
		{
			get{return (int)favKind;}
			set{favKind = (ESoldierKind)value;}
		}
		
		[System.Xml.Serialization.XmlIgnore]
		public ESoldierKind kind;
		/// <summary>
		/// The XML attribute for kind is named "class"; data files are bound to that attribute
		/// name, not to the field name.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("class"), ProtoMember(660)]
		public int kindXml
		{
			get{return (int)kind;}
			set{kind = (ESoldierKind)value;}
		}
		
		[System.Xml.Serialization.XmlIgnore]
		public ESoldierCat cat;
		[System.Xml.Serialization.XmlAttribute("cat"), ProtoMember(670)]
		public int catXml
		{
			get{return (int)cat;}
			set{cat = (ESoldierCat)value;}
		}
		
		[System.Xml.Serialization.XmlIgnore]
		public ERoutineType routine;
		[System.Xml.Serialization.XmlAttribute("routine"), ProtoMember(680)]
		public int routineXml
		{
			get{return (int)routine;}
			set{routine = (ERoutineType)value;}
		}
		
		[System.Xml.Serialization.XmlIgnore]
		public ESoldierTags tags;
		[System.Xml.Serialization.XmlAttribute("tags"), ProtoMember(690)]
		public int tagsXml
		{
			get{return (int)tags;}
			set{tags = (ESoldierTags)value;}
		}
		
		// for boss
		[System.Xml.Serialization.XmlAttribute, ProtoMember(700)]
		public float speed;
		[System.Xml.Serialization.XmlAttribute("xx"), ProtoMember(701)]
		public float deactiveScaleAdd;

		// for enemy
		[System.Xml.Serialization.XmlAttribute("sr"), ProtoMember(710)]
		public int strengthScale;
		[System.Xml.Serialization.XmlAttribute("ag"), ProtoMember(720)]
		public int agilityScale;
		[System.Xml.Serialization.XmlAttribute("in"), ProtoMember(730)]
		public int intelligenceScale;
		[System.Xml.Serialization.XmlAttribute("sa"), ProtoMember(740)]
		public int staminaScale;
		
		[System.Xml.Serialization.XmlAttribute, ProtoMember(750)]
		public string behaviour;
		[System.Xml.Serialization.XmlAttribute, ProtoMember(760)]
		public string script;

		/// <summary>
		/// The array index is the level number: GetLevelData(lv) reads levels[lv], so the order of
		/// the lv elements in XML fixes which entry is level 0, 1, 2 and so on.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItem("lv"), ProtoMember(770)]
		public SoldierLevelData[] levels;
		
		// 肖像
		[System.Xml.Serialization.XmlAttribute("pic"), ProtoMember(780)]
		public string portrait;
		
		// 显示小头像
		[System.Xml.Serialization.XmlAttribute("sh"), ProtoMember(790)]
		public bool showHead;

		// 如果有必要，追加第三个光环
		[System.Xml.Serialization.XmlAttribute("a3"), ProtoMember(800)]
		public int aura3;

		// 如果有必要，追加第三组BUFF
		[System.Xml.Serialization.XmlAttribute("bu2"), ProtoMember(810)]
		public int buff2;

		/// <summary>
		/// 怪物死亡时特效
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("exp"), ProtoMember(820)]
		public int boom_fx;

		[System.Xml.Serialization.XmlIgnore, ProtoMember(830)]
		public int[] buffs;
		[System.Xml.Serialization.XmlAttribute("bfs")]
		public string buffsXml
		{
			get{return Converter.ArrayToStringDefault(buffs);}
			set{buffs = Converter.StringToIntArrayDefault(value);}
		}

		[System.Xml.Serialization.XmlIgnore, ProtoMember(840)]
		public int[] auras;
		[System.Xml.Serialization.XmlAttribute("aus")]
		public string aurasXml
		{
			get{return Converter.ArrayToStringDefault(auras);}
			set{auras = Converter.StringToIntArrayDefault(value);}
		}

		/// <summary>
		/// Tags jump from 840 to 1000 here; the numbers only need to be unique within the class,
		/// not consecutive.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore, ProtoMember(1000)]
		public int[] spells_hit_fire;
		[System.Xml.Serialization.XmlAttribute("shf")]
		public string spells_hit_fireXml
		{
			get{return Converter.ArrayToStringDefault(spells_hit_fire);}
			set{spells_hit_fire = Converter.StringToIntArrayDefault(value);}
		}

		[System.Xml.Serialization.XmlIgnore, ProtoMember(1010)]
		public int[] spells_hit_soil;
		[System.Xml.Serialization.XmlAttribute("shs")]
		public string spells_hit_soilXml
		{
			get{return Converter.ArrayToStringDefault(spells_hit_soil);}
			set{spells_hit_soil = Converter.StringToIntArrayDefault(value);}
		}

		[System.Xml.Serialization.XmlAttribute, ProtoMember(1020)]
		public string script_upgrade;

		/// <summary>
		/// True when levels exists and lv is below its length; unlike GetLevelData it does not
		/// clamp past the upper end, so with 3 entries HasLevel(3) is false.
		/// </summary>
		public bool HasLevel(int lv){
			return levels != null && lv < levels.Length;
		}

		/// <summary>
		/// Returns null only when there are no levels; otherwise out-of-range input is clamped,
		/// e.g. with 3 entries lv -1 gives levels[0] and lv 7 gives levels[2].
		/// </summary>
		public SoldierLevelData GetLevelData(int lv)
		{
			if(levels == null || levels.Length == 0){
				return null;
			}

			// correct value
			if(lv < 0){
				return levels[0];
			}else if(lv >= levels.Length){
				return levels[levels.Length - 1];
			}
			return levels[lv];
		}
		
		/// <summary>
		/// Returns the entry for lv, creating it and every missing entry before it; existing
		/// entries are kept and the array never shrinks.
		/// </summary>
		public SoldierLevelData CreateLevelData(int lv){
			int i = 0;

			// correct value
			if(lv < 0){
				// A negative level is treated as level 0, so the array always ends up with at
				// least one entry.
				lv = 0;
			}

			if(levels == null || levels.Length == 0){
				// No data yet: allocate lv + 1 slots and fill each with a fresh SoldierLevelData
				// so none is left null.
				levels = new SoldierLevelData[lv + 1];
				for(i = 0 ; i < lv + 1 ; ++i){
					levels[i] = new SoldierLevelData();
				}
			}else{
				// i starts at the old length so only the newly added slots are filled; e.g. 2
				// entries and lv 4 resize to 5 and create indices 2, 3 and 4.
				i = levels.Length;
				if(levels.Length < lv + 1){
					Array.Resize<SoldierLevelData>(ref levels, lv + 1);
					for(; i < lv + 1 ; ++i){
						levels[i] = new SoldierLevelData();
					}
				}
			}
			// The stored instance is returned, so a caller filling in its fields edits this
			// soldier's data directly.
			return levels[lv];
		}
		
		/// <summary>
		/// Returns the highest usable level index: the last index of levels, capped by an integer
		/// preference stored under type.ToString(), or 0 when there are no levels.
		/// </summary>
		public int GetMaxLevel(){
			if(levels != null && levels.Length > 0){
				int idxLv = levels.Length - 1;

				// check the level-up lock
				int iLockLv = GameData.GetIntPref(type.ToString());
				// A stored 0 means no cap; replacing it with int.MaxValue lets the comparison
				// below pick the last index, e.g. 5 entries and pref 0 give 4, while pref 2 gives
				// 2.
				if(iLockLv == 0){
					iLockLv = int.MaxValue;
				}

				// must following the data count
				return (idxLv < iLockLv) ? idxLv : iLockLv;
			}else{
				return 0;
			}
		}
		
		/// <summary>
		/// Applies the same cap as GetMaxLevel but returns the entry rather than the index, so the
		/// two should stay in step if the capping rule changes.
		/// </summary>
		public SoldierLevelData GetMaxLevelData(){
			if(levels != null && levels.Length > 0){
				int idxLv = levels.Length - 1;
				
				// check the level-up lock
				int iLockLv = GameData.GetIntPref(type.ToString());
				if(iLockLv == 0){
					iLockLv = int.MaxValue;
				}
				
				// must following the data count
				return (idxLv < iLockLv) ? levels[idxLv] : levels[iLockLv];
			}else{
				return null;
			}
		}

		/// <summary>
		/// Picks the skill shown by default: the first attack id if any, otherwise the first spell
		/// id, otherwise null.
		/// </summary>
		public SkillData GetDefaultSkill(){
			// 攻击列表中的法术 也是技能
			if(attacks != null && attacks.Length > 0){
				return GameData.LoadSkillData(attacks[0]);
			}
			
			// 纯技能列表也是可以显示的
			if(spells != null && spells.Length > 0){
				return GameData.LoadSkillData(spells[0]);
			}
			
			return null;
		}

		/// <summary>
		/// True if mode shares any bit with tag; for a tag of several flags one matching flag is
		/// enough.
		/// </summary>
		public bool Check(ESoldierMode tag){
			return ((mode & tag) != 0);
		}
			
		/// <summary>
		/// Uses enmSex_None, so GameData picks the actor without a sex preference.
		/// </summary>
		public ActorData GetActorData(int level){
			return GetActorData(level, pelvavio.Sex.enmSex_None);
		}

		public ActorData GetActorData(int level, pelvavio.Sex st){
			SoldierLevelData slvData = GetLevelData(level);
			// The level is clamped by GetLevelData; a non-zero per-level actor wins, otherwise the
			// inherited unit-wide actor id is used, e.g. level 9 with 3 entries reads
			// levels[2].actor.
			return GameData.LoadActorData(((slvData != null && slvData.actor != 0) ? slvData.actor : actor), st);
		}
		
		public ActorData GetCorpseActorData(int level){
			return GetCorpseActorData(level, pelvavio.Sex.enmSex_None);
		}

		public ActorData GetCorpseActorData(int level, pelvavio.Sex st){
			SoldierLevelData slvData = GetLevelData(level);
			// Same fallback as GetActorData, but the per-level corpse id overrides this class's
			// own corpse id when non-zero.
			return GameData.LoadActorData(((slvData != null && slvData.corpse != 0) ? slvData.corpse : corpse), st);
		}
	}
	
	/// <summary>
	/// One entry of SoldierData.levels: stats, costs and drops for a single level, serialized with
	/// the same XML/protobuf attribute scheme.
	/// </summary>
	[Serializable, ProtoContract]
	public class SoldierLevelData
	{
		[System.Xml.Serialization.XmlAttribute("sg"), ProtoMember(100)]
		public float sp_gain;

		[System.Xml.Serialization.XmlAttribute, ProtoMember(110)]
		public int actor;
		
		[System.Xml.Serialization.XmlAttribute("c"), ProtoMember(120)]
		public int corpse;

		// 食物值
		[System.Xml.Serialization.XmlAttribute("fc"), ProtoMember(130)]
		public int foodCap;
		
		// 最高食物值
		[System.Xml.Serialization.XmlAttribute("m_fc"), ProtoMember(140)]
		public int maxfoodCap;

		[System.Xml.Serialization.XmlIgnore]
		public EMoneyType upType;
		/// <summary>
		/// Wraps upType as an int for both serializers; the cast accepts any number without
		/// checking it against EMoneyType.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("t_u"), ProtoMember(150)]
		public int upTypeXml
		{
			get{ return (int)upType; }
			set { upType = (EMoneyType)value; }
		}
		
		[System.Xml.Serialization.XmlAttribute("p_u"), ProtoMember(160)]
		public int upPrice;
		
		[System.Xml.Serialization.XmlAttribute("d_u"), ProtoMember(170)]
		public int upTime;
		
		[System.Xml.Serialization.XmlAttribute("p_e"), ProtoMember(180)]
		public int emPrice;
		
		/// <summary>
		/// Not serialized by either format; it starts empty and is rebuilt whenever upMaterial is
		/// assigned, so a level without a pp_u attribute keeps an empty dictionary.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public Dictionary<int, int> upMaterialList = new Dictionary<int, int>();
		
		[System.Xml.Serialization.XmlAttribute, ProtoMember(200)]
		public int exp;
		// exp p/ Icon
		[System.Xml.Serialization.XmlAttribute("iexp"), ProtoMember(210)]
		public int hasExp;
		
		// PropertyPoint
		[System.Xml.Serialization.XmlAttribute("pp"), ProtoMember(220)]
		public int propertyPoints;
		// talent point
		[System.Xml.Serialization.XmlAttribute("sp"), ProtoMember(230)]
		public int skillPoints;
		
		[System.Xml.Serialization.XmlAttribute("str"), ProtoMember(240)]
		public int strength;
		
		[System.Xml.Serialization.XmlAttribute("agi"), ProtoMember(250)]
		public int agility;
		
		[System.Xml.Serialization.XmlAttribute("int"), ProtoMember(260)]
		public int intelligence;
		
		[System.Xml.Serialization.XmlAttribute("sta"), ProtoMember(270)]
		public int stamina;
		
		[System.Xml.Serialization.XmlAttribute("a"), ProtoMember(280)]
		public int area;
		
		// resource drop
		[System.Xml.Serialization.XmlAttribute("r_g"), ProtoMember(290)]
		public int gold;
		
		[System.Xml.Serialization.XmlAttribute("r_e"), ProtoMember(300)]
		public int elixir;
		
		[System.Xml.Serialization.XmlAttribute("rs_g"), ProtoMember(310)]
		public int goldSpeed;
		[System.Xml.Serialization.XmlAttribute("rs_e"), ProtoMember(320)]
		public int elixirSpeed;
		
		// calc from stamina*20+base
		[System.Xml.Serialization.XmlAttribute("hp"), ProtoMember(330)]
		public float hitPoint;
		// cur from base
		[System.Xml.Serialization.XmlAttribute("en"), ProtoMember(340)]
		public float energy;
		// int(initFoodNum/enegryMax)= 2*5/2400=1
		[System.Xml.Serialization.XmlAttribute("ec"), ProtoMember(350)]
		public float energyConversion;
		
		// calc from stamina
		[System.Xml.Serialization.XmlAttribute("re"), ProtoMember(360)]
		public float recover;
		// calc from stamina
		[System.Xml.Serialization.XmlAttribute("er"), ProtoMember(370)]
		public float energyRecover;
		// special skill
		[System.Xml.Serialization.XmlAttribute("sr"), ProtoMember(380)]
		public float specialRecover;
		
		// calc from strength
		[System.Xml.Serialization.XmlAttribute("am"), ProtoMember(390)]
		public float armor;
		// calc from strength
		[System.Xml.Serialization.XmlAttribute("mm"), ProtoMember(400)]
		public float magicArmor;
		
		// calc from agility
		[System.Xml.Serialization.XmlAttribute("d"), ProtoMember(410)]
		public float dodgeProb;
		// calc from agility
		[System.Xml.Serialization.XmlAttribute("crit"), ProtoMember(420)]
		public float criticalProb;
		// calc from agility
		[System.Xml.Serialization.XmlAttribute("crit-add"), ProtoMember(430)]
		public float criticalAddition;
		
		// calc from intelligence
		[System.Xml.Serialization.XmlAttribute("pph"), ProtoMember(440)]
		public float physical;
		// calc from intelligence
		[System.Xml.Serialization.XmlAttribute("pmg"), ProtoMember(450)]
		public float magic;

		//used for smash levelup data
		[System.Xml.Serialization.XmlAttribute("n3"), ProtoMember(460)]
		public int needMainLv;
		
		/// <summary>
		/// Serialized form of the upgrade materials; protobuf tag 470 is on this property, so
		/// deserializing from either format runs the setter and refreshes upMaterialList.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("pp_u"), ProtoMember(470)]
		public string upMaterial
		{
			get{return _upMaterial;}
			set
			{
				_upMaterial = value;
				// The dictionary is replaced rather than merged, so assigning a new string
				// discards the previous entries.
				upMaterialList = Converter.StringToDict(value);
			}
		}
		/// <summary>
		/// Backing field for upMaterial; assigning it directly skips the parse, leaving
		/// upMaterialList out of step with the string.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string _upMaterial;
		
		
		//熔岩炉升级data加上冷却cd时间
		[System.Xml.Serialization.XmlAttribute("mtcd"), ProtoMember(480)]
		public int furnaceCD;

		// fairy attack info
		//小精灵攻击范围,默认1
		[System.Xml.Serialization.XmlAttribute("brng"), ProtoMember(490)]
		public int range;
		//小精灵最大等级
		[System.Xml.Serialization.XmlAttribute("hlmlv"), ProtoMember(500)]
		public int maxlv;
	}
}
