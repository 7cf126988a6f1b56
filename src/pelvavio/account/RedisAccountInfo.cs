/*
 * Holds a name, character id and level as a protobuf-net contract in which all three fields are
 * marked required and have no DefaultValue, so protobuf-net writes each one on every encode
 * instead of skipping defaults. The backing fields use the fully qualified Unity attribute because
 * UnityEngine is not imported here.
 */
using global::System;
using global::System.Runtime.Serialization;
using global::System.Xml.Serialization;
using global::System.Collections.Generic;
using global::pelvavio;
using global::pelvavio.account;
using ProtoBuf;

namespace pelvavio.account
{
  [Serializable, ProtoContract(Name="RedisAccountInfo")]
  [XmlType(TypeName="RedisAccountInfo")]
  public class RedisAccountInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts as null rather than empty, unlike the string fields of the other contracts.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private string _name;
    [XmlElement("name", Order = 1)]
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// Unsigned but encoded as a plain varint, so even values above int.MaxValue take at most five
    /// bytes.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private uint _char_id;
    [XmlElement("char_id", Order = 2)]
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"char_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint char_id
    {
      get { return _char_id; }
      set { _char_id = value; }
    }
    [global::UnityEngine.SerializeField]
    private uint _level;
    [XmlElement("level", Order = 3)]
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint level
    {
      get { return _level; }
      set { _level = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
