/*
 * Message with a kBattle id, initially kMessageBattle_NONPVPSendEnemyDetail_S, and a single
 * ClientBattlePlayer carried as a nested message under tag 2.
 */
namespace pelvavio.battle
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, global::ProtoBuf.ProtoContract(Name="MessageNonPVPSendEnemyDetailNoti"), XmlType(TypeName="MessageNonPVPSendEnemyDetailNoti")]
    public class MessageNonPVPSendEnemyDetailNoti : global::ProtoBuf.IExtensible
    {
        [UnityEngine.SerializeField]
        private kBattle _id = kBattle.kMessageBattle_NONPVPSendEnemyDetail_S;
        /// <summary>
        /// Starts null; with DefaultValue((string) null), a null enemyDetail is not written, and
        /// decoding a message without tag 2 leaves it null, so readers check it before use.
        /// </summary>
        [UnityEngine.SerializeField]
        private ClientBattlePlayer _enemyDetail;
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="enemyDetail", DataFormat=global::ProtoBuf.DataFormat.Default), XmlElement("enemyDetail", Order=2), DefaultValue((string) null)]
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
        /// The DefaultValue equals the field initializer, so an id left at
        /// kMessageBattle_NONPVPSendEnemyDetail_S writes no tag 1 and decodes back to that same
        /// value.
        /// </summary>
        [XmlElement("id", Order=1), DefaultValue(kBattle.kMessageBattle_NONPVPSendEnemyDetail_S), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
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
