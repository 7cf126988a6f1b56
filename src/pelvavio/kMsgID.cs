/*
 * Declares one enum of two consecutive message numbers, 45057 and 45058, named identically for
 * protobuf-net and XmlSerializer.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace pelvavio
{
	namespace gm
	{

		[ProtoContract(Name = @"kMsgID")]
		[XmlTypeAttribute(TypeName = @"kMsgID")]
		public enum kMsgID
		{
			[XmlEnum("kMessageAccount_GM_QueryCharID_C")]
			[ProtoEnum(Name = @"kMessageAccount_GM_QueryCharID_C", Value = 45057)]
			kMessageAccount_GM_QueryCharID_C = 45057,
			[XmlEnum("kMessageAccount_GM_QueryCharID_S")]
			[ProtoEnum(Name = @"kMessageAccount_GM_QueryCharID_S", Value = 45058)]
			kMessageAccount_GM_QueryCharID_S = 45058,
		}
	}
}
