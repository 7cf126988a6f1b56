/*
 * Carries two ints, FuncID and FuncValue, under the message id kMessageChar_PushFuncAlert_S for
 * protobuf-net and XML. All three members are varints that drop out of the output at their
 * default. A default-built instance, with the id unchanged and both ints at 0, therefore
 * serializes to zero bytes.
 */
namespace pelvavio.game
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using UnityEngine;

    [Serializable, ProtoContract(Name="MessageFuncAlertPush"), XmlType(TypeName="MessageFuncAlertPush")]
    public class MessageFuncAlertPush : IExtensible
    {
        [SerializeField]
        private int _FuncID;
        [SerializeField]
        private int _FuncValue;
        private IExtension extensionObject;
        /// <summary>
        /// The id's initial value matches its DefaultValue, so a read with no tag 1 still yields
        /// this id.
        /// </summary>
        [SerializeField]
        private kChar _id = kChar.kMessageChar_PushFuncAlert_S;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), XmlElement("id", Order=1), DefaultValue(kChar.kMessageChar_PushFuncAlert_S)]
        public kChar id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// These member names keep their capital letters in both the proto Name and the XML
        /// element, so XML readers must match FuncID and FuncValue exactly.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="FuncID", DataFormat=DataFormat.TwosComplement), XmlElement("FuncID", Order=2), DefaultValue(0)]
        public int FuncID
        {
            get
            {
                return this._FuncID;
            }
            set
            {
                this._FuncID = value;
            }
        }

        /// <summary>
        /// A negative FuncValue takes ten bytes as a varint, while a small positive one such as 5
        /// takes one.
        /// </summary>
        [ProtoMember(3, IsRequired=false, Name="FuncValue", DataFormat=DataFormat.TwosComplement), DefaultValue(0), XmlElement("FuncValue", Order=3)]
        public int FuncValue
        {
            get
            {
                return this._FuncValue;
            }
            set
            {
                this._FuncValue = value;
            }
        }
    }
}
