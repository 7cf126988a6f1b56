/*
 * Sends a single reward id with a message-kind tag preset to kMessageItem_TakeCupReward_C,
 * serialized by protobuf-net and shaped for XmlSerializer and Unity.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MessageTakeCupRewardReq")]
    [ProtoContract(Name = "MessageTakeCupRewardReq")]
    public class MessageTakeCupRewardReq : IExtensible
    {
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_TakeCupReward_C;
        /// <summary>
        /// A rewardid of 0 matches DefaultValue and is left out, so a reader cannot tell an
        /// explicit 0 from no id.
        /// </summary>
        [UnityEngine.SerializeField]
        private int _rewardid = default(int);
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_TakeCupReward_C)]
        [XmlElement("id", Order = 1)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"rewardid", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("rewardid", Order = 2)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int rewardid
        {
            get { return _rewardid; }
            set { _rewardid = value; }
        }

        /// <summary>
        /// Unrecognised field numbers met while reading are stored here and written back out on the
        /// next serialization.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
