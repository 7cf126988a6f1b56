/*
 * Describes one character entry as a protobuf-net contract whose three fields, numbered 1 to 3,
 * are varints or a length-delimited string, with the same element order for XmlSerializer and
 * Unity-serialized backing fields. Each field has a DefaultValue equal to its initializer, which
 * protobuf-net uses to leave out fields still at their default.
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
  [Serializable, ProtoContract(Name="ClientAccountInfo")]
  [XmlType(TypeName="ClientAccountInfo")]
  public class ClientAccountInfo : global::ProtoBuf.IExtensible
  {
    [SerializeField]
    private int _charid;
    /// <summary>
    /// TwosComplement is plain varint encoding, so a negative charid takes ten bytes on the wire
    /// while small positive ones take one or two.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name="charid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [XmlElement("charid", Order = 1)]
    public int charid
    {
      get { return this._charid; }
      set { this._charid = value; }
    }
    [SerializeField]
    private string _name = "";
    [ProtoMember(2, IsRequired = false, Name="name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    [XmlElement("name", Order = 2)]
    public string name
    {
      get { return this._name; }
      set { this._name = value; }
    }
    [SerializeField]
    private int _level;
    [ProtoMember(3, IsRequired = false, Name="level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [XmlElement("level", Order = 3)]
    public int level
    {
      get { return this._level; }
      set { this._level = value; }
    }
    /// <summary>
    /// Holds fields the contract does not declare and is created on first request, so unknown data
    /// survives a decode and re-encode.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
