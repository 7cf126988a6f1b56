/*
 * Holds a 64-bit long count beside a kHome id preset to kMessageHome_SendNovelFragmentCount_S,
 * under tags 1 and 2.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessageSendNovelFragmentCountNoti")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessageSendNovelFragmentCountNoti")]
  public class MessageSendNovelFragmentCountNoti : global::ProtoBuf.IExtensible
  {
    
    [global::UnityEngine.SerializeField]
    private kHome _id = kHome.kMessageHome_SendNovelFragmentCount_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_SendNovelFragmentCount_S)]
    public kHome id
    {
      get { return _id; }
      set { _id = value; }
    }
  
    /// <summary>
    /// Unlike the int counts in ClientItemInfo and MessageSellItemReq, this count is a long, so
    /// code copying it into those fields must narrow it.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private long _count;
    /// <summary>
    /// A count of 0 equals the DefaultValue and is not written, and it reads back as 0 from the
    /// field's default.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("count", Order=2)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long count
    {
      get { return _count; }
      set { _count = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
