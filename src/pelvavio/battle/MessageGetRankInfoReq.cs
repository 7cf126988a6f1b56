/*
 * Defines a request whose only declared field is a kBattle id preset to
 * kMessageBattle_GetRankInfo_C, serialized by protobuf-net and XmlSerializer.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageGetRankInfoReq")]
    [Serializable, ProtoContract(Name=@"MessageGetRankInfoReq")]
    public class MessageGetRankInfoReq : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_GetRankInfo_C;

        public MessageGetRankInfoReq()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// The initializer and DefaultValue match, so an untouched instance serializes to zero
        /// protobuf bytes. A reader using this class gets the id back from the field initializer.
        /// </summary>
        [DefaultValue(kBattle.kMessageBattle_GetRankInfo_C)]
        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }
    }
}
