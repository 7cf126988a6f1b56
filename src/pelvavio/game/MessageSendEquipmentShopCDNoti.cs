/*
 * Conveys manualrefreshendtime, autorefreshendtime and a shop id with a message-kind tag preset to
 * kMessageItem_SendEquipmentShopCD_S, as protobuf-net fields 1 to 4. No unit or conversion is
 * applied here, so values are stored and encoded exactly as set. Any integer left at 0 is omitted
 * from the output, matching its DefaultValue.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MessageSendEquipmentShopCDNoti")]
    [ProtoContract(Name = "MessageSendEquipmentShopCDNoti")]
    public class MessageSendEquipmentShopCDNoti : IExtensible
    {
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_SendEquipmentShopCD_S;
        /// <summary>
        /// This is a plain int, so it cannot hold anything above 2147483647. protobuf-net writes a
        /// positive value as a varint of up to five bytes.
        /// </summary>
        [UnityEngine.SerializeField]
        private int _manualrefreshendtime = default(int);
        [UnityEngine.SerializeField]
        private int _autorefreshendtime = default(int);
        [UnityEngine.SerializeField]
        private int _shopid = default(int);
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_SendEquipmentShopCD_S)]
        [XmlElement("id", Order = 1)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Fields 2 and 3 are independent: setting one leaves the other as it is, and each is
        /// written only when it is non-zero.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"manualrefreshendtime", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("manualrefreshendtime", Order = 2)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int manualrefreshendtime
        {
            get { return _manualrefreshendtime; }
            set { _manualrefreshendtime = value; }
        }

        [ProtoMember(3, IsRequired = false, Name = @"autorefreshendtime", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("autorefreshendtime", Order = 3)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int autorefreshendtime
        {
            get { return _autorefreshendtime; }
            set { _autorefreshendtime = value; }
        }

        /// <summary>
        /// shopid sits last as field 4. A reader matches values by field number, not by declaration
        /// order.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = @"shopid", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("shopid", Order = 4)]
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
