/*
 * Holds two integers, boss and level, as a protobuf-net contract that XmlSerializer can also
 * handle, with private fields that Unity serializes; ClientEnemyDetail carries a list of these
 * under its bosses member.
 */
namespace pelvavio.battle
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    [Serializable, global::ProtoBuf.ProtoContract(Name="ClientEnemyBoss"), XmlType(TypeName="ClientEnemyBoss")]
    public class ClientEnemyBoss : global::ProtoBuf.IExtensible
    {
        [UnityEngine.SerializeField]
        private int _boss;
        [UnityEngine.SerializeField]
        private int _level;
        /// <summary>
        /// Keeps wire fields that match no declared member; GetExtensionObject creates it only when
        /// called with createIfMissing true, so a message without unknown fields never allocates
        /// one.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Tag 2; a level of 0 equals the DefaultValue, so it is left off the wire and reads back
        /// as 0.
        /// </summary>
        [XmlElement("level", Order=2), global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="level", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(0)]
        public int level
        {
            get => 
                this._level;
            set
            {
                this._level = value;
            }
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="boss", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), XmlElement("boss", Order=1), DefaultValue(0)]
        public int boss
        {
            get => 
                this._boss;
            set
            {
                this._boss = value;
            }
        }
    }
}
