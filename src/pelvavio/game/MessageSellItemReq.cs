/*
 * Holds a kItem id preset to kMessageItem_SellItem_C, a 64-bit itemuid, an int itemid and an int
 * count under tags 1 to 4. The long and int types match unique_id, item_id and count in
 * ClientItemInfo, so those values copy across without conversion.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessageSellItemReq")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessageSellItemReq")]
  public class MessageSellItemReq : global::ProtoBuf.IExtensible
  {
    
    [global::UnityEngine.SerializeField]
    private kItem _id = kItem.kMessageItem_SellItem_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kItem.kMessageItem_SellItem_C)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }
  
    /// <summary>
    /// The long is written as a TwosComplement varint. Its DefaultValue is 0, and that value is
    /// omitted.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private long _itemuid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"itemuid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("itemuid", Order=2)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long itemuid
    {
      get { return _itemuid; }
      set { _itemuid = value; }
    }
  
    [global::UnityEngine.SerializeField]
    private int _itemid;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"itemid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("itemid", Order=3)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int itemid
    {
      get { return _itemid; }
      set { _itemid = value; }
    }
  
    /// <summary>
    /// count is an int on the wire too, so values above int.MaxValue cannot be expressed. A count
    /// of 0 is not written and reads back as 0.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _count;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("count", Order=4)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }
    /// <summary>
    /// Lazily holds fields this type does not know, keeping them for re-serialization.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
