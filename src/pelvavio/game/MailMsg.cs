/*
 * Declares the enums for mail read and reward state, equipment attribute parts, equip operations
 * and production state. Each is mapped for protobuf-net and XmlSerializer by an explicit name and
 * number. The first four enums start at zero, so a field holding zero has a meaning.
 * ClientProduceStatus starts at one.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace pelvavio.game
{
	[ProtoContract(Name = "MailStatus")]
	[XmlType(TypeName = "MailStatus")]
	public enum MailStatus
	{
		/// <summary>
		/// Zero, the enum's C# default, is the unread state, so a MailStatus field that has never
		/// been set reads as unread.
		/// </summary>
		[ProtoEnum(Name = "kMailStatusUnread", Value = 0), XmlEnum("kMailStatusUnread")]
		kMailStatusUnread	= 0, // 未读
		[ProtoEnum(Name = "kMailStatusReaded", Value = 1), XmlEnum("kMailStatusReaded")]
		kMailStatusReaded	= 1, // 已读
	}

	[ProtoContract(Name = "MailRewardStatus")]
	[XmlType(TypeName = "MailRewardStatus")]
	public enum MailRewardStatus
	{
		/// <summary>
		/// Zero, the default value, is the not-yet-claimed state.
		/// </summary>
		[ProtoEnum(Name = "kRewardUngot", Value = 0), XmlEnum("kRewardUngot")]
		kRewardUngot		= 0, // 未领取
		[ProtoEnum(Name = "kRewardGot", Value = 1), XmlEnum("kRewardGot")]
		kRewardGot			= 1, // 已领取
	}

	[ProtoContract(Name = "ClientEquipAttrPart")]
	[XmlType(TypeName = "ClientEquipAttrPart")]
	public enum ClientEquipAttrPart
	{
		/// <summary>
		/// The zero member, and therefore the default, is Random. The other members run from 1 to
		/// 3.
		/// </summary>
		[ProtoEnum(Name = "enmClientEquipAttrPart_Random", Value = 0), XmlEnum("enmClientEquipAttrPart_Random")]
		enmClientEquipAttrPart_Random		= 0,
		[ProtoEnum(Name = "enmClientEquipAttrPart_Nomarl", Value = 1), XmlEnum("enmClientEquipAttrPart_Nomarl")]
		enmClientEquipAttrPart_Nomarl		= 1,
		[ProtoEnum(Name = "enmClientEquipAttrPart_Set", Value = 2), XmlEnum("enmClientEquipAttrPart_Set")]
		enmClientEquipAttrPart_Set			= 2,
		[ProtoEnum(Name = "enmClientEquipAttrPart_Enhance", Value = 3), XmlEnum("enmClientEquipAttrPart_Enhance")]
		enmClientEquipAttrPart_Enhance		= 3,
	}

	[ProtoContract(Name = "ClientOperatingEquip")]
	[XmlType(TypeName = "ClientOperatingEquip")]
	public enum ClientOperatingEquip
	{
		/// <summary>
		/// Zero means no operation is in progress. Wear and TakeOff are 1 and 2.
		/// </summary>
		[ProtoEnum(Name = "enmClientOperatingEquip_None", Value = 0), XmlEnum("enmClientOperatingEquip_None")]
		enmClientOperatingEquip_None		= 0, // 无状态
		[ProtoEnum(Name = "enmClientOperatingEquip_Wear", Value = 1), XmlEnum("enmClientOperatingEquip_Wear")]
		enmClientOperatingEquip_Wear		= 1, // 穿上
		[ProtoEnum(Name = "enmClientOperatingEquip_TakeOff", Value = 2), XmlEnum("enmClientOperatingEquip_TakeOff")]
		enmClientOperatingEquip_TakeOff		= 2, // 脱下
	}

	[ProtoContract(Name = "ClientProduceStatus")]
	[XmlType(TypeName = "ClientProduceStatus")]
	public enum ClientProduceStatus
	{ // 士兵制造状态
		/// <summary>
		/// The members run from 1 to 4, so a field left at the C# default of 0 matches none of
		/// them, and comparisons against any member are false for it.
		/// </summary>
		[ProtoEnum(Name = "enmClientProduceStatus_Normal", Value = 1), XmlEnum("enmClientProduceStatus_Normal")]
		enmClientProduceStatus_Normal		= 1,
		[ProtoEnum(Name = "enmClientProduceStatus_Slow", Value = 2), XmlEnum("enmClientProduceStatus_Slow")]
		enmClientProduceStatus_Slow			= 2,
		[ProtoEnum(Name = "enmClientProduceStatus_Stop", Value = 3), XmlEnum("enmClientProduceStatus_Stop")]
		enmClientProduceStatus_Stop			= 3,
		[ProtoEnum(Name = "enmClientProduceStatus_Access", Value = 4), XmlEnum("enmClientProduceStatus_Access")]
		enmClientProduceStatus_Access		= 4,
	}
}
