/*
 * Combines a list of avatar ids and a single integer status with a message-kind tag preset to
 * kMessageItem_SendEquipedAvatarList_S. The list is repeated field 2 and the status is optional
 * field 3, both read and written by protobuf-net. XmlSerializer and Unity see the same layout.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MessageSendEquipedAvatarListNoti")]
    [ProtoContract(Name = "MessageSendEquipedAvatarListNoti")]
    public class MessageSendEquipedAvatarListNoti : IExtensible
    {
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_SendEquipedAvatarList_S;
        [UnityEngine.SerializeField]
        private List<int> _avatarids = new List<int>();
        [UnityEngine.SerializeField]
        private int _avatarstatus = default(int);
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_SendEquipedAvatarList_S)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Repeated and unpacked. After any id field, the ids [5, 9] with status 2 encode as 10 05
        /// 10 09 18 02.
        /// </summary>
        [ProtoMember(2, Name = @"avatarids", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("avatarids", Order = 2)]
        public List<int> avatarids
        {
            get { return _avatarids; }
            set { _avatarids = value; }
        }

        /// <summary>
        /// A status of 0 is dropped as default, so in that case only the tag and the list decide
        /// the output.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"avatarstatus", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("avatarstatus", Order = 3)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int avatarstatus
        {
            get { return _avatarstatus; }
            set { _avatarstatus = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
