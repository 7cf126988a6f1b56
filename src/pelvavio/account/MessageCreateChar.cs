/*
 * Bundles the account, name, character id, sex, profession and two country values for creating a
 * character, as an eight-field protobuf-net contract under a message id. Each field's DefaultValue
 * equals its initializer, so protobuf-net writes only the fields a caller has changed, and a
 * decoder that receives none of them still sees these defaults. Field numbers and XmlElement
 * orders run from 1 to 8 in the same sequence.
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
  [Serializable, ProtoContract(Name="MessageCreateChar")]
  [XmlType(TypeName="MessageCreateChar")]
  public class MessageCreateChar : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Defaults to this message's own kind; because it matches the DefaultValue, the id is normally
    /// not written, and the receiver relies on its own initializer to restore it.
    /// </summary>
    [SerializeField]
    private kAccount _id = pelvavio.account.kAccount.kMessageAccount_CreateChar_C;
    [ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(pelvavio.account.kAccount.kMessageAccount_CreateChar_C)]
    [XmlElement("id", Order = 1)]
    public kAccount id
    {
      get { return this._id; }
      set { this._id = value; }
    }
    /// <summary>
    /// Strings default to empty rather than null, so readers can use them without a null check
    /// unless a caller assigns null.
    /// </summary>
    [SerializeField]
    private string _account = "";
    [ProtoMember(2, IsRequired = false, Name="account", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    [XmlElement("account", Order = 2)]
    public string account
    {
      get { return this._account; }
      set { this._account = value; }
    }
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
    private int _charid;
    [ProtoMember(4, IsRequired = false, Name="charid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [XmlElement("charid", Order = 4)]
    public int charid
    {
      get { return this._charid; }
      set { this._charid = value; }
    }
    /// <summary>
    /// Enums are encoded as their integer value in a varint, so the enmSex_Male default is left out
    /// and any other sex is written as field 5.
    /// </summary>
    [SerializeField]
    private Sex _sextype = pelvavio.Sex.enmSex_Male;
    [ProtoMember(5, IsRequired = false, Name="sextype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(pelvavio.Sex.enmSex_Male)]
    [XmlElement("sextype", Order = 5)]
    public Sex sextype
    {
      get { return this._sextype; }
      set { this._sextype = value; }
    }
    /// <summary>
    /// Same rule as sex: the Warrior default is not sent, so a receiver must treat a missing field
    /// 6 as Warrior.
    /// </summary>
    [SerializeField]
    private Profession _profession = pelvavio.Profession.enmProfession_Warrior;
    [ProtoMember(6, IsRequired = false, Name="profession", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(pelvavio.Profession.enmProfession_Warrior)]
    [XmlElement("profession", Order = 6)]
    public Profession profession
    {
      get { return this._profession; }
      set { this._profession = value; }
    }
    /// <summary>
    /// Zero is the default and is left off the wire, so a code of zero cannot be told apart from an
    /// absent one.
    /// </summary>
    [SerializeField]
    private int _countrycode;
    [ProtoMember(7, IsRequired = false, Name="countrycode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [XmlElement("countrycode", Order = 7)]
    public int countrycode
    {
      get { return this._countrycode; }
      set { this._countrycode = value; }
    }
    /// <summary>
    /// Sent as a separate field next to the numeric code; each is encoded on its own, and nothing
    /// here keeps the two consistent.
    /// </summary>
    [SerializeField]
    private string _countryiso = "";
    [ProtoMember(8, IsRequired = false, Name="countryiso", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    [XmlElement("countryiso", Order = 8)]
    public string countryiso
    {
      get { return this._countryiso; }
      set { this._countryiso = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
}
