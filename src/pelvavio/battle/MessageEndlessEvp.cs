/*
 * Defines nested protobuf-net contracts. EVPPlayerInfo rows sit inside a BasicEVPInfo record, and
 * two lists of those records make up SelfEVPInfo. MessageBattleRetSelfEVPInfo carries one
 * SelfEVPInfo, and MessageBattleGetSelfEVPInfo carries only its id. Only the two message classes
 * hold kBattle ids, while the three data classes are embedded as length-delimited sub-messages.
 * Scalar fields are optional and left out at their defaults, and each class keeps unmapped tags in
 * its own extension object.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace pelvavio.battle
{
    [global::System.Serializable, XmlType(TypeName="EVPPlayerInfo"), ProtoContract(Name=@"EVPPlayerInfo")]
  public class EVPPlayerInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// A plain int id, unlike the kBattle message ids; 0 is the default and is not written.
    /// </summary>
    [UnityEngine.SerializeField]
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("id", Order = 1)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// The initializer matches the DefaultValue attribute, so an unset name is left out and reads
    /// back as the initializer rather than null.
    /// </summary>
    [UnityEngine.SerializeField]
    private string _name = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    [XmlElement("name", Order = 2)]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    [UnityEngine.SerializeField]
    private int _profession = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"profession", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("profession", Order = 3)]
    public int profession
    {
      get { return _profession; }
      set { _profession = value; }
    }
    /// <summary>
    /// Carried as a raw int. Nothing here limits or scales it, so callers apply whatever range the
    /// peer uses.
    /// </summary>
    [UnityEngine.SerializeField]
    private int _percent = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"percent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("percent", Order = 4)]
    public int percent
    {
      get { return _percent; }
      set { _percent = value; }
    }
    /// <summary>
    /// Unknown tags for this nested row are kept with the row itself, not with the enclosing record
    /// or message.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    [global::System.Serializable, XmlType(TypeName="BasicEVPInfo"), ProtoContract(Name=@"BasicEVPInfo")]
  public class BasicEVPInfo : global::ProtoBuf.IExtensible
  {
    [UnityEngine.SerializeField]
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("id", Order = 1)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Each player is a length-delimited tag-2 entry. The list starts empty and protobuf-net
    /// appends read entries to it, so one record holds exactly the players in the stream, in order.
    /// </summary>
    [UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<EVPPlayerInfo> _players = new global::System.Collections.Generic.List<EVPPlayerInfo>();
    [global::ProtoBuf.ProtoMember(2, Name=@"players", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [XmlElement("players", Order = 2)]
    public List<EVPPlayerInfo> players
    {
      get { return _players; }
      set { _players = value; }
    }

    /// <summary>
    /// The mixed-case name is given explicitly in both the ProtoMember Name and the XmlElement, so
    /// renaming the property does not change either format.
    /// </summary>
    [UnityEngine.SerializeField]
    private int _EVP_type = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EVP_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("EVP_type", Order = 3)]
    public int EVP_type
    {
      get { return _EVP_type; }
      set { _EVP_type = value; }
    }
    [UnityEngine.SerializeField]
    private int _start_time = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("start_time", Order = 4)]
    public int start_time
    {
      get { return _start_time; }
      set { _start_time = value; }
    }
    /// <summary>
    /// result and getaward are raw ints with default 0. A 0 is not written and cannot be told apart
    /// from an absent field.
    /// </summary>
    [UnityEngine.SerializeField]
    private int _result = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("result", Order = 5)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    [UnityEngine.SerializeField]
    private int _getaward = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"getaward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("getaward", Order = 6)]
    public int getaward
    {
      get { return _getaward; }
      set { _getaward = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    [global::System.Serializable, XmlType(TypeName="SelfEVPInfo"), ProtoContract(Name=@"SelfEVPInfo")]
  public class SelfEVPInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The class has no id and no scalars, only two repeated BasicEVPInfo lists, so an instance
    /// with both lists empty serializes to nothing.
    /// </summary>
    [UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<BasicEVPInfo> _SelfInfo = new global::System.Collections.Generic.List<BasicEVPInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"SelfInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [XmlElement("SelfInfo", Order = 1)]
    public List<BasicEVPInfo> SelfInfo
    {
      get { return _SelfInfo; }
      set { _SelfInfo = value; }
    }

    /// <summary>
    /// Same element type as SelfInfo but under tag 2; records in the two lists are not linked by
    /// anything here.
    /// </summary>
    [UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<BasicEVPInfo> _FriendInfo = new global::System.Collections.Generic.List<BasicEVPInfo>();
    [global::ProtoBuf.ProtoMember(2, Name=@"FriendInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [XmlElement("FriendInfo", Order = 2)]
    public List<BasicEVPInfo> FriendInfo
    {
      get { return _FriendInfo; }
      set { _FriendInfo = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    /// <summary>
    /// Holds only its kBattle id, which equals the default, so the serialized body is empty unless
    /// the id is changed or extensions are added.
    /// </summary>
    [global::System.Serializable, XmlType(TypeName="MessageBattleGetSelfEVPInfo"), ProtoContract(Name=@"MessageBattleGetSelfEVPInfo")]
  public class MessageBattleGetSelfEVPInfo : global::ProtoBuf.IExtensible
  {
    [UnityEngine.SerializeField]
    private kBattle _id = kBattle.kMessageBattle_GetSelfEVPInfo_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(kBattle.kMessageBattle_GetSelfEVPInfo_C)]
    [XmlElement("id", Order = 1)]
    public kBattle id
    {
      get { return _id; }
      set { _id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    [global::System.Serializable, XmlType(TypeName="MessageBattleRetSelfEVPInfo"), ProtoContract(Name=@"MessageBattleRetSelfEVPInfo")]
  public class MessageBattleRetSelfEVPInfo : global::ProtoBuf.IExtensible
  {
    [UnityEngine.SerializeField]
    private kBattle _id = kBattle.kMessageBattle_RetSelfEVPInfo_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(kBattle.kMessageBattle_RetSelfEVPInfo_S)]
    [XmlElement("id", Order = 1)]
    public kBattle id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Null by default and left out when null. A response without tag 2 leaves info null, so
    /// readers must check it before walking SelfInfo or FriendInfo.
    /// </summary>
    [UnityEngine.SerializeField]
    private SelfEVPInfo _info = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(null)]
    [XmlElement("info", Order = 2)]
    public SelfEVPInfo info
    {
      get { return _info; }
      set { _info = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
