/*
 * Defines a request carrying a kBattle id preset to kMessageBattle_BattleRevenge_C, a long guid
 * and an int charid. They travel as protobuf fields 1 to 3 and as XML elements in that order.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageBattleRevengeReq")]
    [Serializable, ProtoContract(Name=@"MessageBattleRevengeReq")]
    public class MessageBattleRevengeReq : IExtensible
    {
        /// <summary>
        /// Stays null until GetExtensionObject is called with createIfMissing true, or until
        /// protobuf-net meets an undeclared tag while reading.
        /// </summary>
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_BattleRevenge_C;

        [SerializeField]
        private long _guid = default(long);

        [SerializeField]
        private int _charid = default(int);

        public MessageBattleRevengeReq()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [XmlElement("id", Order = 1)]
        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(kBattle.kMessageBattle_BattleRevenge_C)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        [DefaultValue(default(long))]
        [ProtoMember(2, IsRequired = false, Name = @"guid", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("guid", Order = 2)]
        public long guid
        {
            get { return this._guid; }
            set { this._guid = value; }
        }

        /// <summary>
        /// A charid of 0 equals DefaultValue and is not written. A reader therefore cannot tell 0
        /// from an absent charid, since both come back as 0.
        /// </summary>
        [XmlElement("charid", Order = 3)]
        [ProtoMember(3, IsRequired = false, Name = @"charid", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int charid
        {
            get { return this._charid; }
            set { this._charid = value; }
        }
    }
}
