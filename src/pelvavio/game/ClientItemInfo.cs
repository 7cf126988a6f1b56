/*
 * Holds a 64-bit unique_id, an int item_id, an int count and a list of ClientEquipInfo entries
 * under protobuf tags 1 to 4. ClientEquipmentShopInfo and MessagePackInfoNoti both embed this
 * type, so changing a tag number here changes how both of them are read.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClientItemInfo")]
  [global::System.Xml.Serialization.XmlType(TypeName="ClientItemInfo")]
  public class ClientItemInfo : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// TwosComplement stores the long as a plain varint, so a negative id takes ten bytes on the
    /// wire while small positive ones stay short. A value of 0 equals the DefaultValue and is not
    /// written.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private long _unique_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"unique_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("unique_id", Order=1)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long unique_id
    {
      get { return _unique_id; }
      set { _unique_id = value; }
    }
  
    [global::UnityEngine.SerializeField]
    private int _item_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("item_id", Order=2)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int item_id
    {
      get { return _item_id; }
      set { _item_id = value; }
    }
  
    [global::UnityEngine.SerializeField]
    private int _count;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("count", Order=3)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }
    
    /// <summary>
    /// Repeated tag 4 has no DefaultValue. An entry with no attributes writes nothing for this tag
    /// and still reads back with an empty list, because the initializer supplies one.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<ClientEquipInfo> _equipattr = new global::System.Collections.Generic.List<ClientEquipInfo>();
    [global::ProtoBuf.ProtoMember(4, Name=@"equipattr", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlElement("equipattr", Order=4)]
    public global::System.Collections.Generic.List<ClientEquipInfo> equipattr
    {
      get { return _equipattr; }
      set { _equipattr = value; }
    }
    /// <summary>
    /// Holds fields with unknown tags met while reading. Extensible.GetExtensionObject creates it
    /// only when createIfMissing is true, so those fields can be written out again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
