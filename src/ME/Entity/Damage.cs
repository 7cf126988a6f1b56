/*
 * Resolves one damage or heal from a caster to a receiver and hands the result to the receiver,
 * using a static free list so that instances are reused. CreateTyped and CreateBySkill take an
 * instance from the list, or allocate one, and run _GetResult. _GetResult rolls dodge and
 * critical, builds the raw value through CalcDamageFull, applies the receiver's mitigation in
 * OnReceived and the sign and scaling in OnNormalized, then calls ApplyDamage. Property rules and
 * IDamageOps callbacks are handed the live instance at set phases and may adjust it through Add,
 * Multiply, Amplify, Increse, AddCritical or IgnoreResist. The instance goes back to the list
 * before the factory returns, so it is only valid during that call.
 */
namespace ME.Entity
{
	using System;
	using UnityEngine;
	using ME.Scene;
	using ME.Utils;
	using LuaInterface;

	[LuaBind]
	public class Damage
	{
		/// <summary>
		/// Number of idle instances on the free list; _pool_ptr is the list head and _next_ptr
		/// links the pooled instances.
		/// </summary>
		private static int _pool_size;
		private static Damage _pool_ptr;
		private Damage _next_ptr;

		private SkillData _skillData;
		private SkillLevelData _skillLevelData;
		private PlanetSoldier _caster;
		private PlanetSoldier _receiver;
		private IDamageOps _ops;

		private int _plevel;	// 施放者的等级，用于计算抗性是的级数压制
		private EEquipPart _part;
		private EDamageType _type;
		private EDamageAttr _attr;
		private EDamageResult _result;

		/// <summary>
		/// Extra critical chance added by AddCritical during the CalcDamage_Before phase and summed
		/// into the roll.
		/// </summary>
		private float _dynCrit;
		/// <summary>
		/// Flat bonus from the caster, applied only in the Physical and Magic branches of
		/// OnReceived, so IgnoreResist also drops it.
		/// </summary>
		private float _hitPointExtra;
		private float _hitPoint;
		/// <summary>
		/// Snapshot of the value after caster-side work and before any receiver mitigation.
		/// </summary>
		private float _hitPoint_PreRcv;
		private float _absorbed;
		private float _threat;
		/// <summary>
		/// Flat amount (_hitPointInc) and fractional amplification (_hitPointAmp) that OnReceived
		/// applies after resistances; the amplification is used as 1 + _hitPointAmp.
		/// </summary>
		private float _hitPointInc;
		private float _hitPointAmp;
		private bool _isBackground;

		private Damage()
		{
		}

		/// <summary>
		/// Runs every phase for one hit in a fixed order: caster rolls and bonuses, snapshot,
		/// receiver mitigation, normalisation, then ApplyDamage. It returns the accumulated flag
		/// set. The receiver must be non-null because its properties are read on both the caster
		/// and the no-caster paths.
		/// </summary>
		private EDamageResult _GetResult(PlanetSoldier caster, PlanetSoldier receiver, EEquipPart part, 
			EDamageAttr attr, EDamageType type, float powerValue, float powerScale, float exWeapon, float div, float threat)
		{
			_part = part;
			_attr = attr;
			_type = type;

			// A pooled instance still holds the previous hit's numbers, so each accumulator is
			// cleared here before any rule can add to it.
			_dynCrit = 0f;
			_absorbed = 0f;
			_hitPoint = 0f;
			_hitPointExtra = 0f;
			_hitPointInc = 0f;
			_hitPointAmp = 0f;
			_hitPoint_PreRcv = 0f;

			_caster = caster;
			_receiver = receiver;
			_result = EDamageResult.None;

			// The sign is dropped because OnNormalized decides the final sign from the damage
			// type.
			powerValue = Mathf.Abs(powerValue);

			// With no caster there are no dodge or critical rolls and no caster bonuses. The level
			// used for armour suppression becomes 1, and threat is taken unscaled.
			if (_caster == null)
			{
				_plevel = 1;
				_threat = threat;

				_hitPoint += powerValue;
			}
			else
			{
				RefProperties caster_pack = _caster.properties;
				SoldierLevelData caster_lv = _caster.levelData;
				SoldierLevelData receiver_lv = _receiver.levelData;
				PropertyRuleRuntime caster_rule = _caster.rules;
				PropertyRuleRuntime receiver_rule = _receiver.rules;

				_plevel = _caster.level;

				// 非治疗类，计算闪避
				if (_type != EDamageType.Healing)
				{
					// 接收者的闪避 = 接受者的闪避概率 + 接受者的等级自带闪避概率
					float dodge = _receiver.GetFloat("闪避概率") + receiver_lv.dodgeProb;
					// A dodge only sets the flag and fires the receiver's dodge phase. The value
					// is still computed and passed to ApplyDamage.
					if (UnityEngine.Random.value < dodge)
					{
						// 计算与命中判定闪避
						_result |= EDamageResult.Dodged;

						// 运行闪避触发器
						receiver_rule.OnPropertyRulePhase(EPropertyRulePhase.CalcDamage_Dodge, this);
					}
				}

				// caster计算伤害前事件
				caster_rule.OnPropertyRulePhase(EPropertyRulePhase.CalcDamage_Before, this);

				// 计算暴击
				if (_skillData != null)
				{
					// The critical roll happens only for skill damage, so CreateTyped hits never
					// crit. It runs after CalcDamage_Before, so AddCritical calls made in that
					// phase raise the chance.
					var critical = caster_pack.GetFloat("致命一击概率") + caster_lv.criticalProb + _dynCrit;
					if (UnityEngine.Random.value < critical)
					{
						// 致命一击计算
						_result |= EDamageResult.Critical;
					}
				}

				// Rules run in the Before and Add phases see _hitPoint still at zero. An Add there
				// stacks on top of the base value, but a Multiply there has no effect on it.
				_threat = _caster.data.threat * threat;	// 单体仇恨_值*系数=最后的仇恨值

				// caster计算伤害时事件
				caster_rule.OnPropertyRulePhase(EPropertyRulePhase.CalcDamage_Add, this);

				// 基础伤害类型取决于我们使用的技能
				_hitPoint += ME.Entity.Damage.CalcDamageFull(_caster, _receiver, _skillData, _skillLevelData,
														_part, _type, powerValue, exWeapon, div, true/*ccWeapon*/);

				// caster计算伤害加算
				if (_type != EDamageType.None && _type != EDamageType.Healing)
				{
					// Gathered only for damage types other than None and Healing.
					_hitPointExtra += caster_pack.GetFloat("额外伤害");
				}

				// 计算暴击
				if ((_result & EDamageResult.Critical) != 0)
				{
					// For example, a base of 100 with a total bonus of 0.5 becomes 150.
					float critAdd = caster_pack.GetFloat("致命一击加成(%)") + caster_lv.criticalAddition;
					_hitPoint *= 1f + critAdd;
				}
			}
			_hitPoint_PreRcv = _hitPoint;

			// receiver计算伤害时事件
			OnReceived();		// (1.减伤和护盾 2.受伤暴击修正)

			// 归一化公式
			OnNormalized(powerScale);

			// receiver应用伤害
			_receiver.ApplyDamage(this);

			// The instance is recycled by the caller right after this, so only these flags
			// survive.
			return _result;
		}

		/// <summary>
		/// Estimates a skill's value at level-data index 0 with no receiver. It returns 0 when the
		/// skill or its level data is missing. With no actor it returns the raw power. Only
		/// Physical and Magic go through CalcDamageFull, with part Count.
		/// </summary>
		public static float CalcDamage(IRuleActor srcActor, SkillData data)
		{
			if ( data != null )
			{
				SkillLevelData ldata = data.GetLevelData( 0 );
				if ( ldata != null )
				{
					if ( srcActor != null )
					{
						EDamageType damageType = data.damageType;
						EEquipPart part = EEquipPart.Count;
						float power = ldata.power;
						switch( damageType )
						{
						case EDamageType.Physical:
							return Damage.CalcDamageFull(srcActor, null, data, ldata,
														part, damageType, power, 0f, 1f, true/*ccWeapon*/);
						case EDamageType.Magic:
							return Damage.CalcDamageFull(srcActor, null, data, ldata,
														part, damageType, power, 0f, 1f, true/*ccWeapon*/);
						}
						// Other damage types skip the actor's stats and return the table power
						// unchanged.
						return power;
					}
					else
					{
						return ldata.power;
					}
				}
			}
			return 0f;
		}

		/// <summary>
		/// The skill data must be non-null, because its level data and type are read directly.
		/// </summary>
		public static float CalcDamage(IRuleActor srcActor, SkillData data, EEquipPart part, float powerValue)
		{
			return Damage.CalcDamageFull(srcActor, null, data, data.GetLevelData(0),
										part, data.damageType, powerValue, 0f, 1f, true/*ccWeapon*/);
		}

		/// <summary>
		/// With no skill, only the hand-part bonus (when part is Hand), flat damage by type and the
		/// percentage bonus apply.
		/// </summary>
		public static float CalcDamage(IRuleActor srcActor, EEquipPart part, EDamageType damageType, float powerValue)
		{
			return Damage.CalcDamageFull(srcActor, null, null, null,
										part, damageType, powerValue, 0f, 1f, true/*ccWeapon*/);
		}

		/// <summary>
		/// 计算遗物,宠物值
		/// </summary>
		/// <param name="soData"></param>
		/// <param name="soLevelData"></param>
		/// <param name="skData"></param>
		/// <param name="skLevelData"></param>
		/// <returns></returns>
		public static float CalcStaticDamage( SoldierData soData, SoldierLevelData soLevelData, SkillData skData, SkillLevelData skLevelData)
		{
			// Works from static soldier tables rather than live properties. For example, power 10
			// with strength 20 × 0.5 and agility 10 × 1 gives 10 + 10 + 10 = 30 for Physical.
			float powerValue = skLevelData.power;

			EDamageType damageType = skData.damageType;
			switch( damageType )
			{
			case EDamageType.Physical:
				{
					powerValue += soLevelData.strength * soData.strengthScale +
								soLevelData.agility * soData.agilityScale;
				}
				break;
			case EDamageType.Magic:
				{
					powerValue += soLevelData.intelligence * soData.intelligenceScale;
				}
				break;
			}

			float extS = skData.extStrength;
			float extA = skData.extAgility;
			float extI = skData.extIntelligence;
			float extST = skData.extStamina;
			float extH = skData.extHitPoint;
			float extT = skData.extArmor;
			float extW = skData.extWeapon;

			// Compute extend powers.
			if( extS != 0f ) powerValue += extS * soLevelData.strength;
			if( extA != 0f ) powerValue += extA * soLevelData.agility;
			if( extI != 0f ) powerValue += extI * soLevelData.intelligence;
			if( extST != 0f ) powerValue += extST * soLevelData.stamina;
			if( extH != 0f ) powerValue += extH * soLevelData.hitPoint;
			if( extT != 0f )
			{
				float valueT = extT * soLevelData.armor;
				powerValue += valueT;
			}
			if( extW != 0f )
			{
				switch( damageType )
				{
				case EDamageType.Physical:
					// Here the weapon coefficient multiplies a stat and adds it, whereas
					// CalcDamageFull scales the whole running total by it.
					powerValue += soLevelData.physical * extW;
					break;
				case EDamageType.Magic:
					powerValue += soLevelData.magic * extW;
					break;
				}
			}

			// return extend power.
			return powerValue;
		}

		/// <summary>
		/// Builds the caster-side value in stages: hand-part bonus, skill stat coefficients, an
		/// optional weapon pass that scales the running total, flat type damage, percentage bonus
		/// times div, then enemy-count, energy and back-angle multipliers. rcvActor may be null,
		/// and then the receiver-health term and the back-angle term are skipped.
		/// </summary>
		[NoToLua]
		public static float CalcDamageFull(IRuleActor srcActor, IRuleActor rcvActor,
											SkillData data, SkillLevelData ldata,
											EEquipPart part,
											EDamageType type, float powerValue, float exWeapon, float div, bool ccWeapon)
		{
			// srcActor must be non-null; every path reads its properties.
			RefProperties refs = srcActor.properties;
			float value1 = 0f;
			float energyRatio = 0f;

			// Attacks made with the hand part get the weapon power and stat contributions added up
			// front.
			if ( part == EEquipPart.Hand )
			{
				if ( type == EDamageType.Physical )
				{
					powerValue +=
						refs.GetFloat("WeaponPhysicalPowerValue") +
						refs.GetFloat("当前力量") * refs.GetFloat("力量对伤害的加成") +
						refs.GetFloat("当前敏捷") * refs.GetFloat("敏捷对伤害的加成");
				}
				else if ( type == EDamageType.Magic )
				{
					powerValue +=
						refs.GetFloat("WeaponMagicPowerValue") +
						refs.GetFloat("当前智力") * refs.GetFloat("智力对伤害的加成");
				}
			}

			if( data != null )
			{
				// extend properties.
				float extS = data.extStrength;
				float extA = data.extAgility;
				float extI = data.extIntelligence;
				float extST = data.extStamina;
				float extH = data.extHitPoint;
				float extHRcv = data.extHitPointRcv;
				float extT = data.extArmor;
				// The caller's exWeapon adds to the skill's own weapon coefficient.
				float extW = data.extWeapon + exWeapon;
				// The enemy-count coefficient (value1) and the energy coefficient are only set
				// from a skill, so without skill data both multipliers stay at 1.
				value1 = data.extEnemy;
				energyRatio = data.extEnergy;

				if( extS != 0f )
				{
					powerValue += extS * refs.GetFloat("当前力量");
				}
				if( extA != 0f )
				{
					powerValue += extA * refs.GetFloat("当前敏捷");
				}
				if( extI != 0f )
				{
					powerValue += extI * refs.GetFloat("当前智力");
				}
				if( extST != 0f )
				{
					powerValue += extST * refs.GetFloat("当前体质");
				}
				if( extH != 0f )
				{
					powerValue += extH * refs.GetFloat("@@当前生命总值");
				}
				if( extHRcv != 0f && rcvActor != null )
				{
					// Scales with the receiver's total health, so it is skipped when no receiver
					// is known.
					powerValue += extHRcv * rcvActor.properties.GetFloat("@@当前生命总值");
				}
				if( extT != 0f )
				{
					float extValue = extT * refs.GetFloat("当前护甲");
					powerValue += extValue;
				}
				if( extW != 0f && ccWeapon )
				{
					// The weapon comes from the hand equipment's skill. If nothing is equipped and
					// the actor supports shapes, the first shape attack is used.
					EquipInstance ieq_hand = srcActor.equips.GetEquipInstanceByPart(EEquipPart.Hand);
					SkillData ldata_hand = null;
					if (ieq_hand != null)
					{
						ldata_hand = ieq_hand.skill;
					}
					else if (srcActor.supportShape)
					{
						Skill sk = srcActor.shapes.GetAttack(0);
						if (sk != null)
						{
							ldata_hand = sk.data;
						}
					}

					if (ldata_hand != null)
					{
						// The weapon's level data is picked by the caster's level, not by the
						// skill level.
						SkillLevelData wldata = ldata_hand.GetLevelData(srcActor.level);
						switch( type )
						{
						case EDamageType.Physical:
							powerValue += wldata.power
										+ refs.GetFloat("WeaponPhysicalPowerValue")
										+ refs.GetFloat("物理伤害");
							powerValue += refs.GetFloat("当前力量") * refs.GetFloat("力量对伤害的加成") +
										refs.GetFloat("当前敏捷") * refs.GetFloat("敏捷对伤害的加成");
							break;
						case EDamageType.Magic:
							powerValue += wldata.power
								+ refs.GetFloat("WeaponMagicPowerValue")
								+ refs.GetFloat("魔法伤害");
							powerValue += refs.GetFloat("当前智力") * refs.GetFloat("智力对伤害的加成");
							break;
						// A healing skill borrows the stat formula of the weapon's own damage
						// type.
						case EDamageType.Healing:
							switch( ldata_hand.damageType )
							{
							case EDamageType.Physical:
								powerValue += wldata.power
											+ refs.GetFloat("WeaponPhysicalPowerValue")
											+ refs.GetFloat("物理伤害");
								powerValue += refs.GetFloat("当前力量") * refs.GetFloat("力量对伤害的加成") +
											refs.GetFloat("当前敏捷") * refs.GetFloat("敏捷对伤害的加成");
								break;
							case EDamageType.Magic:
								powerValue += wldata.power
											+ refs.GetFloat("WeaponMagicPowerValue")
											+ refs.GetFloat("魔法伤害");
								powerValue += refs.GetFloat("当前智力") * refs.GetFloat("智力对伤害的加成");
								break;
							default:
								powerValue += wldata.power;
								break;
							}
							break;
						}
						// The whole running total is scaled, not just the weapon part. For
						// example, 10 from the skill plus 40 from the weapon, with extW 1.5, gives
						// 75.
						powerValue *= extW;
					}
				}
				else
				{
					// Without a weapon pass, the flat type damage is added once, unscaled.
					switch( type )
					{
					case EDamageType.Physical:
						powerValue += refs.GetFloat("物理伤害");
						break;
					case EDamageType.Magic:
						powerValue += refs.GetFloat("魔法伤害");
						break;
					}
				}
			}
			else
			{
				// fix no skill attack.
				switch( type )
				{
				case EDamageType.Physical:
					powerValue += refs.GetFloat("物理伤害");
					break;
				case EDamageType.Magic:
					powerValue += refs.GetFloat("魔法伤害");
					break;
				}
				// add the logic of exWeapon, when skill data is null, BUT exWeapon is valid. just calc the weapon by default.
				// this logic may fit in for auto_attack.
				float extW = exWeapon;
				// Lets a skill-less attack still use the weapon when an exWeapon coefficient is
				// given, with the same weapon lookup as the skill path.
				if( extW != 0f && ccWeapon == true )
				{
					EquipInstance ieq_hand = srcActor.equips.GetEquipInstanceByPart(EEquipPart.Hand);
					SkillData ldata_hand = null;
					if (ieq_hand != null)
					{
						ldata_hand = ieq_hand.skill;
					}
					else if (srcActor.supportShape)
					{
						Skill sk = srcActor.shapes.GetAttack(0);
						if (sk != null)
						{
							ldata_hand = sk.data;
						}
					}

					if (ldata_hand != null)
					{
						SkillLevelData wldata = ldata_hand.GetLevelData(srcActor.level);
						switch( type )
						{
						case EDamageType.Physical:
							powerValue += wldata.power
								+ refs.GetFloat("WeaponPhysicalPowerValue")
								+ refs.GetFloat("物理伤害");
							powerValue += refs.GetFloat("当前力量") * refs.GetFloat("力量对伤害的加成") +
								refs.GetFloat("当前敏捷") * refs.GetFloat("敏捷对伤害的加成");
							break;
						case EDamageType.Magic:
							powerValue += wldata.power
								+ refs.GetFloat("WeaponMagicPowerValue")
								+ refs.GetFloat("魔法伤害");
							powerValue += refs.GetFloat("当前智力") * refs.GetFloat("智力对伤害的加成");
							break;
						case EDamageType.Healing:
							switch( ldata_hand.damageType )
							{
							case EDamageType.Physical:
								powerValue += wldata.power
									+ refs.GetFloat("WeaponPhysicalPowerValue")
									+ refs.GetFloat("物理伤害");
								powerValue += refs.GetFloat("当前力量") * refs.GetFloat("力量对伤害的加成") +
									refs.GetFloat("当前敏捷") * refs.GetFloat("敏捷对伤害的加成");
								break;
							case EDamageType.Magic:
								powerValue += wldata.power
									+ refs.GetFloat("WeaponMagicPowerValue")
									+ refs.GetFloat("魔法伤害");
								powerValue += refs.GetFloat("当前智力") * refs.GetFloat("智力对伤害的加成");
								break;
							default:
								powerValue += wldata.power;
								break;
							}
							break;
						}
						powerValue *= extW;
					}
				}
			}

			// calculate common properties.
			if (ccWeapon == true)
			{
				// Every caller in this class passes true, so this branch is the one used. Flat
				// damage was already added above.
				switch (type)
				{
				case EDamageType.Physical:
					powerValue *= div * ( 1f + refs.GetFloat( "物理伤害加成(%)" ) );
					break;
				case EDamageType.Magic: 
					powerValue *= div * ( 1f + refs.GetFloat( "魔法伤害加成(%)" ) );
					break;
				case EDamageType.Healing:
					powerValue *= div * ( 1f + refs.GetFloat( "治疗效果加成%" ) );
					break;
				default:
					powerValue *= div;
					break;
				}
			}
			else
			{
				// This branch adds flat type damage here instead, before the bonus.
				switch (type)
				{
				case EDamageType.Physical:
					powerValue = ( powerValue + refs.GetFloat("物理伤害") ) * div * (1f + refs.GetFloat( "物理伤害加成(%)" ) );
					break;
				case EDamageType.Magic:
					powerValue = ( powerValue + refs.GetFloat("魔法伤害") ) * div * (1f + refs.GetFloat( "魔法伤害加成(%)" ) );
					break;
				case EDamageType.Healing:
					powerValue = powerValue * div * ( 1f + refs.GetFloat( "治疗效果加成%" ) );
					break;
				default:
					powerValue *= div;
					break;
				}
			}

			if( ldata != null && value1 != 0f )
			{
				// For example, a coefficient of 0.1 with 3 enemies counted within the skill's max
				// range gives ×1.3.
				powerValue *= (1f + value1 * srcActor._InvokeF("GetEnemyCount", ldata.maxRange));
			}
			if( energyRatio != 0f )
			{
				// Scales with the caster's current energy as 1 + ratio × energy.
				powerValue *= (1f + energyRatio * refs.GetFloat("当前能量"));
			}

			// for history mode...
			if ( ldata != null && ldata.backFactor != 0f && rcvActor != null )
			{
				// The bonus applies when the two forward directions are within one radian of each
				// other; for example, backFactor 0.5 gives ×1.5.
				float forward = MathUtils.DeltaXZAngleRad( srcActor.forward, rcvActor.forward );
				if ( Mathf.Abs( forward ) <= 1f )
				{
					powerValue *= ( 1f + ldata.backFactor );
				}
			}

			return powerValue;
		}

		/// <summary>
		/// Applies the receiver side in order: pre-receive hooks, resistances, flat and kind-based
		/// increases, amplification, post-receive hooks, then the receiver's incoming-damage bonus.
		/// Amplify or Increse calls made in the PostRecv hooks come too late to count for this hit.
		/// </summary>
		public void OnReceived()
		{
			if (_ops != null)
			{
				// 应用计算伤害前受伤
				_ops.OnDamagePreRecv(this);
			}

			// receiver计算伤害前事件
			if (_caster != null)
			{
				_caster.rules.OnPropertyRulePhase(EPropertyRulePhase.CalcDamage_PreRecv, this, _receiver);
			}

			RefProperties pk = _receiver.properties;
			// IgnoreResist, set by a rule or ops callback before this point, skips both mitigation
			// and the caster's flat extra.
			if ((_result & EDamageResult.IgnoreResist) == 0)
			{
				#region 应用减伤
				switch (_type)
				{
				case EDamageType.Physical:
					{
						// 受击方当前护甲
						float armor = pk.GetFloat( "当前护甲" );

						// 护甲减免，受施放者等级压制
						float factorA = armor / ( armor + _plevel * 100f );

						// 护甲减免 + 物理抗性
						float hitResist = factorA + pk.GetFloat( "物理抗性(%)" );

						// Armour is suppressed by caster level. For example, armour 300 at level
						// 10 gives 300 / 1300 ≈ 0.23; with 0.1 resistance, 100 becomes about 67
						// before the flat reduction. A sum above 1 turns the value negative until
						// OnNormalized clamps it.
						_hitPoint *= 1f - hitResist;

						// 固定数值减免
						_hitPoint -= pk.GetFloat( "物理减免(abs)" );

						// The flat extra is added after resistance, so it is not reduced.
						_hitPoint += _hitPointExtra;
					}
					break;
				case EDamageType.Magic:
					{
						// 受击方当前魔法护甲
						float armor = pk.GetFloat( "魔法护甲当前" );

						// 魔法护甲减免，受施放者等级压制
						float factorM = armor / ( armor + _plevel * 100f );

						// 魔法护甲减免 + 魔法抗性
						float hitResist_M = factorM + pk.GetFloat( "魔法抗性(%)" );

						_hitPoint *= 1f - hitResist_M;

						// 固定数值减免
						_hitPoint -= pk.GetFloat( "魔法减免(abs)" );

						_hitPoint += _hitPointExtra;
					}
					break;
				}
				#endregion
			}

			// Applied for every type, with or without resist.
			_hitPoint += _hitPointInc;

			// add absorbing by damage type and receiver.
			if ( _skillData != null )
			{
				// exKind and the receiver's kind are compared as bit flags, so any shared bit
				// triggers the bonus.
				if ( ( _skillData.exKind & _receiver.kind ) != 0 )
				{
					_hitPointAmp += _skillData.exFactor;
				}

				if ( _ops != null )
				{
					_ops.OnDamageExtraRecv(this);
				}
			}

			// All amplification sources stack additively: 0.2 and 0.3 give ×1.5.
			_hitPoint *= 1f + _hitPointAmp;

			// receiver计算伤害后事件
			if (_caster != null)
			{
				_caster.rules.OnPropertyRulePhase(EPropertyRulePhase.CalcDamage_PostRecv, this, _receiver);
			}

			if (_ops != null)
			{
				// 应用计算伤害后受伤
				_ops.OnDamagePostRecv(this);
			}

			#region 应用受伤
			// The receiver's incoming-damage bonus comes after the post-receive hooks, so it
			// scales what they left.
			switch (_type)
			{
			case EDamageType.Physical:
				{
					// 物理受伤增加
					float incScale = pk.GetFloat( "物理受伤加成(%)" );
					_hitPoint *= 1f + incScale;
				}
				break;
			case EDamageType.Magic:
				{
					// 魔法受伤增加
					float incScale_M = pk.GetFloat( "魔法受伤加成(%)" );
					_hitPoint *= 1f + incScale_M;
				}
				break;
			}
			#endregion
		}

		/// <summary>
		/// Converts the magnitude into a signed change: at least 1, then scaled, with damage
		/// negative and healing positive.
		/// </summary>
		private void OnNormalized(float powerScale)
		{
			// The clamp runs before scaling, so a powerScale below 1 can still end under 1.
			_hitPoint = Mathf.Max( 1f, _hitPoint );
			_hitPoint *= powerScale;

			// 分身削弱
			if (_caster != null)
			{
				_hitPoint *= ( 1f + _caster.GetFloat( "分身削弱(%)" ) );
			}

			// 伤害取负数，治疗保持正数
			if (_type != EDamageType.Healing)
			{
				// Damage is stored as a negative change and healing as a positive one; Absorb and
				// Truncate depend on this.
				_hitPoint = -_hitPoint;
			}

			// dynamic process for ReverseDamageOnFriends.
			if ( _skillData != null &&
				( _skillData.mode & ESkillMode.ReverseDamageOnFriends ) != 0 &&
				this.IsSameForce() )
			{
				// For same-force targets the sign flips again, so a damaging skill heals allies
				// and a healing skill hurts them.
				_hitPoint = -_hitPoint;
			}
		}

		/// <summary>
		/// False whenever either side is missing, such as for caster-less damage.
		/// </summary>
		public bool IsSameForce()
		{
			return ( _caster != null && _receiver != null ) ?
				   ( _caster.forceId == _receiver.forceId ) : false;
		}

		// 吸收伤害，返回结算后的伤害值
		public float Absorb(float val)
		{
			// Only damage (negative) is absorbed. For example, -50 with a shield of 30 leaves -20
			// and returns 0; -50 with 80 leaves 0, records 50 and returns 30 of unused shield.
			if (_hitPoint < 0f)
			{
				var ret = _hitPoint + val;		// 已经承受的伤害 + 本次吸收值
				if (ret <= 0f)
				{
					// 全部吸收
					_hitPoint = ret;	// 获得仍需抵挡伤害
					_absorbed += val;	// 抵挡的总伤害
					return 0f;			// 无剩余吸收值
				}
				else
				{
					_absorbed += -_hitPoint;	// 转变成正数方便计算
					_hitPoint = 0f;		// 全部抵挡
					return ret;				// 剩余吸收值
				}
			}

			// Healing or zero passes the shield value back untouched.
			return val;
		}

		public void AddCritical(float val)
		{
			// 技能或Buff附加致命一击
			_dynCrit += val;
		}

		public void Amplify(float factor)
		{
			// 技能或Buff附加受伤增益
			_hitPointAmp += factor;
		}

		public void Increse(float value)
		{
			// 技能或Buff附加受伤固定值
			_hitPointInc += value;
		}

		public void Add(float value)
		{
			// 技能或Buff附加计算伤害最终值加或减
			_hitPoint += value;
		}

		/// <summary>
		/// The effect depends on the phase; before the base is added the value is still zero.
		/// </summary>
		public void Multiply(float value)
		{
			// 技能或Buff附加计算伤害最终值变比
			_hitPoint *= value;
		}

		/// <summary>
		/// Called after normalisation, this turns damage into healing or the reverse.
		/// </summary>
		public void Reverse()
		{
			// 翻转伤害方向
			_hitPoint = -_hitPoint;
		}

		/// <summary>
		/// Keeps the sign while forcing a magnitude of at least 1; exactly zero becomes +1.
		/// </summary>
		public void Truncate()
		{
			// 结算伤害绝对值至少为1
			if (_hitPoint < 0f)
			{
				if (_hitPoint > -1f)
				{
					_hitPoint = -1f;
				}
			}
			else if (_hitPoint < 1f)
			{
				_hitPoint = 1f;
			}
		}

		/// <summary>
		/// Marks the hit as fatal before notifying ops, so OnDamageKilling already sees isFatal as
		/// true.
		/// </summary>
		[NoToLua]
		public void OnReceiverDie()
		{
			AddResult(EDamageResult.ReceiverDie);

			// 应用接受者死亡事件
			if (_ops != null)
			{
				_ops.OnDamageKilling(this);
			}
		}

		public void AddResult(EDamageResult rst)
		{
			_result |= rst;
		}

		public void IgnoreResist()
		{
			_result |= EDamageResult.IgnoreResist;
		}

		public PlanetSoldier caster { get { return _caster; } }
		public PlanetSoldier receiver { get { return _receiver; } }
		public EDamageType type { get { return _type; } }
		public EDamageAttr attr { get { return _attr; } }
		public EEquipPart part { get { return _part; } }
		public int skillId { get { return _skillData != null ? _skillData.id : 0; } }
		public SkillData skillData { get { return _skillData; } }
		public bool isBackground { get { return _isBackground; } }
		public EDamageResult result { get { return _result; } }

		/// <summary>
		/// These read the shared flag set, which is filled by the rolls and by AddResult from
		/// rules.
		/// </summary>
		public bool isInvincible { get { return (_result & EDamageResult.Invincible) != 0; } }
		public bool isHit { get { return (_result & EDamageResult.Hit) != 0; } }
		public bool isDodged { get { return (_result & EDamageResult.Dodged) != 0; } }
		public bool isCritical { get { return (_result & EDamageResult.Critical) != 0; } }
		public bool isHeal { get { return _type == EDamageType.Healing; } }
		public bool isDamage { get { return (_type != EDamageType.Healing); } }
		public bool isPhysical { get { return _type == EDamageType.Physical; } }
		public bool isMagic { get { return (_type == EDamageType.Magic);  } }
		public bool isFatal { get { return (_result & EDamageResult.ReceiverDie) != 0; } }
		public bool isHidden { get { return (_attr & EDamageAttr.Hidden) != 0; } }

		public float hitPoint { get { return _hitPoint; } }
		public float hitPoint_PreRcv { get { return _hitPoint_PreRcv; } }
		public float absorbed { get { return _absorbed; } }
		public float threat { get { return _threat; } }

		public bool isWeapon { get { return _part == EEquipPart.Hand; } }
		/// <summary>
		/// A skill hit counts as a spell only when it was not made through an equipment part.
		/// </summary>
		public bool isSpell { get { return (_skillData != null && _part == EEquipPart.Count); } }

		/// <summary>
		/// Passes zero threat, so the result carries no threat even with a caster.
		/// </summary>
		public static EDamageResult CreateDirect(PlanetSoldier caster, PlanetSoldier receiver, float powerValue)
		{
			return CreateTyped(caster, receiver,
						   EDamageAttr.Hidden, EDamageType.Direct,
						   powerValue, 0f, 1f, 0f);
		}

		public static EDamageResult CreateHeal(PlanetSoldier caster, PlanetSoldier receiver, float powerValue)
		{
			return CreateTyped(caster, receiver,
						   EDamageAttr.None, EDamageType.Healing,
						   powerValue, 0f, 1f, 0f);
		}

		public static EDamageResult CreateHealAttr(PlanetSoldier caster, PlanetSoldier receiver, EDamageAttr attr, float powerValue)
		{
			return CreateTyped(caster, receiver,
						   attr, EDamageType.Healing,
						   powerValue, 0f, 1f, 0f);
		}

		public static EDamageResult CreateTyped(PlanetSoldier caster, PlanetSoldier receiver,
											   EDamageAttr attr, EDamageType type, float powerValue)
		{
			return CreateTyped(caster, receiver, attr, type, powerValue, 0f, 1f, 0f);
		}

		[NoToLua]
		public static EDamageResult CreateTyped(PlanetSoldier caster, PlanetSoldier receiver,
											   EDamageAttr attr, EDamageType type, float powerValue, float exWeapon, float div, float threat)
		{
			// Returns before touching the pool, so nothing is allocated or recycled.
			if (type == EDamageType.None || receiver == null)
			{
				return EDamageResult.None;
			}

			EDamageResult result;
			Damage dmg;	

			// Pops the head of the free list; unlinking it keeps a later push from chaining stale
			// entries.
			if (_pool_ptr != null)
			{
				dmg = _pool_ptr;
				_pool_ptr = _pool_ptr._next_ptr;
				_pool_size --;

				dmg._next_ptr = null;
			}
			else
			{
				dmg = new Damage();
			}

			dmg._isBackground = false;
			dmg._skillData = null;
			dmg._skillLevelData = null;
			// _ops is always null here because recycling clears it. A hit created from inside a
			// handler takes a different instance, since this one is not on the list until the call
			// ends.
			result = dmg._GetResult(caster, receiver, EEquipPart.Count, attr, type, powerValue, 1f, exWeapon, div, threat);

			// 回收
			dmg._OnDestroy();
			
			return result;
		}

		[NoToLua]
		public static EDamageResult CreateBySkill(IDamageOps dmg_ops, PlanetSoldier receiver,
											SkillData skill_data, SkillLevelData skill_leveldata,
											EEquipPart part, float powerValue, float powerScale, float threat, bool isBackground)
		{
			// return no damage when caster is not found.

			EDamageType type = skill_data.damageType;

			// skill_data must be non-null, because its type is read before this check.
			if (type == EDamageType.None || receiver == null || dmg_ops == null)
			{
				// no damage for invalid data or target.
				return EDamageResult.None;
			}

			EDamageResult result;
			Damage dmg;	

			// The ops object may report no caster; _GetResult then takes the caster-less path.
			PlanetSoldier caster = dmg_ops.caster;

			if (_pool_ptr != null)
			{
				dmg = _pool_ptr;
				_pool_ptr = _pool_ptr._next_ptr;
				_pool_size --;

				dmg._next_ptr = null;
			}
			else
			{
				dmg = new Damage();
			}

			dmg._ops = dmg_ops;
			dmg._isBackground = isBackground;
			dmg._skillData = skill_data;
			dmg._skillLevelData = skill_leveldata;
			// caster comes from dmg_ops; the ranged bonus only applies when it is present.
			if (caster != null && skill_data != null && ( skill_data.cmode & ESkillCombatMode.AsRemote ) != 0 )
			{
				// apply power scale upgrated value for ranged skill.
				powerScale += caster.GetFloat( "远程伤害加成(%)" );
			}
			// The ranged bonus is added to powerScale; for example, 1 + 0.2 gives ×1.2 in
			// OnNormalized.
			result = dmg._GetResult(caster, receiver, part, EDamageAttr.None, type, powerValue, powerScale, 0f, 1f, threat);

			// 回收
			dmg._OnDestroy();
			
			return result;
		}

		/// <summary>
		/// Counts idle instances only, not the ones in use.
		/// </summary>
		[NoToLua]
		public static int GetPoolSize() { return _pool_size; }

		/// <summary>
		/// Drops references so pooled instances don't hold on to soldiers or skills. Numeric fields
		/// are left for _GetResult to reset.
		/// </summary>
		private void _OnDestroy()
		{
			_skillData = null;
			_skillLevelData = null;
			_caster = null;
			_receiver = null;
			_ops = null;

			_next_ptr = _pool_ptr;
			_pool_ptr = this;
			_pool_size ++;
		}
	}
}
