/*
 * Defines the data messages of a mail feature, two test messages and a generic response, as plain
 * data holders that protobuf-net, XmlSerializer and Unity's serializer can each read and write.
 * Every class pairs public properties with private [SerializeField] backing fields. The properties
 * carry the protobuf field numbers and XML element order, and the field initializers set the
 * values a new instance starts with. MailInfo is the shared record: five of the message types wrap
 * one, and MessageGetAllMailRet carries a list of them. Most message types preset their id to
 * their own enum constant, and every class keeps a protobuf-net extension object so that fields it
 * does not declare survive a read followed by a write.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using ProtoBuf;
namespace pelvavio.game
{
    /// <summary>
    /// One mail entry as carried inside the mail messages, with protobuf field numbers 1 to 9 and
    /// matching XML Order values. The field numbers, not the property names, identify each value on
    /// the wire, so renumbering a member makes data written before the change, or by a peer still
    /// using the old numbers, load into the wrong field or be dropped.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MailInfo")]
    [XmlType(TypeName = "MailInfo")]
    public class MailInfo : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a negative id takes ten bytes on the
        /// wire. Because the member is optional with DefaultValue 0, protobuf-net leaves an id of 0
        /// out entirely, and a reader then keeps the field's initial 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [XmlElement(@"id", Order = 1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// The only MailInfo member marked required and given no DefaultValue, so protobuf-net does
        /// not skip it for matching a default; unlike sender and content, its backing field starts
        /// as null rather than an empty string.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement(@"title", Order = 2)]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }
        /// <summary>
        /// The DefaultValue of "" matches the string.Empty initializer below, so an unset sender is
        /// omitted from the protobuf output and comes back as "" rather than null after a round
        /// trip.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"sender", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        [XmlElement(@"sender", Order = 3)]
        public string sender
        {
            get { return _sender; }
            set { _sender = value; }
        }
        /// <summary>
        /// Same encoding rules as id: optional, TwosComplement, and left out of the output when it
        /// is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"recv_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [XmlElement(@"recv_id", Order = 4)]
        public int recv_id
        {
            get { return _recv_id; }
            set { _recv_id = value; }
        }
        /// <summary>
        /// Like sender, an empty content string is not written, and a reader that finds no content
        /// field keeps the string.Empty it was constructed with.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        [XmlElement(@"content", Order = 5)]
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }
        /// <summary>
        /// A nested MailReward, written as a length-prefixed sub-message; with DefaultValue(null),
        /// a mail without a reward writes nothing for field 6 and reads back as null, so readers
        /// must check for null before using it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [XmlElement(@"reward", Order = 6)]
        public pelvavio.game.MailReward reward
        {
            get { return _reward; }
            set { _reward = value; }
        }
        /// <summary>
        /// Enum members use TwosComplement, so the enum's underlying integer goes on the wire;
        /// reordering or renumbering the MailStatus constants changes the meaning of data already
        /// stored or sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(pelvavio.game.MailStatus.kMailStatusUnread)]
        [XmlElement(@"status", Order = 7)]
        public pelvavio.game.MailStatus status
        {
            get { return _status; }
            set { _status = value; }
        }
        /// <summary>
        /// Encoded like status, as the integer value of a MailRewardStatus constant.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"reward_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(pelvavio.game.MailRewardStatus.kRewardUngot)]
        [XmlElement(@"reward_status", Order = 8)]
        public pelvavio.game.MailRewardStatus reward_status
        {
            get { return _reward_status; }
            set { _reward_status = value; }
        }
        /// <summary>
        /// A 64-bit value written as a varint; the optional flag with DefaultValue 0 means a zero
        /// value is omitted and reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"create_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        [XmlElement(@"create_time", Order = 9)]
        public long create_time
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        /// <summary>
        /// Unity serializes these private fields by name, so renaming one loses its value in assets
        /// and scenes already saved, even though the protobuf and XML names come from the
        /// attributes above and would not change.
        /// </summary>
        [SerializeField]
        private int _id = (int)default(int);
        [SerializeField]
        private string _title = default(string);
        /// <summary>
        /// The initializer of string.Empty here and on _content keeps these strings non-null on a
        /// fresh instance, in step with their DefaultValue of "".
        /// </summary>
        [SerializeField]
        private string _sender = string.Empty;
        [SerializeField]
        private int _recv_id = (int)default(int);
        [SerializeField]
        private string _content = string.Empty;
        [SerializeField]
        private pelvavio.game.MailReward _reward = default(pelvavio.game.MailReward);
        [SerializeField]
        private pelvavio.game.MailStatus _status = default(pelvavio.game.MailStatus);
        [SerializeField]
        private pelvavio.game.MailRewardStatus _reward_status = default(pelvavio.game.MailRewardStatus);
        [SerializeField]
        private long _create_time = (long)default(long);
        /// <summary>
        /// Holds protobuf-net's store of unknown fields for this instance; it stays null until
        /// protobuf-net asks for it with createIfMissing set, which happens when an unknown field
        /// is met during a read.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit IExtensible implementation that hands the field by reference to
        /// Extensible.GetExtensionObject, so the library can create the store lazily and write it
        /// back into this instance.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Wraps one MailInfo under message constant kMessageMail_SendToRecv_S; it shares its layout
    /// with MessageSendToAllNtf, and only the preset id tells the two apart.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageSendToRecvNtf")]
    [XmlType(TypeName = "MessageSendToRecvNtf")]
    public class MessageSendToRecvNtf : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// DefaultValue and the field initializer name the same constant, so protobuf-net omits the
        /// id when it still holds that constant, and a reader's newly constructed instance supplies
        /// the constant again.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_SendToRecv_S)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Optional sub-message: when mail is null nothing is written for field 2, and a reader
        /// that gets no field 2 leaves mail as null.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"mail", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [XmlElement(@"mail", Order = 2)]
        public pelvavio.game.MailInfo mail
        {
            get { return _mail; }
            set { _mail = value; }
        }

        /// <summary>
        /// The initializer is what gives a new instance its message id; if it ever stopped matching
        /// the DefaultValue attribute, an id left at the constant could be skipped on write yet be
        /// read back as a different value.
        /// </summary>
        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_SendToRecv_S;
        [SerializeField]
        private pelvavio.game.MailInfo _mail = default(pelvavio.game.MailInfo);
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Same layout as MessageSendToRecvNtf, field for field, but preset to
    /// kMessageMail_SendToAll_S.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageSendToAllNtf")]
    [XmlType(TypeName = "MessageSendToAllNtf")]
    public class MessageSendToAllNtf : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Omitted from the protobuf output while it equals kMessageMail_SendToAll_S, for the same
        /// reason as in MessageSendToRecvNtf.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_SendToAll_S)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"mail", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [XmlElement(@"mail", Order = 2)]
        public pelvavio.game.MailInfo mail
        {
            get { return _mail; }
            set { _mail = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_SendToAll_S;
        [SerializeField]
        private pelvavio.game.MailInfo _mail = default(pelvavio.game.MailInfo);
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Carries only its id, preset to kMessageMail_GetAllMail_C, so the type of the message is its
    /// whole content.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageGetAllMailReq")]
    [XmlType(TypeName = "MessageGetAllMailReq")]
    public class MessageGetAllMailReq : global::ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_GetAllMail_C)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_GetAllMail_C;
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Pairs a kMessageMail_GetAllMail_S id with any number of MailInfo entries in field 2.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageGetAllMailRet")]
    [XmlType(TypeName = "MessageGetAllMailRet")]
    public class MessageGetAllMailRet : global::ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_GetAllMail_S)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// A repeated field: each MailInfo is written as its own field-2 sub-message, an empty list
        /// writes nothing, and XmlSerializer emits one mails element per entry with no wrapping
        /// element.
        /// </summary>
        [ProtoBuf.ProtoMember(2, Name = @"mails", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement(@"mails", Order = 2)]
        public List<MailInfo> mails
        {
            get { return _mails; }
            set { _mails = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_GetAllMail_S;
        /// <summary>
        /// The list is created up front, so mails is never null on a new instance; protobuf-net
        /// adds entries read from the stream to an existing list, so reading into an instance that
        /// already has entries appends to them.
        /// </summary>
        [SerializeField]
        private List<MailInfo> _mails = new List<MailInfo>();
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Names one mail by number, preset to kMessageMail_ReadMail_C; MessageDelMailReq and
    /// MessageGetRewardReq share its exact layout, and only the preset id tells the three apart.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageReadMailReq")]
    [XmlType(TypeName = "MessageReadMailReq")]
    public class MessageReadMailReq : global::ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_ReadMail_C)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Required, so the number is written even when it is 0. It is a uint while MailInfo.id is
        /// an int, so a value copied from MailInfo.id needs a cast; for example, an id of -1 cast
        /// to uint becomes 4294967295.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"mail_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement(@"mail_id", Order = 2)]
        public uint mail_id
        {
            get { return _mail_id; }
            set { _mail_id = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_ReadMail_C;
        [SerializeField]
        private uint _mail_id = (uint)default(uint);
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Returns one MailInfo under kMessageMail_ReadMail_S, laid out like the send notifications.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageReadMailRet")]
    [XmlType(TypeName = "MessageReadMailRet")]
    public class MessageReadMailRet : global::ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_ReadMail_S)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Optional and null by default; when the reply carries no mail, readers see null here.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"mail", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [XmlElement(@"mail", Order = 2)]
        public pelvavio.game.MailInfo mail
        {
            get { return _mail; }
            set { _mail = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_ReadMail_S;
        [SerializeField]
        private pelvavio.game.MailInfo _mail = default(pelvavio.game.MailInfo);
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Same two fields as MessageReadMailReq, preset to kMessageMail_DelMail_C.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageDelMailReq")]
    [XmlType(TypeName = "MessageDelMailReq")]
    public class MessageDelMailReq : global::ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_DelMail_C)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Required uint, written even when 0, with the same int-to-uint cast concern as in
        /// MessageReadMailReq.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"mail_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement(@"mail_id", Order = 2)]
        public uint mail_id
        {
            get { return _mail_id; }
            set { _mail_id = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_DelMail_C;
        [SerializeField]
        private uint _mail_id = (uint)default(uint);
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Same two fields as MessageReadMailReq, preset to kMessageMail_GetReward_C; DefaultValue is
    /// the same attribute as DefaultValueAttribute, used here in its short form.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageGetRewardReq")]
    [XmlType(TypeName = "MessageGetRewardReq")]
    public class MessageGetRewardReq : global::ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(pelvavio.game.kMail.kMessageMail_GetReward_C)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Required uint mail number, encoded as a plain varint.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"mail_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement(@"mail_id", Order = 2)]
        public uint mail_id
        {
            get { return _mail_id; }
            set { _mail_id = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_GetReward_C;
        [SerializeField]
        private uint _mail_id = (uint)default(uint);
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Carries only the id kMessageMail_NewMail_S, so the message holds nothing beyond its type;
    /// since that id equals its DefaultValue, the serialized body is normally empty.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageNewMailNtf")]
    [XmlType(TypeName = "MessageNewMailNtf")]
    public class MessageNewMailNtf : global::ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_NewMail_S)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_NewMail_S;
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Carries a MailInfo under kMessageMail_GM_AddGlobalMail_C; the type name is used exactly as
    /// written in both the protobuf contract and the XML type name, so changing its spelling
    /// changes the schema name.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageGMAddGlbalMailReq")]
    [XmlType(TypeName = "MessageGMAddGlbalMailReq")]
    public class MessageGMAddGlbalMailReq : global::ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_GM_AddGlobalMail_C)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Marked required with no DefaultValue, unlike the optional mail fields elsewhere in this
        /// file, so a mail set here is written on every serialization; the backing field still
        /// starts as null.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"mail", DataFormat = ProtoBuf.DataFormat.Default)]
        [XmlElement(@"mail", Order = 2)]
        public pelvavio.game.MailInfo mail
        {
            get { return _mail; }
            set { _mail = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_GM_AddGlobalMail_C;
        [SerializeField]
        private pelvavio.game.MailInfo _mail = default(pelvavio.game.MailInfo);
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Holds only the id kMessageMail_GM_AddGlobalMail_S and no other data.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageGMAddGlbalMailRet")]
    [XmlType(TypeName = "MessageGMAddGlbalMailRet")]
    public class MessageGMAddGlbalMailRet : global::ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_GM_AddGlobalMail_S)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_GM_AddGlobalMail_S;
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Same layout as MessageGMAddGlbalMailReq, a required MailInfo in field 2, preset to
    /// kMessageMail_GM_SendMail_C.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageGMSendMailReq")]
    [XmlType(TypeName = "MessageGMSendMailReq")]
    public class MessageGMSendMailReq : global::ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_GM_SendMail_C)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Required sub-message; it starts as null, so the MailInfo has to be set before the
        /// message is useful.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"mail", DataFormat = ProtoBuf.DataFormat.Default)]
        [XmlElement(@"mail", Order = 2)]
        public pelvavio.game.MailInfo mail
        {
            get { return _mail; }
            set { _mail = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_GM_SendMail_C;
        [SerializeField]
        private pelvavio.game.MailInfo _mail = default(pelvavio.game.MailInfo);
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Holds only the id kMessageMail_GM_SendMail_S and no other data.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageGMSendMailRet")]
    [XmlType(TypeName = "MessageGMSendMailRet")]
    public class MessageGMSendMailRet : global::ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_GM_SendMail_S)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_GM_SendMail_S;
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Reports a single int count under kMessageMail_UnreadCount_S.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageUnreadCountRet")]
    [XmlType(TypeName = "MessageUnreadCountRet")]
    public class MessageUnreadCountRet : global::ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.game.kMail.kMessageMail_UnreadCount_S)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.game.kMail id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Optional with DefaultValue 0, so a count of 0 is not written and a reader gets the
        /// initial 0 back, which cannot be told apart from a zero that was sent.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"count", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [XmlElement(@"count", Order = 2)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }

        [SerializeField]
        private pelvavio.game.kMail _id = pelvavio.game.kMail.kMessageMail_UnreadCount_S;
        [SerializeField]
        private int _count = (int)default(int);
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
namespace pelvavio.record
{
    /// <summary>
    /// Test request in the record namespace; unlike the mail messages, both its fields are required
    /// and have no DefaultValue, so both are always written.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageRecordSendTestReq")]
    [XmlType(TypeName = "MessageRecordSendTestReq")]
    public class MessageRecordSendTestReq : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// The MsgID starts at the enum's default rather than a preset constant, so the sender has
        /// to choose the id; being required, it is written even at that default.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.record.MsgID id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Required uint, written as a varint even when 0.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"count", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement(@"count", Order = 2)]
        public uint count
        {
            get { return _count; }
            set { _count = value; }
        }

        [SerializeField]
        private pelvavio.record.MsgID _id = default(pelvavio.record.MsgID);
        [SerializeField]
        private uint _count = default(uint);
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Same two required fields as MessageRecordSendTestReq, under its own contract name, which
    /// keeps the two types distinct in the schema.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageRecordSendTestRet")]
    [XmlType(TypeName = "MessageRecordSendTestRet")]
    public class MessageRecordSendTestRet : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Required MsgID, starting at the enum default and written whatever its value.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.record.MsgID id
        {
            get { return _id; }
            set { _id = value; }
        }
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"count", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement(@"count", Order = 2)]
        public uint count
        {
            get { return _count; }
            set { _count = value; }
        }

        [SerializeField]
        private pelvavio.record.MsgID _id = default(pelvavio.record.MsgID);
        [SerializeField]
        private uint _count = default(uint);
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
namespace pelvavio
{
    /// <summary>
    /// A general reply in the root namespace, holding an error code, an error text and the int id
    /// of a request message, each optional.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"MessageResponse")]
    [XmlType(TypeName = "MessageResponse")]
    public class MessageResponse : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Typed as kMessage rather than kMail, with kMessage_Response_S as its DefaultValue;
        /// protobuf-net leaves the field out when it equals that constant.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(pelvavio.kMessage.kMessage_Response_S)]
        [XmlElement(@"id", Order = 1)]
        public pelvavio.kMessage id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// A uint left out of the output when it is 0, so a reader finds 0 both when the code was 0
        /// and when it was never set.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"error_code", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        [XmlElement(@"error_code", Order = 2)]
        public uint error_code
        {
            get { return _error_code; }
            set { _error_code = value; }
        }
        /// <summary>
        /// Defaults to "" both in the attribute and in the string.Empty initializer, so an unset
        /// description is not written and reads back as an empty string, not null.
        /// </summary>
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"error_desc", DataFormat = ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        [XmlElement(@"error_desc", Order = 3)]
        public string error_desc
        {
            get { return _error_desc; }
            set { _error_desc = value; }
        }
        /// <summary>
        /// An int message id, TwosComplement-encoded and omitted at 0.
        /// </summary>
        [ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"req_msg_id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        [XmlElement(@"req_msg_id", Order = 4)]
        public int req_msg_id
        {
            get { return _req_msg_id; }
            set { _req_msg_id = value; }
        }

        [SerializeField]
        private pelvavio.kMessage _id = default(pelvavio.kMessage);
        [SerializeField]
        private uint _error_code = (uint)default(uint);
        [SerializeField]
        private string _error_desc = string.Empty;
        [SerializeField]
        private int _req_msg_id = (int)default(int);
        /// <summary>
        /// Same lazily created unknown-field store as in the other classes here, so fields added to
        /// this message elsewhere are kept when an instance is read and written again.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
