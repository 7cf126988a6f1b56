/*
 * Reports a character's name, level, profession, cups and two time values under a message id, as
 * an eight-field protobuf-net contract. Each numeric field is a plain int varint whose default of
 * zero is not written, so the receiver sees zero for any field the sender left at zero or unset.
 * Field numbers and XmlElement orders follow the same 1 to 8 sequence.
 */
using global::System;
using global::System.Xml.Serialization;
using global::System.Runtime.Serialization;
using global::System.Collections.Generic;
using global::pelvavio;
using global::UnityEngine;
using ProtoBuf;

namespace pelvavio.account
{
  [Serializable, ProtoContract(Name="MessageUpdateAccount")]
  [XmlType(TypeName="MessageUpdateAccount")]
  public class MessageUpdateAccount : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Defaults to this message's own kind, which equals its DefaultValue, so it is omitted on
    /// encode and restored by the initializer on decode.
    /// </summary>
    [SerializeField]
    private kAccount _id = pelvavio.account.kAccount.kMessageAccount_UpdateAccount_S;
    [ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(pelvavio.account.kAccount.kMessageAccount_UpdateAccount_S)]
    [XmlElement("id", Order = 1)]
    public kAccount id
    {
      get { return this._id; }
      set { this._id = value; }
    }
    [SerializeField]
    private int _charid;
    [ProtoMember(2, IsRequired = false, Name="charid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [XmlElement("charid", Order = 2)]
    public int charid
    {
      get { return this._charid; }
      set { this._charid = value; }
    }
    /// <summary>
    /// An empty name equals the default and is not written.
    /// </summary>
    [SerializeField]
    private string _name = "";
    [ProtoMember(3, IsRequired = false, Name="name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    [XmlElement("name", Order = 3)]
    public string name
    {
      get { return this._name; }
      set { this._name = value; }
    }
    [SerializeField]
    private int _level;
    [ProtoMember(4, IsRequired = false, Name="level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [XmlElement("level", Order = 4)]
    public int level
    {
      get { return this._level; }
      set { this._level = value; }
    }
    /// <summary>
    /// Unlike MessageCreateChar, which uses the Profession enum, this is a raw int, so any integer
    /// is accepted and nothing here maps it to enum members.
    /// </summary>
    [SerializeField]
    private int _profession;
    [ProtoMember(5, IsRequired = false, Name="profession", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [XmlElement("profession", Order = 5)]
    public int profession
    {
      get { return this._profession; }
      set { this._profession = value; }
    }
    /// <summary>
    /// Encoded as a varint, so values up to 127 take one byte and negative values take ten.
    /// </summary>
    [SerializeField]
    private int _cups;
    [ProtoMember(6, IsRequired = false, Name="cups", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [XmlElement("cups", Order = 6)]
    public int cups
    {
      get { return this._cups; }
      set { this._cups = value; }
    }
    /// <summary>
    /// Stored as a 32-bit int with no unit or epoch set by this code, and zero is left off the wire
    /// like the other numeric fields.
    /// </summary>
    [SerializeField]
    private int _login_time;
    [ProtoMember(7, IsRequired = false, Name="login_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [XmlElement("login_time", Order = 7)]
    public int login_time
    {
      get { return this._login_time; }
      set { this._login_time = value; }
    }
    /// <summary>
    /// Encoded the same way as login_time; the two are independent fields, and nothing here checks
    /// their order.
    /// </summary>
    [SerializeField]
    private int _logout_time;
    [ProtoMember(8, IsRequired = false, Name="logout_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [XmlElement("logout_time", Order = 8)]
    public int logout_time
    {
      get { return this._logout_time; }
      set { this._logout_time = value; }
    }
    /// <summary>
    /// Holds fields this contract does not declare, created on first request, so unknown data
    /// survives a decode and re-encode.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
}
