/*
 * Names one chat channel under the message id kMessageChat_GetChatHistory_C, as a protobuf-net and
 * XML contract. It has two members: the id at tag 1 and the channel at tag 2. When both hold the
 * values named in their DefaultValue attributes, neither is written.
 */
namespace pelvavio.chat
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [ProtoContract(Name="MessageGetChatHistoryReq"), Serializable, XmlType(TypeName="MessageGetChatHistoryReq")]
    public class MessageGetChatHistoryReq : IExtensible
    {
        [SerializeField]
        private ClientChatChannel _type;
        private IExtension extensionObject;
        [SerializeField]
        private kChat _id = kChat.kMessageChat_GetChatHistory_C;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), XmlElement("id", Order=1), DefaultValue(kChat.kMessageChat_GetChatHistory_C)]
        public kChat id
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
        /// The channel enum is written as its underlying integer in varint form. It is skipped when
        /// it equals enmClientChatChannel_World, and a reader that finds no tag 2 keeps whatever
        /// the field held before the read.
        /// </summary>
        [DefaultValue(ClientChatChannel.enmClientChatChannel_World), XmlElement("type", Order=2), ProtoMember(2, IsRequired=false, Name="type", DataFormat=DataFormat.TwosComplement)]
        public ClientChatChannel type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }
    }
}
