/*
 * Defines the protobuf-net contracts for the friend and social exchange, made up of request
 * classes and push classes. Each request carries a kChar id and at most one key, which is a player
 * id, a function id or a search keyword. Each push returns one record or a list of records. Every
 * class whose name starts with Message puts its id at tag 1, and the field initializer already
 * names that message's own kind, so a new instance is tagged before anything else is set. Nested
 * records fill in the payloads, and FriendStarInfo holds a list of FriendBossInfo. Each class
 * keeps the fields it does not know in its own extension slot, and a quest target enum for the
 * same serializer closes the file.
 */
namespace pelvavio.game
{
    using System.ComponentModel;
    using ProtoBuf;
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// Reply to MessageReqFriendBaseInfo: the friend and request counts.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessagePushFriendBaseInfo"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessagePushFriendBaseInfo")]
    public class MessagePushFriendBaseInfo : IExtensible
    {
        /// <summary>
        /// Holds fields whose tags this contract does not declare. protobuf-net fills it while
        /// reading and writes its contents back when the same object is serialized again. It stays
        /// null until such a field arrives or an extension is asked for with createIfMissing set.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// SerializeField lets Unity serialize the private field and show it in the inspector.
        /// protobuf-net goes through the public property instead, because the ProtoMember attribute
        /// sits there.
        /// </summary>
        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_PushFriendBaseInfo_C;

        /// <summary>
        /// The DefaultValue must equal the field initializer. protobuf-net skips a non-required
        /// member that holds its DefaultValue, and the reader then keeps its own initializer. An
        /// unchanged id therefore sends no tag 1 and still decodes as the same kind. If the two
        /// drifted apart, an id equal to the DefaultValue would be dropped and would arrive as the
        /// initializer.
        /// </summary>
        [DefaultValue(kChar.kMessageChar_PushFriendBaseInfo_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private FriendBaseInfo _info;

        /// <summary>
        /// With a null DefaultValue, a null info writes nothing, and a push without tag 2 leaves
        /// info null. Readers must check it before they use it.
        /// </summary>
        [DefaultValue(null), ProtoMember(2, IsRequired=false, Name="info", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("info", Order=2)]
        public  FriendBaseInfo info
        {
            get { return _info; }
            set { _info = value; }
        }

        /// <summary>
        /// The serializer calls this explicit implementation, not game code. With createIfMissing
        /// false it returns the stored extension or null. With true it creates one on first use.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            // The field is passed by ref so that the helper can store a newly created extension
            // back into this instance.
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Id-only request for the friend list.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageReqFriendList"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageReqFriendList")]
    public class MessageReqFriendList : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqFriendList_C;

        /// <summary>
        /// The id is the only member and is normally left at its DefaultValue, so this request
        /// encodes to an empty body. That body on its own cannot be told apart from any other
        /// id-only request left at its default.
        /// </summary>
        [DefaultValue(kChar.kMessageChar_ReqFriendList_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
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
    /// Reply to MessageReqFriendList: every friend of the player.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessagePushFriendList"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessagePushFriendList")]
    public class MessagePushFriendList : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_PushFriendList_C;

        [DefaultValue(kChar.kMessageChar_PushFriendList_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private List<FriendInfo> _list = new List<FriendInfo>();

        /// <summary>
        /// Repeated members take no DefaultValue. An empty list writes no tag 2, and each incoming
        /// tag 2 entry is appended to the list the object already holds. A player with no friends
        /// therefore decodes to the empty list from the initializer, not to null.
        /// </summary>
        [ProtoMember(2, Name="list", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("list", Order=2)]
        public List<FriendInfo> list
        {
            get { return _list; }
            // Replacing the list drops the instance from the initializer. Deserialization appends
            // to whichever list is set at that moment, so a list assigned before reading keeps its
            // old entries.
            set { _list = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Id-only request for the pending friend requests.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageReqFriendRequireList"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageReqFriendRequireList")]
    public class MessageReqFriendRequireList : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqFriendRequireList_C;

        /// <summary>
        /// DataFormat.TwosComplement writes the enum's numeric value as a plain varint. This is the
        /// same for every id member in the file.
        /// </summary>
        [DefaultValue(kChar.kMessageChar_ReqFriendRequireList_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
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
    /// Reply to MessageReqFriendRequireList: the pending friend requests.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessagePushFriendRequireList"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessagePushFriendRequireList")]
    public class MessagePushFriendRequireList : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_PushFriendRequireList_C;

        [DefaultValue(kChar.kMessageChar_PushFriendRequireList_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private List<FriendrequireInfo> _list = new List<FriendrequireInfo>();

        /// <summary>
        /// protobuf-net keeps repeated entries in the order they were written, so the requests come
        /// out in the sender's order. Each FriendrequireInfo is a length-prefixed sub-message under
        /// tag 2.
        /// </summary>
        [ProtoMember(2, Name="list", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("list", Order=2)]
        public List<FriendrequireInfo> list
        {
            get { return _list; }
            set { _list = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Asks the player CharID to become a friend.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageReqFriendRequire"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageReqFriendRequire")]
    public class MessageReqFriendRequire : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqFriendRequire_C;

        [DefaultValue(kChar.kMessageChar_ReqFriendRequire_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private int _CharID;

        /// <summary>
        /// A CharID of 0 equals the DefaultValue and is not written, so the receiver cannot tell an
        /// explicit 0 from a missing one. For example, CharID 300 costs three bytes: key 16, which
        /// is tag 2 shifted left by three bits, then the varint bytes 0xAC 0x02. A negative id
        /// sign-extends to ten varint bytes.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="CharID", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("CharID", Order=2)]
        public  int CharID
        {
            get { return _CharID; }
            set { _CharID = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Answers the request of CharID; Accept is 1 to accept and 0 to refuse.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageReqFriendRequireAccept"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageReqFriendRequireAccept")]
    public class MessageReqFriendRequireAccept : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqFriendRequireAccept_C;

        [DefaultValue(kChar.kMessageChar_ReqFriendRequireAccept_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private int _CharID;

        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="CharID", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("CharID", Order=2)]
        public  int CharID
        {
            get { return _CharID; }
            set { _CharID = value; }
        }

        [global::UnityEngine.SerializeField()]
        private int _Accept;

        /// <summary>
        /// A refusal, 0, equals the DefaultValue, so only id and CharID go out. Accepting with 1
        /// adds two bytes: key 24 for tag 3 and then the value byte. The setter stores any int, so
        /// values other than 0 and 1 reach the wire unchanged.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(3, IsRequired=false, Name="Accept", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("Accept", Order=3)]
        public  int Accept
        {
            get { return _Accept; }
            set { _Accept = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Asks for another player's details, answered by MessagePushOtherPlayerInfo.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageReqOtherPlayerInfo"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageReqOtherPlayerInfo")]
    public class MessageReqOtherPlayerInfo : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqOtherPlayerInfo_C;

        [DefaultValue(kChar.kMessageChar_ReqOtherPlayerInfo_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private int _CharID;

        /// <summary>
        /// When CharID is left at 0, the request body is at most the id field, because tag 2 is
        /// omitted by the default rule.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="CharID", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("CharID", Order=2)]
        public  int CharID
        {
            get { return _CharID; }
            set { _CharID = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Another player's details, pushed in answer to MessageReqOtherPlayerInfo.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessagePushOtherPlayerInfo"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessagePushOtherPlayerInfo")]
    public class MessagePushOtherPlayerInfo : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_PushOtherPlayerInfo_C;

        [DefaultValue(kChar.kMessageChar_PushOtherPlayerInfo_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private OtherPlayerInfo _info;

        /// <summary>
        /// A push without tag 2 leaves info null, as with the other nullable records here. The
        /// player fields live inside OtherPlayerInfo, not in this message.
        /// </summary>
        [DefaultValue(null), ProtoMember(2, IsRequired=false, Name="info", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("info", Order=2)]
        public  OtherPlayerInfo info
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
    /// Searches players by name.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageReqPlayerSearch"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageReqPlayerSearch")]
    public class MessageReqPlayerSearch : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqPlayerSearch_C;

        [DefaultValue(kChar.kMessageChar_ReqPlayerSearch_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private string _Keyword = "";

        /// <summary>
        /// An empty keyword equals the DefaultValue and is not sent, and a missing tag 2 decodes
        /// back to the empty string from the initializer. Strings go out as UTF-8 with a length
        /// prefix. A keyword of two characters above U+07FF therefore takes six bytes of text.
        /// </summary>
        [DefaultValue(""), ProtoMember(2, IsRequired=false, Name="Keyword", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("Keyword", Order=2)]
        public  string Keyword
        {
            get { return _Keyword; }
            set { _Keyword = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Reply to MessageReqPlayerSearch: the players found.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessagePushPlayerSearch"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessagePushPlayerSearch")]
    public class MessagePushPlayerSearch : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_PushPlayerSearch_C;

        [DefaultValue(kChar.kMessageChar_PushPlayerSearch_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private List<ClientSocialCharInfo> _info = new List<ClientSocialCharInfo>();

        /// <summary>
        /// The result list starts empty. A search with no hits writes no tag 2 and decodes to an
        /// empty list, not to null.
        /// </summary>
        [ProtoMember(2, Name="info", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("info", Order=2)]
        public List<ClientSocialCharInfo> info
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
    /// Removes CharID from the friend list.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageReqDelPlayerInfo"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageReqDelPlayerInfo")]
    public class MessageReqDelPlayerInfo : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqDelPlayer_C;

        [DefaultValue(kChar.kMessageChar_ReqDelPlayer_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private int _CharID;

        /// <summary>
        /// This works like the other CharID members: 0 is omitted, and the value is a plain varint
        /// under tag 2.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="CharID", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("CharID", Order=2)]
        public  int CharID
        {
            get { return _CharID; }
            set { _CharID = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Tells the server that the system funcID is unlocked.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageReqOpenFunc"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageReqOpenFunc")]
    public class MessageReqOpenFunc : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqOpenFunc_C;

        [DefaultValue(kChar.kMessageChar_ReqOpenFunc_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private int _funcID;

        /// <summary>
        /// A funcID of 0 is not written and reads back as 0, so 0 cannot be sent as a value
        /// distinct from absence.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="funcID", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("funcID", Order=2)]
        public  int funcID
        {
            get { return _funcID; }
            set { _funcID = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Asks for a friend's stars, answered by MessageFriendStarRet.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="MessageFriendStarReq"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="MessageFriendStarReq")]
    public class MessageFriendStarReq : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private kChar _id = kChar.kMessageChar_ReqFriendStar_C;

        [DefaultValue(kChar.kMessageChar_ReqFriendStar_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("id", Order=1)]
        public  kChar id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::UnityEngine.SerializeField()]
        private int _charid;

        /// <summary>
        /// On the binary wire only tag 2 counts. The lower-case Name spelling matters for XML and
        /// schema export, not for protobuf encoding.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="charid", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("charid", Order=2)]
        public  int charid
        {
            get { return _charid; }
            set { _charid = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Another player as shown when inspecting him: name, class, level, outfit and equipment.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="OtherPlayerInfo"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="OtherPlayerInfo")]
    public class OtherPlayerInfo : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private int _charid;

        /// <summary>
        /// This record is nested, not a top-level message, so it has no kChar id, and its player
        /// key takes tag 1 itself.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(1, IsRequired=false, Name="charid", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("charid", Order=1)]
        public  int charid
        {
            get { return _charid; }
            set { _charid = value; }
        }

        [global::UnityEngine.SerializeField()]
        private string _name = "";

        [DefaultValue(""), ProtoMember(2, IsRequired=false, Name="name", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("name", Order=2)]
        public  string name
        {
            get { return _name; }
            set { _name = value; }
        }

        [global::UnityEngine.SerializeField()]
        private Sex _sex = Sex.enmSex_None;

        /// <summary>
        /// sex and profession default to their None members. A record whose enums are still None
        /// writes neither tag 3 nor tag 4, and the reader sees None again.
        /// </summary>
        [DefaultValue(Sex.enmSex_None), ProtoMember(3, IsRequired=false, Name="sex", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("sex", Order=3)]
        public  Sex sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        [global::UnityEngine.SerializeField()]
        private Profession _profession = Profession.enmProfession_None;

        [DefaultValue(Profession.enmProfession_None), ProtoMember(4, IsRequired=false, Name="profession", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("profession", Order=4)]
        public  Profession profession
        {
            get { return _profession; }
            set { _profession = value; }
        }

        [global::UnityEngine.SerializeField()]
        private int _level;

        [DefaultValue(default(int)), ProtoMember(5, IsRequired=false, Name="level", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("level", Order=5)]
        public  int level
        {
            get { return _level; }
            set { _level = value; }
        }

        [global::UnityEngine.SerializeField()]
        private List<int> _avatar = new List<int>();

        /// <summary>
        /// Without IsPacked, each avatar entry is written with its own key. For example, three
        /// values below 128 cost two bytes each, which is key 48 plus one value byte, giving six
        /// bytes in all.
        /// </summary>
        [ProtoMember(6, Name="avatar", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("avatar", Order=6)]
        public List<int> avatar
        {
            get { return _avatar; }
            set { _avatar = value; }
        }

        [global::UnityEngine.SerializeField()]
        private List<ClientItemInfo> _equip = new List<ClientItemInfo>();

        /// <summary>
        /// Each ClientItemInfo is a separate length-prefixed sub-message under tag 7, and the
        /// entries keep their written order.
        /// </summary>
        [ProtoMember(7, Name="equip", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("equip", Order=7)]
        public List<ClientItemInfo> equip
        {
            get { return _equip; }
            set { _equip = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// One star of a friend; unlocked is 0 while the star is locked.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="FriendStarInfo"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="FriendStarInfo")]
    public class FriendStarInfo : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private int _starid;

        [DefaultValue(default(int)), ProtoMember(1, IsRequired=false, Name="starid", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("starid", Order=1)]
        public  int starid
        {
            get { return _starid; }
            set { _starid = value; }
        }

        [global::UnityEngine.SerializeField()]
        private int _unlocked;

        /// <summary>
        /// A locked star, with unlocked at 0, matches the DefaultValue and sends no tag 2. Any
        /// other value is written as it stands.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="unlocked", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("unlocked", Order=2)]
        public  int unlocked
        {
            get { return _unlocked; }
            set { _unlocked = value; }
        }

        [global::UnityEngine.SerializeField()]
        private int _scence;

        /// <summary>
        /// This is a plain int under tag 3 and is omitted when it is 0.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(3, IsRequired=false, Name="scence", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("scence", Order=3)]
        public  int scence
        {
            get { return _scence; }
            set { _scence = value; }
        }

        [global::UnityEngine.SerializeField()]
        private List<FriendBossInfo> _boss = new List<FriendBossInfo>();

        /// <summary>
        /// Each FriendBossInfo is a nested sub-message under tag 4. A star with no slots writes
        /// nothing here and decodes to the empty list from the initializer.
        /// </summary>
        [ProtoMember(4, Name="boss", DataFormat=DataFormat.Default), global::System.Xml.Serialization.XmlElement("boss", Order=4)]
        public List<FriendBossInfo> boss
        {
            get { return _boss; }
            set { _boss = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// A boss slot of a friend's star; bossid 0 is an empty slot and -1 a locked one.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="FriendBossInfo"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="FriendBossInfo")]
    public class FriendBossInfo : IExtensible
    {
        private IExtension extensionObject;

        [global::UnityEngine.SerializeField()]
        private int _bossid;

        /// <summary>
        /// An empty slot, with bossid at 0, sends no tag 1 at all. Under TwosComplement, a bossid
        /// of -1 sign-extends to ten varint bytes, so one locked slot costs eleven bytes with its
        /// key.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(1, IsRequired=false, Name="bossid", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("bossid", Order=1)]
        public  int bossid
        {
            get { return _bossid; }
            set { _bossid = value; }
        }

        [global::UnityEngine.SerializeField()]
        private int _bosslevel;

        /// <summary>
        /// bosslevel is omitted when it is 0, so a slot whose level is 0 sends at most its bossid.
        /// </summary>
        [DefaultValue(default(int)), ProtoMember(2, IsRequired=false, Name="bosslevel", DataFormat=DataFormat.TwosComplement), global::System.Xml.Serialization.XmlElement("bosslevel", Order=2)]
        public  int bosslevel
        {
            get { return _bosslevel; }
            set { _bosslevel = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Kinds of quest target in the task table's target column.
    /// </summary>
    [ProtoContract(Name="QuestTargetType"), global::System.Xml.Serialization.XmlTypeAttribute(TypeName="QuestTargetType")]
    public enum QuestTargetType
    {
        /// <summary>
        /// The Value in ProtoEnum sets the number written on the wire. Each one here equals its C#
        /// constant, so casting to int gives the wire number. No member has the value 1.
        /// </summary>
        [ProtoEnum(Name="Others", Value=0)]
        Others = 0,
        [ProtoEnum(Name="WaitQuestPeriodTimeOut", Value=2)]
        WaitQuestPeriodTimeOut = 2,
        /// <summary>
        /// This member's value, 3, is both its C# value and its wire number, and the serializer
        /// matches on it, so renumbering the member would change what is sent.
        /// </summary>
        [ProtoEnum(Name="SpecialActivityTimeOutProcessNumGreateEqualnto", Value=3)]
        SpecialActivityTimeOutProcessNumGreateEqualnto = 3,
    }
}
