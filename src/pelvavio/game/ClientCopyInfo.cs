/*
 * Pairs a copy id with a star count as a two-member protobuf-net and XML contract. Both are ints
 * sent as varints under tags 1 and 2, and each is dropped from the output when it is 0.
 */
namespace pelvavio.game
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [ProtoContract(Name="ClientCopyInfo"), Serializable, XmlType(TypeName="ClientCopyInfo")]
    public class ClientCopyInfo : IExtensible
    {
        [SerializeField]
        private int _copyid;
        [SerializeField]
        private int _star;
        /// <summary>
        /// Keeps unrecognised protobuf fields from a read so that a later write emits them again.
        /// </summary>
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=false, Name="copyid", DataFormat=DataFormat.TwosComplement), XmlElement("copyid", Order=1), DefaultValue(0)]
        public int copyid
        {
            get
            {
                return this._copyid;
            }
            set
            {
                this._copyid = value;
            }
        }

        /// <summary>
        /// A star count of 0 is never written. On read it decodes the same as a missing field,
        /// because both leave the field at its initial 0.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="star", DataFormat=DataFormat.TwosComplement), XmlElement("star", Order=2), DefaultValue(0)]
        public int star
        {
            get
            {
                return this._star;
            }
            set
            {
                this._star = value;
            }
        }
    }
}
