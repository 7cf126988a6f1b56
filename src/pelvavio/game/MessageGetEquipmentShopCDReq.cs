/*
 * Defines a two-field protobuf-net message: a kItem tag under field 1 and an int shopid under
 * field 2, both optional and both omitted when they equal their DefaultValue. XmlElement Order
 * matches the protobuf tags so XML output keeps the same sequence.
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
  [global::System.Serializable, XmlTypeAttribute(TypeName = "MessageGetEquipmentShopCDReq")]
  [global::ProtoBuf.ProtoContract(Name = @"MessageGetEquipmentShopCDReq")]
  public class MessageGetEquipmentShopCDReq : global::ProtoBuf.IExtensible
  {
    public MessageGetEquipmentShopCDReq() { }

    /// <summary>
    /// Initialized to the same kItem named in DefaultValue, so an untouched id costs no bytes and
    /// deserialization restores it through the constructor.
    /// </summary>
    [SerializeField]
    private kItem _id = kItem.kMessageItem_GetEquipmentShopCD_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kItem.kMessageItem_GetEquipmentShopCD_C), XmlElementAttribute("id", Order = 1)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }

    [SerializeField]
    private int _shopid;
    /// <summary>
    /// Setting shopid to 0 writes nothing; 5 writes a tag byte and one value byte.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"shopid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue((int)0), XmlElementAttribute("shopid", Order = 2)]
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
