/*
 * Message with a kBattle id, initially kMessageBattle_SendEnemyList_S, and a list of
 * ClientEnemyBrief entries under tag 2.
 */
namespace pelvavio.battle
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, global::ProtoBuf.ProtoContract(Name="MessageSendEnemyListNoti"), XmlType(TypeName="MessageSendEnemyListNoti")]
    public class MessageSendEnemyListNoti : global::ProtoBuf.IExtensible
    {
        [UnityEngine.SerializeField]
        private kBattle _id = kBattle.kMessageBattle_SendEnemyList_S;
        /// <summary>
        /// Each ClientEnemyBrief becomes its own nested tag-2 message; decoding adds into this
        /// ready-made list, so a message with no enemies leaves it empty rather than null.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<ClientEnemyBrief> _enemies = new List<ClientEnemyBrief>();
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [global::ProtoBuf.ProtoMember(2, Name="enemies", DataFormat=global::ProtoBuf.DataFormat.Default), XmlElement("enemies", Order=2)]
        public List<ClientEnemyBrief> enemies
        {
            get => 
                this._enemies;
            set
            {
                this._enemies = value;
            }
        }

        /// <summary>
        /// Since the DefaultValue equals the initializer, an unchanged id costs no bytes on the
        /// wire and decodes back to the same value.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=ProtoBuf.DataFormat.TwosComplement), XmlElement("id", Order=1), DefaultValue(kBattle.kMessageBattle_SendEnemyList_S)]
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
