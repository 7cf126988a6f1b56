/*
 * Declares a protobuf-net contract in which tag 1 holds a kItem, tag 2 a nested ClientKeyValue and
 * tag 3 an int shopid. Each field is optional and skipped on the wire when it equals its
 * DefaultValue. XmlSerializer uses the same element names and order, and Unity serializes the
 * private backing fields.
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
  [global::System.Serializable, XmlTypeAttribute(TypeName = "MessageClearEquipmentShopRefreshCDReq")]
  [global::ProtoBuf.ProtoContract(Name = @"MessageClearEquipmentShopRefreshCDReq")]
  public class MessageClearEquipmentShopRefreshCDReq : global::ProtoBuf.IExtensible
  {
    public MessageClearEquipmentShopRefreshCDReq() { }

    [SerializeField]
    private kItem _id = kItem.kMessageItem_ClearEquipmentShopRefreshCD_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kItem.kMessageItem_ClearEquipmentShopRefreshCD_C), XmlElementAttribute("id", Order = 1)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }

    [SerializeField]
    private ClientKeyValue _cost;
    /// <summary>
    /// With cost left null nothing is written for tag 2; otherwise the ClientKeyValue goes out as a
    /// length-prefixed nested message.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"cost", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null), XmlElementAttribute("cost", Order = 2)]
    public ClientKeyValue cost
    {
      get { return _cost; }
      set { _cost = value; }
    }

    [SerializeField]
    private int _shopid;
    /// <summary>
    /// A shopid of 0 is omitted; negatives are sign-extended two's complement varints, so -1 takes
    /// ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"shopid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue((int)0), XmlElementAttribute("shopid", Order = 3)]
    public int shopid
    {
      get { return _shopid; }
      set { _shopid = value; }
    }

    #region "Extension Object"
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }

}

#pragma warning restore 1591, 0612
