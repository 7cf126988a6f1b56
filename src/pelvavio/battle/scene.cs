/*
 * Defines the protobuf-net messages for a battle scene and its drop rewards: ClientBattleHero
 * holds repeated ClientBattleEquip entries, each of which holds repeated ClientBattleEquipAttr
 * entries, while ClientBattleBuild, ClientBattleCamp and ClientBattleCapsule stand alone and
 * DropRewardInfo pairs a RewardType with a ClientKeyValue. Every class exposes Unity-serialized
 * private fields through pass-through properties whose proto tag equals the XmlElement Order, so
 * XML and protobuf list fields in the same sequence. Each class keeps unrecognised wire fields in
 * its extension object, which is how data sent under tags a class does not declare survives
 * re-encoding.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace pelvavio.battle {

[Serializable, ProtoContract(Name=@"DropRewardInfo")]
[XmlType(TypeName="DropRewardInfo")]
public class DropRewardInfo : IExtensible
{
	
	[UnityEngine.SerializeField]
    private RewardType _type;
    /// <summary>
    /// The enum's underlying integer goes out as a varint, and a value equal to
    /// enmRewardType_Invalid, the declared default, is left out of the encoded message entirely.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(RewardType.enmRewardType_Invalid)]
    [XmlElement("type", Order = 1)]
    public RewardType type
    {
        get { return _type;}
        set { _type = value;}
    }
	
	[UnityEngine.SerializeField]
    private ClientKeyValue _item;
    /// <summary>
    /// Nested message written length-delimited under tag 2; with a null default, a null item is
    /// simply not written, and the property stays null after decoding a message without tag 2.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(null)]
    [XmlElement("item", Order = 2)]
    public ClientKeyValue item
    {
        get { return _item;}
        set { _item = value;}
    }
	
    /// <summary>
    /// Holds wire fields this class does not declare; it stays null until the helper below is
    /// called with createIfMissing true.
    /// </summary>
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

/// <summary>
/// Three ints under tags 1 to 3 and nothing else; an attribute whose values are all 0 encodes to an
/// empty record that still takes its tag and a zero length byte inside the parent equip.
/// </summary>
[XmlType(TypeName="ClientBattleEquipAttr")]
[Serializable, ProtoContract(Name=@"ClientBattleEquipAttr")]
public class ClientBattleEquipAttr : IExtensible
{
	
	[UnityEngine.SerializeField]
    private int _type;
    /// <summary>
    /// All three attribute values are signed 32-bit varints: 300 takes two bytes after the tag,
    /// while -1 takes ten because TwosComplement sign-extends negatives.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("type", Order = 1)]
    public int type
    {
        get { return _type;}
        set { _type = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _x;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("x", Order = 2)]
    public int x
    {
        get { return _x;}
        set { _x = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _y;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("y", Order = 3)]
    public int y
    {
        get { return _y;}
        set { _y = value;}
    }
	
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

/// <summary>
/// One equip with its id and its attribute list; in this file it appears only inside
/// ClientBattleHero.equips.
/// </summary>
[XmlType(TypeName="ClientBattleEquip")]
[Serializable, ProtoContract(Name=@"ClientBattleEquip")]
public class ClientBattleEquip : IExtensible
{
	
	[UnityEngine.SerializeField]
    private int _equipid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"equipid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("equipid", Order = 1)]
    public int equipid
    {
        get { return _equipid;}
        set { _equipid = value;}
    }
	
	/// <summary>
	/// Initialised so a new equip starts with an empty attribute list rather than null.
	/// </summary>
	[UnityEngine.SerializeField]
	private List<ClientBattleEquipAttr> _attrlist = new List<ClientBattleEquipAttr>();

	/// <summary>
	/// Each attribute becomes its own tag-2 record nested inside the equip record; decoding into an
	/// equip that already lists attributes appends to that list, since OverwriteList is not set.
	/// </summary>
	[global::ProtoBuf.ProtoMember(2, Name=@"attrlist", DataFormat = global::ProtoBuf.DataFormat.Default)]
	[XmlElement("attrlist", Order = 2)]
	public System.Collections.Generic.List<ClientBattleEquipAttr> attrlist
	{
        get { return _attrlist; }
        set { _attrlist = value; }
	}
	
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

[XmlType(TypeName="ClientBattleHero")]
[Serializable, ProtoContract(Name=@"ClientBattleHero")]
public class ClientBattleHero : IExtensible
{
	
	[UnityEngine.SerializeField]
    private int _localid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"localid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("localid", Order = 1)]
    public int localid
    {
        get { return _localid;}
        set { _localid = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _tags;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"tags", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("tags", Order = 2)]
    public int tags
    {
        get { return _tags;}
        set { _tags = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _id;
    /// <summary>
    /// Tag 3 is skipped: ClientBattleHero declares tags 1, 2, 4 to 7, 10 and 11, so anything a
    /// sender writes under 3, 8 or 9 lands in the extension object rather than in a property. XML
    /// Order follows the same numbers, gaps included.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("id", Order = 4)]
    public int id
    {
        get { return _id;}
        set { _id = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _level;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("level", Order = 5)]
    public int level
    {
        get { return _level;}
        set { _level = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _profession;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"profession", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("profession", Order = 6)]
    public int profession
    {
        get { return _profession;}
        set { _profession = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _gender;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"gender", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("gender", Order = 7)]
    public int gender
    {
        get { return _gender;}
        set { _gender = value;}
    }
	
	[UnityEngine.SerializeField]
	private List<ClientBattleEquip> _equips = new List<ClientBattleEquip>();

	/// <summary>
	/// Repeated nested messages, one length-delimited record per equip; the whole equip tree is
	/// encoded inline, so a hero with 2 equips of 3 attributes each carries 6 attribute records
	/// inside 2 equip records.
	/// </summary>
	[global::ProtoBuf.ProtoMember(10, Name=@"equips", DataFormat = global::ProtoBuf.DataFormat.Default)]
	[XmlElement("equips", Order = 10)]
	public System.Collections.Generic.List<ClientBattleEquip> equips
	{
        get { return _equips; }
        set { _equips = value; }
	}
	
	[UnityEngine.SerializeField]
	private List<int> _Avatar = new List<int>();

	/// <summary>
	/// Repeated int not marked IsPacked, so each value gets its own tag-11 varint: three entries
	/// cost three tags plus their value bytes.
	/// </summary>
	[global::ProtoBuf.ProtoMember(11, Name=@"Avatar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	[XmlElement("Avatar", Order = 11)]
	public System.Collections.Generic.List<int> Avatar
	{
        get { return _Avatar; }
        set { _Avatar = value; }
	}
	
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

[XmlType(TypeName="ClientBattleBuild")]
[Serializable, ProtoContract(Name=@"ClientBattleBuild")]
public class ClientBattleBuild : IExtensible
{
	
	[UnityEngine.SerializeField]
    private int _localid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"localid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("localid", Order = 1)]
    public int localid
    {
        get { return _localid;}
        set { _localid = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _tags;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"tags", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("tags", Order = 2)]
    public int tags
    {
        get { return _tags;}
        set { _tags = value;}
    }
	
	[UnityEngine.SerializeField]
    private long _guid;
    /// <summary>
    /// 64-bit varint; zero is the default and is omitted, so guid 0 cannot be told apart from an
    /// absent guid after decoding.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    [XmlElement("guid", Order = 3)]
    public long guid
    {
        get { return _guid;}
        set { _guid = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _build;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"build", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("build", Order = 4)]
    public int build
    {
        get { return _build;}
        set { _build = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _level;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("level", Order = 5)]
    public int level
    {
        get { return _level;}
        set { _level = value;}
    }
	
	[UnityEngine.SerializeField]
    private float _x;
    /// <summary>
    /// FixedSize writes the float as its raw 4-byte IEEE 754 value, so every non-default x costs
    /// exactly 4 bytes plus the tag regardless of magnitude; 0.0f matches the default and is
    /// dropped.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [DefaultValue(default(float))]
    [XmlElement("x", Order = 6)]
    public float x
    {
        get { return _x;}
        set { _x = value;}
    }
	
	[UnityEngine.SerializeField]
    private float _z;
    /// <summary>
    /// Same fixed 4-byte encoding as x, under tag 7; this class has x and z but no y field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"z", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [DefaultValue(default(float))]
    [XmlElement("z", Order = 7)]
    public float z
    {
        get { return _z;}
        set { _z = value;}
    }
	
	[UnityEngine.SerializeField]
    private long _store;
    /// <summary>
    /// Another 64-bit varint defaulting to 0; any long fits, and a negative value takes ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"store", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    [XmlElement("store", Order = 8)]
    public long store
    {
        get { return _store;}
        set { _store = value;}
    }
	
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

/// <summary>
/// Shares tags 1 to 3 and their types with ClientBattleCapsule, so bytes encoded from a camp decode
/// as a capsule whose count is 0, and a capsule decoded as a camp keeps its count in the extension
/// object.
/// </summary>
[XmlType(TypeName="ClientBattleCamp")]
[Serializable, ProtoContract(Name=@"ClientBattleCamp")]
public class ClientBattleCamp : IExtensible
{
	
	[UnityEngine.SerializeField]
    private long _guid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    [XmlElement("guid", Order = 1)]
    public long guid
    {
        get { return _guid;}
        set { _guid = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _monsterid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"monsterid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("monsterid", Order = 2)]
    public int monsterid
    {
        get { return _monsterid;}
        set { _monsterid = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _level;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("level", Order = 3)]
    public int level
    {
        get { return _level;}
        set { _level = value;}
    }
	
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

[XmlType(TypeName="ClientBattleCapsule")]
[Serializable, ProtoContract(Name=@"ClientBattleCapsule")]
public class ClientBattleCapsule : IExtensible
{
	
	[UnityEngine.SerializeField]
    private long _guid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    [XmlElement("guid", Order = 1)]
    public long guid
    {
        get { return _guid;}
        set { _guid = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _monsterid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"monsterid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("monsterid", Order = 2)]
    public int monsterid
    {
        get { return _monsterid;}
        set { _monsterid = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _level;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("level", Order = 3)]
    public int level
    {
        get { return _level;}
        set { _level = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _count;
    /// <summary>
    /// The only field that sets this message apart from ClientBattleCamp; like the others it is
    /// dropped from the output when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("count", Order = 4)]
    public int count
    {
        get { return _count;}
        set { _count = value;}
    }
	
    private IExtension extensionObject;

    /// <summary>
    /// Lets protobuf-net reach the extension field through the interface only; the explicit
    /// implementation keeps GetExtensionObject off the public surface of the class.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

}
