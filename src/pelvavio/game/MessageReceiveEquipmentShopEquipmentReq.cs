/*
 * Names a shop by id together with a message-kind tag preset to
 * kMessageItem_ReceiveEquipmentShopEquipment_C. It is built for protobuf-net, with matching XML
 * and Unity serialization, and carries no other data.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MessageReceiveEquipmentShopEquipmentReq")]
    [ProtoContract(Name = "MessageReceiveEquipmentShopEquipmentReq")]
    public class MessageReceiveEquipmentShopEquipmentReq : IExtensible
    {
        /// <summary>
        /// The DefaultValue on id repeats this initializer, so only a changed tag reaches the wire.
        /// </summary>
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_ReceiveEquipmentShopEquipment_C;
        [UnityEngine.SerializeField]
        private int _shopid = default(int);
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_ReceiveEquipmentShopEquipment_C)]
        [XmlElement("id", Order = 1)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// A shopid of 0 is left out as default. A shop id of 300 is written as tag 10 followed by
        /// the two varint bytes AC 02.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"shopid", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("shopid", Order = 2)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int shopid
        {
            get { return _shopid; }
            set { _shopid = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
