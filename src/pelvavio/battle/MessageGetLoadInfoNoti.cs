/*
 * Defines the load-info notice: a kBattle id preset to kMessageBattle_GetLoadInfo_S, an int
 * attackchar, a nested ClientBattlePlayer, two repeated ClientKeyValue lists named privateinfo and
 * furnacestore, and an unsigned shieldtime. Protobuf tags 1 to 6 follow the XmlElement order.
 * Scalar fields equal to their DefaultValue are left off the wire. The two lists start empty,
 * while player starts null.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;


namespace pelvavio.battle
{
    [XmlTypeAttribute(TypeName="MessageGetLoadInfoNoti")]
    [Serializable, ProtoContract(Name=@"MessageGetLoadInfoNoti")]
    public class MessageGetLoadInfoNoti : IExtensible
    {
        private IExtension extensionObject;

        [SerializeField]
        private kBattle _id = kBattle.kMessageBattle_GetLoadInfo_S;

        [SerializeField]
        private int _attackchar = default(int);

        /// <summary>
        /// The only single reference-typed field in this message. A reader must check it for null,
        /// because when tag 3 is absent the field keeps its initializer value.
        /// </summary>
        [SerializeField]
        private ClientBattlePlayer _player = null;

        /// <summary>
        /// privateinfo and furnacestore share the ClientKeyValue type and are kept apart only by
        /// their tags, 4 and 5. Swapping the tags would silently swap their contents for any peer.
        /// </summary>
        [SerializeField]
        private List<ClientKeyValue> _privateinfo = new List<ClientKeyValue>();

        [SerializeField]
        private List<ClientKeyValue> _furnacestore = new List<ClientKeyValue>();

        [SerializeField]
        private ulong _shieldtime = default(ulong);

        public MessageGetLoadInfoNoti()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(kBattle.kMessageBattle_GetLoadInfo_S)]
        [XmlElement("id", Order = 1)]
        public kBattle id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        [XmlElement("attackchar", Order = 2)]
        [DefaultValue(default(int))]
        [ProtoMember(2, IsRequired = false, Name = @"attackchar", DataFormat = DataFormat.TwosComplement)]
        public int attackchar
        {
            get { return this._attackchar; }
            set { this._attackchar = value; }
        }

        [XmlElement("player", Order = 3)]
        [DefaultValue(null)]
        [ProtoMember(3, IsRequired = false, Name = @"player", DataFormat = DataFormat.Default)]
        public ClientBattlePlayer player
        {
            get { return this._player; }
            set { this._player = value; }
        }

        [ProtoMember(4, Name = @"privateinfo", DataFormat = DataFormat.Default)]
        [XmlElement("privateinfo", Order = 4)]
        public List<ClientKeyValue> privateinfo
        {
            get { return this._privateinfo; }
            set { this._privateinfo = value; }
        }

        [XmlElement("furnacestore", Order = 5)]
        [ProtoMember(5, Name = @"furnacestore", DataFormat = DataFormat.Default)]
        public List<ClientKeyValue> furnacestore
        {
            get { return this._furnacestore; }
            set { this._furnacestore = value; }
        }

        /// <summary>
        /// A ulong under TwosComplement is a plain unsigned varint. A shieldtime of 0 is skipped,
        /// and one of 1000 takes two bytes.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"shieldtime", DataFormat = DataFormat.TwosComplement)]
        [XmlElement("shieldtime", Order = 6)]
        [DefaultValue(default(ulong))]
        public ulong shieldtime
        {
            get { return this._shieldtime; }
            set { this._shieldtime = value; }
        }
    }
}
