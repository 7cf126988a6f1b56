/*
 * Holds a pair of protobuf-net contracts. The request names a battle by a 64-bit id, and the
 * notification returns a 64-bit guid with an opaque byte payload. Both wrap Unity-serialized
 * backing fields in properties tagged for protobuf-net and XML, and optional fields are left out
 * when they hold their defaults.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using System.ComponentModel;
namespace pelvavio.battle
{
    [global::System.Serializable, XmlType(TypeName="MessageGetBattleDetailReq"), ProtoContract(Name=@"MessageGetBattleDetailReq")]
  public class MessageGetBattleDetailReq : global::ProtoBuf.IExtensible
  {
    [UnityEngine.SerializeField]
    private kBattle _id = kBattle.kMessageBattle_GetBattleDetail_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(kBattle.kMessageBattle_GetBattleDetail_C)]
    [XmlElement("id", Order = 1)]
    public kBattle id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// An id of 0 equals the default and is not written. A request built without setting it
    /// therefore carries no tag 2 and reads back as 0.
    /// </summary>
    [UnityEngine.SerializeField]
    private long _battleid = default(long);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"battleid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    [XmlElement("battleid", Order = 2)]
    public long battleid
    {
      get { return _battleid; }
      set { _battleid = value; }
    }
    /// <summary>
    /// Keeps this instance's unmapped tags; it is created only when protobuf-net asks with
    /// createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    [global::System.Serializable, XmlType(TypeName="MessageSendBattleDetailNoti"), ProtoContract(Name=@"MessageSendBattleDetailNoti")]
  public class MessageSendBattleDetailNoti : global::ProtoBuf.IExtensible
  {
    [UnityEngine.SerializeField]
    private kBattle _id = kBattle.kMessageBattle_SendBattleDetail_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(kBattle.kMessageBattle_SendBattleDetail_S)]
    [XmlElement("id", Order = 1)]
    public kBattle id
    {
      get { return _id; }
      set { _id = value; }
    }
    [UnityEngine.SerializeField]
    private long _guid = default(long);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    [XmlElement("guid", Order = 2)]
    public long guid
    {
      get { return _guid; }
      set { _guid = value; }
    }
    /// <summary>
    /// Null until set or read, and a message without tag 3 leaves it null, so callers must check
    /// before using its length. Nonempty content goes out as length-delimited bytes.
    /// </summary>
    [UnityEngine.SerializeField]
    private byte[] _content = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(null)]
    [XmlElement("content", Order = 3)]
    public byte[] content
    {
      get { return _content; }
      set { _content = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
