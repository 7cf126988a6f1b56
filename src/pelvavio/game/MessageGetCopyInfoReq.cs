/*
 * Carries only a message id, kMessageCopy_GetCopyInfo_C, as a protobuf-net and XML contract. While
 * the id keeps that default nothing is written, so the message serializes to zero bytes, and a
 * read of empty input restores the id from the initializer.
 */
namespace pelvavio.game
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [XmlType(TypeName="MessageGetCopyInfoReq"), Serializable, ProtoContract(Name="MessageGetCopyInfoReq")]
    public class MessageGetCopyInfoReq : IExtensible
    {
        /// <summary>
        /// Keeps unrecognised protobuf fields from a read so that a later write emits them again.
        /// </summary>
        private IExtension extensionObject;
        [SerializeField]
        private kCopy _id = kCopy.kMessageCopy_GetCopyInfo_C;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [XmlElement("id", Order=1), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(kCopy.kMessageCopy_GetCopyInfo_C)]
        public kCopy id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }
    }
}
