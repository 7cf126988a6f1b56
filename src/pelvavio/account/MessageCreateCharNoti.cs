/*
 * Returns a character id under a message id, as a two-field protobuf-net contract that
 * XmlSerializer and Unity serialization can also use.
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
  [Serializable, ProtoContract(Name="MessageCreateCharNoti")]
  [XmlType(TypeName="MessageCreateCharNoti")]
  public class MessageCreateCharNoti : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Defaults to this message's own kind and matches its DefaultValue, so it is left out when
    /// encoded and restored by the initializer on decode.
    /// </summary>
    [SerializeField]
    private kAccount _id = pelvavio.account.kAccount.kMessageAccount_CreateCharNoti_S;
    [ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(pelvavio.account.kAccount.kMessageAccount_CreateCharNoti_S)]
    [XmlElement("id", Order = 1)]
    public kAccount id
    {
      get { return this._id; }
      set { this._id = value; }
    }
    /// <summary>
    /// A charid of zero equals the default and is not written, so a receiver sees zero whether the
    /// sender set zero or left it unset.
    /// </summary>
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
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
