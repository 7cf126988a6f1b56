/*
 * Holds a rank-list request with three int parameters and a notification that returns a list of
 * BattleRankSingle entries. Each request parameter is an optional varint whose default of 0 is
 * left out of the stream, so a request built without setting them reaches the reader as all zeros.
 * The notification's only payload besides its id is the repeated list.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace pelvavio.battle
{
    [global::System.Serializable, XmlType(TypeName="MessageGetRankListReq"), ProtoContract(Name=@"MessageGetRankListReq")]
  public class MessageGetRankListReq : global::ProtoBuf.IExtensible
  {
    [UnityEngine.SerializeField]
    private kBattle _id = kBattle.kMessageBattle_GetRankList_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(kBattle.kMessageBattle_GetRankList_C)]
    [XmlElement("id", Order = 1)]
    public kBattle id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Passed through as a raw int with no meaning assigned here, and a 0 cannot be told apart from
    /// an unset field.
    /// </summary>
    [UnityEngine.SerializeField]
    private int _ranktype = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ranktype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("ranktype", Order = 2)]
    public int ranktype
    {
      get { return _ranktype; }
      set { _ranktype = value; }
    }
    /// <summary>
    /// A 32-bit int rather than a long, so the time value the peers exchange must fit in int's
    /// range. Negative values encode to ten bytes under TwosComplement.
    /// </summary>
    [UnityEngine.SerializeField]
    private int _start_time = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("start_time", Order = 3)]
    public int start_time
    {
      get { return _start_time; }
      set { _start_time = value; }
    }
    /// <summary>
    /// Sent as-is; nothing in these classes checks it against the length of the list that comes
    /// back.
    /// </summary>
    [UnityEngine.SerializeField]
    private int _listlen = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"listlen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("listlen", Order = 4)]
    public int listlen
    {
      get { return _listlen; }
      set { _listlen = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    [global::System.Serializable, XmlType(TypeName="MessageGetRankListNoti"), ProtoContract(Name=@"MessageGetRankListNoti")]
  public class MessageGetRankListNoti : global::ProtoBuf.IExtensible
  {
    [UnityEngine.SerializeField]
    private kBattle _id = kBattle.kMessageBattle_RetRankList_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(kBattle.kMessageBattle_RetRankList_S)]
    [XmlElement("id", Order = 1)]
    public kBattle id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Entries are written as repeated tag-2 messages in list order, and on read they are appended
    /// to this pre-created empty list.
    /// </summary>
    [UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<BattleRankSingle> _list = new global::System.Collections.Generic.List<BattleRankSingle>();
    [global::ProtoBuf.ProtoMember(2, Name=@"list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [XmlElement("list", Order = 2)]
    public List<BattleRankSingle> list
    {
      get { return _list; }
      set { _list = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
