/*
 * Message with a kBattle id, initially kMessageBattle_SetEnemiesPosition_C, and a list of
 * ClientKeyValue positions under tag 2.
 */
namespace pelvavio.battle
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, global::ProtoBuf.ProtoContract(Name="MessageSetEnemiesPositionReq"), XmlType(TypeName="MessageSetEnemiesPositionReq")]
    public class MessageSetEnemiesPositionReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Matches the DefaultValue on id, so an unchanged id is omitted on write and restored from
        /// this initializer on read.
        /// </summary>
        [UnityEngine.SerializeField]
        private kBattle _id = kBattle.kMessageBattle_SetEnemiesPosition_C;
        /// <summary>
        /// Holds one ClientKeyValue per entry, each written in list order as a nested tag-2
        /// message; an empty list writes nothing.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<ClientKeyValue> _positions = new List<ClientKeyValue>();
        /// <summary>
        /// Collects wire fields whose tags this class does not declare; GetExtensionObject creates
        /// it only when asked.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoBuf.ProtoMember(2, Name="positions", DataFormat=ProtoBuf.DataFormat.Default), XmlElement("positions", Order=2)]
        public List<ClientKeyValue> positions
        {
            get => 
                this._positions;
            set
            {
                this._positions = value;
            }
        }

        [XmlElement("id", Order=1), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kBattle.kMessageBattle_SetEnemiesPosition_C)]
        public kBattle id
        {
            get => 
                this._id;
            set
            {
                this._id = value;
            }
        }
    }
}
