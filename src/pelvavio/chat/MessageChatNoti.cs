/*
 * Carries a message id and a list of ClientChatInfo entries for protobuf-net or XML transport. The
 * id starts at kMessageChat_Chat_S, the same value as its DefaultValue. Because of that the id is
 * not written, and a reader that finds no tag 1 still ends up with that value through the
 * initializer. The list starts empty rather than null.
 */
namespace pelvavio.chat
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [Serializable, XmlType(TypeName="MessageChatNoti"), ProtoContract(Name="MessageChatNoti")]
    public class MessageChatNoti : IExtensible
    {
        private IExtension extensionObject;
        [SerializeField]
        private kChat _id = kChat.kMessageChat_Chat_S;
        [SerializeField]
        private List<ClientChatInfo> _chat = new List<ClientChatInfo>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// This is a repeated field without packing, so each ClientChatInfo is written as its own
        /// length-prefixed tag 2 entry. An empty list writes nothing. On read, protobuf-net adds
        /// the items to the list that is already in the field.
        /// </summary>
        [ProtoMember(2, Name="chat", DataFormat=DataFormat.Default), XmlElement("chat", Order=2)]
        public List<ClientChatInfo> chat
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

        [DefaultValue(kChat.kMessageChat_Chat_S), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), XmlElement("id", Order=1)]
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
