/*
 * Declares the enum whose integer codes, each with a fixed name, are read and written by both
 * protobuf-net and the .NET XmlSerializer. The type-level attributes fix the schema name of the
 * enum for each serializer. Every member pairs a ProtoEnum attribute, whose Name and Value repeat
 * the member's identifier and number, with an XmlEnum attribute giving the text used in XML. The
 * numbers run from 0 up to 125 but skip several ranges. There is no Flags attribute, so each
 * stored number names at most one member and is not a bit mask.
 */
namespace pelvavio
{
	using global::System;
	using global::System.ComponentModel;
	using global::System.Diagnostics;
	using global::System.Xml.Serialization;
	using global::System.Collections;
	using global::System.Xml.Schema;
	using global::ProtoBuf;
	using global::System.Collections.Generic;

	/// <summary>
	/// Both serializers are given the name "Attribute" explicitly, so the type name in proto
	/// contracts and XML stays the same if the C# identifier is renamed, and changes only if these
	/// strings are edited. Inside namespace pelvavio the simple name Attribute binds to this enum
	/// ahead of System.Attribute, even though the using directive imports System. The attribute
	/// usages in these files are fully qualified with global::, so they do not depend on that
	/// lookup.
	/// </summary>
	[global::ProtoBuf.ProtoContractAttribute(Name="Attribute")]
	[global::System.Xml.Serialization.XmlTypeAttribute(TypeName="Attribute")]
	public enum Attribute
	{

			/// <summary>
			/// Zero is the value of default(Attribute) and of any enum field that was never
			/// assigned, so an uninitialized or zeroed field reads as this member.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_None", Value=0)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_None")]
			enmAttribute_None = 0,
			/// <summary>
			/// The four members numbered 1 to 4 share the Add suffix and come in the order Str,
			/// Agi, Int, Sta. Because there is no Flags attribute, value 3 is its own member and
			/// not the combination of 1 and 2.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_StrAdd", Value=1)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_StrAdd")]
			enmAttribute_StrAdd = 1,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_AgiAdd", Value=2)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_AgiAdd")]
			enmAttribute_AgiAdd = 2,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_IntAdd", Value=3)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_IntAdd")]
			enmAttribute_IntAdd = 3,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_StaAdd", Value=4)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_StaAdd")]
			enmAttribute_StaAdd = 4,
			/// <summary>
			/// Several members come in Abs and Rel pairs with adjacent numbers: 5 and 6 here, 7 and
			/// 8 below, and 98 and 99 later. Other pairs are not adjacent, for example 9 with 33
			/// and 17 with 23, so the number of one member of a pair cannot be derived from its
			/// partner by adding or subtracting one.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_HitPointAbs", Value=5)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_HitPointAbs")]
			enmAttribute_HitPointAbs = 5,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_HitPointRel", Value=6)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_HitPointRel")]
			enmAttribute_HitPointRel = 6,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_ArmorAbs", Value=7)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_ArmorAbs")]
			enmAttribute_ArmorAbs = 7,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_ArmorRel", Value=8)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_ArmorRel")]
			enmAttribute_ArmorRel = 8,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_MoveSpeedRel", Value=9)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_MoveSpeedRel")]
			enmAttribute_MoveSpeedRel = 9,
			/// <summary>
			/// No member has the values 11 to 15, so 10 is followed directly by 16. Casting a
			/// number in that range to Attribute compiles and runs but yields a value with no name,
			/// for which Enum.IsDefined returns false and ToString returns the digits.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_CriticalProb", Value=10)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_CriticalProb")]
			enmAttribute_CriticalProb = 10,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_CriticalAdd", Value=16)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_CriticalAdd")]
			enmAttribute_CriticalAdd = 16,
			/// <summary>
			/// The identifier and both serializer strings use the spelling Physica here, while the
			/// members at 53 and 59 use Physical. The serialized text comes from the attribute
			/// strings, so each must be matched exactly as written when reading stored data or
			/// searching by name.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_PhysicaDamageRel", Value=17)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_PhysicaDamageRel")]
			enmAttribute_PhysicaDamageRel = 17,
			/// <summary>
			/// The numbers 18, 19, 21, 22, 24, 25, 27 and 28 have no member, so the damage members
			/// from 17 to 26 step by three: 17, 20, 23, 26.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_MagicDamageRel", Value=20)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_MagicDamageRel")]
			enmAttribute_MagicDamageRel = 20,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_PhysicaDamageAbs", Value=23)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_PhysicaDamageAbs")]
			enmAttribute_PhysicaDamageAbs = 23,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_MagicDamageAbs", Value=26)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_MagicDamageAbs")]
			enmAttribute_MagicDamageAbs = 26,
			/// <summary>
			/// Values 29 through 33 follow one another without gaps, and 34 and 35 are unused
			/// before 36.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_Recover", Value=29)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_Recover")]
			enmAttribute_Recover = 29,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_RecoverInt", Value=30)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_RecoverInt")]
			enmAttribute_RecoverInt = 30,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_BasicPropertiesAbs", Value=31)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_BasicPropertiesAbs")]
			enmAttribute_BasicPropertiesAbs = 31,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_AnyResistRel", Value=32)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_AnyResistRel")]
			enmAttribute_AnyResistRel = 32,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_MoveSpeedAbs", Value=33)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_MoveSpeedAbs")]
			enmAttribute_MoveSpeedAbs = 33,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_WeaponMagic", Value=36)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_WeaponMagic")]
			enmAttribute_WeaponMagic = 36,
			/// <summary>
			/// The members from 39 to 51 form a series whose order, Human through Decorator, is
			/// repeated by the WeaponDamageRel members from 102 to 114, each exactly 63 higher: 39
			/// plus 63 gives 102, and 46 plus 63 gives 109. Nothing in this file enforces that
			/// offset, so any mapping between the two series by adding 63 stops holding if either
			/// series is renumbered or extended unevenly.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_HumanDamageRel", Value=39)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_HumanDamageRel")]
			enmAttribute_HumanDamageRel = 39,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_UndeadDamageRel", Value=40)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_UndeadDamageRel")]
			enmAttribute_UndeadDamageRel = 40,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_DragonDamageRel", Value=41)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_DragonDamageRel")]
			enmAttribute_DragonDamageRel = 41,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_MachineryDamageRel", Value=42)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_MachineryDamageRel")]
			enmAttribute_MachineryDamageRel = 42,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_BeastDamageRel", Value=43)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_BeastDamageRel")]
			enmAttribute_BeastDamageRel = 43,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_ElementDamageRel", Value=44)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_ElementDamageRel")]
			enmAttribute_ElementDamageRel = 44,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_InsectDamageRel", Value=45)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_InsectDamageRel")]
			enmAttribute_InsectDamageRel = 45,
			/// <summary>
			/// The identifier and strings here spell Deamon, while the matching weapon member at
			/// 109 spells Daemon, so a text search or XML lookup for one spelling does not find the
			/// other.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_DeamonDamageRel", Value=46)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_DeamonDamageRel")]
			enmAttribute_DeamonDamageRel = 46,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_AnyDamageRel", Value=47)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_AnyDamageRel")]
			enmAttribute_AnyDamageRel = 47,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_CreatureDamageRel", Value=48)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_CreatureDamageRel")]
			enmAttribute_CreatureDamageRel = 48,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_BuildingDamageRel", Value=49)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_BuildingDamageRel")]
			enmAttribute_BuildingDamageRel = 49,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_ZombieDamageRel", Value=50)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_ZombieDamageRel")]
			enmAttribute_ZombieDamageRel = 50,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_DecoratorDamageRel", Value=51)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_DecoratorDamageRel")]
			enmAttribute_DecoratorDamageRel = 51,
			/// <summary>
			/// Value 52 continues the numbering from 51 without a gap; 54 and 55 are skipped after
			/// 53.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_WeaponHitPointSteal", Value=52)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_WeaponHitPointSteal")]
			enmAttribute_WeaponHitPointSteal = 52,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_PhysicalReduceAbs", Value=53)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_PhysicalReduceAbs")]
			enmAttribute_PhysicalReduceAbs = 53,
			/// <summary>
			/// 56 is three above 53, the same step as between the damage members at 17, 20, 23 and
			/// 26. 57 is unused, and 58 and 59 list Magic before Physical, the reverse of the order
			/// of 53 and 56.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_MagicReduceAbs", Value=56)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_MagicReduceAbs")]
			enmAttribute_MagicReduceAbs = 56,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_MagicResist", Value=58)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_MagicResist")]
			enmAttribute_MagicResist = 58,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_PhysicalResist", Value=59)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_PhysicalResist")]
			enmAttribute_PhysicalResist = 59,
			/// <summary>
			/// 60 and 61 are an Abs and Rel pair with adjacent numbers, 62 and 63 follow directly,
			/// and 64 has no member.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_WeaponDamageAbs", Value=60)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_WeaponDamageAbs")]
			enmAttribute_WeaponDamageAbs = 60,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_WeaponDamageRel", Value=61)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_WeaponDamageRel")]
			enmAttribute_WeaponDamageRel = 61,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_WeaponBuff", Value=62)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_WeaponBuff")]
			enmAttribute_WeaponBuff = 62,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_WeaponBuffSelf", Value=63)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_WeaponBuffSelf")]
			enmAttribute_WeaponBuffSelf = 63,
			/// <summary>
			/// 65 and 72 share the AmpSpellSpeed ending and differ by the Any prefix. So do 74 and
			/// 75 with AmpEnermyView, 78 and 79 with SpellStrikePower, and 47 and 82 across Rel and
			/// Abs. The Any member is sometimes the higher number and sometimes the lower one, so
			/// no fixed offset links the plain and Any forms.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_AmpSpellSpeed", Value=65)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_AmpSpellSpeed")]
			enmAttribute_AmpSpellSpeed = 65,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_WeaponSpeed", Value=66)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_WeaponSpeed")]
			enmAttribute_WeaponSpeed = 66,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_EnergyAbs", Value=67)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_EnergyAbs")]
			enmAttribute_EnergyAbs = 67,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_EnergyRecover", Value=68)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_EnergyRecover")]
			enmAttribute_EnergyRecover = 68,
			/// <summary>
			/// 68 and 69 repeat the pattern of 29 and 30: a Recover member followed directly by the
			/// same name with Int appended.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_EnergyRecoverInt", Value=69)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_EnergyRecoverInt")]
			enmAttribute_EnergyRecoverInt = 69,
			/// <summary>
			/// 71 has no member, between 70 and 72.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_SpellHitPointStealRel", Value=70)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_SpellHitPointStealRel")]
			enmAttribute_SpellHitPointStealRel = 70,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_AmpAnySpellSpeed", Value=72)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_AmpAnySpellSpeed")]
			enmAttribute_AmpAnySpellSpeed = 72,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_WeaponHitPointCondSteal", Value=73)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_WeaponHitPointCondSteal")]
			enmAttribute_WeaponHitPointCondSteal = 73,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_AmpAnyEnermyView", Value=74)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_AmpAnyEnermyView")]
			enmAttribute_AmpAnyEnermyView = 74,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_AmpEnermyView", Value=75)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_AmpEnermyView")]
			enmAttribute_AmpEnermyView = 75,
			/// <summary>
			/// 76 and 77 differ in the case of the o after Spell and in the ending Strike versus
			/// Striken. The XML and proto names are case-sensitive strings, so SpellonStrike must
			/// be written with the lowercase o exactly as here.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_SpellonStrike", Value=76)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_SpellonStrike")]
			enmAttribute_SpellonStrike = 76,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_SpellOnStriken", Value=77)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_SpellOnStriken")]
			enmAttribute_SpellOnStriken = 77,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_SpellStrikePower", Value=78)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_SpellStrikePower")]
			enmAttribute_SpellStrikePower = 78,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_AnySpellStrikePower", Value=79)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_AnySpellStrikePower")]
			enmAttribute_AnySpellStrikePower = 79,
			/// <summary>
			/// 80 and 81 have no member before this value.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_AnyDamageAbs", Value=82)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_AnyDamageAbs")]
			enmAttribute_AnyDamageAbs = 82,
			/// <summary>
			/// 83 is unused; from this member at 84, the numbers run without any gap up to 125.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_NewShape", Value=84)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_NewShape")]
			enmAttribute_NewShape = 84,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_NewActor", Value=85)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_NewActor")]
			enmAttribute_NewActor = 85,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_HealOnStrike", Value=86)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_HealOnStrike")]
			enmAttribute_HealOnStrike = 86,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_VolatileState", Value=87)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_VolatileState")]
			enmAttribute_VolatileState = 87,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_WeaponExtraHit", Value=88)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_WeaponExtraHit")]
			enmAttribute_WeaponExtraHit = 88,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_EnergyOnCritStrike", Value=89)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_EnergyOnCritStrike")]
			enmAttribute_EnergyOnCritStrike = 89,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_SelfBuffOnCritStrike", Value=90)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_SelfBuffOnCritStrike")]
			enmAttribute_SelfBuffOnCritStrike = 90,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_ExtendBuffTime", Value=91)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_ExtendBuffTime")]
			enmAttribute_ExtendBuffTime = 91,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_NoEnergyConsumption", Value=92)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_NoEnergyConsumption")]
			enmAttribute_NoEnergyConsumption = 92,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_EnergyOnStrike", Value=93)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_EnergyOnStrike")]
			enmAttribute_EnergyOnStrike = 93,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_SpellCooldownRate", Value=94)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_SpellCooldownRate")]
			enmAttribute_SpellCooldownRate = 94,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_BuffOnHealStriken", Value=95)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_BuffOnHealStriken")]
			enmAttribute_BuffOnHealStriken = 95,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_Buff", Value=96)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_Buff")]
			enmAttribute_Buff = 96,
			/// <summary>
			/// Value 97 is the Sta member of the 2TypedDamage group. The Str, Agi and Int members
			/// of that group sit at 115 to 117, not beside it, so the group is not one contiguous
			/// range.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_Sta2TypedDamage", Value=97)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_Sta2TypedDamage")]
			enmAttribute_Sta2TypedDamage = 97,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_MagicArmorAbs", Value=98)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_MagicArmorAbs")]
			enmAttribute_MagicArmorAbs = 98,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_MagicArmorRel", Value=99)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_MagicArmorRel")]
			enmAttribute_MagicArmorRel = 99,
			/// <summary>
			/// 100 lies in the gap-free run from 84 onward, and its Rel suffix has no Abs partner
			/// in this enum.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_DodgeRel", Value=100)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_DodgeRel")]
			enmAttribute_DodgeRel = 100,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_Aura", Value=101)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_Aura")]
			enmAttribute_Aura = 101,
			/// <summary>
			/// Each member from here to 114 has the same kind name as the member 63 lower, with
			/// Weapon inserted before DamageRel.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_HumanWeaponDamageRel", Value=102)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_HumanWeaponDamageRel")]
			enmAttribute_HumanWeaponDamageRel = 102,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_UndeadWeaponDamageRel", Value=103)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_UndeadWeaponDamageRel")]
			enmAttribute_UndeadWeaponDamageRel = 103,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_DragonWeaponDamageRel", Value=104)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_DragonWeaponDamageRel")]
			enmAttribute_DragonWeaponDamageRel = 104,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_MachineryWeaponDamageRel", Value=105)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_MachineryWeaponDamageRel")]
			enmAttribute_MachineryWeaponDamageRel = 105,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_BeastWeaponDamageRel", Value=106)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_BeastWeaponDamageRel")]
			enmAttribute_BeastWeaponDamageRel = 106,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_ElementWeaponDamageRel", Value=107)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_ElementWeaponDamageRel")]
			enmAttribute_ElementWeaponDamageRel = 107,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_InsectWeaponDamageRel", Value=108)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_InsectWeaponDamageRel")]
			enmAttribute_InsectWeaponDamageRel = 108,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_DaemonWeaponDamageRel", Value=109)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_DaemonWeaponDamageRel")]
			enmAttribute_DaemonWeaponDamageRel = 109,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_AnyWeaponDamageRel", Value=110)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_AnyWeaponDamageRel")]
			enmAttribute_AnyWeaponDamageRel = 110,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_CreatureWeaponDamageRel", Value=111)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_CreatureWeaponDamageRel")]
			enmAttribute_CreatureWeaponDamageRel = 111,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_BuildingWeaponDamageRel", Value=112)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_BuildingWeaponDamageRel")]
			enmAttribute_BuildingWeaponDamageRel = 112,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_ZombieWeaponDamageRel", Value=113)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_ZombieWeaponDamageRel")]
			enmAttribute_ZombieWeaponDamageRel = 113,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_DecoratorWeaponDamageRel", Value=114)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_DecoratorWeaponDamageRel")]
			enmAttribute_DecoratorWeaponDamageRel = 114,
			/// <summary>
			/// 115, 116 and 117 keep the Str, Agi, Int order of the members 1 to 3, each with
			/// 2TypedDamage in place of Add.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_Str2TypedDamage", Value=115)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_Str2TypedDamage")]
			enmAttribute_Str2TypedDamage = 115,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_Agi2TypedDamage", Value=116)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_Agi2TypedDamage")]
			enmAttribute_Agi2TypedDamage = 116,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_Int2TypedDamage", Value=117)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_Int2TypedDamage")]
			enmAttribute_Int2TypedDamage = 117,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_HealAmp", Value=118)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_HealAmp")]
			enmAttribute_HealAmp = 118,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_VStateCritProb", Value=119)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_VStateCritProb")]
			enmAttribute_VStateCritProb = 119,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_VStateDamageAmp", Value=120)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_VStateDamageAmp")]
			enmAttribute_VStateDamageAmp = 120,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_SpellOnSelfDie", Value=121)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_SpellOnSelfDie")]
			enmAttribute_SpellOnSelfDie = 121,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_VStateSpellOnTargetDie", Value=122)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_VStateSpellOnTargetDie")]
			enmAttribute_VStateSpellOnTargetDie = 122,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_EnergyOnDodge", Value=123)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_EnergyOnDodge")]
			enmAttribute_EnergyOnDodge = 123,
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_HealOnDodge", Value=124)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_HealOnDodge")]
			enmAttribute_HealOnDodge = 124,
			/// <summary>
			/// 125 is the highest number in the enum, so any code above it has no member. A new
			/// member needs a number not already used here, and changing an existing Value changes
			/// which member previously stored numbers decode to.
			/// </summary>
			[global::ProtoBuf.ProtoEnumAttribute(Name="enmAttribute_NNNNNNNN", Value=125)]
			[global::System.Xml.Serialization.XmlEnumAttribute("enmAttribute_NNNNNNNN")]
			enmAttribute_NNNNNNNN = 125,
	}

}
