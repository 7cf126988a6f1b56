/*
 * Holds a kHome id preset to kMessageHome_OpenNebulaeArea_C and an int areaid, as tags 1 and 2.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessageOpenNebulaeAreaReq")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessageOpenNebulaeAreaReq")]
  public class MessageOpenNebulaeAreaReq : global::ProtoBuf.IExtensible
  {
    
    [global::UnityEngine.SerializeField]
    private kHome _id = kHome.kMessageHome_OpenNebulaeArea_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_OpenNebulaeArea_C)]
    public kHome id
    {
      get { return _id; }
      set { _id = value; }
    }
  
    /// <summary>
    /// Zero is the DefaultValue, so an areaid of 0 is omitted when written. The same field name,
    /// type and tag appear in MessageGetAreaAwardReq.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _areaid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"areaid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("areaid", Order=2)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int areaid
    {
      get { return _areaid; }
      set { _areaid = value; }
    }
    /// <summary>
    /// Unknown tags read from the wire are kept here. The store is created on first request, when
    /// createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
