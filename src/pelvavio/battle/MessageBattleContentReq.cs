/*
 * Defines a request with a kBattle id preset to kMessageBattle_BattleContent_C and a long guid.
 * protobuf-net writes them as fields 1 and 2, and XmlSerializer writes them in the same order.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageBattleContentReq")]
    [Serializable, ProtoContract(Name=@"MessageBattleContentReq")]
    public class MessageBattleContentReq : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_BattleContent_C;

        [SerializeField]
        private long _guid = default(long);

        public MessageBattleContentReq()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// The initializer equals this DefaultValue, so an untouched instance writes no id. A
        /// reader using this class gets the id back from the initializer.
        /// </summary>
        [XmlElement("id", Order = 1)]
        [DefaultValue(kBattle.kMessageBattle_BattleContent_C)]
        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// TwosComplement writes the long as a plain varint, so a guid of 300 takes two bytes but
        /// any negative guid takes ten. A guid of 0 matches DefaultValue and is skipped.
        /// </summary>
        [XmlElement("guid", Order = 2)]
        [DefaultValue(default(long))]
        [ProtoMember(2, IsRequired = false, Name = @"guid", DataFormat = DataFormat.TwosComplement)]
        public long guid
        {
            get { return this._guid; }
            set { this._guid = value; }
        }
    }
}
