/*
 * Defines a notice with a kBattle id preset to kMessageBattle_UpdateShield_S, an int charid and an
 * unsigned shieldtime. They are serialized as protobuf fields 1 to 3, in XML element order.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageUpdateShieldNoti")]
    [Serializable, ProtoContract(Name=@"MessageUpdateShieldNoti")]
    public class MessageUpdateShieldNoti : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_UpdateShield_S;

        [SerializeField]
        private int _charid = default(int);

        /// <summary>
        /// Uses the same ulong type and encoding as shieldtime in the load-info notice, so values
        /// carry between the two messages without conversion.
        /// </summary>
        [SerializeField]
        private ulong _shieldtime = default(ulong);

        public MessageUpdateShieldNoti()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(kBattle.kMessageBattle_UpdateShield_S)]
        [XmlElement("id", Order = 1)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// The order of attributes on the property does not matter. Tag 2 and XML Order 2 are what
        /// set its place on the wire and in XML.
        /// </summary>
        [DefaultValue(default(int))]
        [XmlElement("charid", Order = 2)]
        [ProtoMember(2, IsRequired = false, Name = @"charid", DataFormat = DataFormat.TwosComplement)]
        public int charid
        {
            get { return this._charid; }
            set { this._charid = value; }
        }

        /// <summary>
        /// A shieldtime of 0 is skipped on the wire, so it cannot be told apart from one that was
        /// never sent.
        /// </summary>
        [XmlElement("shieldtime", Order = 3)]
        [ProtoMember(3, IsRequired = false, Name = @"shieldtime", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(ulong))]
        public ulong shieldtime
        {
            get { return this._shieldtime; }
            set { this._shieldtime = value; }
        }
    }
}
