/*
 * Holds the values of one chat entry: sender id and name, a behaviour type, a channel, the text, a
 * guild id and name, a level and a time. It does no work of its own; it is a data contract that
 * protobuf-net and XmlSerializer both read and write. Each ProtoMember tag matches its XmlElement
 * Order, so the binary and XML forms both list members 1 to 9 in the same sequence. The string
 * fields start as empty strings rather than null, which matches their DefaultValue(""), so a
 * freshly built instance writes none of them. SerializeField on the private fields lets Unity
 * store them as well.
 */
namespace pelvavio.chat
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [Serializable, XmlType(TypeName="ClientChatInfo"), ProtoContract(Name="ClientChatInfo")]
    public class ClientChatInfo : IExtensible
    {
        [SerializeField]
        private int _charid;
        [SerializeField]
        private string _charname = string.Empty;
        [SerializeField]
        private int _behaviourtype;
        [SerializeField]
        private ClientChatChannel _chatchannel;
        [SerializeField]
        private string _chatdetail = string.Empty;
        [SerializeField]
        private int _guildid;
        [SerializeField]
        private string _guildname = string.Empty;
        [SerializeField]
        private int _level;
        [SerializeField]
        private int _time;
        /// <summary>
        /// Holds protobuf fields that a read met but this contract does not declare, so a later
        /// write emits them again. It has no SerializeField, so Unity does not store it.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// protobuf-net calls this explicit IExtensible member. With createIfMissing false it can
        /// return null when no unknown fields were read; with true it creates the store in
        /// extensionObject on first use.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// TwosComplement writes the int as a plain varint: 3 takes one byte, 300 takes two, and
        /// any negative value takes ten because it is sign-extended to 64 bits. IsRequired is false
        /// and DefaultValue is 0, so a value of 0 is left out, and a reader that finds no tag 3
        /// keeps the field's initial 0.
        /// </summary>
        [XmlElement("behaviourtype", Order=3), DefaultValue(0), ProtoMember(3, IsRequired=false, Name="behaviourtype", DataFormat=DataFormat.TwosComplement)]
        public int behaviourtype
        {
            get
            {
                return this._behaviourtype;
            }
            set
            {
                this._behaviourtype = value;
            }
        }

        [ProtoMember(1, IsRequired=false, Name="charid", DataFormat=DataFormat.TwosComplement), XmlElement("charid", Order=1), DefaultValue(0)]
        public int charid
        {
            get
            {
                return this._charid;
            }
            set
            {
                this._charid = value;
            }
        }

        /// <summary>
        /// Strings are written length-prefixed as UTF-8. An empty name equals the DefaultValue, so
        /// it is omitted rather than sent as a zero-length entry.
        /// </summary>
        [XmlElement("charname", Order=2), ProtoMember(2, IsRequired=false, Name="charname", DataFormat=DataFormat.Default), DefaultValue("")]
        public string charname
        {
            get
            {
                return this._charname;
            }
            set
            {
                this._charname = value;
            }
        }

        [XmlElement("chatchannel", Order=4), ProtoMember(4, IsRequired=false, Name="chatchannel", DataFormat=DataFormat.TwosComplement), DefaultValue(ClientChatChannel.enmClientChatChannel_World)]
        public ClientChatChannel chatchannel
        {
            get
            {
                return this._chatchannel;
            }
            set
            {
                this._chatchannel = value;
            }
        }

        [XmlElement("chatdetail", Order=5), ProtoMember(5, IsRequired=false, Name="chatdetail", DataFormat=DataFormat.Default), DefaultValue("")]
        public string chatdetail
        {
            get
            {
                return this._chatdetail;
            }
            set
            {
                this._chatdetail = value;
            }
        }

        [ProtoMember(6, IsRequired=false, Name="guildid", DataFormat=DataFormat.TwosComplement), XmlElement("guildid", Order=6), DefaultValue(0)]
        public int guildid
        {
            get
            {
                return this._guildid;
            }
            set
            {
                this._guildid = value;
            }
        }

        [ProtoMember(7, IsRequired=false, Name="guildname", DataFormat=DataFormat.Default), DefaultValue(""), XmlElement("guildname", Order=7)]
        public string guildname
        {
            get
            {
                return this._guildname;
            }
            set
            {
                this._guildname = value;
            }
        }

        [DefaultValue(0), ProtoMember(8, IsRequired=false, Name="level", DataFormat=DataFormat.TwosComplement), XmlElement("level", Order=8)]
        public int level
        {
            get
            {
                return this._level;
            }
            set
            {
                this._level = value;
            }
        }

        /// <summary>
        /// time is a 32-bit int, so whatever unit it holds must fit in int range. Like the other
        /// ints it is dropped from the output when it is 0.
        /// </summary>
        [XmlElement("time", Order=9), DefaultValue(0), ProtoMember(9, IsRequired=false, Name="time", DataFormat=DataFormat.TwosComplement)]
        public int time
        {
            get
            {
                return this._time;
            }
            set
            {
                this._time = value;
            }
        }
    }
}
