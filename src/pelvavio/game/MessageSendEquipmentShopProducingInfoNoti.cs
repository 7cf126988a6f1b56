/*
 * Defines a protobuf-net message with four optional fields: a kItem tag, a nested
 * ClientEquipmentShopInfo, an int endtime and an int shopid under tags 1 to 4. Each is omitted
 * when it equals its DefaultValue, and the members are also exposed to Unity's serializer and to
 * XmlSerializer in tag order.
 */
using UnityEngine;
using UnityEngine.Scripting;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using ProtoBuf.Meta;

#pragma warning disable 1591, 0612
namespace pelvavio.game
{
  [global::System.Serializable, XmlTypeAttribute(TypeName = "MessageSendEquipmentShopProducingInfoNoti")]
  [global::ProtoBuf.ProtoContract(Name = @"MessageSendEquipmentShopProducingInfoNoti")]
  public class MessageSendEquipmentShopProducingInfoNoti : global::ProtoBuf.IExtensible
  {
    public MessageSendEquipmentShopProducingInfoNoti() { }

    [SerializeField]
    private kItem _id = kItem.kMessageItem_SendEquipmentShopProducingInfo_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kItem.kMessageItem_SendEquipmentShopProducingInfo_S), XmlElementAttribute("id", Order = 1)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }

    [SerializeField]
    private ClientEquipmentShopInfo _equipment;
    /// <summary>
    /// A null equipment writes nothing under tag 2; otherwise it is encoded as a length-prefixed
    /// submessage.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"equipment", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null), XmlElementAttribute("equipment", Order = 2)]
    public ClientEquipmentShopInfo equipment
    {
      get { return _equipment; }
      set { _equipment = value; }
    }

    [SerializeField]
    private int _endtime;
    /// <summary>
    /// As an int varint, 0 is omitted, values from 2,097,152 to 268,435,455 take four bytes and
    /// larger positive ones five.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"endtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue((int)0), XmlElementAttribute("endtime", Order = 3)]
    public int endtime
    {
      get { return _endtime; }
      set { _endtime = value; }
    }

    [SerializeField]
    private int _shopid;
    /// <summary>
    /// shopid defaults to 0 and is then left off the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"shopid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue((int)0), XmlElementAttribute("shopid", Order = 4)]
    public int shopid
    {
      get { return _shopid; }
      set { _shopid = value; }
    }

    #region "Extension Object"
    private global::ProtoBuf.IExtension extensionObject;

    /// <summary>
    /// Unrecognized tags read from the wire are kept here and re-emitted on write.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }

}

#pragma warning restore 1591, 0612
