/*
 * Returns a message id and a list of int ids as a protobuf-net and XML contract. The id's
 * initializer, kMessageAccount_GM_QueryCharID_S, equals its DefaultValue, so the default is not
 * written and is restored on read. The list starts empty.
 */
namespace pelvavio.gm
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [ProtoContract(Name="MessageGMQueryCharIDRet"), Serializable, XmlType(TypeName="MessageGMQueryCharIDRet")]
    public class MessageGMQueryCharIDRet : IExtensible
    {
        private IExtension extensionObject;
        [SerializeField]
        private kMsgID _id = kMsgID.kMessageAccount_GM_QueryCharID_S;
        [SerializeField]
        private List<int> _char_ids = new List<int>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// This repeated int is not packed, so each value is written as its own tag 2 varint. For
        /// example, the ids 7, 8 and 300 take 2, 2 and 3 bytes including the tag, 7 bytes in all.
        /// XML writes one char_ids element per value.
        /// </summary>
        [XmlElement("char_ids", Order=2), ProtoMember(2, Name="char_ids", DataFormat=DataFormat.TwosComplement)]
        public List<int> char_ids
        {
            get
            {
                return this._char_ids;
            }
            set
            {
                this._char_ids = value;
            }
        }

        [XmlElement("id", Order=1), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(kMsgID.kMessageAccount_GM_QueryCharID_S)]
        public kMsgID id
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
