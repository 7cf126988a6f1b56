/*
 * Carries a server time and two nested records under a message id, as a four-field protobuf-net
 * contract. The nested records are embedded messages encoded with their own contracts, and the
 * time is a 64-bit varint.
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
  [Serializable, ProtoContract(Name="MessageLoginNoti")]
  [XmlType(TypeName="MessageLoginNoti")]
  public class MessageLoginNoti : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Defaults to this message's own kind; it equals the DefaultValue, so it is omitted when
    /// encoded and comes back from the initializer on decode.
    /// </summary>
    [SerializeField]
    private kAccount _id = pelvavio.account.kAccount.kMessageAccount_LoginNoti_S;
    [ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(pelvavio.account.kAccount.kMessageAccount_LoginNoti_S)]
    [XmlElement("id", Order = 1)]
    public kAccount id
    {
      get { return this._id; }
      set { this._id = value; }
    }
    /// <summary>
    /// A zero time equals the default and is not sent, so a receiver cannot tell zero from absent.
    /// </summary>
    [SerializeField]
    private long _server_time;
    [ProtoMember(2, IsRequired = false, Name="server_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    [XmlElement("server_time", Order = 2)]
    public long server_time
    {
      get { return this._server_time; }
      set { this._server_time = value; }
    }
    /// <summary>
    /// Stays null when field 3 is missing from the data, so readers must check it before use;
    /// DefaultValue(null) keeps a null reference off the wire.
    /// </summary>
    [SerializeField]
    private ClientCharPubInfo _pub_info = null;
    [ProtoMember(3, IsRequired = false, Name="pub_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    [XmlElement("pub_info", Order = 3)]
    public ClientCharPubInfo pub_info
    {
      get { return this._pub_info; }
      set { this._pub_info = value; }
    }
    /// <summary>
    /// Follows the same rule as pub_info: null when field 4 is absent, and not written while null.
    /// </summary>
    [SerializeField]
    private ClientCharPriInfo _pri_info = null;
    [ProtoMember(4, IsRequired = false, Name="pri_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    [XmlElement("pri_info", Order = 4)]
    public ClientCharPriInfo pri_info
    {
      get { return this._pri_info; }
      set { this._pri_info = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
