/*
 * Defines a protobuf-net message with four optional fields: a kItem tag, two long ids named
 * equipuid and mountuid, and an int count. Each field is skipped on write when it equals its
 * DefaultValue, and the backing field initializers supply those defaults again when a message is
 * read. XmlSerializer and Unity serialization see the same members.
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
  [global::System.Serializable, XmlTypeAttribute(TypeName = "MessageMountEquipReq")]
  [global::ProtoBuf.ProtoContract(Name = @"MessageMountEquipReq")]
  public class MessageMountEquipReq : global::ProtoBuf.IExtensible
  {
    public MessageMountEquipReq() { }

    [SerializeField]
    private kItem _id = kItem.kMessageItem_MountEquip_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kItem.kMessageItem_MountEquip_C), XmlElementAttribute("id", Order = 1)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }

    [SerializeField]
    private long _equipuid;
    /// <summary>
    /// Like mountuid, encoded as a two's complement varint: 0 is omitted and any negative id takes
    /// ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"equipuid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(default(long)), XmlElementAttribute("equipuid", Order = 2)]
    public long equipuid
    {
      get { return _equipuid; }
      set { _equipuid = value; }
    }

    [SerializeField]
    private long _mountuid;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"mountuid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(default(long)), XmlElementAttribute("mountuid", Order = 3)]
    public long mountuid
    {
      get { return _mountuid; }
      set { _mountuid = value; }
    }

    /// <summary>
    /// Starts at 1 to match DefaultValue(1): a count of 1 is not written and comes back from this
    /// initializer, while a count of 0 is written explicitly as a tag byte plus one value byte.
    /// </summary>
    [SerializeField]
    private int _count = 1;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue((int)1), XmlElementAttribute("count", Order = 4)]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }

    #region "Extension Object"
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }

}

#pragma warning restore 1591, 0612
