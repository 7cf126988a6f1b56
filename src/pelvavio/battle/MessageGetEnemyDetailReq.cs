/*
 * Message with a kBattle id, initially kMessageBattle_GetEnemyDetail_C, under tag 1 and an int
 * charid under tag 2; the fields are declared in the reverse order, which neither serializer uses.
 */
namespace pelvavio.battle
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, global::ProtoBuf.ProtoContract(Name="MessageGetEnemyDetailReq"), XmlType(TypeName="MessageGetEnemyDetailReq")]
    public class MessageGetEnemyDetailReq : global::ProtoBuf.IExtensible
    {
        [UnityEngine.SerializeField]
        private int _charid;
        /// <summary>
        /// Because the DefaultValue on id matches this initializer, an unchanged id produces no tag
        /// 1 on the wire and decodes back to the same value.
        /// </summary>
        [UnityEngine.SerializeField]
        private kBattle _id = kBattle.kMessageBattle_GetEnemyDetail_C;
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// A charid of 0 is not written and reads back as 0.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=false, Name="charid", DataFormat=ProtoBuf.DataFormat.TwosComplement), DefaultValue(0), XmlElement("charid", Order=2)]
        public int charid
        {
            get => 
                this._charid;
            set
            {
                this._charid = value;
            }
        }

        [ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=ProtoBuf.DataFormat.TwosComplement), DefaultValue(kBattle.kMessageBattle_GetEnemyDetail_C), XmlElement("id", Order=1)]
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
