/*
 * Holds a string announcement beside a kHome id preset to kMessageHome_SendAnnouncement_S, under
 * tags 1 and 2.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessageSendAnnouncementNoti")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessageSendAnnouncementNoti")]
  public class MessageSendAnnouncementNoti : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// The id is preset to this message's own value and equals its DefaultValue, so tag 1 is left
    /// out unless the value is changed.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private kHome _id = kHome.kMessageHome_SendAnnouncement_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_SendAnnouncement_S)]
    public kHome id
    {
      get { return _id; }
      set { _id = value; }
    }
  
    /// <summary>
    /// Starts as string.Empty to match the DefaultValue of "", so an empty announcement is not
    /// written, and a missing one reads back as empty rather than null.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private string _announcement = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"announcement", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlElement("announcement", Order=2)]
    [global::System.ComponentModel.DefaultValue("")]
    public string announcement
    {
      get { return _announcement; }
      set { _announcement = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
