/*
 * Defines a notice with a kBattle id preset to kMessageBattle_MatchPlayerErr_S and a long
 * battleid, serialized as protobuf fields 1 and 2.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageBattleMatchErrNoti")]
    [Serializable, ProtoContract(Name=@"MessageBattleMatchErrNoti")]
    public class MessageBattleMatchErrNoti : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_MatchPlayerErr_S;

        [SerializeField]
        private long _battleid = default(long);

        public MessageBattleMatchErrNoti()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// The field initializer equals this DefaultValue, so a message built with new and left
        /// untouched writes no id at all. A reader using this class gets the same value back from
        /// the initializer.
        /// </summary>
        [DefaultValue(kBattle.kMessageBattle_MatchPlayerErr_S)]
        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// A battleid of 0 is omitted from the wire, and a negative one is written as a ten-byte
        /// varint.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"battleid", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("battleid", Order = 2)]
        [DefaultValue(default(long))]
        public long battleid
        {
            get { return this._battleid; }
            set { this._battleid = value; }
        }
    }
}
