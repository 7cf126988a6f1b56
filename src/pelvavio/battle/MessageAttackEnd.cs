/*
 * Holds two protobuf-net message contracts keyed by the kMessageBattle_AttackEnd ids. The request
 * carries a digest, opaque bytes, two counts and two key-value lists, and the notification carries
 * a battle id, a cup change and three key-value lists. Each public property wraps a private
 * Unity-serialized field, and its ProtoMember tag and XmlElement order fix where the value sits in
 * each format. Tags a class does not map go into that instance's extension object, so they survive
 * a read-then-write round trip.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace pelvavio.battle
{
    [global::System.Serializable, XmlType(TypeName="MessageAttackEndReq"), ProtoContract(Name=@"MessageAttackEndReq")]
  public class MessageAttackEndReq : global::ProtoBuf.IExtensible
  {
    [UnityEngine.SerializeField]
    private kBattle _id = kBattle.kMessageBattle_AttackEnd_C;
    /// <summary>
    /// Because DefaultValue matches the initializer, protobuf-net leaves the id out while it holds
    /// this constant. A reader that finds no tag 1 keeps the same constant from its own
    /// initializer, so the value still arrives.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(kBattle.kMessageBattle_AttackEnd_C)]
    [XmlElement("id", Order = 1)]
    public kBattle id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Stays null on read unless tag 2 is present, so consumers must check for null. An unset
    /// digest is simply left out of the stream.
    /// </summary>
    [UnityEngine.SerializeField]
    private ClientBattleDigest _digest = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"digest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(null)]
    [XmlElement("digest", Order = 2)]
    public ClientBattleDigest digest
    {
      get { return _digest; }
      set { _digest = value; }
    }
    [UnityEngine.SerializeField]
    private byte[] _content = null;
    /// <summary>
    /// Written as a length-delimited bytes field; these classes only hold the payload and do not
    /// inspect it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(null)]
    [XmlElement("content", Order = 3)]
    public byte[] content
    {
      get { return _content; }
      set { _content = value; }
    }
    [UnityEngine.SerializeField]
    private int _scenefragment = default(int);
    /// <summary>
    /// A 0 equals the default and is not written, so a receiver cannot tell 0 from unset. Negative
    /// values under TwosComplement take ten bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"scenefragment", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("scenefragment", Order = 4)]
    public int scenefragment
    {
      get { return _scenefragment; }
      set { _scenefragment = value; }
    }
    [UnityEngine.SerializeField]
    private int _novelfragment = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"novelfragment", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("novelfragment", Order = 5)]
    public int novelfragment
    {
      get { return _novelfragment; }
      set { _novelfragment = value; }
    }
    /// <summary>
    /// Repeated field: each element becomes its own tag-6 entry, and an empty list writes nothing.
    /// protobuf-net appends decoded items to the existing list, which is why it starts as an empty
    /// list rather than null.
    /// </summary>
    [UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<ClientKeyValue> _harry = new global::System.Collections.Generic.List<ClientKeyValue>();
    [global::ProtoBuf.ProtoMember(6, Name=@"harry", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [XmlElement("harry", Order = 6)]
    public List<ClientKeyValue> harry
    {
      get { return _harry; }
      set { _harry = value; }
    }

    [UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<ClientKeyValue> _equip = new global::System.Collections.Generic.List<ClientKeyValue>();
    [global::ProtoBuf.ProtoMember(7, Name=@"equip", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [XmlElement("equip", Order = 7)]
    public List<ClientKeyValue> equip
    {
      get { return _equip; }
      set { _equip = value; }
    }

    /// <summary>
    /// Stores tags this class does not map. GetExtensionObject creates it lazily, only when
    /// createIfMissing is true, and the explicit interface implementation keeps it off the public
    /// surface.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    [global::System.Serializable, XmlType(TypeName="MessageAttackEndNoti"), ProtoContract(Name=@"MessageAttackEndNoti")]
  public class MessageAttackEndNoti : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Defaults to the _S constant, distinct from the request's _C one, and is left out of the
    /// stream in the same way while unchanged.
    /// </summary>
    [UnityEngine.SerializeField]
    private kBattle _id = kBattle.kMessageBattle_AttackEnd_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(kBattle.kMessageBattle_AttackEnd_S)]
    [XmlElement("id", Order = 1)]
    public kBattle id
    {
      get { return _id; }
      set { _id = value; }
    }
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
    /// Signed, so negative changes can be carried, each costing ten bytes under TwosComplement; 0
    /// is the default and is not written.
    /// </summary>
    [UnityEngine.SerializeField]
    private int _changecups = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"changecups", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("changecups", Order = 3)]
    public int changecups
    {
      get { return _changecups; }
      set { _changecups = value; }
    }
    [UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<ClientKeyValue> _asset = new global::System.Collections.Generic.List<ClientKeyValue>();
    [global::ProtoBuf.ProtoMember(4, Name=@"asset", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [XmlElement("asset", Order = 4)]
    public List<ClientKeyValue> asset
    {
      get { return _asset; }
      set { _asset = value; }
    }

    [UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<ClientKeyValue> _harry = new global::System.Collections.Generic.List<ClientKeyValue>();
    [global::ProtoBuf.ProtoMember(5, Name=@"harry", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [XmlElement("harry", Order = 5)]
    public List<ClientKeyValue> harry
    {
      get { return _harry; }
      set { _harry = value; }
    }

    [UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<ClientKeyValue> _equip = new global::System.Collections.Generic.List<ClientKeyValue>();
    /// <summary>
    /// Tag 8 leaves tags 6 and 7 unmapped in this type. A stream carrying them keeps them in the
    /// extension object rather than in a property, so this number must match the peer's schema.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, Name=@"equip", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [XmlElement("equip", Order = 8)]
    public List<ClientKeyValue> equip
    {
      get { return _equip; }
      set { _equip = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
