/*
 * Defines the protobuf-net message contracts for the home feature's client–server exchanges. The
 * client sends requests for: the capsule-monster defence of a building, the default scene,
 * collection-point queries and collection, equipment composition, claiming composed equipment,
 * clearing the composition cooldown, decomposing equipment, and the area list. The server pushes
 * notifications carrying: scene lists, collection-point counts and timers, composition state,
 * decomposition results and per-area reward states. Every class except AreaInfo has an id of the
 * kHome enum, preset to its own member and declared as its protobuf default, so an unchanged id is
 * left off the wire and a reading instance supplies it from its own initializer. Every class
 * implements IExtensible, so fields with undeclared tags are held in a lazily created extension
 * object and written back out on the next serialization. AreaInfo has no id and is used here only
 * as the element type of the area-list notification's list.
 */
using System;
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::ProtoBuf;
using scg = global::System.Collections.Generic;
using UnityEngine;
namespace pelvavio.game {
    
    #region Messages

    /// <summary>
    /// 请求使用胶囊捕获怪物攻击建筑
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageDefendCapsuleMonsterReq"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageDefendCapsuleMonsterReq")]
    public class MessageDefendCapsuleMonsterReq : pb::IExtensible {

        /// <summary>
        /// Explicit IExtensible implementation that protobuf-net calls while reading and writing.
        /// Extensible.GetExtensionObject creates storage only when createIfMissing is true, so a
        /// message that never meets an unknown tag keeps extensionObject null. Data under tags this
        /// class does not declare is kept there and re-emitted, so a read-then-write pass does not
        /// drop it.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            // Passing the field by ref lets the helper store the newly created extension in this
            // instance, so later calls reuse it instead of creating another.
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        /// 请求使用胶囊捕获怪物攻击建筑
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_DefendCapsuleMonster_C)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // The initializer and the DefaultValue attribute name the same kHome member.
            // protobuf-net skips writing a field equal to its DefaultValue, so an unchanged id
            // adds no bytes, and a fresh reading instance still reports it from its initializer.
            // Changing one of the two without the other would make an omitted id read back as a
            // different member.
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Unity serializes private fields only when marked like this and does not serialize
        /// properties. protobuf-net and XmlSerializer use the attributed property instead, so both
        /// paths end up on this same backing field.
        /// </summary>
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_DefendCapsuleMonster_C;

        /// <summary>
        /// 索引值
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"buildindex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0L)]
        [global::System.Xml.Serialization.XmlElementAttribute("buildindex", Order = 2)]
        public long buildindex {
            // A long with TwosComplement is written as a plain varint: an index of 5 takes one
            // byte after its one-byte key. Any negative index takes ten bytes, because its sign
            // bits fill the whole 64-bit width.
            get { return _buildindex; }
            set { _buildindex = value; }
        }
        /// <summary>
        /// Starts at 0, which matches DefaultValue(0L). An index of 0 is therefore not written, and
        /// the reader gets 0 back from the field's own starting value, so an explicit 0 and an
        /// absent field look the same.
        /// </summary>
        [global::UnityEngine.SerializeField]
        private long _buildindex;

        /// <summary>
        /// Repeated field with no DefaultValue: each ClientKeyValue is written as its own
        /// length-prefixed entry under tag 3, and an empty list writes nothing. On reading,
        /// protobuf-net adds entries to the list the property returns rather than replacing it.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"defendmonster", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElementAttribute("defendmonster", Order = 3)]

        /// <summary>
        /// 捕获怪物的ID与数量
        /// </summary>
        public global::System.Collections.Generic.List<global::pelvavio.ClientKeyValue> defendmonster {
            // The getter hands out the live list, so callers add entries in place. Assigning a new
            // list through the setter drops whatever was added to the old one.
            get { return _defendmonster; }
            set { _defendmonster = value; }
        }
        /// <summary>
        /// Created eagerly, so a message built in code, or read with no tag-3 entries, holds an
        /// empty list rather than null.
        /// </summary>
        [global::UnityEngine.SerializeField]
        private global::System.Collections.Generic.List<global::pelvavio.ClientKeyValue> _defendmonster = new global::System.Collections.Generic.List<global::pelvavio.ClientKeyValue>();

        /// <summary>
        /// Not marked SerializeField, so Unity serialization leaves it out and unknown-tag data
        /// lives only in the running object.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }

    /// <summary>
    /// 服务器给客户端推送小屋信息
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageHomeSceneInfoNoti"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageHomeSceneInfoNoti")]
    public class MessageHomeSceneInfoNoti : pb::IExtensible {

        /// <summary>
        /// Same unknown-field store as the capsule request. protobuf-net asks for it with
        /// createIfMissing true only on meeting a tag this class does not declare.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        /// 服务器给客户端推送小屋信息
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_HomeSceneInfo_S)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_HomeSceneInfo_S. Because that also equals the DefaultValue, a
            // notification that keeps this id spends no bytes on tag 1.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_HomeSceneInfo_S;

        /// <summary>
        /// Unpacked repeated int under tag 2: each element gets its own key byte, so scenes [1, 2,
        /// 3] take six bytes, one key and one value byte each. TwosComplement applies per element,
        /// so a negative scene value costs ten value bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"scene", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.Xml.Serialization.XmlElementAttribute("scene", Order = 2)]
        public global::System.Collections.Generic.List<int> scene {
            get { return _scene; }
            set { _scene = value; }
        }
        /// <summary>
        /// Created eagerly, so a notification that arrives with no scenes reads back as an empty
        /// list.
        /// </summary>
        [global::UnityEngine.SerializeField]
        private global::System.Collections.Generic.List<int> _scene = new global::System.Collections.Generic.List<int>();

        private global::ProtoBuf.IExtension extensionObject;
    }

    /// <summary>
    /// 设置默认场景
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageSetDefaultSceneReq"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageSetDefaultSceneReq")]
    public class MessageSetDefaultSceneReq : pb::IExtensible {

        /// <summary>
        /// 设置默认场景
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_SetDefaultScene_C)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_SetDefaultScene_C and matched by DefaultValue, so the id is
            // omitted unless changed.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_SetDefaultScene_C;

        /// <summary>
        /// 默认场景ID
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"sceneid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("sceneid", Order = 2)]
        public int sceneid {
            // A sceneid of 0 equals DefaultValue(0) and the field's start value, so choosing scene
            // 0 writes no tag-2 bytes. The reader still sees 0. With the id also at its default,
            // the whole request serializes to zero bytes.
            get { return _sceneid; }
            set { _sceneid = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _sceneid;

        /// <summary>
        /// Declared after the members in this class. Member order in the source has no effect on
        /// the wire, which follows the ProtoMember tag numbers.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Same lazy unknown-field store as in the other messages. The ref argument lets the helper
        /// assign extensionObject the first time it is needed.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }
    }

    /// <summary>
    /// 请求获取收集点数量与最大值
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageGetSnorchInfoReq"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageGetSnorchInfoReq")]
    public class MessageGetSnorchInfoReq : pb::IExtensible {

        /// <summary>
        /// Extension hook for a request whose only declared member is its id.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        /// 请求获取收集点数量与最大值
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_GetSnorchInfo_C)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // With this id left at its default, an instance of this request serializes to zero
            // bytes, since nothing else is declared.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_GetSnorchInfo_C;

        /// <summary>
        /// Stays null until protobuf-net meets a tag other than 1 while reading this request.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }

    /// <summary>
    /// 服务器推送客户端已经增加的收集点数量,下一个点生成的剩余时间（总时间-已经过掉的时间）,最大收集点数量,当前收集点数量
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageGetSnorchInfoNoti"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageGetSnorchInfoNoti")]
    public class MessageGetSnorchInfoNoti : pb::IExtensible {

        /// <summary>
        /// Unknown-tag store for the collection-point notification, created on first need.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        /// 服务器推送客户端已经增加的收集点数量,下一个点生成的剩余时间（总时间-已经过掉的时间）,最大收集点数量,当前收集点数量
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_SnorchInfoNoti_S)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_SnorchInfoNoti_S and omitted from the wire while unchanged.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_SnorchInfoNoti_S;

        /// <summary>
        ///已经回复的奇点数量
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"numSnorch", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("numSnorch", Order = 2)]
        public int numSnorch {
            // Written as a varint under tag 2 and skipped when 0. A count of 0 and a missing field
            // both leave the backing field at 0.
            get { return _numSnorch; }
            set { _numSnorch = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _numSnorch;

        /// <summary>
        /// Tag 3 with DefaultValue(0): a remaining time of 0 is not written, so the reader cannot
        /// tell an explicit 0 from an absent field. Both leave nxtSnorchTime at 0.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"nxtSnorchTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("nxtSnorchTime", Order = 3)]

        /// <summary>
        /// 下一个点生成的剩余时间
        /// </summary>
        public int nxtSnorchTime {
            get { return _nxtSnorchTime; }
            set { _nxtSnorchTime = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _nxtSnorchTime;

        /// <summary>
        /// maxSnorch is stored beside numSnorch, but the class enforces no relation between them.
        /// Nothing here keeps numSnorch at or below maxSnorch.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"maxSnorch", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("maxSnorch", Order = 4)]

        /// <summary>
        ///可容纳奇点最大值
        /// </summary>
        public int maxSnorch {
            get { return _maxSnorch; }
            set { _maxSnorch = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _maxSnorch;

        /// <summary>
        /// Tag 5, independent of the other counts. As a varint, a value of 300 takes two bytes
        /// (0xAC 0x02) after its one-byte key 0x28.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"maxPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("maxPower", Order = 5)]

        /// <summary>
        ///客户端绿色条的值
        /// </summary>
        public int maxPower {
            get { return _maxPower; }
            set { _maxPower = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _maxPower;

        /// <summary>
        /// Unknown-tag data for this notification, not seen by Unity serialization.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }

    /// <summary>
    /// 请求收集点
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageCollectSnorchInfoReq"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageCollectSnorchInfoReq")]
    public class MessageCollectSnorchInfoReq : pb::IExtensible {

        /// <summary>
        /// Extension hook for the collection request, which declares only its id.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        /// 请求收集点
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_CollectSnorch_C)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_CollectSnorch_C. Left unchanged, this request serializes to
            // zero bytes.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_CollectSnorch_C;

        /// <summary>
        /// Null until an undeclared tag is read into this request.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }

    /// <summary>
    ///请求服务器最新的合成数据
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageGetComposeEquipInfoReq"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageGetComposeEquipInfoReq")]
    public class MessageGetComposeEquipInfoReq : pb::IExtensible {

        /// <summary>
        ///请求服务器最新的合成数据
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_GetComposeEquipInfo_C)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_GetComposeEquipInfo_C and matched by DefaultValue, so the
            // default request carries no bytes.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_GetComposeEquipInfo_C;

        /// <summary>
        /// Declared ahead of the extension method here. Placement does not affect the encoding,
        /// which follows the tag numbers.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Lazily creates or returns the unknown-field store for this request.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }
    }

    /// <summary>
    ///服务器推送合成的数据
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageComposeEquipInfoNoti"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageComposeEquipInfoNoti")]
    public class MessageComposeEquipInfoNoti : pb::IExtensible {

        /// <summary>
        /// Extension hook for the composition notification, which has the most members in this
        /// file.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        ///服务器推送合成的数据
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_ComposeEquipInfoNoti_S)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_ComposeEquipInfoNoti_S and omitted while unchanged.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_ComposeEquipInfoNoti_S;

        /// <summary>
        ///profession = 0 就是没有开始合成    全部合成待领取的 都为 0
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"profession", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("profession", Order = 2)]
        public int profession {
            // An int with DefaultValue(0), written only when non-zero. The reader falls back to
            // the field's start value of 0 when tag 2 is missing.
            get { return _profession; }
            set { _profession = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _profession;

        /// <summary>
        ///pos
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"pos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("pos", Order = 3)]
        public int pos {
            // Tag 3, skipped at 0 like the other int members. Any negative pos costs ten bytes
            // because of TwosComplement sign extension.
            get { return _pos; }
            set { _pos = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _pos;

        /// <summary>
        ///level
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("level", Order = 4)]
        public int level {
            // Tag 4, follows the same omit-at-zero rule as profession and pos.
            get { return _level; }
            set { _level = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _level;

        /// <summary>
        ///endtime
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"endtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("endtime", Order = 5)]
        public int endtime {
            // endtime is a 32-bit int under tag 5. The reader sees 0 both when the server sent 0
            // and when it sent nothing.
            get { return _endtime; }
            set { _endtime = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _endtime;

        /// <summary>
        /// Repeated ClientItemInfo sub-messages under tag 6, each length-prefixed. Entries read
        /// from the wire are appended to the list the property returns.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(6, Name=@"equipments", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElementAttribute("equipments", Order = 6)]
        public global::System.Collections.Generic.List<global::pelvavio.game.ClientItemInfo> equipments {
            get { return _equipments; }
            set { _equipments = value; }
        }
        /// <summary>
        /// Created eagerly, so a notification with no tag-6 entries has an empty list.
        /// </summary>
        [global::UnityEngine.SerializeField]
        private global::System.Collections.Generic.List<global::pelvavio.game.ClientItemInfo> _equipments = new global::System.Collections.Generic.List<global::pelvavio.game.ClientItemInfo>();
        
        /// <summary>
        /// equipmentCount at tag 7 is a separate field. Nothing in this class ties it to
        /// equipments.Count, so the two can differ.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"equipmentCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("equipmentCount", Order = 7)]
        public int equipmentCount {
            get { return _equipmentCount; }
            set { _equipmentCount = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _equipmentCount;

        /// <summary>
        /// Unknown-tag data for this notification. Tags 1 to 7 are declared, so only other tags
        /// land here.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }

    /// <summary>
    ///请求服务器合成
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageComposeEquipReq"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageComposeEquipReq")]
    public class MessageComposeEquipReq : pb::IExtensible {

        /// <summary>
        ///请求服务器合成
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_ComposeEquip_C)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_ComposeEquip_C and matched by DefaultValue, so it is omitted
            // while unchanged.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_ComposeEquip_C;

        /// <summary>
        ///职业 专属装备
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"profession", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("profession", Order = 2)]
        public int profession {
            // Tag 2, not written when 0. A request for profession 0 carries no profession bytes at
            // all.
            get { return _profession; }
            set { _profession = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _profession;

        /// <summary>
        ///装备部位
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"pos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("pos", Order = 3)]
        public int pos {
            // Tag 3 under the same rule. A negative pos would take ten bytes.
            get { return _pos; }
            set { _pos = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _pos;

        /// <summary>
        /// Tag 4 under the same omit-at-zero rule. A request with profession, pos and level all 0
        /// is as small as its id alone, or zero bytes with the default id.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("level", Order = 4)]
        public int level {
            get { return _level; }
            set { _level = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _level;

        /// <summary>
        /// Declared after the members here. Wire order is still tag order.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Returns, and creates on demand, the unknown-field store for the compose request.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }
    }

    /// <summary>
    ///请求服务器领取
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageReceiveComposeEquipReq"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageReceiveComposeEquipReq")]
    public class MessageReceiveComposeEquipReq : pb::IExtensible {

        /// <summary>
        /// Extension hook for the claim request, which declares only its id.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        ///请求服务器领取
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_ReceiveComposeEquip_C)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_ReceiveComposeEquip_C. With no other members, the default
            // request is zero bytes long.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_ReceiveComposeEquip_C;

        /// <summary>
        /// Null until an unknown tag is read into this request.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }

    /// <summary>
    ///请求清除CD
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageClearComposeCDReq"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageClearComposeCDReq")]
    public class MessageClearComposeCDReq : pb::IExtensible {

        /// <summary>
        /// Extension hook for the cooldown-clear request.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        ///请求清除CD
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_ClearComposeCD_C)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_ClearComposeCD_C and omitted while unchanged, leaving an
            // empty payload.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_ClearComposeCD_C;

        /// <summary>
        /// Not seen by Unity serialization and filled only on demand.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }

    /// <summary>
    ///碎片装备请求
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageDecomposeEquipmentReq"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageDecomposeEquipmentReq")]
    public class MessageDecomposeEquipmentReq : pb::IExtensible {

        /// <summary>
        /// Extension hook for the decompose request.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        ///碎片装备请求
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_DecomposeEquipment_C)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_DecomposeEquipment_C and matched by DefaultValue.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_DecomposeEquipment_C;

        /// <summary>
        /// Unpacked repeated long under tag 2, one key byte per UID. A UID of 1000 takes two value
        /// bytes (0xE8 0x07). Duplicates are neither removed nor rejected here, and an empty list
        /// sends nothing for tag 2.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"equipmentUids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.Xml.Serialization.XmlElementAttribute("equipmentUids", Order = 2)]

        /// <summary>
        /// 多个装备UID
        /// </summary>
        public global::System.Collections.Generic.List<long> equipmentUids {
            // Returns the live list, so UIDs are added to it in place before serialization.
            get { return _equipmentUids; }
            set { _equipmentUids = value; }
        }
        /// <summary>
        /// Created eagerly, so the list can be filled without a null check.
        /// </summary>
        [global::UnityEngine.SerializeField]
        private global::System.Collections.Generic.List<long> _equipmentUids = new global::System.Collections.Generic.List<long>();

        /// <summary>
        /// Unknown-tag store, separate from the UID list.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }

    /// <summary>
    ///服务器推送碎片装备完成,客户端播放动画结束后请求服务器账户中的行星碎片信息和背景中的碎片装备消失
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageDecomposeEquipmentNoti"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageDecomposeEquipmentNoti")]
    public class MessageDecomposeEquipmentNoti : pb::IExtensible {

        /// <summary>
        /// Extension hook for the decompose result notification.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        ///服务器推送碎片装备完成,客户端播放动画结束后请求服务器账户中的行星碎片信息和背景中的碎片装备消失
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_DecomposeEquipmentNoti_S)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_DecomposeEquipmentNoti_S and omitted while unchanged.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_DecomposeEquipmentNoti_S;

        /// <summary>
        ///暴击倍数，默认是1
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"criticalRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(1)]
        [global::System.Xml.Serialization.XmlElementAttribute("criticalRate", Order = 2)]
        public int criticalRate {
            // DefaultValue(1) and the initializer 1 must stay equal. protobuf-net skips a
            // criticalRate of 1 on write, and the reader gets 1 only from its own initializer;
            // were that initializer 0, a sent 1 would read back as 0. A rate of 0 differs from the
            // default and is written explicitly.
            get { return _criticalRate; }
            set { _criticalRate = value; }
        }
        /// <summary>
        /// The only non-zero starting value among this file's plain numeric members, set to 1 to
        /// match its DefaultValue.
        /// </summary>
        [global::UnityEngine.SerializeField]
        private int _criticalRate = 1;

        /// <summary>
        /// Repeated ClientKeyValue entries under tag 3, each length-prefixed. Read entries are
        /// appended to the list the property returns.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElementAttribute("resources", Order = 3)]

        /// <summary>
        ///装备分解后的碎片记录
        /// </summary>
        public global::System.Collections.Generic.List<global::pelvavio.ClientKeyValue> resources {
            // Getter and setter expose the list directly. Replacing it discards entries already
            // read or added.
            get { return _resources; }
            set { _resources = value; }
        }
        /// <summary>
        /// Created eagerly, so a notification with no resources reads as an empty list.
        /// </summary>
        [global::UnityEngine.SerializeField]
        private global::System.Collections.Generic.List<global::pelvavio.ClientKeyValue> _resources = new global::System.Collections.Generic.List<global::pelvavio.ClientKeyValue>();

        /// <summary>
        /// Unknown-tag store for this notification.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }

    /// <summary>
    /// 获取小区域的请求
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageGetNebulaeAreaListReq"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageGetNebulaeAreaListReq")]
    public class MessageGetNebulaeAreaListReq : pb::IExtensible {

        /// <summary>
        /// Extension hook for the area-list request, which declares only its id.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        /// 获取小区域的请求
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_GetNebulaeAreaList_C)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_GetNebulaeAreaList_C. Left unchanged, the request serializes
            // to zero bytes.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_GetNebulaeAreaList_C;

        /// <summary>
        /// Null until an undeclared tag is read.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }

    /// <summary>
    ///小区域信息
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "AreaInfo"), global::ProtoBuf.ProtoContractAttribute(Name=@"AreaInfo")]
    public class AreaInfo : pb::IExtensible {

        /// <summary>
        /// Extension hook for AreaInfo, which also keeps unknown tags when nested in the list
        /// notification.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        ///小区域信息
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"areaid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("areaid", Order = 1)]
        public int areaid {
            // AreaInfo has no kHome id. Tag 1 here is areaid, an int omitted when 0.
            get { return _areaid; }
            set { _areaid = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _areaid;

        /// <summary>
        /// 小区域的探索奖励领取状态
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"openaward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("openaward", Order = 2)]
        public int openaward {
            // Tag 2, written only when non-zero. The reader cannot tell a 0 status from a missing
            // one.
            get { return _openaward; }
            set { _openaward = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _openaward;

        /// <summary>
        /// 时间减少装备奖励
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"timeaward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        [global::System.Xml.Serialization.XmlElementAttribute("timeaward", Order = 3)]
        public int timeaward {
            // Tag 3, same omit-at-zero rule as the other two members.
            get { return _timeaward; }
            set { _timeaward = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _timeaward;

        /// <summary>
        /// Each AreaInfo keeps its own unknown-tag store, separate from the enclosing
        /// notification's.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }

    /// <summary>
    ///服务端推送小区域信息
    /// </summary>
    [global::System.Serializable, global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "MessageSendNebulaeAreaListNoti"), global::ProtoBuf.ProtoContractAttribute(Name=@"MessageSendNebulaeAreaListNoti")]
    public class MessageSendNebulaeAreaListNoti : pb::IExtensible {

        /// <summary>
        /// Extension hook for the area-list notification.
        /// </summary>
        ProtoBuf.IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing) { 
            return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); 
        }

        /// <summary>
        ///服务端推送小区域信息
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::pelvavio.game.kHome.kMessageHome_SendNebulaeAreaList_S)]
        [global::System.Xml.Serialization.XmlElementAttribute("id", Order = 1)]
        public global::pelvavio.game.kHome id {
            // Preset to kMessageHome_SendNebulaeAreaList_S and omitted while unchanged.
            get { return _id; }
            set { _id = value; }
        }
        [global::UnityEngine.SerializeField]
        private kHome _id = global::pelvavio.game.kHome.kMessageHome_SendNebulaeAreaList_S;

        /// <summary>
        /// Each AreaInfo is written as a length-prefixed nested message under tag 2. An AreaInfo
        /// whose three ints are all 0 has an empty body, so its entry costs only the key byte 0x12
        /// and a zero length byte.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"areas", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.Xml.Serialization.XmlElementAttribute("areas", Order = 2)]

        /// <summary>
        ///小区域信息
        /// </summary>
        public global::System.Collections.Generic.List<global::pelvavio.game.AreaInfo> areas {
            // The getter returns the live list, to which entries read from the wire are appended.
            get { return _areas; }
            set { _areas = value; }
        }
        /// <summary>
        /// Created eagerly, so a notification with no areas reads as an empty list.
        /// </summary>
        [global::UnityEngine.SerializeField]
        private global::System.Collections.Generic.List<global::pelvavio.game.AreaInfo> _areas = new global::System.Collections.Generic.List<global::pelvavio.game.AreaInfo>();

        /// <summary>
        /// Unknown-tag store for this notification, distinct from those inside each AreaInfo.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }

    #endregion
    
}

#endregion Designer generated code
