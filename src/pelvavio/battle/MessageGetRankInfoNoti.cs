/*
 * Message with a kBattle id, initially kMessageBattle_GetRankInfo_S, a list of ClientRankInfo
 * under tag 2 and an int lasttime under tag 3.
 */
namespace pelvavio.battle
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, XmlType(TypeName="MessageGetRankInfoNoti"), global::ProtoBuf.ProtoContract(Name="MessageGetRankInfoNoti")]
    public class MessageGetRankInfoNoti : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Matches the DefaultValue on id, so an unchanged id is omitted on write and restored from
        /// here on read.
        /// </summary>
        [UnityEngine.SerializeField]
        private kBattle _id = kBattle.kMessageBattle_GetRankInfo_S;
        /// <summary>
        /// Begins as an empty list so decoding can add each tag-2 item straight into it; with no
        /// DefaultValue, an empty list adds nothing to the output.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<ClientRankInfo> _rank = new List<ClientRankInfo>();
        [UnityEngine.SerializeField]
        private int _lasttime;
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// lasttime is declared first but carries tag 3; a value of 0 is omitted and reads back as
        /// 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="lasttime", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), XmlElement("lasttime", Order=3), DefaultValue(0)]
        public int lasttime
        {
            get => 
                this._lasttime;
            set
            {
                this._lasttime = value;
            }
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kBattle.kMessageBattle_GetRankInfo_S), XmlElement("id", Order=1)]
        public kBattle id
        {
            get => 
                this._id;
            set
            {
                this._id = value;
            }
        }

        [global::ProtoBuf.ProtoMember(2, Name="rank", DataFormat=global::ProtoBuf.DataFormat.Default), XmlElement("rank", Order=2)]
        public List<ClientRankInfo> rank
        {
            get => 
                this._rank;
            set
            {
                this._rank = value;
            }
        }
    }
}
