/*
 * Defines a message with a kBattle id preset to kMessageBattle_PlayerDelCombat_S and a long
 * battleuid. They are serialized as protobuf fields 1 and 2, and as XML elements in that order.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessagePlayerDelCombatReq")]
    [Serializable, ProtoContract(Name=@"MessagePlayerDelCombatReq")]
    public class MessagePlayerDelCombatReq : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_PlayerDelCombat_S;

        /// <summary>
        /// Holds a single value, unlike the battleuid list in the player digest request.
        /// </summary>
        [SerializeField]
        private long _battleuid = default(long);

        public MessagePlayerDelCombatReq()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [DefaultValue(kBattle.kMessageBattle_PlayerDelCombat_S)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// A battleuid of 0 matches DefaultValue and is never written. A reader sees 0 both when 0
        /// was sent and when nothing was sent.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"battleuid", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        [XmlElement("battleuid", Order = 2)]
        public long battleuid
        {
            get { return this._battleuid; }
            set { this._battleuid = value; }
        }
    }
}
