/*
 * Holds only a kHome id preset to kMessageHome_GetAreaAwardInfo_C. A freshly constructed instance
 * is therefore complete as it stands, and since the id equals its DefaultValue, it encodes to no
 * fields.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessageGetAreaAwardInfoReq")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessageGetAreaAwardInfoReq")]
  public class MessageGetAreaAwardInfoReq : global::ProtoBuf.IExtensible
  {
    
    [global::UnityEngine.SerializeField]
    private kHome _id = kHome.kMessageHome_GetAreaAwardInfo_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_GetAreaAwardInfo_C)]
    public kHome id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Keeps unknown fields from a read so they survive when the object is written back.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
