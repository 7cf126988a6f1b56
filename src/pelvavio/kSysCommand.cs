/*
 * Declares the shared profession, sex and response-code enums, each mapped for protobuf-net and
 * XmlSerializer by an explicit name and number.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace pelvavio
{

	[ProtoContract(Name = "Profession")]
	[XmlType(TypeName = "Profession")]
	public enum Profession
	{
		[ProtoEnum(Name = "enmProfession_None", Value = 0), XmlEnum("enmProfession_None")]
		enmProfession_None		= 0,
		/// <summary>
		/// Each profession occupies its own bit, with values 1, 2, 4, 8, 16 and 32, so professions
		/// can be combined with bitwise OR. For example, Warrior | Mage gives 3, which is not a
		/// declared member.
		/// </summary>
		[ProtoEnum(Name = "enmProfession_Warrior", Value = 1 << 0), XmlEnum("enmProfession_Warrior")]
		enmProfession_Warrior	= 1 << 0,
		[ProtoEnum(Name = "enmProfession_Mage", Value = 1 << 1), XmlEnum("enmProfession_Mage")]
		enmProfession_Mage		= 1 << 1,
		[ProtoEnum(Name = "enmProfession_Thieves", Value = 1 << 2), XmlEnum("enmProfession_Thieves")]
		enmProfession_Thieves	= 1 << 2,
		[ProtoEnum(Name = "enmProfession_Hunter", Value = 1 << 3), XmlEnum("enmProfession_Hunter")]
		enmProfession_Hunter	= 1 << 3,
		[ProtoEnum(Name = "enmProfession_Priest", Value = 1 << 4), XmlEnum("enmProfession_Priest")]
		enmProfession_Priest	= 1 << 4,
		[ProtoEnum(Name = "enmProfession_Shaman", Value = 1 << 5), XmlEnum("enmProfession_Shaman")]
		enmProfession_Shaman	= 1 << 5,
	}

	[ProtoContract(Name = "Sex")]
	[XmlType(TypeName = "Sex")]
	public enum Sex
	{
		/// <summary>
		/// Zero is None, the default before a sex is set, and Male and Female are 1 and 2.
		/// </summary>
		[ProtoEnum(Name = "enmSex_None", Value = 0), XmlEnum("enmSex_None")]
		enmSex_None		= 0,
		[ProtoEnum(Name = "enmSex_Male", Value = 1), XmlEnum("enmSex_Male")]
		enmSex_Male		= 1,
		[ProtoEnum(Name = "enmSex_Female", Value = 2), XmlEnum("enmSex_Female")]
		enmSex_Female	= 2,
	}

	[ProtoContract(Name = "kMessage")]
	[XmlType(TypeName = "kMessage")]
	public enum kMessage
	{
		/// <summary>
		/// The enum declares only this one member, with value zero.
		/// </summary>
		[ProtoEnum(Name = "kMessage_Response_S", Value = 0), XmlEnum("kMessage_Response_S")]
		kMessage_Response_S = 0,
	}

}
