/*
 * Declares message classes that protobuf-net serializes by tag number. The same classes also carry
 * XmlSerializer names and Unity-serializable private backing fields, so one object can be sent on
 * the wire, written as XML or kept by Unity's serializer. The four classes in pelvavio.account
 * form two request and reply shapes. The requests carry an account name or a char_id and preset
 * their id to a kAccount value ending in _C. The replies carry an ip and a port and preset their
 * id to a value ending in _S. The classes in pelvavio describe character, friend, rank and
 * attribute data: FriendInfo and FriendrequireInfo nest a ClientSocialCharInfo, and both character
 * info classes hold lists of ClientKeyValue pairs.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using global::System.Xml.Serialization;
using global::ProtoBuf;
using global::System.IO;
using UnityEngine;
using pelvavio;
namespace pelvavio.account
{
    /// <summary>
    /// Request message with tag 1 for id and tag 2 for acc_name. The XmlElement Order values match
    /// the proto tags, so XML and protobuf output list the fields in the same sequence.
    /// </summary>
    [global::ProtoBuf.ProtoContract (Name = @"MessageGatewayInfoReq")]
    [global::System.Xml.Serialization.XmlType (TypeName = "MessageGatewayInfoReq")]
    [Serializable]
    public class MessageGatewayInfoReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. Field initializers run before
        /// this empty body, so a new instance already holds its kAccount id.
        /// </summary>
        public MessageGatewayInfoReq() {}
        
        /// <summary>
        /// _id starts as the _C value. The DefaultValue on the property names the same value, so
        /// protobuf-net leaves tag 1 out when the id is unchanged, and an incoming message without
        /// tag 1 keeps this value. Both sides therefore agree on the id without it costing any
        /// bytes.
        /// </summary>
        [SerializeField]private kAccount _id = kAccount.kMessageAccount_GatewayInfo_C;
        
        /// <summary>
        /// If this attribute and the initializer above ever differ, an id equal to the attribute is
        /// skipped on write but reads back as the initializer's value. That would silently change
        /// the id on a round trip.
        /// </summary>
        [DefaultValue(kAccount.kMessageAccount_GatewayInfo_C)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("id", Order=1)]
        public kAccount id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        /// <summary>
        /// _acc_name has no initializer and stays null until it is set. IsRequired on tag 2 tells
        /// protobuf-net to treat it as always written, rather than comparing it with a default
        /// value and skipping it.
        /// </summary>
        [SerializeField]private string _acc_name;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"acc_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("acc_name", Order=2)]
        public string acc_name
        {
            get { return _acc_name; }
            set { _acc_name = value; }
        }
    
        /// <summary>
        /// Holds any wire fields whose tags this class does not declare. It stays null until
        /// protobuf-net asks for it with createIfMissing set to true, and serializing the object
        /// again writes those kept fields back out.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// This is an explicit interface implementation, so it can only be reached through an
        /// IExtensible reference. Extensible.GetExtensionObject creates the buffer on demand and
        /// stores it in the field through the ref argument.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
    
    /// <summary>
    /// Reply shape whose tag 1 defaults to the _S value, with the same skip-when-default rule as
    /// the request. Tags 2 and 3 carry ip and port, and both are marked required.
    /// </summary>
    [global::ProtoBuf.ProtoContract (Name = @"MessageGatewayInfoRet")]
    [global::System.Xml.Serialization.XmlType (TypeName = "MessageGatewayInfoRet")]
    [Serializable]
    public class MessageGatewayInfoRet : global::ProtoBuf.IExtensible
    {
        public MessageGatewayInfoRet() {}
        
        [SerializeField]private kAccount _id = kAccount.kMessageAccount_GatewayInfo_S;
        
        [DefaultValue(kAccount.kMessageAccount_GatewayInfo_S)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("id", Order=1)]
        public kAccount id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        /// <summary>
        /// ip is a plain string with no initializer, so it is null until it is set or read from the
        /// wire.
        /// </summary>
        [SerializeField]private string _ip;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("ip", Order=2)]
        public string ip
        {
            get { return _ip; }
            set { _ip = value; }
        }
        
        /// <summary>
        /// port is a uint written as a plain varint. The type allows values up to 4294967295, so
        /// nothing in this class restricts it to a 16-bit range. A value of 0 is still written,
        /// because the member is required rather than default-skipped.
        /// </summary>
        [SerializeField]private uint _port;
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("port", Order=3)]
        public uint port
        {
            get { return _port; }
            set { _port = value; }
        }
    
        /// <summary>
        /// Unknown-field store for this reply. It is created lazily and written back when the
        /// object is serialized again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
    
    /// <summary>
    /// Request shape whose id defaults to the _C value for ChooseGateway. It also carries a
    /// required char_id.
    /// </summary>
    [global::ProtoBuf.ProtoContract (Name = @"MessageChooseGatewayReq")]
    [global::System.Xml.Serialization.XmlType (TypeName = "MessageChooseGatewayReq")]
    [Serializable]
    public class MessageChooseGatewayReq : global::ProtoBuf.IExtensible
    {
        public MessageChooseGatewayReq() {}
        
        [SerializeField]private kAccount _id = kAccount.kMessageAccount_ChooseGateway_C;
        
        [DefaultValue(kAccount.kMessageAccount_ChooseGateway_C)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("id", Order=1)]
        public kAccount id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        /// <summary>
        /// char_id is a uint here, while charid in the pelvavio classes is an int. Moving a value
        /// between them needs a cast, and a uint above 2147483647 does not fit in an int. Because
        /// the member is required, a char_id of 0 is still put on the wire.
        /// </summary>
        [SerializeField]private uint _char_id;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"char_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("char_id", Order=2)]
        public uint char_id
        {
            get { return _char_id; }
            set { _char_id = value; }
        }
    
        /// <summary>
        /// Unknown-field store. It stays null until protobuf-net requests it.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
    
    /// <summary>
    /// Has the same field layout as MessageGatewayInfoRet. Only the default id, the _S value for
    /// ChooseGateway, distinguishes the two when read by id.
    /// </summary>
    [global::ProtoBuf.ProtoContract (Name = @"MessageChooseGatewayRet")]
    [global::System.Xml.Serialization.XmlType (TypeName = "MessageChooseGatewayRet")]
    [Serializable]
    public class MessageChooseGatewayRet : global::ProtoBuf.IExtensible
    {
        public MessageChooseGatewayRet() {}
        
        [SerializeField]private kAccount _id = kAccount.kMessageAccount_ChooseGateway_S;
        
        [DefaultValue(kAccount.kMessageAccount_ChooseGateway_S)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("id", Order=1)]
        public kAccount id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        [SerializeField]private string _ip;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("ip", Order=2)]
        public string ip
        {
            get { return _ip; }
            set { _ip = value; }
        }
        
        /// <summary>
        /// Same encoding as the other port: an unsigned varint that is always written.
        /// </summary>
        [SerializeField]private uint _port;
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("port", Order=3)]
        public uint port
        {
            get { return _port; }
            set { _port = value; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
}
namespace pelvavio
{
    /// <summary>
    /// A pair of longs, both optional with a default of 0. A pair holding 0 and 0 therefore
    /// serializes to an empty message body. With TwosComplement a key of 1 takes one varint byte,
    /// but a negative key such as -1 takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoContract (Name = @"ClientKeyValue")]
    [global::System.Xml.Serialization.XmlType (TypeName = "ClientKeyValue")]
    [Serializable]
    public class ClientKeyValue : global::ProtoBuf.IExtensible
    {
        public ClientKeyValue() {}
        
        [SerializeField]private long _key;
        
        [DefaultValue(default(long))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("key", Order=1)]
        public long key
        {
            get { return _key; }
            set { _key = value; }
        }
        
        
        /// <summary>
        /// _value is the backing field for the property named value. Both default to 0.
        /// </summary>
        [SerializeField]private long _value;
        
        [DefaultValue(default(long))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("value", Order=2)]
        public long value
        {
            get { return _value; }
            // Inside this setter, value means the implicit setter parameter, not the property of
            // the same name, so the assignment stores the incoming number.
            set { _value = value; }
        }
    
        /// <summary>
        /// Unknown-field store for the pair. It is created only on demand.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
    
    /// <summary>
    /// Nine optional fields, each with a DefaultValue, so only fields that differ from their
    /// default reach the wire. FriendInfo and FriendrequireInfo carry this class as a nested
    /// message.
    /// </summary>
    [global::ProtoBuf.ProtoContract (Name = @"ClientSocialCharInfo")]
    [global::System.Xml.Serialization.XmlType (TypeName = "ClientSocialCharInfo")]
    [Serializable]
    public class ClientSocialCharInfo : global::ProtoBuf.IExtensible
    {
        public ClientSocialCharInfo() {}
        
        [SerializeField]private int _charid;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"charid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("charid", Order=1)]
        public int charid
        {
            get { return _charid; }
            set { _charid = value; }
        }
        
        /// <summary>
        /// name starts as string.Empty, matching DefaultValue(""). An empty name is not written,
        /// and a message without tag 2 reads back as "" rather than null.
        /// </summary>
        [SerializeField]private string _name = string.Empty;
        
        [DefaultValue("")]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("name", Order=2)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        /// <summary>
        /// _sex has no initializer, so a new object holds the enum's zero value. protobuf-net omits
        /// tag 3 only when the value equals enmSex_None, the value named on the property.
        /// </summary>
        [SerializeField]private Sex _sex;
        
        [DefaultValue(Sex.enmSex_None)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("sex", Order=3)]
        public Sex sex
        {
            get { return _sex; }
            set { _sex = value; }
        }
        
        /// <summary>
        /// Follows the same rule as sex: the field starts at the enum's zero value and is omitted
        /// on write only when it equals enmProfession_None.
        /// </summary>
        [SerializeField]private Profession _profession;
        
        [DefaultValue(Profession.enmProfession_None)]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"profession", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("profession", Order=4)]
        public Profession profession
        {
            get { return _profession; }
            set { _profession = value; }
        }
        
        [SerializeField]private int _level;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("level", Order=5)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        
        [SerializeField]private int _color;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("color", Order=6)]
        public int color
        {
            get { return _color; }
            set { _color = value; }
        }
        
        [SerializeField]private int _cup;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"cup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("cup", Order=7)]
        public int cup
        {
            get { return _cup; }
            set { _cup = value; }
        }
        
        /// <summary>
        /// online and activetime are ints with a default of 0, so a 0 in either one is not
        /// transmitted and reads back as 0.
        /// </summary>
        [SerializeField]private int _online;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"online", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("online", Order=8)]
        public int online
        {
            get { return _online; }
            set { _online = value; }
        }
        
        [SerializeField]private int _activetime;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"activetime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("activetime", Order=9)]
        public int activetime
        {
            get { return _activetime; }
            set { _activetime = value; }
        }
    
        /// <summary>
        /// Unknown-field store. Fields added on the wire later survive a read and rewrite through
        /// this object.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
    
    /// <summary>
    /// Two int counts, both with a default of 0. An instance where both are zero serializes to no
    /// fields at all.
    /// </summary>
    [global::ProtoBuf.ProtoContract (Name = @"FriendBaseInfo")]
    [global::System.Xml.Serialization.XmlType (TypeName = "FriendBaseInfo")]
    [Serializable]
    public class FriendBaseInfo : global::ProtoBuf.IExtensible
    {
        public FriendBaseInfo() {}
        
        [SerializeField]private int _friendlen;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"friendlen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("friendlen", Order=1)]
        public int friendlen
        {
            get { return _friendlen; }
            set { _friendlen = value; }
        }
        
        [SerializeField]private int _requirelen;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"requirelen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("requirelen", Order=2)]
        public int requirelen
        {
            get { return _requirelen; }
            set { _requirelen = value; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
    
    /// <summary>
    /// Wraps a single ClientSocialCharInfo under tag 1.
    /// </summary>
    [global::ProtoBuf.ProtoContract (Name = @"FriendInfo")]
    [global::System.Xml.Serialization.XmlType (TypeName = "FriendInfo")]
    [Serializable]
    public class FriendInfo : global::ProtoBuf.IExtensible
    {
        public FriendInfo() {}
        
        /// <summary>
        /// _info has no initializer and DefaultValue(null). An incoming message without tag 1
        /// leaves info null, so code reading info.name or other members must check for null first.
        /// DataFormat.Default writes the nested object as a length-delimited submessage.
        /// </summary>
        [SerializeField]private ClientSocialCharInfo _info;
        
        [DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("info", Order=1)]
        public ClientSocialCharInfo info
        {
            get { return _info; }
            set { _info = value; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
    
    /// <summary>
    /// Carries the same nested ClientSocialCharInfo as FriendInfo plus an int requiretime under tag
    /// 2.
    /// </summary>
    [global::ProtoBuf.ProtoContract (Name = @"FriendrequireInfo")]
    [global::System.Xml.Serialization.XmlType (TypeName = "FriendrequireInfo")]
    [Serializable]
    public class FriendrequireInfo : global::ProtoBuf.IExtensible
    {
        public FriendrequireInfo() {}
        
        /// <summary>
        /// Like FriendInfo.info, this stays null when tag 1 is absent.
        /// </summary>
        [SerializeField]private ClientSocialCharInfo _info;
        
        [DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("info", Order=1)]
        public ClientSocialCharInfo info
        {
            get { return _info; }
            set { _info = value; }
        }
        
        /// <summary>
        /// requiretime defaults to 0 and is skipped on write when it is 0.
        /// </summary>
        [SerializeField]private int _requiretime;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"requiretime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("requiretime", Order=2)]
        public int requiretime
        {
            get { return _requiretime; }
            set { _requiretime = value; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
    
    /// <summary>
    /// Six optional fields. The attribute order here differs from other classes, but attribute
    /// order has no effect on serialization.
    /// </summary>
    [global::System.Xml.Serialization.XmlType (TypeName = "BattleRankSingle")]
    [global::ProtoBuf.ProtoContract (Name = @"BattleRankSingle")]
    [Serializable]
    public class BattleRankSingle : global::ProtoBuf.IExtensible
    {
        public BattleRankSingle() {}
        
        [SerializeField]private int _charid;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"charid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("charid", Order=1)]
        public int charid
        {
            get { return _charid; }
            set { _charid = value; }
        }
        
        [SerializeField]private string _name = string.Empty;
        
        [DefaultValue("")]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("name", Order=2)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        [SerializeField]private int _level;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("level", Order=3)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        
        [SerializeField]private int _cup;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"cup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("cup", Order=4)]
        public int cup
        {
            get { return _cup; }
            set { _cup = value; }
        }
        
        [SerializeField]private int _rank;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("rank", Order=5)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }
        
        /// <summary>
        /// changerank is a plain int. If it holds a negative number, its TwosComplement varint
        /// takes ten bytes, whereas small positive values take one or two.
        /// </summary>
        [SerializeField]private int _changerank;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"changerank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("changerank", Order=6)]
        public int changerank
        {
            get { return _changerank; }
            set { _changerank = value; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
    
    /// <summary>
    /// Holds eight tagged fields, including a repeated kvs list at tag 7 and a color at tag 8.
    /// </summary>
    [global::System.Xml.Serialization.XmlType (TypeName = "ClientCharPubInfo")]
    [global::ProtoBuf.ProtoContract (Name = @"ClientCharPubInfo")]
    [Serializable]
    public class ClientCharPubInfo : global::ProtoBuf.IExtensible
    {
        public ClientCharPubInfo() {}
        
        [SerializeField]private int _charid;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"charid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("charid", Order=1)]
        public int charid
        {
            get { return _charid; }
            set { _charid = value; }
        }
        
        [SerializeField]private string _name = string.Empty;
        
        [DefaultValue("")]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("name", Order=2)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        [SerializeField]private Sex _sex;
        
        [DefaultValue(Sex.enmSex_None)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("sex", Order=3)]
        public Sex sex
        {
            get { return _sex; }
            set { _sex = value; }
        }
        
        [SerializeField]private Profession _profession;
        
        [DefaultValue(Profession.enmProfession_None)]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"profession", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("profession", Order=4)]
        public Profession profession
        {
            get { return _profession; }
            set { _profession = value; }
        }
        
        /// <summary>
        /// pattern starts as string.Empty, matching DefaultValue(""), so an absent tag 5 reads back
        /// as "" and an empty pattern is not written.
        /// </summary>
        [SerializeField]private string _pattern = string.Empty;
        
        [DefaultValue("")]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"pattern", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("pattern", Order=5)]
        public string pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }
        
        [SerializeField]private int _cups;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"cups", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("cups", Order=6)]
        public int cups
        {
            get { return _cups; }
            set { _cups = value; }
        }
        
        /// <summary>
        /// kvs starts as an empty list, so a new instance never holds null here. protobuf-net adds
        /// each incoming element to the existing list. Deserializing into a fresh object yields
        /// exactly the received pairs, but merging into an object that already has pairs appends to
        /// them. The list does not merge duplicate keys.
        /// </summary>
        [SerializeField]private List<ClientKeyValue> _kvs = new List<ClientKeyValue>();
        
        /// <summary>
        /// The member has no DefaultValue and no IsRequired. An empty list writes nothing, and each
        /// element is written as its own tag 7 submessage.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, Name=@"kvs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("kvs", Order=7)]
        public List<ClientKeyValue> kvs
        {
            get { return _kvs; }
            set { _kvs = value; }
        }
        
        /// <summary>
        /// color sits at tag 8 after the list; the tag order fixes its position in XML as well.
        /// </summary>
        [SerializeField]private int _color;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("color", Order=8)]
        public int color
        {
            get { return _color; }
            set { _color = value; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
    
    /// <summary>
    /// Holds a charid and a long creattime, two ClientKeyValue or int lists, a setting string and a
    /// guidetype.
    /// </summary>
    [global::ProtoBuf.ProtoContract (Name = @"ClientCharPriInfo")]
    [global::System.Xml.Serialization.XmlType (TypeName = "ClientCharPriInfo")]
    [Serializable]
    public class ClientCharPriInfo : global::ProtoBuf.IExtensible
    {
        public ClientCharPriInfo() {}
        
        [SerializeField]private int _charid;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"charid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("charid", Order=1)]
        public int charid
        {
            get { return _charid; }
            set { _charid = value; }
        }
        
        /// <summary>
        /// creattime is a long with a default of 0, so a 0 is not written and an absent tag 2 reads
        /// back as 0.
        /// </summary>
        [SerializeField]private long _creattime;
        
        [DefaultValue(default(long))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"creattime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("creattime", Order=2)]
        public long creattime
        {
            get { return _creattime; }
            set { _creattime = value; }
        }
        
        /// <summary>
        /// Follows the same append-on-read behaviour as ClientCharPubInfo.kvs, starting from an
        /// empty list.
        /// </summary>
        [SerializeField]private List<ClientKeyValue> _kvs = new List<ClientKeyValue>();
        
        [global::ProtoBuf.ProtoMember(3, Name=@"kvs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("kvs", Order=3)]
        public List<ClientKeyValue> kvs
        {
            get { return _kvs; }
            set { _kvs = value; }
        }
        
        /// <summary>
        /// guide has no IsPacked setting, so each element is written with its own tag. A list of
        /// [3, 5] becomes two separate tag-4 varints, and reading them appends 3 and then 5 to
        /// whatever the list already holds.
        /// </summary>
        [SerializeField]private List<int> _guide = new List<int>();
        
        [global::ProtoBuf.ProtoMember(4, Name=@"guide", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("guide", Order=4)]
        public List<int> guide
        {
            get { return _guide; }
            set { _guide = value; }
        }
        
        /// <summary>
        /// setting starts as string.Empty and is left off the wire while it stays empty.
        /// </summary>
        [SerializeField]private string _setting = string.Empty;
        
        [DefaultValue("")]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"setting", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("setting", Order=5)]
        public string setting
        {
            get { return _setting; }
            set { _setting = value; }
        }
        
        [SerializeField]private int _guidetype;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"guidetype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("guidetype", Order=6)]
        public int guidetype
        {
            get { return _guidetype; }
            set { _guidetype = value; }
        }
        
        /// <summary>
        /// openedfunc is encoded the same way as guide: unpacked, one tag per int, and appended on
        /// read.
        /// </summary>
        [SerializeField]private List<int> _openedfunc = new List<int>();
        
        [global::ProtoBuf.ProtoMember(7, Name=@"openedfunc", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("openedfunc", Order=7)]
        public List<int> openedfunc
        {
            get { return _openedfunc; }
            set { _openedfunc = value; }
        }
    
        /// <summary>
        /// Unknown-field store. It is created lazily and replayed when the object is serialized
        /// again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
    
    /// <summary>
    /// Four optional ints: attrtype, value, value2 and attrid. Each defaults to 0 and is omitted
    /// when it is 0, so an all-zero instance encodes as an empty body.
    /// </summary>
    [global::System.Xml.Serialization.XmlType (TypeName = "ClientAttrInfo")]
    [global::ProtoBuf.ProtoContract (Name = @"ClientAttrInfo")]
    [Serializable]
    public class ClientAttrInfo : global::ProtoBuf.IExtensible
    {
        public ClientAttrInfo() {}
        
        [SerializeField]private int _attrtype;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"attrtype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("attrtype", Order=1)]
        public int attrtype
        {
            get { return _attrtype; }
            set { _attrtype = value; }
        }
        
        /// <summary>
        /// _value backs the property named value. As in ClientKeyValue, the setter's value keyword
        /// is the incoming argument.
        /// </summary>
        [SerializeField]private int _value;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("value", Order=2)]
        public int value
        {
            get { return _value; }
            set { _value = value; }
        }
        
        [SerializeField]private int _value2;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"value2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("value2", Order=3)]
        public int value2
        {
            get { return _value2; }
            set { _value2 = value; }
        }
        
        [SerializeField]private int _attrid;
        
        [DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"attrid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("attrid", Order=4)]
        public int attrid
        {
            get { return _attrid; }
            set { _attrid = value; }
        }
    
        /// <summary>
        /// Unknown-field store for attribute messages. It stays null until protobuf-net requests it
        /// with createIfMissing set to true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  
    }
}
