/*
 * Declares a protobuf-net message with an optional kItem tag as field 1, an optional nested
 * ClientKeyValue cost as field 2 and an optional int shopid as field 3, each skipped on write when
 * it equals its DefaultValue. The backing fields are also visible to Unity's serializer and the
 * properties to XmlSerializer.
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
  [global::System.Serializable, XmlTypeAttribute(TypeName = "MessageRefreshEquipmentShopListReq")]
  [global::ProtoBuf.ProtoContract(Name = @"MessageRefreshEquipmentShopListReq")]
  public class MessageRefreshEquipmentShopListReq : global::ProtoBuf.IExtensible
  {
    public MessageRefreshEquipmentShopListReq() { }

    /// <summary>
    /// Initialized to the DefaultValue kItem so an untouched message writes no bytes for tag 1.
    /// </summary>
    [SerializeField]
    private kItem _id = kItem.kMessageItem_RefreshEquipmentShopList_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kItem.kMessageItem_RefreshEquipmentShopList_C), XmlElementAttribute("id", Order = 1)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }

    [SerializeField]
    private ClientKeyValue _cost;
    /// <summary>
    /// A null cost writes nothing; a set one is serialized recursively and prefixed with its byte
    /// length.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"cost", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null), XmlElementAttribute("cost", Order = 2)]
    public ClientKeyValue cost
    {
      get { return _cost; }
      set { _cost = value; }
    }

    [SerializeField]
    private int _shopid;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"shopid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue((int)0), XmlElementAttribute("shopid", Order = 3)]
    public int shopid
    {
      get { return _shopid; }
      set { _shopid = value; }
    }

    #region "Extension Object"
    private global::ProtoBuf.IExtension extensionObject;

    /// <summary>
    /// Returns the stored extension, creating it first only when createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }

}

#pragma warning restore 1591, 0612
