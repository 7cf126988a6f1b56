/*
 * Defines the battle-end request: a kBattle id preset to kMessageBattle_BattleEnd_C, one nested
 * ClientBattleDigest message and a raw byte payload, sent as protobuf fields 1 to 3.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageBattleEndReq")]
    [Serializable, ProtoContract(Name=@"MessageBattleEndReq")]
    public class MessageBattleEndReq : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_BattleEnd_C;

        /// <summary>
        /// Null by default. protobuf-net writes the nested message only when this reference is set,
        /// and on decode the field stays null if field 2 is absent.
        /// </summary>
        [SerializeField]
        private ClientBattleDigest _digest = null;

        [SerializeField]
        private byte[] _content = null;

        public MessageBattleEndReq()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [DefaultValue(kBattle.kMessageBattle_BattleEnd_C)]
        [XmlElement("id", Order = 1)]
        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        [XmlElement("digest", Order = 2)]
        [DefaultValue(null)]
        [ProtoMember(2, IsRequired = false, Name = @"digest", DataFormat = DataFormat.Default)]
        public ClientBattleDigest digest
        {
            get { return this._digest; }
            set { this._digest = value; }
        }

        /// <summary>
        /// Held as raw bytes. Null matches DefaultValue and is left out. The setter stores the
        /// array reference it is given, so later changes to that array show through this property.
        /// </summary>
        [DefaultValue(null)]
        [XmlElement("content", Order = 3)]
        [ProtoMember(3, IsRequired = false, Name = @"content", DataFormat = DataFormat.Default)]
        public byte[] content
        {
            get { return this._content; }
            set { this._content = value; }
        }
    }
}
