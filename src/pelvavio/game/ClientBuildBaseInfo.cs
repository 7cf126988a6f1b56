/*
 * Describes one item by guid, build and level numbers, an x and z position, a start time and two
 * lists of ClientKeyValue, as a protobuf-net and XML contract with tags 1 to 8. The position
 * values are floats written at a fixed size; the other scalars are integers written as varints.
 * The properties are declared alphabetically, but output order follows the tag and Order numbers
 * rather than their order in the source. Both lists start empty, so a new instance never exposes
 * null for them.
 */
namespace pelvavio.game
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [XmlType(TypeName="ClientBuildBaseInfo"), Serializable, ProtoContract(Name="ClientBuildBaseInfo")]
    public class ClientBuildBaseInfo : IExtensible
    {
        [SerializeField]
        private long _guid;
        [SerializeField]
        private int _build;
        [SerializeField]
        private int _level;
        [SerializeField]
        private float _xpos;
        [SerializeField]
        private float _zpos;
        [SerializeField]
        private long _starttime;
        private IExtension extensionObject;
        [SerializeField]
        private List<ClientKeyValue> _store = new List<ClientKeyValue>();
        [SerializeField]
        private List<ClientKeyValue> _monster = new List<ClientKeyValue>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(2, IsRequired=false, Name="build", DataFormat=DataFormat.TwosComplement), DefaultValue(0), XmlElement("build", Order=2)]
        public int build
        {
            get
            {
                return this._build;
            }
            set
            {
                this._build = value;
            }
        }

        /// <summary>
        /// guid is a 64-bit varint. Small positive ids take a byte or two, and a negative id takes
        /// ten. A guid of 0 matches DefaultValue(0L) and is omitted.
        /// </summary>
        [XmlElement("guid", Order=1), ProtoMember(1, IsRequired=false, Name="guid", DataFormat=DataFormat.TwosComplement), DefaultValue(0L)]
        public long guid
        {
            get
            {
                return this._guid;
            }
            set
            {
                this._guid = value;
            }
        }

        [XmlElement("level", Order=3), DefaultValue(0), ProtoMember(3, IsRequired=false, Name="level", DataFormat=DataFormat.TwosComplement)]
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
        /// Each ClientKeyValue in monster is written as its own tag 8 entry, and store entries go
        /// under tag 7, so the two lists stay apart on the wire even though they share an element
        /// type. On read, protobuf-net adds items to the list already in the field, which the
        /// initializer keeps non-null.
        /// </summary>
        [ProtoMember(8, Name="monster", DataFormat=DataFormat.Default), XmlElement("monster", Order=8)]
        public List<ClientKeyValue> monster
        {
            get
            {
                return this._monster;
            }
            set
            {
                this._monster = value;
            }
        }

        /// <summary>
        /// A start time of 0 is not written, so a reader cannot tell it apart from a missing value.
        /// </summary>
        [XmlElement("starttime", Order=6), ProtoMember(6, IsRequired=false, Name="starttime", DataFormat=DataFormat.TwosComplement), DefaultValue(0L)]
        public long starttime
        {
            get
            {
                return this._starttime;
            }
            set
            {
                this._starttime = value;
            }
        }

        [ProtoMember(7, Name="store", DataFormat=DataFormat.Default), XmlElement("store", Order=7)]
        public List<ClientKeyValue> store
        {
            get
            {
                return this._store;
            }
            set
            {
                this._store = value;
            }
        }

        /// <summary>
        /// FixedSize writes the float as four raw bytes whatever its value; 12.5f and 0.001f both
        /// take four bytes plus the tag. 0f equals the default and is omitted. Only x and z are
        /// stored; there is no y member.
        /// </summary>
        [ProtoMember(4, IsRequired=false, Name="xpos", DataFormat=DataFormat.FixedSize), XmlElement("xpos", Order=4), DefaultValue((float) 0f)]
        public float xpos
        {
            get
            {
                return this._xpos;
            }
            set
            {
                this._xpos = value;
            }
        }

        [ProtoMember(5, IsRequired=false, Name="zpos", DataFormat=DataFormat.FixedSize), DefaultValue((float) 0f), XmlElement("zpos", Order=5)]
        public float zpos
        {
            get
            {
                return this._zpos;
            }
            set
            {
                this._zpos = value;
            }
        }
    }
}
