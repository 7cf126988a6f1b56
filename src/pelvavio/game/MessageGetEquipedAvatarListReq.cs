using System;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    /// <summary>
    /// A message made only of a message-kind tag, kMessageItem_GetEquipedAvatarList_C, which is
    /// encoded as protobuf field 1 and as an id XML element.
    /// </summary>
    [Serializable, XmlType(TypeName = "MessageGetEquipedAvatarListReq")]
    [ProtoContract(Name = "MessageGetEquipedAvatarListReq")]
    public class MessageGetEquipedAvatarListReq : IExtensible
    {
        /// <summary>
        /// If id is set to any other kItem it is no longer the default, so field 1 is then written
        /// as the enum's integer value in a varint.
        /// </summary>
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_GetEquipedAvatarList_C;
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_GetEquipedAvatarList_C)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
