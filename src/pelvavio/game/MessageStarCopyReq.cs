/*
 * Sends a single int copy value under the message id kMessageCopy_ReqStarCopy_C, as a protobuf-net
 * and XML contract. The id's initializer equals its DefaultValue, so the default id is not written
 * and comes back on read.
 */
namespace pelvavio.game
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [ProtoContract(Name="MessageStarCopyReq"), Serializable, XmlType(TypeName="MessageStarCopyReq")]
    public class MessageStarCopyReq : IExtensible
    {
        [SerializeField]
        private int _copy;
        private IExtension extensionObject;
        [SerializeField]
        private kCopy _id = kCopy.kMessageCopy_ReqStarCopy_C;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [XmlElement("id", Order=1), DefaultValue(kCopy.kMessageCopy_ReqStarCopy_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement)]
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

        /// <summary>
        /// copy is an int here, not a ClientCopyInfo. A value of 0 is dropped from the output, so a
        /// request for copy 0 reads back the same as one with no copy set.
        /// </summary>
        [XmlElement("copy", Order=2), DefaultValue(0), ProtoMember(2, IsRequired=false, Name="copy", DataFormat=DataFormat.TwosComplement)]
        public int copy
        {
            get
            {
                return this._copy;
            }
            set
            {
                this._copy = value;
            }
        }
    }
}
