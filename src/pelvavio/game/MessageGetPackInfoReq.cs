/*
 * Holds only an id, which here is a kItem value preset to kMessageItem_GetPackInfo_C rather than a
 * kHome one. MessagePackInfoNoti and MessageSellItemReq use the same kItem enum.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessageGetPackInfoReq")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessageGetPackInfoReq")]
  public class MessageGetPackInfoReq : global::ProtoBuf.IExtensible
  {
    
    [global::UnityEngine.SerializeField]
    private kItem _id = kItem.kMessageItem_GetPackInfo_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kItem.kMessageItem_GetPackInfo_C)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Created lazily to store unrecognised fields, so they round-trip when the object is written
    /// again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
