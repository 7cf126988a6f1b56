/*
 * Pairs an avatar id and a ClientOperatingEquip operation kind with a message-kind tag preset to
 * kMessageItem_OperatingAvatar_C. All three are optional protobuf-net fields, and each falls back
 * to its initializer when absent. The same order drives XML element output.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MessageOperatingAvatarReq")]
    [ProtoContract(Name = "MessageOperatingAvatarReq")]
    public class MessageOperatingAvatarReq : IExtensible
    {
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_OperatingAvatar_C;
        [UnityEngine.SerializeField]
        private int _avatarid = default(int);
        /// <summary>
        /// Defaults to enmClientOperatingEquip_None, which is also its DefaultValue. A message that
        /// leaves type untouched therefore carries no field 3, and a reader cannot tell None from a
        /// missing type.
        /// </summary>
        [UnityEngine.SerializeField]
        private ClientOperatingEquip _type = ClientOperatingEquip.enmClientOperatingEquip_None;
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_OperatingAvatar_C)]
        [XmlElement("id", Order = 1)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"avatarid", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("avatarid", Order = 2)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int avatarid
        {
            get { return _avatarid; }
            set { _avatarid = value; }
        }

        /// <summary>
        /// The enum is written by its integer value as a varint in field 3.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("type", Order = 3)]
        [System.ComponentModel.DefaultValue(ClientOperatingEquip.enmClientOperatingEquip_None)]
        public ClientOperatingEquip type
        {
            get { return _type; }
            set { _type = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
