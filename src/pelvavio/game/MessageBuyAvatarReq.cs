/*
 * Carries one avatar id and a message-kind tag, as a protobuf-net contract that is also shaped for
 * XmlSerializer and Unity. Field 1 is the tag, preset to kMessageItem_BuyAvatar_C, and field 2 is
 * the avatar id.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MessageBuyAvatarReq")]
    [ProtoContract(Name = "MessageBuyAvatarReq")]
    public class MessageBuyAvatarReq : IExtensible
    {
        /// <summary>
        /// The initializer and the DefaultValue on id are the same value. protobuf-net therefore
        /// treats an untouched tag as default and leaves field 1 out of the output. When field 1 is
        /// absent on read, this initializer supplies the value.
        /// </summary>
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_BuyAvatar_C;
        [UnityEngine.SerializeField]
        private int _avatarid = default(int);
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_BuyAvatar_C)]
        [XmlElement("id", Order = 1)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// An avatarid of 0 matches the declared default and is not written, so an explicit 0 and
        /// an absent field read back the same.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"avatarid", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("avatarid", Order = 2)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int avatarid
        {
            get { return _avatarid; }
            set { _avatarid = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
