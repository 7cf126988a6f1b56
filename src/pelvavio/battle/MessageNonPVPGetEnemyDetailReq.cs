/*
 * Message with a kBattle id, initially kMessageBattle_NONPVPGetEnemyDetail_C, plus int charid and
 * starid fields under tags 2 and 3. It has the same id and charid layout as
 * MessageGetEnemyDetailReq, with starid added as a third field.
 */
namespace pelvavio.battle
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, ProtoBuf.ProtoContract(Name="MessageNonPVPGetEnemyDetailReq"), XmlType(TypeName="MessageNonPVPGetEnemyDetailReq")]
    public class MessageNonPVPGetEnemyDetailReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Equals the DefaultValue on id, so an unchanged id is left off the wire and a decoded
        /// message without tag 1 keeps this value.
        /// </summary>
        [UnityEngine.SerializeField]
        private kBattle _id = kBattle.kMessageBattle_NONPVPGetEnemyDetail_C;
        [UnityEngine.SerializeField]
        private int _charid;
        [UnityEngine.SerializeField]
        private int _starid;
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoBuf.ProtoMember(2, IsRequired=false, Name="charid", DataFormat=ProtoBuf.DataFormat.TwosComplement), XmlElement("charid", Order=2), DefaultValue(0)]
        public int charid
        {
            get => 
                this._charid;
            set
            {
                this._charid = value;
            }
        }

        /// <summary>
        /// starid uses tag 3 here while ClientEnemyBrief keeps its starid at tag 6; tag numbers are
        /// scoped to each message, so the two need not match. A starid of 0 is not written.
        /// </summary>
        [XmlElement("starid", Order=3), DefaultValue(0), global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="starid", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int starid
        {
            get => 
                this._starid;
            set
            {
                this._starid = value;
            }
        }

        [ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=ProtoBuf.DataFormat.TwosComplement), XmlElement("id", Order=1), DefaultValue(kBattle.kMessageBattle_NONPVPGetEnemyDetail_C)]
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
