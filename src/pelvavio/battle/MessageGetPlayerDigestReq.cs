/*
 * Defines a request carrying a kBattle id preset to kMessageBattle_GetPlayerDigest_C and a
 * repeated list of long battleuid values in protobuf field 2.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageGetPlayerDigestReq")]
    [Serializable, ProtoContract(Name=@"MessageGetPlayerDigestReq")]
    public class MessageGetPlayerDigestReq : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_GetPlayerDigest_C;

        /// <summary>
        /// Starts empty, so Add can be called on a new instance without first assigning a list.
        /// </summary>
        [SerializeField]
        private List<long> _battleuid = new List<long>();

        public MessageGetPlayerDigestReq()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [DefaultValue(kBattle.kMessageBattle_GetPlayerDigest_C)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// Each element is written unpacked as its own varint field. An empty list produces no
        /// bytes for field 2, so a request with no uids and the default id serializes to zero
        /// bytes.
        /// </summary>
        [XmlElement("battleuid", Order = 2)]
        [ProtoMember(2, Name = @"battleuid", DataFormat = DataFormat.TwosComplement)]
        public List<long> battleuid
        {
            get { return this._battleuid; }
            set { this._battleuid = value; }
        }
    }
}
