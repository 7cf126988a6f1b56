using System;
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio.game
{
    /// <summary>
    /// Contains only a message-kind tag preset to kMessageItem_GetTokenCupRewardList_C, serialized
    /// by protobuf-net as optional field 1.
    /// </summary>
    [Serializable, XmlType(TypeName = "MessageGetTokenCupRewardListReq")]
    [ProtoContract(Name = "MessageGetTokenCupRewardListReq")]
    public class MessageGetTokenCupRewardListReq : IExtensible
    {
        [UnityEngine.SerializeField]
        private kItem _id = kItem.kMessageItem_GetTokenCupRewardList_C;
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("id", Order = 1)]
        [System.ComponentModel.DefaultValue(kItem.kMessageItem_GetTokenCupRewardList_C)]
        public kItem id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Passes a ref to the field to Extensible.GetExtensionObject. The storage is allocated on
        /// the first call that passes createIfMissing true and is returned as it is after that.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
