/*
 * Defines three protobuf-net messages for quest progress: ClientQuestInfo nests repeated
 * CompleteQuest and ProcessingQuest entries under tags 1 and 2. Each class wraps Unity-serialized
 * private fields in pass-through properties whose proto tag matches the XmlElement Order. Each
 * keeps unrecognised wire fields in an extension object obtained on demand, so they are written
 * back out unchanged.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace pelvavio {

[XmlType(TypeName="CompleteQuest")]
[Serializable, ProtoContract(Name=@"CompleteQuest")]
public class CompleteQuest : IExtensible
{
	
	[UnityEngine.SerializeField]
    private int _QuestID;
    /// <summary>
    /// Zero equals the declared default, so protobuf-net skips writing it; an entry whose two
    /// fields are both 0 and that holds no extension data encodes to zero bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"QuestID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("QuestID", Order = 1)]
    public int QuestID
    {
        get { return _QuestID;}
        set { _QuestID = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _CompleteNum;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"CompleteNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("CompleteNum", Order = 2)]
    public int CompleteNum
    {
        get { return _CompleteNum;}
        set { _CompleteNum = value;}
    }
	
    private IExtension extensionObject;

    /// <summary>
    /// With createIfMissing true the shared helper allocates the extension into the field on first
    /// use; with false it can return null when nothing was stored.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

[XmlType(TypeName="ProcessingQuest")]
[Serializable, ProtoContract(Name=@"ProcessingQuest")]
public class ProcessingQuest : IExtensible
{
	
	[UnityEngine.SerializeField]
    private int _QuestID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"QuestID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("QuestID", Order = 1)]
    public int QuestID
    {
        get { return _QuestID;}
        set { _QuestID = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _ProceType;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ProceType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("ProceType", Order = 2)]
    public int ProceType
    {
        get { return _ProceType;}
        set { _ProceType = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _ProceNum;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ProceNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("ProceNum", Order = 3)]
    public int ProceNum
    {
        get { return _ProceNum;}
        set { _ProceNum = value;}
    }
	
	[UnityEngine.SerializeField]
    private int _LastUpdateTime;
    /// <summary>
    /// Stored as a 32-bit varint like the other ints here; a negative value still costs ten bytes
    /// on the wire because TwosComplement sign-extends it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"LastUpdateTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    [XmlElement("LastUpdateTime", Order = 4)]
    public int LastUpdateTime
    {
        get { return _LastUpdateTime;}
        set { _LastUpdateTime = value;}
    }
	
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

[XmlType(TypeName="ClientQuestInfo")]
[Serializable, ProtoContract(Name=@"ClientQuestInfo")]
public class ClientQuestInfo : IExtensible
{
	/// <summary>
	/// Initialised here so a freshly constructed object exposes an empty list rather than null.
	/// </summary>
	[UnityEngine.SerializeField]
	private List<CompleteQuest> _Completed = new List<CompleteQuest>();

	/// <summary>
	/// Each CompleteQuest is written as its own length-delimited tag-1 record; because
	/// OverwriteList is not set, decoding into an instance that already holds entries appends to
	/// them instead of replacing them.
	/// </summary>
	[global::ProtoBuf.ProtoMember(1, Name=@"Completed", DataFormat = global::ProtoBuf.DataFormat.Default)]
	[XmlElement("Completed", Order = 1)]
	public System.Collections.Generic.List<CompleteQuest> Completed
	{
        get { return _Completed; }
        set { _Completed = value; }
	}
	
	[UnityEngine.SerializeField]
	private List<ProcessingQuest> _Processing = new List<ProcessingQuest>();

	/// <summary>
	/// Same layout and append behaviour as Completed, under tag 2.
	/// </summary>
	[global::ProtoBuf.ProtoMember(2, Name=@"Processing", DataFormat = global::ProtoBuf.DataFormat.Default)]
	[XmlElement("Processing", Order = 2)]
	public System.Collections.Generic.List<ProcessingQuest> Processing
	{
        get { return _Processing; }
        set { _Processing = value; }
	}
	
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}

}
