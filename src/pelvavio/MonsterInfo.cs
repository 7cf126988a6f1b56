/*
 * Describes three integer values as a protobuf-net message that XmlSerializer and Unity can also
 * read; each property is a plain pass-through over a Unity-serialized private field, and the proto
 * tag and XML Order share the same number so both formats list fields alike.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace pelvavio {
[XmlType(TypeName="MonsterInfo")]
[Serializable, ProtoContract(Name=@"MonsterInfo")]
public class MonsterInfo : IExtensible
{
	
	[UnityEngine.SerializeField]
    private int _id;
    /// <summary>
    /// Optional with default 0, so protobuf-net omits a zero id on write, and a decoded message
    /// with no tag 1 reads back as 0 as well.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("id", Order = 1)]
    public int id
    {
        get { return _id;}
        set { _id = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _level;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("level", Order = 2)]
    public int level
    {
        get { return _level;}
        set { _level = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _exp;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("exp", Order = 3)]
    public int exp
    {
        get { return _exp;}
        set { _exp = value;}
    }
	
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

}
