/*
 * Holds a kHome id preset to kMessageHome_GetAreaAward_C, an int areaid and an int type under tags
 * 1 to 3. Any member left at its default is not written, because each one's DefaultValue matches
 * its starting value.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessageGetAreaAwardReq")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessageGetAreaAwardReq")]
  public class MessageGetAreaAwardReq : global::ProtoBuf.IExtensible
  {
    
    [global::UnityEngine.SerializeField]
    private kHome _id = kHome.kMessageHome_GetAreaAward_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_GetAreaAward_C)]
    public kHome id
    {
      get { return _id; }
      set { _id = value; }
    }
  
    /// <summary>
    /// An areaid of 0 cannot be told apart on the wire from an absent one, since both read back as
    /// 0.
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
    /// type is a plain int with no enum behind it, so any number, including negatives, round-trips
    /// exactly as set. A negative value costs ten bytes under TwosComplement.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _type;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("type", Order=3)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
