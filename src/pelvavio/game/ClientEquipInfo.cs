/*
 * Pairs a part enum value with a nested ClientAttrInfo as one protobuf-net contract that also maps
 * to XML. ClientItemInfo holds a list of these under its equipattr member, so instances travel
 * nested inside item data rather than alone.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ClientEquipInfo")]
  [global::System.Xml.Serialization.XmlType(TypeName="ClientEquipInfo")]
  public class ClientEquipInfo : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// The initializer matches the DefaultValue below, so an untouched part is left out when
    /// written, and a message without tag 1 reads back as enmClientEquipAttrPart_Nomarl.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private ClientEquipAttrPart _part = ClientEquipAttrPart.enmClientEquipAttrPart_Nomarl;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"part", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("part", Order=1)]
    [global::System.ComponentModel.DefaultValue(ClientEquipAttrPart.enmClientEquipAttrPart_Nomarl)]
    public ClientEquipAttrPart part
    {
      get { return _part; }
      set { _part = value; }
    }
  
    [global::UnityEngine.SerializeField]
    private ClientAttrInfo _attr;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"attr", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlElement("attr", Order=2)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ClientAttrInfo attr
    {
      get { return _attr; }
      set { _attr = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
