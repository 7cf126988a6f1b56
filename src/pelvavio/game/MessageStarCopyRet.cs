/*
 * Carries a message id and a list of ClientKeyValue award entries as a protobuf-net and XML
 * contract. The id starts at kMessageCopy_RetStarCopy_S, which matches its DefaultValue, so the
 * default is omitted and reappears on read. The list starts empty rather than null.
 */
namespace pelvavio.game
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [ProtoContract(Name="MessageStarCopyRet"), Serializable, XmlType(TypeName="MessageStarCopyRet")]
    public class MessageStarCopyRet : IExtensible
    {
        private IExtension extensionObject;
        [SerializeField]
        private kCopy _id = kCopy.kMessageCopy_RetStarCopy_S;
        [SerializeField]
        private List<ClientKeyValue> _award = new List<ClientKeyValue>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [DefaultValue(kCopy.kMessageCopy_RetStarCopy_S), XmlElement("id", Order=1), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement)]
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
        /// Each ClientKeyValue is written as its own length-prefixed tag 2 entry, and an empty list
        /// writes nothing. On read, protobuf-net adds entries to the list already in the field.
        /// </summary>
        [ProtoMember(2, Name="award", DataFormat=DataFormat.Default), XmlElement("award", Order=2)]
        public List<ClientKeyValue> award
        {
            get
            {
                return this._award;
            }
            set
            {
                this._award = value;
            }
        }
    }
}
