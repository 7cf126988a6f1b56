/*
 * Declares the account message identifiers as one enum that protobuf-net and XmlSerializer both
 * map by explicit name and number, so each member's wire value is fixed by its attributes and not
 * by its position. The numbers fall into two blocks, 0x11xx and 0x27xx.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace pelvavio.account
{

	/// <summary>
	/// The contract and XML type names are pinned to the literal kAccount, so renaming the C# enum
	/// leaves serialized data and XML schemas unchanged.
	/// </summary>
	[ProtoContract(Name = "kAccount")]
	[XmlType(TypeName = "kAccount")]
	public enum kAccount
	{
		/// <summary>
		/// Each ProtoEnum Value repeats the member's own numeric value. If the two ever differed,
		/// the protobuf encoding and the in-memory value would disagree, so change both together.
		/// </summary>
		[ProtoEnum(Name = "kMessageAccount_GetAccountInfo_C", Value = 0x1101), XmlEnum("kMessageAccount_GetAccountInfo_C")]
		kMessageAccount_GetAccountInfo_C	= 0x1101,
		[ProtoEnum(Name = "kMessageAccount_AccountInfoNoti_S", Value = 0x1102), XmlEnum("kMessageAccount_AccountInfoNoti_S")]
		kMessageAccount_AccountInfoNoti_S	= 0x1102,
		[ProtoEnum(Name = "kMessageAccount_CreateChar_C", Value = 0x2703), XmlEnum("kMessageAccount_CreateChar_C")]
		kMessageAccount_CreateChar_C		= 0x2703,
		[ProtoEnum(Name = "kMessageAccount_CreateCharNoti_S", Value = 0x2704), XmlEnum("kMessageAccount_CreateCharNoti_S")]
		kMessageAccount_CreateCharNoti_S	= 0x2704,
		[ProtoEnum(Name = "kMessageAccount_Login_C", Value = 0x2705), XmlEnum("kMessageAccount_Login_C")]
		kMessageAccount_Login_C				= 0x2705,
		[ProtoEnum(Name = "kMessageAccount_LoginNoti_S", Value = 0x2706), XmlEnum("kMessageAccount_LoginNoti_S")]
		kMessageAccount_LoginNoti_S			= 0x2706,
		[ProtoEnum(Name = "kMessageAccount_UpdateAccount_S", Value = 0x1107), XmlEnum("kMessageAccount_UpdateAccount_S")]
		kMessageAccount_UpdateAccount_S		= 0x1107,

		[ProtoEnum(Name = "kMessageAccount_TestChangeAccount_S", Value = 0x1108), XmlEnum("kMessageAccount_TestChangeAccount_S")]
		kMessageAccount_TestChangeAccount_S	= 0x1108,

		[ProtoEnum(Name = "kMessageAccount_GatewayInfo_C", Value = 0x110B), XmlEnum("kMessageAccount_GatewayInfo_C")]
		kMessageAccount_GatewayInfo_C		= 0x110B,
		[ProtoEnum(Name = "kMessageAccount_GatewayInfo_S", Value = 0x110C), XmlEnum("kMessageAccount_GatewayInfo_S")]
		kMessageAccount_GatewayInfo_S		= 0x110C,
		[ProtoEnum(Name = "kMessageAccount_ChooseGateway_C", Value = 0x110E), XmlEnum("kMessageAccount_ChooseGateway_C")]
		kMessageAccount_ChooseGateway_C		= 0x110E,
		[ProtoEnum(Name = "kMessageAccount_ChooseGateway_S", Value = 0x110F), XmlEnum("kMessageAccount_ChooseGateway_S")]
		kMessageAccount_ChooseGateway_S		= 0x110F,
	};

}
