/*
 * Message with a kBattle id, initially kMessageBattle_RefreshEnemy_C, and a list of int charids
 * under tag 2.
 */
namespace pelvavio.battle
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, global::ProtoBuf.ProtoContract(Name="MessageRefreshEnemyReq"), XmlType(TypeName="MessageRefreshEnemyReq")]
    public class MessageRefreshEnemyReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Because the DefaultValue on id equals this initializer, an unchanged id is skipped on
        /// write and supplied by the initializer on read.
        /// </summary>
        [UnityEngine.SerializeField]
        private kBattle _id = kBattle.kMessageBattle_RefreshEnemy_C;
        /// <summary>
        /// Repeated ints without IsPacked are written as one tag-2 varint per element, so the ids 5
        /// and 9 produce two separate entries; duplicates are kept as given.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<int> _charids = new global::System.Collections.Generic.List<int>();
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), XmlElement("id", Order=1), DefaultValue(kBattle.kMessageBattle_RefreshEnemy_C)]
        public kBattle id
        {
            get => 
                this._id;
            set
            {
                this._id = value;
            }
        }

        [XmlElement("charids", Order=2), global::ProtoBuf.ProtoMember(2, Name="charids", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> charids
        {
            get => 
                this._charids;
            set
            {
                this._charids = value;
            }
        }
    }
}
