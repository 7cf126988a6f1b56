/*
 * Carries a message id and a list of ClientCopyInfo entries as a protobuf-net and XML contract.
 * The id starts at kMessageCopy_GetCopyInfo_S, which matches its DefaultValue, so the default is
 * not written and returns on read through the initializer. The list starts empty.
 */
namespace pelvavio.game
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [ProtoContract(Name="MessageCopyInfoNoti"), Serializable, XmlType(TypeName="MessageCopyInfoNoti")]
    public class MessageCopyInfoNoti : IExtensible
    {
        private IExtension extensionObject;
        [SerializeField]
        private kCopy _id = kCopy.kMessageCopy_GetCopyInfo_S;
        [SerializeField]
        private List<ClientCopyInfo> _copy = new List<ClientCopyInfo>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), XmlElement("id", Order=1), DefaultValue(kCopy.kMessageCopy_GetCopyInfo_S)]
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
        /// This is repeated tag 2, with one length-prefixed entry per ClientCopyInfo. An empty list
        /// produces no bytes, and on read the decoded entries are added to the list already held.
        /// </summary>
        [ProtoMember(2, Name="copy", DataFormat=DataFormat.Default), XmlElement("copy", Order=2)]
        public List<ClientCopyInfo> copy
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
