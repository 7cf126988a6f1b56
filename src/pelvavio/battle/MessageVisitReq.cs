/*
 * Defines a request with a kBattle id preset to kMessageBattle_Visit_C and an int charid, carried
 * as protobuf fields 1 and 2.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageVisitReq")]
    [Serializable, ProtoContract(Name=@"MessageVisitReq")]
    public class MessageVisitReq : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_Visit_C;

        [SerializeField]
        private int _charid = default(int);

        public MessageVisitReq()
        {
        }

        /// <summary>
        /// Delegates to protobuf-net, which creates the extension store only when createIfMissing
        /// is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [XmlElement("id", Order = 1)]
        [DefaultValue(kBattle.kMessageBattle_Visit_C)]
        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// charid is a plain varint. A value of 0 is omitted, small positive ids take one or two
        /// bytes, and a negative id takes ten.
        /// </summary>
        [XmlElement("charid", Order = 2)]
        [DefaultValue(default(int))]
        [ProtoMember(2, IsRequired = false, Name = @"charid", DataFormat = DataFormat.TwosComplement)]
        public int charid
        {
            get { return this._charid; }
            set { this._charid = value; }
        }
    }
}
