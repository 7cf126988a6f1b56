/*
 * Bundles one ClientItemInfo, a list of ClientKeyValue pairs named price and an int time under
 * protobuf tags 1 to 3. The item reuses ClientItemInfo, so its own equipattr list nests a further
 * level below this object.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClientEquipmentShopInfo")]
  [global::System.Xml.Serialization.XmlType(TypeName="ClientEquipmentShopInfo")]
  public class ClientEquipmentShopInfo : global::ProtoBuf.IExtensible
  {
    
    [global::UnityEngine.SerializeField]
    private ClientItemInfo _equipment;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"equipment", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlElement("equipment", Order=1)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ClientItemInfo equipment
    {
      get { return _equipment; }
      set { _equipment = value; }
    }
    
    /// <summary>
    /// Repeated tag 2 has no DefaultValue, so every element is written. The list starts empty, and
    /// protobuf-net appends decoded entries to whatever list is present, so merging into a used
    /// object extends the prices rather than replacing them.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<ClientKeyValue> _price = new global::System.Collections.Generic.List<ClientKeyValue>();
    [global::ProtoBuf.ProtoMember(2, Name=@"price", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlElement("price", Order=2)]
    public global::System.Collections.Generic.List<ClientKeyValue> price
    {
      get { return _price; }
      set { _price = value; }
    }
  
    /// <summary>
    /// Zero is the DefaultValue, so a time of 0 is not written and reads back as 0 from the type's
    /// own default.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _time;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("time", Order=3)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int time
    {
      get { return _time; }
      set { _time = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
