/*
 * Describes one enemy in brief: an id, name, level, scene type, position and star id, each an
 * optional protobuf-net field with an XML element of matching order. MessageSendEnemyListNoti and
 * MessageSendNewEnemyNoti carry lists of these. Members are declared out of tag order, but
 * protobuf-net writes by tag number and XmlSerializer by Order, so declaration order changes
 * neither format.
 */
namespace pelvavio.battle
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, XmlType(TypeName="ClientEnemyBrief"), global::ProtoBuf.ProtoContract(Name="ClientEnemyBrief")]
    public class ClientEnemyBrief : global::ProtoBuf.IExtensible
    {
        [UnityEngine.SerializeField]
        private int _charid;
        [UnityEngine.SerializeField]
        private string _name = string.Empty;
        [UnityEngine.SerializeField]
        private int _level;
        [UnityEngine.SerializeField]
        private int _starscenetype;
        [UnityEngine.SerializeField]
        private int _position;
        [UnityEngine.SerializeField]
        private int _starid;
        /// <summary>
        /// Holds wire fields with tags this class does not declare, created on demand by
        /// GetExtensionObject.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a negative level takes ten bytes; a
        /// level of 0 equals the DefaultValue and is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="level", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0), XmlElement("level", Order=3)]
        public int level
        {
            get => 
                this._level;
            set
            {
                this._level = value;
            }
        }

        [XmlElement("name", Order=2), global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="name", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue("")]
        public string name
        {
            get => 
                this._name;
            set
            {
                this._name = value;
            }
        }

        [DefaultValue(0), global::ProtoBuf.ProtoMember(4, IsRequired=false, Name="starscenetype", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), XmlElement("starscenetype", Order=4)]
        public int starscenetype
        {
            get => 
                this._starscenetype;
            set
            {
                this._starscenetype = value;
            }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired=false, Name="position", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), XmlElement("position", Order=5), DefaultValue(0)]
        public int position
        {
            get => 
                this._position;
            set
            {
                this._position = value;
            }
        }

        /// <summary>
        /// Tag 6 is the highest here; a new member needs an unused tag number, since giving it one
        /// of 1 to 6 would make existing encoded data decode into the wrong member.
        /// </summary>
        [DefaultValue(0), XmlElement("starid", Order=6), global::ProtoBuf.ProtoMember(6, IsRequired=false, Name="starid", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int starid
        {
            get => 
                this._starid;
            set
            {
                this._starid = value;
            }
        }

        [XmlElement("charid", Order=1), DefaultValue(0), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="charid", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int charid
        {
            get => 
                this._charid;
            set
            {
                this._charid = value;
            }
        }
    }
}
