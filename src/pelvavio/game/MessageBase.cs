/*
 * Describes a set of wire messages as plain data classes that protobuf-net, the XML serializer and
 * Unity's serializer can all read and write. Every class carries a kChar id at protobuf tag 1,
 * preset by a field initializer to a fixed kChar member, and puts its payload fields at tags 2 and
 * up. No class holds logic: a caller creates an instance, sets its properties and hands it to a
 * serializer, which reaches the private fields through those properties. Each class also keeps its
 * own extension store, so fields it does not declare can survive a read-and-write round trip
 * instead of being dropped.
 */
namespace pelvavio.game
{
    using System.ComponentModel;
    using ProtoBuf;
    using System.Collections.Generic;
    using System;
    
    
    /// <summary>
    /// Carries a skill number at tag 2 and a Profession at tag 3. With protobuf-net, a non-required
    /// property whose value equals its DefaultValue is not written, so skill 0 adds nothing for tag
    /// 2, while skill 5 adds the key byte 0x10 (tag 2 shifted left three bits, wire type 0)
    /// followed by the varint 0x05.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageEquipExSkillReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageEquipExSkillReq")]
    public class MessageEquipExSkillReq : IExtensible
    {
        
        /// <summary>
        /// Unity's SerializeField lets this private backing field be saved and shown by Unity,
        /// separately from the protobuf and XML attributes, which sit on the property instead.
        /// </summary>
        [global::UnityEngine.SerializeField()]
        private int _skill;
        
        [global::UnityEngine.SerializeField()]
        private Profession _profession;
        /// <summary>
        /// Holds any fields read from the wire that match no declared ProtoMember; it stays null
        /// until protobuf-net calls the extension hook with createIfMissing set to true.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// The initializer runs whenever the class is constructed, and protobuf-net calls the
        /// parameterless constructor by default before it fills fields, so an incoming message
        /// without tag 1 still ends up holding this value.
        /// </summary>
        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_EquipExSkill_C;

        /// <summary>
        /// Because the id normally equals its DefaultValue, tag 1 is usually left out of the output
        /// entirely, and the value seen after a read comes from the field initializer rather than
        /// from the stream. Setting any other kChar value makes it appear on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1), DefaultValue(kChar.kMessageChar_EquipExSkill_C)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        /// <summary>
        /// TwosComplement writes a plain varint: values from 0 to 127 take one byte, larger
        /// positive values take more, and a negative int is sign-extended to 64 bits and always
        /// takes ten bytes.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="skill", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("skill", Order=2)]
        public  int skill
        {
            get { return _skill; }
            set { _skill = value; }
        }
        
        /// <summary>
        /// XmlElement Order fixes the element sequence for XmlSerializer, independent of the
        /// protobuf tag numbers; here both run 1, 2, 3, and both must be changed together to keep
        /// the two formats in step.
        /// </summary>
        [DefaultValue(Profession.enmProfession_None), ProtoMember(3, IsRequired=false, Name="profession", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("profession", Order=3)]
        public  Profession profession
        {
            get { return _profession; }
            set { _profession = value; }
        }
        /// <summary>
        /// Being an explicit interface implementation, this hook is reachable only through an
        /// IExtensible reference. The field is passed by ref so Extensible.GetExtensionObject can
        /// create the store lazily and assign it back; with createIfMissing false it hands back
        /// whatever is stored, which may be null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Sends a single Profession at tag 2. The backing field has no initializer, so a fresh
    /// instance holds the enum's zero value until newprofession is set.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageExchangeProfessionReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageExchangeProfessionReq")]
    public class MessageExchangeProfessionReq : IExtensible
    {
        
        [global::UnityEngine.SerializeField()]
        private Profession _newprofession;
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ExchangeProfession_C;

        [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1), DefaultValue(kChar.kMessageChar_ExchangeProfession_C)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        [DefaultValue(Profession.enmProfession_None), ProtoMember(2, IsRequired=false, Name="newprofession", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("newprofession", Order=2)]
        public  Profession newprofession
        {
            get { return _newprofession; }
            set { _newprofession = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Declares only the id, so a fresh instance serializes to zero bytes apart from any unknown
    /// fields kept in its extension store; the message type itself is the whole content.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageTestResetAccountReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageTestResetAccountReq")]
    public class MessageTestResetAccountReq : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_TestResetAccount_C;

        [DefaultValue(kChar.kMessageChar_TestResetAccount_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Same id-only shape as the previous class, differing only in the kChar member it presets.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageGetMonsterInfoReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageGetMonsterInfoReq")]
    public class MessageGetMonsterInfoReq : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_GetMonsterInfo_C;

        [DefaultValue(kChar.kMessageChar_GetMonsterInfo_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    /// <summary>
    /// Carries a repeated MonsterInfo field at tag 2. Each list entry is written as its own
    /// length-delimited record under key byte 0x12, so three monsters produce three tag-2 records
    /// and an empty list produces none.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageGetMonsterInfoNoti"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageGetMonsterInfoNoti")]
    public class MessageGetMonsterInfoNoti : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_GetMonsterInfo_S;

        [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1), DefaultValue(kChar.kMessageChar_GetMonsterInfo_S)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// The list is created up front so a fresh instance never exposes null here. protobuf-net
        /// adds decoded entries to the existing list by default, so reading a second message into
        /// the same instance appends to the entries already present.
        /// </summary>
        [global::UnityEngine.SerializeField()]
        private List<global::pelvavio.MonsterInfo> _monsters = new List<global::pelvavio.MonsterInfo>();

        /// <summary>
        /// The setter stores whatever reference it is given, so a list passed in stays shared with
        /// the caller and later changes on either side show up in both.
        /// </summary>
        [ProtoMember(2, Name="monsters", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("monsters", Order=2)]
        public List<global::pelvavio.MonsterInfo> monsters
        {
            get { return _monsters; }
            set { _monsters = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    /// <summary>
    /// Carries one monster number at tag 2. As a worked case, monsterid 300 is written as 0x10 0xAC
    /// 0x02: the key byte, then 300 split into seven-bit groups, low group first with its
    /// continuation bit set.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageMonsterLevelUpReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageMonsterLevelUpReq")]
    public class MessageMonsterLevelUpReq : IExtensible
    {
        
        [global::UnityEngine.SerializeField()]
        private int _monsterid;
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_MonsterLevelUp_C;

        [DefaultValue(kChar.kMessageChar_MonsterLevelUp_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="monsterid", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("monsterid", Order=2)]
        public  int monsterid
        {
            get { return _monsterid; }
            set { _monsterid = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    /// <summary>
    /// Carries a list of guide numbers at tag 2 and a guidetype at tag 3. The fields are declared
    /// in a different order from their tags; only the tag numbers and XML Order values decide the
    /// output, so moving declarations around changes nothing on the wire.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageQuideReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageQuideReq")]
    public class MessageQuideReq : IExtensible
    {
        
        [global::UnityEngine.SerializeField()]
        private int _guidetype;
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_Guide_C;

        [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1), DefaultValue(kChar.kMessageChar_Guide_C)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Initialized so the list is never null on a fresh instance and decoded values have
        /// somewhere to go.
        /// </summary>
        [global::UnityEngine.SerializeField()]
        private List<int> _guide = new List<int>();

        /// <summary>
        /// IsPacked is not set, so every element is written with its own key: guide {1, 2} becomes
        /// 0x10 0x01 0x10 0x02 rather than one length-prefixed block. An empty list writes nothing
        /// at all.
        /// </summary>
        [ProtoMember(2, Name="guide", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("guide", Order=2)]
        public List<int> guide
        {
            get { return _guide; }
            set { _guide = value; }
        }
        
        /// <summary>
        /// guidetype 0 equals its DefaultValue and is therefore not written; a reader sees 0 in
        /// both the omitted and the explicit case.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(3, IsRequired=false, Name="guidetype", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("guidetype", Order=3)]
        public  int guidetype
        {
            get { return _guidetype; }
            set { _guidetype = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Carries one text value at tag 2, sent as a length-delimited string.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageSettingReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageSettingReq")]
    public class MessageSettingReq : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_Setting_C;

        [DefaultValue(kChar.kMessageChar_Setting_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Starting at string.Empty matches DefaultValue(""), so an empty setting writes nothing
        /// and a reader that finds no tag 2 still holds an empty string instead of null.
        /// </summary>
        [global::UnityEngine.SerializeField()]
        private string _setting = string.Empty;

        /// <summary>
        /// A non-empty value is written as key 0x12, then the UTF-8 byte length, then the bytes;
        /// "ab" becomes 0x12 0x02 0x61 0x62.
        /// </summary>
        [DefaultValue(""), ProtoMember(2, IsRequired=false, Name="setting", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("setting", Order=2)]
        public  string setting
        {
            get { return _setting; }
            set { _setting = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Carries one text value named pattern at tag 2, encoded and defaulted exactly like the
    /// setting text in the previous class.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageSetSelfPatternReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageSetSelfPatternReq")]
    public class MessageSetSelfPatternReq : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_SetSelfPattern_C;

        [DefaultValue(kChar.kMessageChar_SetSelfPattern_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        [global::UnityEngine.SerializeField()]
        private string _pattern = string.Empty;
        
        [DefaultValue(""), ProtoMember(2, IsRequired=false, Name="pattern", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("pattern", Order=2)]
        public  string pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Carries a shop number at tag 2; zero is omitted from the output and read back as zero.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageDiamondShopReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageDiamondShopReq")]
    public class MessageDiamondShopReq : IExtensible
    {
        
        [global::UnityEngine.SerializeField()]
        private int _shopid;
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqDiamondShop_C;

        [DefaultValue(kChar.kMessageChar_ReqDiamondShop_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="shopid", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("shopid", Order=2)]
        public  int shopid
        {
            get { return _shopid; }
            set { _shopid = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Carries a name string at tag 2. Its length prefix counts UTF-8 bytes, not characters, so a
    /// name with non-ASCII letters takes more bytes than it has characters.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageChangeNameReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageChangeNameReq")]
    public class MessageChangeNameReq : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqChangeName_C;

        [DefaultValue(kChar.kMessageChar_ReqChangeName_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private string _name = string.Empty;

        [DefaultValue(""), ProtoMember(2, IsRequired=false, Name="name", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("name", Order=2)]
        public  string name
        {
            get { return _name; }
            set { _name = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Declares nothing beyond the id, so the default instance encodes to an empty payload.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageGetQuestInfoReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageGetQuestInfoReq")]
    public class MessageGetQuestInfoReq : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqGetQuestInfo_C;

        [DefaultValue(kChar.kMessageChar_ReqGetQuestInfo_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Carries a nested ClientQuestInfo at tag 2. When info is null it matches DefaultValue(null)
    /// and nothing is written; when set, the object is written as a length-delimited nested record.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessagePushGetQuestInfoNoti"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessagePushGetQuestInfoNoti")]
    public class MessagePushGetQuestInfoNoti : IExtensible
    {
        
        /// <summary>
        /// Has no initializer, so after reading a message without tag 2 this stays null and callers
        /// must check before using it.
        /// </summary>
        [global::UnityEngine.SerializeField()]
        private ClientQuestInfo _info;
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageCHar_PushGetQuestinfo_S;

        [DefaultValue(kChar.kMessageCHar_PushGetQuestinfo_S), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        [DefaultValue(null), ProtoMember(2, IsRequired=false, Name="info", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("info", Order=2)]
        public  ClientQuestInfo info
        {
            get { return _info; }
            set { _info = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Carries one QuestID at tag 2. The Name and XmlElement strings use the same capitalised
    /// spelling as the property, and an XML reader must match that spelling exactly.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageGetNewQuestReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageGetNewQuestReq")]
    public class MessageGetNewQuestReq : IExtensible
    {
        
        [global::UnityEngine.SerializeField()]
        private int _QuestID;
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqGetNewQuest_C;

        [DefaultValue(kChar.kMessageChar_ReqGetNewQuest_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="QuestID", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("QuestID", Order=2)]
        public  int QuestID
        {
            get { return _QuestID; }
            set { _QuestID = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Carries QuestID at tag 2 and UpdateValue at tag 3. Both default to zero and zero is never
    /// written, so a reader cannot tell an explicit zero from a missing field; for example, QuestID
    /// 7 with UpdateValue 0 encodes only 0x10 0x07.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageUpdateQuestReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageUpdateQuestReq")]
    public class MessageUpdateQuestReq : IExtensible
    {
        
        [global::UnityEngine.SerializeField()]
        private int _QuestID;
        
        [global::UnityEngine.SerializeField()]
        private int _UpdateValue;
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqUpdateQuest_C;

        [DefaultValue(kChar.kMessageChar_ReqUpdateQuest_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="QuestID", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("QuestID", Order=2)]
        public  int QuestID
        {
            get { return _QuestID; }
            set { _QuestID = value; }
        }
        
        [DefaultValue(default(int)), ProtoMember(3, IsRequired=false, Name="UpdateValue", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("UpdateValue", Order=3)]
        public  int UpdateValue
        {
            get { return _UpdateValue; }
            set { _UpdateValue = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Carries one QuestID at tag 2, encoded as a varint and omitted when zero.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageFinishQuestReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageFinishQuestReq")]
    public class MessageFinishQuestReq : IExtensible
    {
        
        [global::UnityEngine.SerializeField()]
        private int _QuestID;
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqFinishQuest_C;

        [DefaultValue(kChar.kMessageChar_ReqFinishQuest_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="QuestID", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("QuestID", Order=2)]
        public  int QuestID
        {
            get { return _QuestID; }
            set { _QuestID = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Declares only the id, preset to the kChar member shown below, with no payload fields.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageReqLimitRaidInfoNoti"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageReqLimitRaidInfoNoti")]
    public class MessageReqLimitRaidInfoNoti : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqLimitRaidInfo_C;

        [DefaultValue(kChar.kMessageChar_ReqLimitRaidInfo_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Carries a nested LimitRaid at tag 2, which is written only when info is not null and
    /// otherwise stays null after a read, since the backing field has no initializer.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessagePushLimitRaidInfoNoti"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessagePushLimitRaidInfoNoti")]
    public class MessagePushLimitRaidInfoNoti : IExtensible
    {
        
        [global::UnityEngine.SerializeField()]
        private LimitRaid _info;
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_PushLimitRaidInfo_C;

        [DefaultValue(kChar.kMessageChar_PushLimitRaidInfo_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        [DefaultValue(null), ProtoMember(2, IsRequired=false, Name="info", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("info", Order=2)]
        public  LimitRaid info
        {
            get { return _info; }
            set { _info = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    /// <summary>
    /// Declares only the id, so an instance left at its defaults encodes to zero bytes apart from
    /// any kept extension fields.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageReqFriendBaseInfo"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageReqFriendBaseInfo")]
    public class MessageReqFriendBaseInfo : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqFriendBaseInfo_C;

        [DefaultValue(kChar.kMessageChar_ReqFriendBaseInfo_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
