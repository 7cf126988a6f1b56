/*
 * Message pairing a kBattle id, initially kMessageBattle_AttackEnemy_C, with an int charid under
 * protobuf-net tags 1 and 2.
 */
namespace pelvavio.battle
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, XmlType(TypeName="MessageAttackEnemyReq"), global::ProtoBuf.ProtoContract(Name="MessageAttackEnemyReq")]
    public class MessageAttackEnemyReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Equal to the DefaultValue on id, so an unchanged id is skipped when writing and comes
        /// back from this initializer when reading a message that lacks tag 1.
        /// </summary>
        [UnityEngine.SerializeField]
        private kBattle _id = kBattle.kMessageBattle_AttackEnemy_C;
        [UnityEngine.SerializeField]
        private int _charid;
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [XmlElement("id", Order=1), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kBattle.kMessageBattle_AttackEnemy_C)]
        public kBattle id
        {
            get => 
                this._id;
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// A charid of 0 equals the DefaultValue and is left off the wire, so after decoding it
        /// cannot be told apart from a charid that was never set.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="charid", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0), XmlElement("charid", Order=2)]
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
