/*
 * Lists reward ids alongside a message-kind tag preset to kMessageItem_SendTokenCupRewardList_S,
 * for protobuf-net and XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MessageSendTokenCupRewardListNoti")]
    [ProtoContract(Name = "MessageSendTokenCupRewardListNoti")]
    public class MessageSendTokenCupRewardListNoti : IExtensible
    {
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_SendTokenCupRewardList_S;
        /// <summary>
        /// Starts empty. Under XmlSerializer each id becomes a sibling &lt;rewardids&gt; element,
        /// with no element wrapping the list.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<int> _rewardids = new List<int>();
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_SendTokenCupRewardList_S)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Repeated field 2 without packing, so order and duplicates are kept as given: [4, 4]
        /// writes two separate entries.
        /// </summary>
        [ProtoMember(2, Name = @"rewardids", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("rewardids", Order = 2)]
        public List<int> rewardids
        {
            get { return _rewardids; }
            set { _rewardids = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
