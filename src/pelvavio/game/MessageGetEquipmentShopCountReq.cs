using System;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    /// <summary>
    /// Consists of just a message-kind tag preset to kMessageItem_GetEquipmentShopCount_C, mapped
    /// to protobuf field 1 and XML element id.
    /// </summary>
    [Serializable, XmlType(TypeName = "MessageGetEquipmentShopCountReq")]
    [ProtoContract(Name = "MessageGetEquipmentShopCountReq")]
    public class MessageGetEquipmentShopCountReq : IExtensible
    {
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_GetEquipmentShopCount_C;
        /// <summary>
        /// Not marked SerializeField, so Unity's serializer skips it. protobuf-net fills it through
        /// GetExtensionObject only when a read meets a field number other than 1.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_GetEquipmentShopCount_C)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
