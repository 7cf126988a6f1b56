/*
 * Declares the chat channel enum and the chat message identifiers for protobuf-net and
 * XmlSerializer, each member with an explicit name and number.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace pelvavio.chat
{
	[ProtoContract(Name = "ClientChatChannel")]
	[XmlType(TypeName = "ClientChatChannel")]
	public enum ClientChatChannel
	{
		[ProtoEnum(Name = "enmClientChatChannel_World", Value = 0x00), XmlEnum("enmClientChatChannel_World")]
		enmClientChatChannel_World			= 0x00,
		[ProtoEnum(Name = "enmClientChatChannel_Guild", Value = 0x01), XmlEnum("enmClientChatChannel_Guild")]
		enmClientChatChannel_Guild			= 0x01,
	}

	// 消息协议
	[ProtoContract(Name = "kChat")]
	[XmlType(TypeName = "kChat")]
	public enum kChat
	{
		/// <summary>
		/// In C#, &lt;&lt; binds tighter than |, so this is 0xA100 | 0x01 = 0xA101, which is 41217.
		/// All three messages share the high byte 0xa1, and the low byte numbers them from 1 to 3.
		/// </summary>
		[ProtoEnum(Name = "kMessageChat_Chat_C", Value = (0xa1) << 8 | 0x01), XmlEnum("kMessageChat_Chat_C")]
		kMessageChat_Chat_C					= (0xa1) << 8 | 0x01,
		[ProtoEnum(Name = "kMessageChat_Chat_S", Value = (0xa1) << 8 | 0x02), XmlEnum("kMessageChat_Chat_S")]
		kMessageChat_Chat_S					= (0xa1) << 8 | 0x02,
		[ProtoEnum(Name = "kMessageChat_GetChatHistory_C", Value = (0xa1) << 8 | 0x03), XmlEnum("kMessageChat_GetChatHistory_C")]
		kMessageChat_GetChatHistory_C		= (0xa1) << 8 | 0x03,
	}
}
