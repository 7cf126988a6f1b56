/*
 * Defines a notice carrying a kBattle id preset to kMessageBattle_BattleUidList_S and a repeated
 * list of long uid values under protobuf tag 2.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageBattleUidListNoti")]
    [Serializable, ProtoContract(Name=@"MessageBattleUidListNoti")]
    public class MessageBattleUidListNoti : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_BattleUidList_S;

        /// <summary>
        /// Initialized empty, so the property is non-null on a new instance and after decoding a
        /// message with no uid entries.
        /// </summary>
        [SerializeField]
        private List<long> _uid = new List<long>();

        public MessageBattleUidListNoti()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [DefaultValue(kBattle.kMessageBattle_BattleUidList_S)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// Without IsPacked, each uid is written as its own tag-and-varint pair, so three uids cost
        /// three field headers. A negative value takes ten bytes.
        /// </summary>
        [ProtoMember(2, Name = @"uid", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("uid", Order = 2)]
        public List<long> uid
        {
            get { return this._uid; }
            set { this._uid = value; }
        }
    }
}
