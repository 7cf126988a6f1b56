/*
 * Defines the battle-end notice: a kBattle id preset to kMessageBattle_BattleEnd_S, a long
 * battleid, an int changecups, and two repeated ClientKeyValue lists named asset and harry.
 * Protobuf tags 1 to 5 match the XmlElement order. Both lists start empty, so a decoded message
 * that lacks them still exposes non-null collections.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageBattleEndNoti")]
    [Serializable, ProtoContract(Name=@"MessageBattleEndNoti")]
    public class MessageBattleEndNoti : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_BattleEnd_S;

        [SerializeField]
        private long _battleid = default(long);

        /// <summary>
        /// An int under TwosComplement is sign-extended to ten bytes when negative. A changecups of
        /// -5 therefore costs ten bytes on the wire, while +5 takes one.
        /// </summary>
        [SerializeField]
        private int _changecups = default(int);

        /// <summary>
        /// The lists carry no DefaultValue. They are written when they hold entries and left out
        /// entirely when they are empty.
        /// </summary>
        [SerializeField]
        private List<ClientKeyValue> _asset = new List<ClientKeyValue>();

        [SerializeField]
        private List<ClientKeyValue> _harry = new List<ClientKeyValue>();

        public MessageBattleEndNoti()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [DefaultValue(kBattle.kMessageBattle_BattleEnd_S)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        [XmlElement("battleid", Order = 2)]
        [ProtoMember(2, IsRequired = false, Name = @"battleid", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long battleid
        {
            get { return this._battleid; }
            set { this._battleid = value; }
        }

        [XmlElement("changecups", Order = 3)]
        [ProtoMember(3, IsRequired = false, Name = @"changecups", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int changecups
        {
            get { return this._changecups; }
            set { this._changecups = value; }
        }

        [ProtoMember(4, Name = @"asset", DataFormat = DataFormat.Default)]
        [XmlElement("asset", Order = 4)]
        public List<ClientKeyValue> asset
        {
            get { return this._asset; }
            set { this._asset = value; }
        }

        /// <summary>
        /// Has the same shape as asset but sits under tag 5. The two lists are told apart only by
        /// tag, so changing either tag swaps which list a peer fills.
        /// </summary>
        [XmlElement("harry", Order = 5)]
        [ProtoMember(5, Name = @"harry", DataFormat = DataFormat.Default)]
        public List<ClientKeyValue> harry
        {
            get { return this._harry; }
            set { this._harry = value; }
        }
    }
}
