/*
 * Holds a kHome id preset to kMessageHome_SendAreaAwardInfo_S and a repeated list of AreaInfo
 * under tag 2.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessagePushAreaAwardInfoNoti")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessagePushAreaAwardInfoNoti")]
  public class MessagePushAreaAwardInfoNoti : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// This value equals its DefaultValue, so the id is left off the wire unless a caller changes
    /// it.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private kHome _id = kHome.kMessageHome_SendAreaAwardInfo_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_SendAreaAwardInfo_S)]
    public kHome id
    {
      get { return _id; }
      set { _id = value; }
    }
    
    /// <summary>
    /// Protobuf matches this member by tag 2, while XML matches the element name AwardAreas.
    /// Renaming the property therefore breaks neither format, but changing the XmlElement string
    /// breaks XML reads of existing data.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<AreaInfo> _AwardAreas = new global::System.Collections.Generic.List<AreaInfo>();
    [global::ProtoBuf.ProtoMember(2, Name=@"AwardAreas", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlElement("AwardAreas", Order=2)]
    public global::System.Collections.Generic.List<AreaInfo> AwardAreas
    {
      get { return _AwardAreas; }
      set { _AwardAreas = value; }
    }
    /// <summary>
    /// Unknown fields from the wire wait here until the message is written again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
