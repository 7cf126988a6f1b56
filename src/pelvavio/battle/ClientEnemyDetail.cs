/*
 * Carries the brief enemy fields plus three repeated members: resources and tech as ClientKeyValue
 * lists and bosses as ClientEnemyBoss items. Scalars use tags 1 to 5 and the lists use 6 to 8,
 * with XML Order matching the tags. The lists start non-null so code can add to them at once, and
 * protobuf-net appends decoded items to the existing list when reading.
 */
namespace pelvavio.battle
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, XmlType(TypeName="ClientEnemyDetail"), global::ProtoBuf.ProtoContract(Name="ClientEnemyDetail")]
    public class ClientEnemyDetail : global::ProtoBuf.IExtensible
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
        /// <summary>
        /// None of the list members has a DefaultValue; an empty list writes no items, and each
        /// ClientKeyValue is written as its own nested message under tag 6.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<ClientKeyValue> _resources = new List<ClientKeyValue>();
        [UnityEngine.SerializeField]
        private List<ClientEnemyBoss> _bosses = new List<ClientEnemyBoss>();
        [UnityEngine.SerializeField]
        private List<ClientKeyValue> _tech = new List<ClientKeyValue>();
        /// <summary>
        /// Stores fields with undeclared tags; GetExtensionObject creates it only on request.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [XmlElement("level", Order=3), global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="level", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int level
        {
            get => 
                this._level;
            set
            {
                this._level = value;
            }
        }

        [XmlElement("name", Order=2), DefaultValue(""), global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="name", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get => 
                this._name;
            set
            {
                this._name = value;
            }
        }

        [XmlElement("starscenetype", Order=4), DefaultValue(0), global::ProtoBuf.ProtoMember(4, IsRequired=false, Name="starscenetype", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int starscenetype
        {
            get => 
                this._starscenetype;
            set
            {
                this._starscenetype = value;
            }
        }

        /// <summary>
        /// Tag 8 is the highest in this class; assigning null through the setter replaces the
        /// initial empty list, so code reading tech after such an assignment sees null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, Name="tech", DataFormat=global::ProtoBuf.DataFormat.Default), XmlElement("tech", Order=8)]
        public List<ClientKeyValue> tech
        {
            get => 
                this._tech;
            set
            {
                this._tech = value;
            }
        }

        [XmlElement("position", Order=5), global::ProtoBuf.ProtoMember(5, IsRequired=false, Name="position", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int position
        {
            get => 
                this._position;
            set
            {
                this._position = value;
            }
        }

        [global::ProtoBuf.ProtoMember(6, Name="resources", DataFormat=global::ProtoBuf.DataFormat.Default), XmlElement("resources", Order=6)]
        public List<ClientKeyValue> resources
        {
            get => 
                this._resources;
            set
            {
                this._resources = value;
            }
        }

        /// <summary>
        /// Each ClientEnemyBoss is encoded as a nested message under tag 7 that holds its own boss
        /// and level tags, so the wire form of bosses also depends on that class's tag numbers.
        /// </summary>
        [XmlElement("bosses", Order=7), global::ProtoBuf.ProtoMember(7, Name="bosses", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<ClientEnemyBoss> bosses
        {
            get => 
                this._bosses;
            set
            {
                this._bosses = value;
            }
        }

        /// <summary>
        /// charid carries tag 1 although it is declared last; ClientEnemyBrief uses the same
        /// numbers, so the scalar tags 1 to 5 mean the same members in both classes.
        /// </summary>
        [DefaultValue(0), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="charid", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), XmlElement("charid", Order=1)]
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
