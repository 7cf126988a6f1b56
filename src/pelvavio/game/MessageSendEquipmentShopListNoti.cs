/*
 * Describes a protobuf-net message that pairs a kItem tag and an int shopid with a repeated field
 * of ClientEquipmentShopInfo entries. The list is created up front, so a new instance exposes an
 * empty list rather than null and decoded entries are added to it. Members are also mapped for
 * XmlSerializer and for Unity via SerializeField.
 */
using UnityEngine;
using UnityEngine.Scripting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using ProtoBuf.Meta;

#pragma warning disable 1591, 0612
namespace pelvavio.game
{

  [global::System.Serializable, XmlTypeAttribute(TypeName = "MessageSendEquipmentShopListNoti")]
  [global::ProtoBuf.ProtoContract(Name = @"MessageSendEquipmentShopListNoti")]
  public class MessageSendEquipmentShopListNoti : global::ProtoBuf.IExtensible
  {
    public MessageSendEquipmentShopListNoti() { }

    [SerializeField]
    private kItem _id = kItem.kMessageItem_SendEquipmentShopList_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kItem.kMessageItem_SendEquipmentShopList_S), XmlElementAttribute("id", Order = 1)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }

    /// <summary>
    /// Each entry is written as its own tag-2 length-prefixed submessage; an empty list writes
    /// nothing, and no DefaultValue applies to this repeated field.
    /// </summary>
    [SerializeField]
    private List<ClientEquipmentShopInfo> _equipments = new List<ClientEquipmentShopInfo>();
    [global::ProtoBuf.ProtoMember(2, Name = @"equipments", DataFormat = global::ProtoBuf.DataFormat.Default), XmlElementAttribute("equipments", Order = 2)]
    public List<ClientEquipmentShopInfo> equipments
    {
      get { return _equipments; }
      set { _equipments = value; }
    }

    [SerializeField]
    private int _shopid;
    /// <summary>
    /// A shopid of 0 is omitted; 300 would take a tag byte plus two value bytes.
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
