/*
 * Declares one enum whose two members map message names to fixed numbers for protobuf-net and
 * XmlSerializer. The two numbers are far apart, not consecutive.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace pelvavio
{
	namespace @record
	{

		[ProtoContract(Name = @"MsgID")]
		[XmlTypeAttribute(TypeName = @"MsgID")]
		public enum MsgID
		{
			[XmlEnum("kMessageRecord_SendTest_C")]
			[ProtoEnum(Name = @"kMessageRecord_SendTest_C", Value = 103350273)]
			kMessageRecord_SendTest_C = 103350273,
			[XmlEnum("kMessageRecord_SendTest_S")]
			[ProtoEnum(Name = @"kMessageRecord_SendTest_S", Value = 2686978)]
			kMessageRecord_SendTest_S = 2686978,
		}
	}
}
