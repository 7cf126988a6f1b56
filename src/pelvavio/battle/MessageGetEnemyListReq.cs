/*
 * Message whose only member is a kBattle id, initially kMessageBattle_GetEnemyList_C, kept as
 * protobuf-net tag 1 and XML element id.
 */
namespace pelvavio.battle
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, global::ProtoBuf.ProtoContract(Name="MessageGetEnemyListReq"), XmlType(TypeName="MessageGetEnemyListReq")]
    public class MessageGetEnemyListReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Since the DefaultValue on id equals this value, a message left as constructed writes no
        /// fields at all and still decodes back to this id.
        /// </summary>
        [UnityEngine.SerializeField]
        private kBattle _id = kBattle.kMessageBattle_GetEnemyList_C;
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [DefaultValue(kBattle.kMessageBattle_GetEnemyList_C), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), XmlElement("id", Order=1)]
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
