/*
 * Defines a message that protobuf-net and XmlSerializer can both handle, carrying a kBattle id, a
 * long guid and an opaque byte payload. Each property wraps a private field that Unity also
 * serializes. The id field starts as kMessageBattle_BattleContent_S, so a new instance already
 * carries its message kind. The extension object keeps any wire fields the contract does not
 * declare.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageBattleContentNoti")]
    [Serializable, ProtoContract(Name=@"MessageBattleContentNoti")]
    public class MessageBattleContentNoti : IExtensible
    {
        /// <summary>
        /// Stays null until GetExtensionObject is called with createIfMissing true, or until
        /// protobuf-net meets an undeclared tag while reading.
        /// </summary>
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_BattleContent_S;

        [SerializeField]
        private long _guid = default(long);

        [SerializeField]
        private byte[] _content = null;

        public MessageBattleContentNoti()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [XmlElement("id", Order = 1)]
        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(kBattle.kMessageBattle_BattleContent_S)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        [XmlElement("guid", Order = 2)]
        [ProtoMember(2, IsRequired = false, Name = @"guid", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(long))]
        public long guid
        {
            get { return this._guid; }
            set { this._guid = value; }
        }

        /// <summary>
        /// The bytes pass through as they are in field 3. Null matches DefaultValue, so an unset
        /// payload is not written at all.
        /// </summary>
        [DefaultValue(null)]
        [ProtoMember(3, IsRequired = false, Name = @"content", DataFormat = DataFormat.Default)]
        [XmlElement("content", Order = 3)]
        public byte[] content
        {
            get { return this._content; }
            set { this._content = value; }
        }
    }
}
