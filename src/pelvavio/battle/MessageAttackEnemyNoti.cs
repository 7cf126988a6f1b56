/*
 * Message holding a kBattle id that starts as kMessageBattle_AttackEnemy_S and a 64-bit battleid,
 * both optional protobuf-net fields with XML elements in the same order.
 */
namespace pelvavio.battle
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, global::ProtoBuf.ProtoContract(Name="MessageAttackEnemyNoti"), XmlType(TypeName="MessageAttackEnemyNoti")]
    public class MessageAttackEnemyNoti : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The DefaultValue on id equals this initializer, so an unchanged id is not written, and a
        /// decoder that finds no tag 1 keeps this same value.
        /// </summary>
        [UnityEngine.SerializeField]
        private kBattle _id = kBattle.kMessageBattle_AttackEnemy_S;
        [UnityEngine.SerializeField]
        private long _battleid;
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// A long written as a plain varint; 0L equals the DefaultValue and is not written, so an
        /// absent battleid reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="battleid", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), XmlElement("battleid", Order=2), DefaultValue(0L)]
        public long battleid
        {
            get => 
                this._battleid;
            set
            {
                this._battleid = value;
            }
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), XmlElement("id", Order=1), DefaultValue(kBattle.kMessageBattle_AttackEnemy_S)]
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
