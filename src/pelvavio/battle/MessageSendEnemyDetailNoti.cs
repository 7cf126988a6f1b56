/*
 * Message with a kBattle id, initially kMessageBattle_SendEnemyDetail_S, and one
 * ClientBattlePlayer under tag 2; its layout matches MessageNonPVPSendEnemyDetailNoti and differs
 * only in the initial id value.
 */
namespace pelvavio.battle
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, XmlType(TypeName="MessageSendEnemyDetailNoti"), global::ProtoBuf.ProtoContract(Name="MessageSendEnemyDetailNoti")]
    public class MessageSendEnemyDetailNoti : global::ProtoBuf.IExtensible
    {
        [UnityEngine.SerializeField]
        private kBattle _id = kBattle.kMessageBattle_SendEnemyDetail_S;
        /// <summary>
        /// Null until set; a null value is omitted on write, and a message without tag 2 decodes
        /// with this still null, so readers check it first.
        /// </summary>
        [UnityEngine.SerializeField]
        private ClientBattlePlayer _enemyDetail;
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [XmlElement("enemyDetail", Order=2), global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="enemyDetail", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue((string) null)]
        public ClientBattlePlayer enemyDetail
        {
            get => 
                this._enemyDetail;
            set
            {
                this._enemyDetail = value;
            }
        }

        /// <summary>
        /// Matching DefaultValue and initializer mean an unchanged id is never written and a
        /// missing tag 1 reads back as kMessageBattle_SendEnemyDetail_S.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kBattle.kMessageBattle_SendEnemyDetail_S), XmlElement("id", Order=1)]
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
