/*
 * Defines a protobuf-net message with an optional kItem tag in field 1, a long unique_id in field
 * 2 and an int shopid in field 3. Values matching their DefaultValue are not serialized, and the
 * same members are exposed to XmlSerializer in tag order and to Unity through SerializeField.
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
  [global::System.Serializable, XmlTypeAttribute(TypeName = "MessageProduceEquipmentShopEquipmentReq")]
  [global::ProtoBuf.ProtoContract(Name = @"MessageProduceEquipmentShopEquipmentReq")]
  public class MessageProduceEquipmentShopEquipmentReq : global::ProtoBuf.IExtensible
  {
    public MessageProduceEquipmentShopEquipmentReq() { }

    [SerializeField]
    private kItem _id = kItem.kMessageItem_ProduceEquipmentShopEquipment_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kItem.kMessageItem_ProduceEquipmentShopEquipment_C), XmlElementAttribute("id", Order = 1)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }

    [SerializeField]
    private long _unique_id;
    /// <summary>
    /// The protobuf and XML names are given explicitly, so renaming the property leaves the wire
    /// name unique_id unchanged.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"unique_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(default(long)), XmlElementAttribute("unique_id", Order = 2)]
    public long unique_id
    {
      get { return _unique_id; }
      set { _unique_id = value; }
    }

    [SerializeField]
    private int _shopid;
    /// <summary>
    /// A shopid of 0 is omitted, so 0 and absent are indistinguishable to the reader; negative
    /// values cost ten bytes.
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
