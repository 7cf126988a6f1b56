/*
 * Holds a list of integer key/value pairs as a protobuf-net contract that can also go through
 * XmlSerializer and Unity's serializer. The outer MailReward has a single repeated field 1 of
 * nested RewardInfo messages, and each RewardInfo carries two required int fields. Both classes
 * keep their own extension object, so fields not declared here survive a read followed by a write.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    [Serializable, XmlType(TypeName = "MailReward")]
    [ProtoContract(Name = "MailReward")]
    public class MailReward : IExtensible
    {
        /// <summary>
        /// Starts as an empty list, so a fresh instance can be filled at once. protobuf-net adds
        /// decoded entries to whatever list is present. XmlSerializer writes each item as a sibling
        /// &lt;rewards&gt; element with no wrapper element.
        /// </summary>
        [UnityEngine.SerializeField]
        private List<MailReward.RewardInfo> _rewards = new List<MailReward.RewardInfo>();
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, Name = @"rewards", DataFormat = DataFormat.Default)]
        [XmlElement("rewards", Order = 1)]
        public List<MailReward.RewardInfo> rewards
        {
            get { return _rewards; }
            set { _rewards = value; }
        }

        [Serializable, XmlType(TypeName = "RewardInfo")]
        [ProtoContract(Name = "RewardInfo")]
        public class RewardInfo : IExtensible
        {
            [UnityEngine.SerializeField]
            private int _key = default(int);
            [UnityEngine.SerializeField]
            private int _value = default(int);
            private ProtoBuf.IExtension extensionObject;

            /// <summary>
            /// IsRequired makes protobuf-net write key even when it is 0, so the pair {0, 5} still
            /// encodes both fields. TwosComplement is a plain varint, so a negative key takes ten
            /// bytes.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"key", DataFormat = DataFormat.TwosComplement)]
            [XmlElement("key", Order = 1)]
            public int key
            {
                get { return _key; }
                set { _key = value; }
            }

            [ProtoMember(2, IsRequired = true, Name = @"value", DataFormat = DataFormat.TwosComplement)]
            [XmlElement("value", Order = 2)]
            public int value
            {
                get { return _value; }
                set { _value = value; }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Fields with unknown numbers are kept in extensionObject, which is only allocated when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
