/*
 * Holds only a kHome id preset to kMessageHome_GetNovelFragmentCount_C.
 * MessageSendNovelFragmentCountNoti carries a long count under
 * kMessageHome_SendNovelFragmentCount_S.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessageGetNovelFragmentCountReq")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessageGetNovelFragmentCountReq")]
  public class MessageGetNovelFragmentCountReq : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// This value equals its DefaultValue, so a default instance writes no fields at all and
    /// encodes to an empty message unless extension data is present.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private kHome _id = kHome.kMessageHome_GetNovelFragmentCount_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_GetNovelFragmentCount_C)]
    public kHome id
    {
      get { return _id; }
      set { _id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
