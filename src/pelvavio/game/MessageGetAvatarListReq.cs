/*
 * Holds only the message-kind tag kMessageItem_GetAvatarList_C, serialized through protobuf-net.
 * Because the tag equals its DefaultValue, a fresh instance encodes to zero bytes unless id is
 * changed or extension fields were captured on read.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MessageGetAvatarListReq")]
    [ProtoContract(Name = "MessageGetAvatarListReq")]
    public class MessageGetAvatarListReq : IExtensible
    {
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_GetAvatarList_C;
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_GetAvatarList_C)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
