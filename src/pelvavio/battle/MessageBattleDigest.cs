/*
 * Holds two protobuf-net contracts: a request that carries only its kBattle id, and a notification
 * carrying a list of ClientBattleDigest entries. The request's id holds its DefaultValue, so the
 * request serializes to no bytes unless the id is changed or extension fields are present.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace pelvavio.battle
{
    [global::System.Serializable, XmlType(TypeName="MessageGetBattleDigestsReq"), ProtoContract(Name=@"MessageGetBattleDigestsReq")]
  public class MessageGetBattleDigestsReq : global::ProtoBuf.IExtensible
  {
    [UnityEngine.SerializeField]
    private kBattle _id = kBattle.kMessageBattle_GetBattleDigests_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(kBattle.kMessageBattle_GetBattleDigests_C)]
    [XmlElement("id", Order = 1)]
    public kBattle id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// With only tag 1 mapped, any other field a peer sends is kept here rather than dropped.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    [global::System.Serializable, XmlType(TypeName="MessageSendBattleDigestsNoti"), ProtoContract(Name=@"MessageSendBattleDigestsNoti")]
  public class MessageSendBattleDigestsNoti : global::ProtoBuf.IExtensible
  {
    [UnityEngine.SerializeField]
    private kBattle _id = kBattle.kMessageBattle_SendBattleDigests_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(kBattle.kMessageBattle_SendBattleDigests_S)]
    [XmlElement("id", Order = 1)]
    public kBattle id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Each digest is written as a separate length-delimited tag-2 entry, in list order, and an
    /// empty list writes nothing. On read, entries are appended to this pre-created list, so a
    /// fresh instance reads back exactly the entries sent.
    /// </summary>
    [UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<ClientBattleDigest> _digests = new global::System.Collections.Generic.List<ClientBattleDigest>();
    [global::ProtoBuf.ProtoMember(2, Name=@"digests", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [XmlElement("digests", Order = 2)]
    public List<ClientBattleDigest> digests
    {
      get { return _digests; }
      set { _digests = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
