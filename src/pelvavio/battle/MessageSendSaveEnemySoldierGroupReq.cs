/*
 * Holds one protobuf-net request contract that pairs an int charid with a list of int group ids
 * under the SaveEnemySoldierGroup kBattle id. Its fields follow the same optional pattern as the
 * other battle messages and are left out of the stream at their defaults.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace pelvavio.battle
{
    [global::System.Serializable, XmlType(TypeName="MessageSendSaveEnemySoldierGroupReq"), ProtoContract(Name=@"MessageSendSaveEnemySoldierGroupReq")]
  public class MessageSendSaveEnemySoldierGroupReq : global::ProtoBuf.IExtensible
  {
    [UnityEngine.SerializeField]
    private kBattle _id = kBattle.kMessageBattle_SaveEnemySoldierGroup_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(kBattle.kMessageBattle_SaveEnemySoldierGroup_C)]
    [XmlElement("id", Order = 1)]
    public kBattle id
    {
      get { return _id; }
      set { _id = value; }
    }
    [UnityEngine.SerializeField]
    private int _charid = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"charid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("charid", Order = 2)]
    public int charid
    {
      get { return _charid; }
      set { _charid = value; }
    }
    /// <summary>
    /// A repeated int field with TwosComplement and no IsPacked, so each id is written as its own
    /// tag-3 varint, and a negative id costs ten bytes. Duplicates and order are kept as given, and
    /// an empty list writes nothing.
    /// </summary>
    [UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<int> _groupid = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(3, Name=@"groupid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [XmlElement("groupid", Order = 3)]
    public List<int> groupid
    {
      get { return _groupid; }
      set { _groupid = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
