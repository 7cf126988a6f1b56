/*
 * Defines a notice with a kBattle id preset to kMessageBattle_Visit_S and a nested
 * ClientBattlePlayer, declared as protobuf fields 1 and 3.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageVisitNoti")]
    [Serializable, ProtoContract(Name=@"MessageVisitNoti")]
    public class MessageVisitNoti : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_Visit_S;

        /// <summary>
        /// Null until it is assigned or decoded from field 3.
        /// </summary>
        [SerializeField]
        private ClientBattlePlayer _player = null;

        public MessageVisitNoti()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(kBattle.kMessageBattle_Visit_S)]
        [XmlElement("id", Order = 1)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// This class declares no tag 2, so a field 2 arriving on the wire goes to the extension
        /// object instead of binding here. The XML Order likewise jumps from 1 to 3.
        /// </summary>
        [XmlElement("player", Order = 3)]
        [DefaultValue(null)]
        [ProtoMember(3, IsRequired = false, Name = @"player", DataFormat = DataFormat.Default)]
        public ClientBattlePlayer player
        {
            get { return this._player; }
            set { this._player = value; }
        }
    }
}
