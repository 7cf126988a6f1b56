/*
 * Message with a kBattle id, initially kMessageBattle_SendNewEnemy_S, a list of int oldcharids and
 * a list of ClientEnemyBrief newenemies. The two lists are separate repeated fields, and nothing
 * in the class ties the length of one to the other.
 */
namespace pelvavio.battle
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, ProtoBuf.ProtoContract(Name="MessageSendNewEnemyNoti"), XmlType(TypeName="MessageSendNewEnemyNoti")]
    public class MessageSendNewEnemyNoti : global::ProtoBuf.IExtensible
    {
        [UnityEngine.SerializeField]
        private kBattle _id = kBattle.kMessageBattle_SendNewEnemy_S;
        /// <summary>
        /// Written unpacked as one varint per id under tag 2; like newenemies, it starts empty so
        /// decoding can append to it directly.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<int> _oldcharids = new List<int>();
        [UnityEngine.SerializeField]
        private List<ClientEnemyBrief> _newenemies = new List<ClientEnemyBrief>();
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Equal to the DefaultValue on id, so an unchanged id is not written and a decoded message
        /// without tag 1 keeps this value.
        /// </summary>
        [XmlElement("id", Order=1), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(kBattle.kMessageBattle_SendNewEnemy_S)]
        public kBattle id
        {
            get => 
                this._id;
            set
            {
                this._id = value;
            }
        }

        [global::ProtoBuf.ProtoMember(2, Name="oldcharids", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), XmlElement("oldcharids", Order=2)]
        public List<int> oldcharids
        {
            get => 
                this._oldcharids;
            set
            {
                this._oldcharids = value;
            }
        }

        /// <summary>
        /// Each entry is a nested ClientEnemyBrief under tag 3 that carries that class's own tags 1
        /// to 6 inside it.
        /// </summary>
        [XmlElement("newenemies", Order=3), global::ProtoBuf.ProtoMember(3, Name="newenemies", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<ClientEnemyBrief> newenemies
        {
            get => 
                this._newenemies;
            set
            {
                this._newenemies = value;
            }
        }
    }
}
