/*
 * Bundles a cost and a shop id with a message-kind tag preset to kMessageItem_BuyEquipmentShop_C,
 * for protobuf-net, XmlSerializer and Unity serialization. Fields are numbered 1 to 3 in
 * declaration order, and XML elements follow the same order.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MessageBuyEquipmentShopReq")]
    [ProtoContract(Name = "MessageBuyEquipmentShopReq")]
    public class MessageBuyEquipmentShopReq : IExtensible
    {
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_BuyEquipmentShop_C;
        /// <summary>
        /// Starts null. A set ClientKeyValue is written under DataFormat.Default as a nested,
        /// length-delimited message, and DefaultValue(null) means a null cost is simply left out.
        /// </summary>
        [UnityEngine.SerializeField]
        private ClientKeyValue _cost = default(ClientKeyValue);
        [UnityEngine.SerializeField]
        private int _shopid = default(int);
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_BuyEquipmentShop_C)]
        [XmlElement("id", Order = 1)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"cost", DataFormat = DataFormat.Default)]
        [XmlElement("cost", Order = 2)]
        [System.ComponentModel.DefaultValue(null)]
        public ClientKeyValue cost
        {
            get { return _cost; }
            set { _cost = value; }
        }

        /// <summary>
        /// A shop id from 1 to 127 costs one varint byte after the tag. A shop id of 0 is not
        /// written at all.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"shopid", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("shopid", Order = 3)]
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
