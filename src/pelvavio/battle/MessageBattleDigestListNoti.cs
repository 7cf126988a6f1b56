/*
 * Defines a notice with a kBattle id preset to kMessageBattle_BattleDigestList_S and a repeated
 * list of ClientBattleDigest entries in protobuf field 2.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageBattleDigestListNoti")]
    [Serializable, ProtoContract(Name=@"MessageBattleDigestListNoti")]
    public class MessageBattleDigestListNoti : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_BattleDigestList_S;

        /// <summary>
        /// Starts as an empty list, so readers of a new or decoded instance can iterate without a
        /// null check. The setter can still replace it, with null too.
        /// </summary>
        [SerializeField]
        private List<ClientBattleDigest> _digest = new List<ClientBattleDigest>();

        public MessageBattleDigestListNoti()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(kBattle.kMessageBattle_BattleDigestList_S)]
        [XmlElement("id", Order = 1)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// A repeated field has no DefaultValue. An empty list writes nothing, and protobuf-net
        /// adds decoded entries to whatever list the property already holds.
        /// </summary>
        [XmlElement("digest", Order = 2)]
        [ProtoMember(2, Name = @"digest", DataFormat = DataFormat.Default)]
        public List<ClientBattleDigest> digest
        {
            get { return this._digest; }
            set { this._digest = value; }
        }
    }
}
