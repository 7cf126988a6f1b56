/*
 * Defines a protobuf-net message with an optional kItem tag, an int attrtype and a long value
 * under tags 1 to 3, each skipped on write when equal to its DefaultValue. The properties are also
 * laid out for XmlSerializer and the backing fields for Unity's serializer.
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
  [global::System.Serializable, XmlTypeAttribute(TypeName = "MessageTestAddAssetReq")]
  [global::ProtoBuf.ProtoContract(Name = @"MessageTestAddAssetReq")]
  public class MessageTestAddAssetReq : global::ProtoBuf.IExtensible
  {
    public MessageTestAddAssetReq() { }

    [SerializeField]
    private kItem _id = kItem.kMessageItem_TestAddAsset_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kItem.kMessageItem_TestAddAsset_C), XmlElementAttribute("id", Order = 1)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }

    [SerializeField]
    private int _attrtype;
    /// <summary>
    /// An attrtype of 0 is omitted, so a reader sees 0 whether it was sent or not.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"attrtype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue((int)0), XmlElementAttribute("attrtype", Order = 2)]
    public int attrtype
    {
      get { return _attrtype; }
      set { _attrtype = value; }
    }

    [SerializeField]
    private long _value;
    /// <summary>
    /// The property is a long varint: 0 is omitted and -1 takes ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(default(long)), XmlElementAttribute("value", Order = 3)]
    public long value
    {
      get { return _value; }
      // Inside this setter value names the implicit setter argument, not the property, so the line
      // stores the incoming number.
      set { _value = value; }
    }

    #region "Extension Object"
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }

}

#pragma warning restore 1591, 0612
