/*
 * Sends an account string and a character id under a message id, as a three-field protobuf-net
 * contract with the same field order for XmlSerializer and Unity-serialized backing fields.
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
  [Serializable, ProtoContract(Name="MessageLogin")]
  [XmlType(TypeName="MessageLogin")]
  public class MessageLogin : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Defaults to this message's own kind, which equals its DefaultValue, so it is not written
    /// unless changed and is restored by the initializer on decode.
    /// </summary>
    [SerializeField]
    private kAccount _id = pelvavio.account.kAccount.kMessageAccount_Login_C;
    [ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(pelvavio.account.kAccount.kMessageAccount_Login_C)]
    [XmlElement("id", Order = 1)]
    public kAccount id
    {
      get { return this._id; }
      set { this._id = value; }
    }
    /// <summary>
    /// An empty account matches the default and is left out, so a receiver gets empty whether it
    /// was sent empty or not sent.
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
    /// <summary>
    /// A zero charid is the default and is left out; as a plain varint, a negative value would take
    /// ten bytes.
    /// </summary>
    [SerializeField]
    private int _charid;
    [ProtoMember(3, IsRequired = false, Name="charid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    [XmlElement("charid", Order = 3)]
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
