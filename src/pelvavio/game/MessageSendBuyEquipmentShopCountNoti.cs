/*
 * Reports one integer count with a message-kind tag preset to
 * kMessageItem_SendBuyEquipmentShopCount_S, as a protobuf-net message whose fields XmlSerializer
 * and Unity can also serialize.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MessageSendBuyEquipmentShopCountNoti")]
    [ProtoContract(Name = "MessageSendBuyEquipmentShopCountNoti")]
    public class MessageSendBuyEquipmentShopCountNoti : IExtensible
    {
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_SendBuyEquipmentShopCount_S;
        [UnityEngine.SerializeField]
        private int _count = default(int);
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_SendBuyEquipmentShopCount_S)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// A count of 0 equals the default and is not written, so a message with no field 2 decodes
        /// to 0. TwosComplement does not zigzag, so a negative count would take ten bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"count", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("count", Order = 2)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
