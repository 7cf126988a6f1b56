/*
 * Carries an account string under the message id kMessageAccount_GM_QueryCharID_C, as a
 * protobuf-net and XML contract. The id at tag 1 is optional and omitted at its default; the
 * account at tag 2 is marked required.
 */
namespace pelvavio.gm
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [ProtoContract(Name="MessageGMQueryCharIDReq"), XmlType(TypeName="MessageGMQueryCharIDReq"), Serializable]
    public class MessageGMQueryCharIDReq : IExtensible
    {
        /// <summary>
        /// Unlike the string fields in the other contracts, _account has no initializer, so it is
        /// null until it is set.
        /// </summary>
        [SerializeField]
        private string _account;
        private IExtension extensionObject;
        [SerializeField]
        private kMsgID _id = kMsgID.kMessageAccount_GM_QueryCharID_C;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// This member is marked IsRequired=true and has no DefaultValue, so an empty string is
        /// still written, which is not the case for the optional string members. It goes out at tag
        /// 2 as length-prefixed UTF-8.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="account", DataFormat=DataFormat.Default), XmlElement("account", Order=2)]
        public string account
        {
            get
            {
                return this._account;
            }
            set
            {
                this._account = value;
            }
        }

        [XmlElement("id", Order=1), ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(kMsgID.kMessageAccount_GM_QueryCharID_C)]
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
