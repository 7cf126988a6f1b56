/*
 * Carries a message id and a list of FriendStarInfo items as a protobuf-net and XML contract. The
 * id's initializer, kMessageChar_RetFriendStar_S, equals its DefaultValue, so the default id is
 * omitted and restored on read. The list starts empty rather than null.
 */
namespace pelvavio.game
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [Serializable, XmlType(TypeName="MessageFriendStarRet"), ProtoContract(Name="MessageFriendStarRet")]
    public class MessageFriendStarRet : IExtensible
    {
        private IExtension extensionObject;
        [SerializeField]
        private kChar _id = kChar.kMessageChar_RetFriendStar_S;
        [SerializeField]
        private List<FriendStarInfo> _infos = new List<FriendStarInfo>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// The kChar enum is written as a varint and is omitted while it equals the initial value.
        /// </summary>
        [XmlElement("id", Order=1), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(kChar.kMessageChar_RetFriendStar_S)]
        public kChar id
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
        /// Each FriendStarInfo is written as its own length-prefixed tag 2 entry, and an empty list
        /// writes nothing. A read adds entries to the list already in the field.
        /// </summary>
        [ProtoMember(2, Name="infos", DataFormat=DataFormat.Default), XmlElement("infos", Order=2)]
        public List<FriendStarInfo> infos
        {
            get
            {
                return this._infos;
            }
            set
            {
                this._infos = value;
            }
        }
    }
}
