/*
 * Carries a list of character entries under a message id, as a protobuf-net contract that
 * XmlSerializer and Unity serialization can also read.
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
  [Serializable, ProtoContract(Name="MessageAccountInfoNoti")]
  [XmlType(TypeName="MessageAccountInfoNoti")]
  public class MessageAccountInfoNoti : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The id defaults to this message's own kind and the DefaultValue matches it, so protobuf-net
    /// leaves it off the wire unless it is changed; a decoded instance still reports it because the
    /// initializer runs when the object is built.
    /// </summary>
    [SerializeField]
    private kAccount _id = pelvavio.account.kAccount.kMessageAccount_AccountInfoNoti_S;
    [ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(pelvavio.account.kAccount.kMessageAccount_AccountInfoNoti_S)]
    [XmlElement("id", Order = 1)]
    public kAccount id
    {
      get { return this._id; }
      set { this._id = value; }
    }
    /// <summary>
    /// Starts as an empty list, so a message with no entries decodes to an empty list rather than
    /// null; protobuf-net adds decoded entries to the list already present.
    /// </summary>
    [SerializeField]
    private List<ClientAccountInfo> _account_infos = new List<ClientAccountInfo>();
    [ProtoMember(2, Name="account_infos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [XmlElement("account_infos", Order = 2)]
    public List<ClientAccountInfo> account_infos
    {
      get { return this._account_infos; }
      set { this._account_infos = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
}
