/*
 * Sends one integer status with a message-kind tag preset to kMessageItem_ChangeAvatarStatus_C.
 * The message is serialized by protobuf-net, with fields that XmlSerializer and Unity can also
 * handle. No range is enforced on the status here.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MessageChangeAvatarStatusReq")]
    [ProtoContract(Name = "MessageChangeAvatarStatusReq")]
    public class MessageChangeAvatarStatusReq : IExtensible
    {
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_ChangeAvatarStatus_C;
        [UnityEngine.SerializeField]
        private int _avatarstatus = default(int);
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_ChangeAvatarStatus_C)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// A status of 0 equals the declared default, so both protobuf-net and XmlSerializer drop
        /// it. A decoded message without field 2 keeps the 0 from its initializer.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"avatarstatus", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("avatarstatus", Order = 2)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int avatarstatus
        {
            get { return _avatarstatus; }
            set { _avatarstatus = value; }
        }

        /// <summary>
        /// Unknown fields read from the wire are held in extensionObject and written back out with
        /// this message.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
