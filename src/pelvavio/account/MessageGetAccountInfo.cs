/*
 * Requests account details by account string, as a two-field protobuf-net contract under a message
 * id.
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
  [Serializable, ProtoContract(Name="MessageGetAccountInfo")]
  [XmlType(TypeName="MessageGetAccountInfo")]
  public class MessageGetAccountInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Holds this message's own kind by default; because that equals the DefaultValue, it is left
    /// off the wire and the initializer supplies it again on decode.
    /// </summary>
    [SerializeField]
    private kAccount _id = pelvavio.account.kAccount.kMessageAccount_GetAccountInfo_C;
    [ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(pelvavio.account.kAccount.kMessageAccount_GetAccountInfo_C)]
    [XmlElement("id", Order = 1)]
    public kAccount id
    {
      get { return this._id; }
      set { this._id = value; }
    }
    /// <summary>
    /// An empty account equals the default and is not encoded, so empty and absent look the same to
    /// the receiver.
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
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
