/*
 * Carries a protobuf-net message with three optional fields: a kItem tag, a long itemuid and a
 * ClientOperatingEquip value, written under tags 1 to 3 and mirrored for XmlSerializer and Unity
 * serialization. Any field equal to its DefaultValue is left off the wire.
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
  [global::System.Serializable, XmlTypeAttribute(TypeName = "MessageOperatingEquipReq")]
  [global::ProtoBuf.ProtoContract(Name = @"MessageOperatingEquipReq")]
  public class MessageOperatingEquipReq : global::ProtoBuf.IExtensible
  {
    public MessageOperatingEquipReq() { }

    [SerializeField]
    private kItem _id = kItem.kMessageItem_OperatingEquip_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kItem.kMessageItem_OperatingEquip_C), XmlElementAttribute("id", Order = 1)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }

    [SerializeField]
    private long _itemuid;
    /// <summary>
    /// An itemuid of 0 is omitted; positive ids up to 127 take one byte after the tag.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"itemuid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(default(long)), XmlElementAttribute("itemuid", Order = 2)]
    public long itemuid
    {
      get { return _itemuid; }
      set { _itemuid = value; }
    }

    [SerializeField]
    private ClientOperatingEquip _type;
    /// <summary>
    /// The enum is written as its underlying integer in varint form; a value equal to
    /// enmClientOperatingEquip_None is skipped.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(ClientOperatingEquip.enmClientOperatingEquip_None), XmlElementAttribute("type", Order = 3)]
    public ClientOperatingEquip type
    {
      get { return _type; }
      set { _type = value; }
    }

    #region "Extension Object"
    /// <summary>
    /// Holds fields with tags other than 1 to 3 seen during deserialization, so they are not lost
    /// when the message is written again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }

}

#pragma warning restore 1591, 0612
