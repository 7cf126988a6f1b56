/*
 * Carries a list of avatar ids with a message-kind tag preset to kMessageItem_SendAvatarList_S,
 * serialized by protobuf-net and XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MessageSendAvatarListNoti")]
    [ProtoContract(Name = "MessageSendAvatarListNoti")]
    public class MessageSendAvatarListNoti : IExtensible
    {
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_SendAvatarList_S;
        /// <summary>
        /// Initialized empty so a fresh instance can be filled directly. protobuf-net adds each
        /// decoded id to whatever list is present.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<int> _avatarids = new List<int>();
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_SendAvatarList_S)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// There is no IsPacked, so each id is written as its own field 2 entry. The ids [3, 7]
        /// encode as 10 03 10 07, and an empty list writes nothing.
        /// </summary>
        [ProtoMember(2, Name = @"avatarids", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("avatarids", Order = 2)]
        public List<int> avatarids
        {
            get { return _avatarids; }
            set { _avatarids = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
