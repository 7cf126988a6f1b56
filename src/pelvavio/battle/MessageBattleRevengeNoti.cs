/*
 * Defines a notice holding a kBattle id preset to kMessageBattle_BattleRevenge_S, a long guid and
 * a nested ClientBattlePlayer. They are written as protobuf fields 1 to 3, in the same order as
 * the XML elements.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageBattleRevengeNoti")]
    [Serializable, ProtoContract(Name=@"MessageBattleRevengeNoti")]
    public class MessageBattleRevengeNoti : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_BattleRevenge_S;

        [SerializeField]
        private long _guid = default(long);

        /// <summary>
        /// Null until it is set or decoded. Code that reads player must allow for a message in
        /// which field 3 was never sent.
        /// </summary>
        [SerializeField]
        private ClientBattlePlayer _player = null;

        public MessageBattleRevengeNoti()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(kBattle.kMessageBattle_BattleRevenge_S)]
        [XmlElement("id", Order = 1)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// guid uses plain varint rather than zigzag encoding, so negative values cost ten bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"guid", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("guid", Order = 2)]
        [DefaultValue(default(long))]
        public long guid
        {
            get { return this._guid; }
            set { this._guid = value; }
        }

        /// <summary>
        /// DataFormat.Default on a class type means a length-prefixed nested message.
        /// </summary>
        [XmlElement("player", Order = 3)]
        [ProtoMember(3, IsRequired = false, Name = @"player", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public ClientBattlePlayer player
        {
            get { return this._player; }
            set { this._player = value; }
        }
    }
}
