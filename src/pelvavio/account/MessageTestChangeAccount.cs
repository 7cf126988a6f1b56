/*
 * Pairs a character id with an account string under a message id, as a three-field protobuf-net
 * contract. Unlike MessageLogin, charid here is field 2 and account is field 3, so the two
 * contracts cannot decode each other's bytes.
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
  [Serializable, ProtoContract(Name="MessageTestChangeAccount")]
  [XmlType(TypeName="MessageTestChangeAccount")]
  public class MessageTestChangeAccount : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Defaults to this message's own kind and equals its DefaultValue, so it is not written unless
    /// changed and is restored by the initializer on decode.
    /// </summary>
    [SerializeField]
    private kAccount _id = pelvavio.account.kAccount.kMessageAccount_TestChangeAccount_S;
    [ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(pelvavio.account.kAccount.kMessageAccount_TestChangeAccount_S)]
    [XmlElement("id", Order = 1)]
    public kAccount id
    {
      get { return this._id; }
      set { this._id = value; }
    }
    /// <summary>
    /// A zero charid is the default and is not written, so zero and unset look the same to the
    /// receiver.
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
    /// <summary>
    /// An empty account equals the default and is left off the wire.
    /// </summary>
    [SerializeField]
    private string _account = "";
    [ProtoMember(3, IsRequired = false, Name="account", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    [XmlElement("account", Order = 3)]
    public string account
    {
      get { return this._account; }
      set { this._account = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
