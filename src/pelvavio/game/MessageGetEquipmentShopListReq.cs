/*
 * Models a protobuf-net message with an optional kItem tag as field 1 and an optional int shopid
 * as field 2, readable also by XmlSerializer and by Unity through the SerializeField backing
 * fields.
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
  [global::System.Serializable, XmlTypeAttribute(TypeName = "MessageGetEquipmentShopListReq")]
  [global::ProtoBuf.ProtoContract(Name = @"MessageGetEquipmentShopListReq")]
  public class MessageGetEquipmentShopListReq : global::ProtoBuf.IExtensible
  {
    public MessageGetEquipmentShopListReq() { }

    [SerializeField]
    private kItem _id = kItem.kMessageItem_GetEquipmentShopList_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kItem.kMessageItem_GetEquipmentShopList_C), XmlElementAttribute("id", Order = 1)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }

    [SerializeField]
    private int _shopid;
    /// <summary>
    /// Encoded as a two's complement varint: 0 is dropped, 127 fits in one byte, 128 needs two, and
    /// any negative value needs ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"shopid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue((int)0), XmlElementAttribute("shopid", Order = 2)]
    public int shopid
    {
      get { return _shopid; }
      set { _shopid = value; }
    }

    #region "Extension Object"
    private global::ProtoBuf.IExtension extensionObject;

    /// <summary>
    /// Lets protobuf-net keep unrecognized tags on read so they are written back out unchanged; the
    /// store is allocated only when createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }

}

#pragma warning restore 1591, 0612
