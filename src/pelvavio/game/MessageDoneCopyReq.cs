/*
 * Sends a copy id, a star count and a result code under the message id kMessageCopy_DoneCopy_C, as
 * a protobuf-net and XML contract. The tags run id 1, copyid 2, star 3 and result 4. The
 * properties are declared in a different order, and only the tag and Order numbers fix the output
 * order. Each int member is a varint and is left out when it is 0.
 */
namespace pelvavio.game
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [XmlType(TypeName="MessageDoneCopyReq"), Serializable, ProtoContract(Name="MessageDoneCopyReq")]
    public class MessageDoneCopyReq : IExtensible
    {
        [SerializeField]
        private int _copyid;
        [SerializeField]
        private int _star;
        [SerializeField]
        private int _result;
        /// <summary>
        /// Keeps unrecognised protobuf fields from a read so that they are written back out.
        /// </summary>
        private IExtension extensionObject;
        [SerializeField]
        private kCopy _id = kCopy.kMessageCopy_DoneCopy_C;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [DefaultValue(kCopy.kMessageCopy_DoneCopy_C), XmlElement("id", Order=1), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement)]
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

        [DefaultValue(0), ProtoMember(2, IsRequired=false, Name="copyid", DataFormat=DataFormat.TwosComplement), XmlElement("copyid", Order=2)]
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
        /// result is a plain int rather than an enum, so its meaning rests on the callers. A value
        /// of 0 is the default and is never written, so a reader cannot tell a sent 0 from a
        /// missing field.
        /// </summary>
        [ProtoMember(4, IsRequired=false, Name="result", DataFormat=DataFormat.TwosComplement), XmlElement("result", Order=4), DefaultValue(0)]
        public int result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result = value;
            }
        }

        [XmlElement("star", Order=3), ProtoMember(3, IsRequired=false, Name="star", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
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
