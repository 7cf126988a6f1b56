/*
 * Holds a kItem id preset to kMessageItem_PackInfoNoti_S, an int packtype, an int channel and a
 * list of ClientItemInfo entries under tags 1 to 4. Each entry brings its own nested
 * ClientEquipInfo list, so one message can hold a two-level tree of items and attributes.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessagePackInfoNoti")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessagePackInfoNoti")]
  public class MessagePackInfoNoti : global::ProtoBuf.IExtensible
  {
    
    [global::UnityEngine.SerializeField]
    private kItem _id = kItem.kMessageItem_PackInfoNoti_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kItem.kMessageItem_PackInfoNoti_S)]
    public kItem id
    {
      get { return _id; }
      set { _id = value; }
    }
  
    [global::UnityEngine.SerializeField]
    private int _packtype;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"packtype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("packtype", Order=2)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int packtype
    {
      get { return _packtype; }
      set { _packtype = value; }
    }
  
    /// <summary>
    /// Like packtype, channel defaults to 0 and is dropped from the wire at that value, so a
    /// receiver cannot tell 0 from unset.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _channel;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("channel", Order=3)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int channel
    {
      get { return _channel; }
      set { _channel = value; }
    }
    
    /// <summary>
    /// Repeated tag 4 writes every element. The list starts empty, and reading into an existing
    /// instance appends to it rather than clearing it first.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<ClientItemInfo> _item_info = new global::System.Collections.Generic.List<ClientItemInfo>();
    [global::ProtoBuf.ProtoMember(4, Name=@"item_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlElement("item_info", Order=4)]
    public global::System.Collections.Generic.List<ClientItemInfo> item_info
    {
      get { return _item_info; }
      set { _item_info = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    /// <summary>
    /// Delegates to protobuf-net's Extensible helper, which keeps fields this type does not
    /// declare.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
