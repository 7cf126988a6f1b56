/*
 * Carries one integer-id list as a protobuf-net message, mirrored for XmlSerializer and Unity,
 * keeping undeclared wire fields across a decode-encode round trip.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace pelvavio {
[Serializable, ProtoContract(Name=@"LimitRaid")]
[XmlType(TypeName="LimitRaid")]
public class LimitRaid : IExtensible
{
	[UnityEngine.SerializeField]
	private List<int> _OpenRaidID = new List<int>();

	/// <summary>
	/// Tag 2 is the only declared tag; each id is written unpacked as its own varint.
	/// </summary>
	[global::ProtoBuf.ProtoMember(2, Name=@"OpenRaidID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	[XmlElement("OpenRaidID", Order = 2)]
	public System.Collections.Generic.List<int> OpenRaidID
	{
        get { return _OpenRaidID; }
        set { _OpenRaidID = value; }
	}
	
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

}
