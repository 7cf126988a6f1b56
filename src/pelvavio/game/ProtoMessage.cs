/*
 * Defines the data contracts that carry star map state and requests, serialized by protobuf-net
 * using the ProtoMember tags and by XmlSerializer using the XmlElement orders. The Client* classes
 * are nested payloads, and the Message* classes wrap them with a leading kStar id that defaults to
 * one specific member per message. None of the classes have logic beyond property access: each
 * property reads or writes its private backing field, which Unity can also serialize through
 * SerializeField. Every class implements IExtensible, so fields the reader does not know are kept
 * in extensionObject and written back out on reserialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace pelvavio.game {
    /// <summary>
    /// Serializable together with SerializeField on the private fields lets Unity store and show an
    /// instance nested inside another Unity-serialized object, separately from the protobuf and XML
    /// contracts.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ClientMainStarInfo")]
    [XmlType(TypeName = "ClientMainStarInfo")]
    public class ClientMainStarInfo : IExtensible {
        /// <summary>
        /// Holds fields read from the wire whose tags this class does not declare, so they survive
        /// a read and write round trip; it stays null until protobuf-net asks for it with
        /// createIfMissing true.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// The initializer matches the DefaultValue on led, so an absent field and an empty string
        /// both read back as "" rather than null.
        /// </summary>
        [UnityEngine.SerializeField]
        private string _led = string.Empty;

        /// <summary>
        /// Lists start empty rather than null because protobuf-net adds decoded items to the
        /// existing list when reading a repeated field; a fresh instance therefore ends with
        /// exactly the items on the wire.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<MonsterInfo> _ownboss = new List<MonsterInfo>();

        [UnityEngine.SerializeField]
        private List<int> _bossorder = new List<int>();

        [UnityEngine.SerializeField]
        private List<int> _unlockscene = new List<int>();

        /// <summary>
        /// protobuf-net does not write a non-required member whose value equals its DefaultValue,
        /// so an empty led costs no bytes, and the reader's initializer restores it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"led", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        [XmlElement("led", Order = 1)]
        public string led {
            get { return _led; }
            set { _led = value; }
        }

        /// <summary>
        /// Tag numbers, not property names or declaration order, identify fields on the wire, so
        /// changing 2 here breaks reading data produced with the old number; the XmlElement Order
        /// values follow the same numbering.
        /// </summary>
        [XmlElement("ownboss", Order = 2)]
        [global::ProtoBuf.ProtoMember(2, Name = @"ownboss", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<MonsterInfo> ownboss {
            get { return _ownboss; }
            set { _ownboss = value; }
        }

        /// <summary>
        /// The ints are written as plain varints, one tag per element because IsPacked is not set:
        /// 300 takes two value bytes, while any negative value such as -1 takes ten under
        /// TwosComplement.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"bossorder", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("bossorder", Order = 3)]
        public List<int> bossorder
        {
            get { return _bossorder; }
            set { _bossorder = value; }
        }

        [global::ProtoBuf.ProtoMember(4, Name = @"unlockscene", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("unlockscene", Order = 4)]
        public List<int> unlockscene
        {
            get { return _unlockscene; }
            set { _unlockscene = value; }
        }
        /// <summary>
        /// Explicit implementation, so the method is reachable only through an IExtensible
        /// reference; protobuf-net calls it to store or fetch unknown fields for this instance.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// The starttime and laststoretime fields are long varints: a zero value is skipped by the
    /// DefaultValue rule, and a negative one would take ten bytes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ClientStarProduceInfo")]
    [XmlType(TypeName = "ClientStarProduceInfo")]
    public class ClientStarProduceInfo : IExtensible {
        [UnityEngine.SerializeField]
        private uint _starid;

        /// <summary>
        /// The initializer and the DefaultValue name the same enum member, so leaving status at
        /// that member omits it from output and the receiver still reads it back as that member.
        /// </summary>
        [UnityEngine.SerializeField]
        private ClientProduceStatus _status = ClientProduceStatus.enmClientProduceStatus_Normal;

        [UnityEngine.SerializeField]
        private long _starttime;

        [UnityEngine.SerializeField]
        private long _laststoretime;

        [UnityEngine.SerializeField]
        private List<ClientKeyValue> _store = new List<ClientKeyValue>();

        [UnityEngine.SerializeField]
        private List<ClientKeyValue> _safestore = new List<ClientKeyValue>();

        /// <summary>
        /// A uint under TwosComplement is a varint of one to five bytes covering 0 to 4294967295;
        /// zero matches the DefaultValue and is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"starid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("starid", Order = 1)]
        public uint starid {
            get { return _starid; }
            set { _starid = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(ClientProduceStatus.enmClientProduceStatus_Normal)]
        [XmlElement("status", Order = 2)]
        public ClientProduceStatus status {
            get { return _status; }
            set { _status = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"starttime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((long)0)]
        [XmlElement("starttime", Order = 3)]
        public long starttime {
            get { return _starttime; }
            set { _starttime = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"laststoretime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("laststoretime", Order = 4)]
        [DefaultValue((long)0)]
        public long laststoretime {
            get { return _laststoretime; }
            set { _laststoretime = value; }
        }

        /// <summary>
        /// store and safestore carry no DefaultValue, so an empty list simply writes nothing, and
        /// each ClientKeyValue item becomes its own length-prefixed submessage under its tag.
        /// </summary>
        [XmlElement("store", Order = 5)]
        [global::ProtoBuf.ProtoMember(5, Name = @"store", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ClientKeyValue> store
        {
            get { return _store; }
            set { _store = value; }
        }

        [global::ProtoBuf.ProtoMember(6, Name = @"safestore", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("safestore", Order = 6)]
        public List<ClientKeyValue> safestore
        {
            get { return _safestore; }
            set { _safestore = value; }
        }
        /// <summary>
        /// Declared after the properties here, unlike in ClientMainStarInfo; field position has no
        /// effect on either serializer because only tags and XmlElement orders count.
        /// </summary>
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// The widest payload here, with thirteen tags; it reuses the led, status, laststoretime, store
    /// and safestore shapes of the two classes above, but at different tag numbers, so values
    /// cannot be copied between them by tag.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ClientChildStarInfo")]
    [XmlType(TypeName = "ClientChildStarInfo")]
    public class ClientChildStarInfo : IExtensible {
        [UnityEngine.SerializeField]
        private uint _startype;

        [UnityEngine.SerializeField]
        private uint _level;

        [UnityEngine.SerializeField]
        private string _name = string.Empty;

        [UnityEngine.SerializeField]
        private string _led = string.Empty;

        [UnityEngine.SerializeField]
        private List<int> _boss = new List<int>();

        [UnityEngine.SerializeField]
        private ClientProduceStatus _status = ClientProduceStatus.enmClientProduceStatus_Normal;

        [UnityEngine.SerializeField]
        private long _statusstarttime;

        [UnityEngine.SerializeField]
        private long _laststoretime;

        [UnityEngine.SerializeField]
        private List<ClientKeyValue> _store = new List<ClientKeyValue>();

        [UnityEngine.SerializeField]
        private List<ClientKeyValue> _science = new List<ClientKeyValue>();

        /// <summary>
        /// Kept under its own odd name scence and distinct from science at tag 10: this one is a
        /// single uint, that one a repeated ClientKeyValue list.
        /// </summary>
        [UnityEngine.SerializeField]
        private uint _scence;

        [UnityEngine.SerializeField]
        private List<ClientKeyValue> _safestore = new List<ClientKeyValue>();

        [UnityEngine.SerializeField]
        private int _unlocked;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"startype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("startype", Order = 1)]
        public uint startype {
            get { return _startype; }
            set { _startype = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("level", Order = 2)]
        public uint level {
            get { return _level; }
            set { _level = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        [XmlElement("name", Order = 3)]
        public string name {
            get { return _name; }
            set { _name = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"led", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        [XmlElement("led", Order = 4)]
        public string led {
            get { return _led; }
            set { _led = value; }
        }

        /// <summary>
        /// Unlike ClientMainStarInfo, boss is a list of int values rather than MonsterInfo objects,
        /// each element written as its own varint under tag 5.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name = @"boss", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [XmlElement("boss", Order = 5)]
        public List<int> boss
        {
            get { return _boss; }
            set { _boss = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(ClientProduceStatus.enmClientProduceStatus_Normal)]
        [XmlElement("status", Order = 6)]
        public ClientProduceStatus status {
            get { return _status; }
            set { _status = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"statusstarttime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((long)0)]
        [XmlElement("statusstarttime", Order = 7)]
        public long statusstarttime {
            get { return _statusstarttime; }
            set { _statusstarttime = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"laststoretime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((long)0)]
        [XmlElement("laststoretime", Order = 8)]
        public long laststoretime {
            get { return _laststoretime; }
            set { _laststoretime = value; }
        }

        [XmlElement("store", Order = 9)]
        [global::ProtoBuf.ProtoMember(9, Name = @"store", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ClientKeyValue> store
        {
            get { return _store; }
            set { _store = value; }
        }

        [global::ProtoBuf.ProtoMember(10, Name = @"science", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("science", Order = 10)]
        public List<ClientKeyValue> science
        {
            get { return _science; }
            set { _science = value; }
        }

        /// <summary>
        /// XmlSerializer requires that once any element of a type has an Order, all of them do, so
        /// each new property here needs both a fresh tag and a fresh Order, kept distinct from the
        /// others.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"scence", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("scence", Order = 11)]
        public uint scence {
            get { return _scence; }
            set { _scence = value; }
        }

        [XmlElement("safestore", Order = 12)]
        [global::ProtoBuf.ProtoMember(12, Name = @"safestore", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ClientKeyValue> safestore
        {
            get { return _safestore; }
            set { _safestore = value; }
        }

        /// <summary>
        /// A signed int at tag 13; zero matches the DefaultValue and is skipped, while a negative
        /// value would take ten bytes as a varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"unlocked", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((int)0)]
        [XmlElement("unlocked", Order = 13)]
        public int unlocked {
            get { return _unlocked; }
            set { _unlocked = value; }
        }
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Pairs one startype with a list of int values under boss and is sent as the repeated
    /// changeboss items of MessageEditeStarBossReq.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ClientEditBossInfo")]
    [XmlType(TypeName = "ClientEditBossInfo")]
    public class ClientEditBossInfo : IExtensible {
        [UnityEngine.SerializeField]
        private uint _startype;

        [UnityEngine.SerializeField]
        private List<int> _boss = new List<int>();

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"startype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("startype", Order = 1)]
        public uint startype {
            get { return _startype; }
            set { _startype = value; }
        }

        [XmlElement("boss", Order = 2)]
        [global::ProtoBuf.ProtoMember(2, Name = @"boss", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> boss
        {
            get { return _boss; }
            set { _boss = value; }
        }
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// The endtime field here is a uint rather than a long, so it is limited to 0 through
    /// 4294967295 and costs at most five varint bytes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ClientScienceUpgradeInfo")]
    [XmlType(TypeName = "ClientScienceUpgradeInfo")]
    public class ClientScienceUpgradeInfo : IExtensible {
        [UnityEngine.SerializeField]
        private uint _starid;

        [UnityEngine.SerializeField]
        private uint _scienceid;

        [UnityEngine.SerializeField]
        private uint _endtime;
        private IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"starid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("starid", Order = 1)]
        public uint starid {
            get { return _starid; }
            set { _starid = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"scienceid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("scienceid", Order = 2)]
        public uint scienceid {
            get { return _scienceid; }
            set { _scienceid = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"endtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("endtime", Order = 3)]
        public uint endtime {
            get { return _endtime; }
            set { _endtime = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Four uint fields at tags 1 to 4, each omitted from output when zero and read back as zero
    /// when absent, so a zero on the receiving side cannot be told apart from a missing field.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ClientBossMissionInfo")]
    [XmlType(TypeName = "ClientBossMissionInfo")]
    public class ClientBossMissionInfo : IExtensible {
        [UnityEngine.SerializeField]
        private uint _missionslotid;

        [UnityEngine.SerializeField]
        private uint _missionid;

        [UnityEngine.SerializeField]
        private uint _monstierid;

        [UnityEngine.SerializeField]
        private uint _endtime;

        /// <summary>
        /// The missionslotid field is declared first, but its tag 1 is what decides its place on
        /// the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"missionslotid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("missionslotid", Order = 1)]
        public uint missionslotid {
            get { return _missionslotid; }
            set { _missionslotid = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"missionid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("missionid", Order = 2)]
        public uint missionid {
            get { return _missionid; }
            set { _missionid = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"monstierid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("monstierid", Order = 3)]
        public uint monstierid {
            get { return _monstierid; }
            set { _monstierid = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"endtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("endtime", Order = 4)]
        public uint endtime {
            get { return _endtime; }
            set { _endtime = value; }
        }
        private IExtension extensionObject;
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Carries only its id, so with the default id left in place protobuf-net writes no bytes at
    /// all, and the reader rebuilds the same value from the field initializer.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MessageGetStarMapInfoReq")]
    [XmlType(TypeName = "MessageGetStarMapInfoReq")]
    public class MessageGetStarMapInfoReq : IExtensible {
        private IExtension extensionObject;

        /// <summary>
        /// Each message's initializer picks its own kStar member and repeats it in DefaultValue; if
        /// the two ever differ, an omitted id reads back as the initializer's value, not the
        /// declared default.
        /// </summary>
        [UnityEngine.SerializeField]
        private kStar _id = kStar.kMessageStar_GetStarMapInfo_C;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(kStar.kMessageStar_GetStarMapInfo_C)]
        [XmlElement("id", Order = 1)]
        public kStar id {
            get { return _id; }
            set { _id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// The reply shape for the star map: one optional main star plus the list of child stars.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MessageGetStarMapInfoNoti")]
    [XmlType(TypeName = "MessageGetStarMapInfoNoti")]
    public class MessageGetStarMapInfoNoti : IExtensible {
        private IExtension extensionObject;

        [UnityEngine.SerializeField]
        private kStar _id = kStar.kMessageStar_GetStarMapInfo_S;

        /// <summary>
        /// Starts null and has DefaultValue(null), so when tag 2 is absent the property stays null
        /// after reading and callers have to check it before use.
        /// </summary>
        [UnityEngine.SerializeField]
        private ClientMainStarInfo _mainstar = null;

        [UnityEngine.SerializeField]
        private List<ClientChildStarInfo> _childstar = new List<ClientChildStarInfo>();

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(kStar.kMessageStar_GetStarMapInfo_S)]
        [XmlElement("id", Order = 1)]
        public kStar id {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// A non-null value is written as a nested ClientMainStarInfo submessage; a null one is
        /// left out entirely.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"mainstar", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        [XmlElement("mainstar", Order = 2)]
        public ClientMainStarInfo mainstar {
            get { return _mainstar; }
            set { _mainstar = value; }
        }

        /// <summary>
        /// Decoded items are appended to the list the initializer created, so reading into a fresh
        /// instance yields exactly the items sent, in wire order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"childstar", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [XmlElement("childstar", Order = 3)]
        public List<ClientChildStarInfo> childstar
        {
            get { return _childstar; }
            set { _childstar = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Sends a list of ClientEditBossInfo edits together with a separate list of int values under
    /// order, each under its own tag.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MessageEditeStarBossReq")]
    [XmlType(TypeName = "MessageEditeStarBossReq")]
    public class MessageEditeStarBossReq : IExtensible {
        private IExtension extensionObject;

        [UnityEngine.SerializeField]
        private kStar _id = kStar.kMessageStar_EditStarBoss_C;

        [UnityEngine.SerializeField]
        private List<ClientEditBossInfo> _changeboss = new List<ClientEditBossInfo>();

        [UnityEngine.SerializeField]
        private List<int> _order = new List<int>();

        /// <summary>
        /// The default id is not written when unchanged, so the other side relies on its own copy
        /// of this contract for the same default to tell the message apart.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(kStar.kMessageStar_EditStarBoss_C)]
        [XmlElement("id", Order = 1)]
        public kStar id {
            get { return _id; }
            set { _id = value; }
        }

        [XmlElement("changeboss", Order = 2)]
        [global::ProtoBuf.ProtoMember(2, Name = @"changeboss", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ClientEditBossInfo> changeboss
        {
            get { return _changeboss; }
            set { _changeboss = value; }
        }

        /// <summary>
        /// Tag 3 for order matches the tag bossorder uses in ClientMainStarInfo and uses the same
        /// unpacked varint encoding.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"order", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("order", Order = 3)]
        public List<int> order
        {
            get { return _order; }
            set { _order = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// The id is declared after starid and scienceid, yet it still goes first on the wire because
    /// its tag is 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MessageUpgradeScienceLvReq")]
    [XmlType(TypeName = "MessageUpgradeScienceLvReq")]
    public class MessageUpgradeScienceLvReq : IExtensible {
        [UnityEngine.SerializeField]
        private uint _starid;

        [UnityEngine.SerializeField]
        private uint _scienceid;

        private IExtension extensionObject;

        /// <summary>
        /// Tag 1 carries the id, so starid and scienceid sit at 2 and 3, one number higher than in
        /// ClientScienceUpgradeInfo; the two classes cannot be read as one another.
        /// </summary>
        [UnityEngine.SerializeField]
        private kStar _id = kStar.kMessageStar_UpgradeScienceLv_C;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(kStar.kMessageStar_UpgradeScienceLv_C)]
        [XmlElement("id", Order = 1)]
        public kStar id {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"starid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("starid", Order = 2)]
        public uint starid {
            get { return _starid; }
            set { _starid = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"scienceid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("scienceid", Order = 3)]
        public uint scienceid {
            get { return _scienceid; }
            set { _scienceid = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Wraps a list of ClientScienceUpgradeInfo entries, each with starid, scienceid and a uint
    /// endtime.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MessageScienceUpgradeInfoNoti")]
    [XmlType(TypeName = "MessageScienceUpgradeInfoNoti")]
    public class MessageScienceUpgradeInfoNoti : IExtensible {
        private IExtension extensionObject;

        [UnityEngine.SerializeField]
        private kStar _id = kStar.kMessageStar_ScienceUpgradeInfo_S;

        /// <summary>
        /// An empty list writes nothing for tag 2, and a reader then sees an empty list rather than
        /// null because of this initializer.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<ClientScienceUpgradeInfo> _upgradeinfo = new List<ClientScienceUpgradeInfo>();

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(kStar.kMessageStar_ScienceUpgradeInfo_S)]
        [XmlElement("id", Order = 1)]
        public kStar id {
            get { return _id; }
            set { _id = value; }
        }

        [XmlElement("upgradeinfo", Order = 2)]
        [global::ProtoBuf.ProtoMember(2, Name = @"upgradeinfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ClientScienceUpgradeInfo> upgradeinfo
        {
            get { return _upgradeinfo; }
            set { _upgradeinfo = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Unlike the other requests, the name carries no Req suffix, but the default id is still a _C
    /// member of kStar, just as in the other request messages here.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MessageStartBossMission")]
    [XmlType(TypeName = "MessageStartBossMission")]
    public class MessageStartBossMission : IExtensible {
        [UnityEngine.SerializeField]
        private uint _missionid;

        private IExtension extensionObject;

        [UnityEngine.SerializeField]
        private kStar _id = kStar.kMessageStar_StartBossMission_C;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(kStar.kMessageStar_StartBossMission_C)]
        [XmlElement("id", Order = 1)]
        public kStar id {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// A zero missionid equals the DefaultValue, so it is omitted and reads back as zero on the
        /// receiving side.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"missionid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue((uint)0)]
        [XmlElement("missionid", Order = 2)]
        public uint missionid {
            get { return _missionid; }
            set { _missionid = value; }
        }
        /// <summary>
        /// Same lazy extension storage as the other classes: the unknown-field store is built only
        /// when protobuf-net asks for it with createIfMissing true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}
