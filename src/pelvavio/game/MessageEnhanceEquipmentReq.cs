/*
 * Carries a protobuf-net message of two optional fields, a kItem tag as field 1 and a long
 * equipmentuid as field 2, with matching XmlSerializer element order and Unity-serialized backing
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
  [global::System.Serializable, XmlTypeAttribute(TypeName = "MessageEnhanceEquipmentReq")]
  [global::ProtoBuf.ProtoContract(Name = @"MessageEnhanceEquipmentReq")]
  public class MessageEnhanceEquipmentReq : global::ProtoBuf.IExtensible
  {
    public MessageEnhanceEquipmentReq() { }

    /// <summary>
    /// Preset to this message's kItem value, the same as its DefaultValue, so a fresh instance
    /// writes nothing for tag 1.
    /// </summary>
    [SerializeField]
    private kItem _id = kItem.kMessageItem_EnhanceEquipment_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kItem.kMessageItem_EnhanceEquipment_C), XmlElementAttribute("id", Order = 1)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }

    [SerializeField]
    private long _equipmentuid;
    /// <summary>
    /// An equipmentuid of 0 is skipped; other values are plain varints, so 300 takes two bytes and
    /// -1 takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"equipmentuid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(default(long)), XmlElementAttribute("equipmentuid", Order = 2)]
    public long equipmentuid
    {
      get { return _equipmentuid; }
      set { _equipmentuid = value; }
    }

    #region "Extension Object"
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }

}

#pragma warning restore 1591, 0612
