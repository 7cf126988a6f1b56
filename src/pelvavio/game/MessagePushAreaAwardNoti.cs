/*
 * Holds a list of ClientKeyValue pairs named award beside a kHome id preset to
 * kMessageHome_SendAreaAward_S.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessagePushAreaAwardNoti")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessagePushAreaAwardNoti")]
  public class MessagePushAreaAwardNoti : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// This id matches its DefaultValue, so it is omitted when written, and a reader relies on its
    /// own initializer to restore it.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private kHome _id = kHome.kMessageHome_SendAreaAward_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_SendAreaAward_S)]
    public kHome id
    {
      get { return _id; }
      set { _id = value; }
    }
    
    /// <summary>
    /// Repeated tag 2 has no default. An empty list writes nothing and reads back empty, while
    /// reading into a used instance appends more pairs.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<ClientKeyValue> _award = new global::System.Collections.Generic.List<ClientKeyValue>();
    [global::ProtoBuf.ProtoMember(2, Name=@"award", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlElement("award", Order=2)]
    public global::System.Collections.Generic.List<ClientKeyValue> award
    {
      get { return _award; }
      set { _award = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
