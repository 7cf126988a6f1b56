/*
 * Wraps one ClientChatInfo under the message id kMessageChat_Chat_C as a protobuf-net and XML
 * contract. The id's initializer matches its DefaultValue, so the default id is not written and
 * comes back from the initializer when a read finds no tag 1.
 */
namespace pelvavio.chat
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [Serializable, XmlType(TypeName="MessageChatReq"), ProtoContract(Name="MessageChatReq")]
    public class MessageChatReq : IExtensible
    {
        [SerializeField]
        private ClientChatInfo _chat;
        private IExtension extensionObject;
        [SerializeField]
        private kChat _id = kChat.kMessageChat_Chat_C;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Unlike the list members in the other messages, this field has no initializer, so it is
        /// null until set. DefaultValue(null) lets the serializer skip it in that state. A value
        /// that is set is written as a nested length-prefixed message under tag 2.
        /// </summary>
        [XmlElement("chat", Order=2), ProtoMember(2, IsRequired=false, Name="chat", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public ClientChatInfo chat
        {
            get
            {
                return this._chat;
            }
            set
            {
                this._chat = value;
            }
        }

        [DefaultValue(kChat.kMessageChat_Chat_C), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), XmlElement("id", Order=1)]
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
    }
}
