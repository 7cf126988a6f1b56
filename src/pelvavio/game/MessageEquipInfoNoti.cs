/*
 * Holds a protobuf-net message whose field 1 is a kItem tag and whose field 2 is a nested
 * ClientItemInfo, also mapped for XmlSerializer and Unity serialization. Tags not declared here
 * are kept in an extension object that is created only on demand.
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
  [global::System.Serializable, XmlTypeAttribute(TypeName = "MessageEquipInfoNoti")]
  [global::ProtoBuf.ProtoContract(Name = @"MessageEquipInfoNoti")]
  public class MessageEquipInfoNoti : global::ProtoBuf.IExtensible
  {
    public MessageEquipInfoNoti() { }

    [SerializeField]
    private kItem _id = kItem.kMessageItem_EquipInfoNoti_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kItem.kMessageItem_EquipInfoNoti_S), XmlElementAttribute("id", Order = 1)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }

    [SerializeField]
    private ClientItemInfo _equip;
    /// <summary>
    /// A null equip is left off the wire; when set, the whole ClientItemInfo is written as a
    /// length-prefixed submessage under tag 2.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"equip", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null), XmlElementAttribute("equip", Order = 2)]
    public ClientItemInfo equip
    {
      get { return _equip; }
      set { _equip = value; }
    }

    #region "Extension Object"
    private global::ProtoBuf.IExtension extensionObject;

    /// <summary>
    /// Returns null while no unknown fields have been stored and createIfMissing is false.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }

}

#pragma warning restore 1591, 0612
