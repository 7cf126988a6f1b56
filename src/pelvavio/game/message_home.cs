/*
 * Defines plain data classes that protobuf-net turns into protocol-buffer bytes. XmlSerializer and
 * Unity's serializer can also store them through the mirrored attributes. Each Message class
 * carries an id of type kHome whose initializer is a different constant per class, so a freshly
 * built instance already names its own kind and callers only fill in the remaining fields before
 * serializing. The three Client classes at the top are nested records; some of them appear inside
 * lists or single fields of the messages below. No state is shared between instances. Each class
 * keeps its own store for unrecognised fields, so decoding then re-encoding does not drop data it
 * does not declare.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace pelvavio.game
{
    /// <summary>
    /// Nested record holding a long guid and two floats. It is the element type of the build list
    /// in MessageEditorMoveBuildReq. Wire identity comes from the ProtoMember tag numbers 1 to 3,
    /// not from the property names, so renumbering a tag breaks decoding of data written with the
    /// old numbers.
    /// </summary>
    [Serializable, ProtoContract(Name = (@"ClientEditorBuildInfo"))]
    [System.Xml.Serialization.XmlType(TypeName = "ClientEditorBuildInfo")]
    public class ClientEditorBuildInfo : IExtensible
    {
        /// <summary>
        /// Holds any fields read from the wire whose tag numbers this class does not declare, so
        /// they are written back out if the object is serialized again; it stays null until
        /// protobuf-net first needs it.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Explicit IExtensible implementation that protobuf-net calls. The helper creates the
        /// store lazily only when createIfMissing is true, which keeps instances without unknown
        /// fields free of the extra object; every class below repeats this exact pair.
        /// </summary>
        ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [global::UnityEngine.SerializeField]
        private long _guid;
        /// <summary>
        /// With IsRequired false and a DefaultValue of 0, protobuf-net writes nothing for guid when
        /// it is 0, and a reader that finds no field leaves 0 in place. A real 0 and an absent
        /// field therefore look the same to the receiver.
        /// </summary>
        [System.Xml.Serialization.XmlElement("guid", Order = 1)]
        [global::System.ComponentModel.DefaultValue((long)0)]
        [ProtoMember(1, IsRequired = false, Name = (@"guid"), DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public long guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        [global::UnityEngine.SerializeField]
        private float _xpos;
        [System.Xml.Serialization.XmlElement("xpos", Order = 2)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        [ProtoMember(2, IsRequired = false, Name = (@"xpos"), DataFormat = ProtoBuf.DataFormat.FixedSize)]
        public float xpos
        {
            get { return _xpos; }
            set { _xpos = value; }
        }
        [global::UnityEngine.SerializeField]
        private float _zpos;
        [System.Xml.Serialization.XmlElement("zpos", Order = 3)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        [ProtoMember(3, IsRequired = false, Name = (@"zpos"), DataFormat = ProtoBuf.DataFormat.FixedSize)]
        public float zpos
        {
            get { return _zpos; }
            set { _zpos = value; }
        }
    }

    /// <summary>
    /// Record of three varint fields, uid, equipid and endtime, under tags 1 to 3. Each is omitted
    /// from the output while it holds 0.
    /// </summary>
    [Serializable, ProtoContract(Name = (@"ClientResolveEquip"))]
    [System.Xml.Serialization.XmlType(TypeName = "ClientResolveEquip")]
    public class ClientResolveEquip : IExtensible
    {
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [global::UnityEngine.SerializeField]
        private long _uid;
        [System.Xml.Serialization.XmlElement("uid", Order = 1)]
        [global::System.ComponentModel.DefaultValue((long)0)]
        [ProtoMember(1, IsRequired = false, Name = (@"uid"), DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public long uid
        {
            get { return _uid; }
            set { _uid = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _equipid;
        [System.Xml.Serialization.XmlElement("equipid", Order = 2)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [ProtoMember(2, IsRequired = false, Name = (@"equipid"), DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int equipid
        {
            get { return _equipid; }
            set { _equipid = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _endtime;
        /// <summary>
        /// endtime is an int, but as a two's-complement varint a negative value is still
        /// sign-extended to 64 bits. Thus -1 costs ten bytes, while values from 1 to 127 cost one
        /// byte after the key 0x18.
        /// </summary>
        [System.Xml.Serialization.XmlElement("endtime", Order = 3)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [ProtoMember(3, IsRequired = false, Name = (@"endtime"), DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int endtime
        {
            get { return _endtime; }
            set { _endtime = value; }
        }
    }

    /// <summary>
    /// Record carried as the elements of the scene list in MessageBuildBaseInfoNoti: a long, an int
    /// and two fixed-size floats under tags 1 to 4.
    /// </summary>
    [Serializable, ProtoContract(Name = (@"ClientSceneInfo"))]
    [System.Xml.Serialization.XmlType(TypeName = "ClientSceneInfo")]
    public class ClientSceneInfo : IExtensible
    {
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [global::UnityEngine.SerializeField]
        private long _uid;
        [System.Xml.Serialization.XmlElement("uid", Order = 1)]
        [global::System.ComponentModel.DefaultValue((long)0)]
        [ProtoMember(1, IsRequired = false, Name = (@"uid"), DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public long uid
        {
            get { return _uid; }
            set { _uid = value; }
        }
        [global::UnityEngine.SerializeField]
        private int _scene;
        /// <summary>
        /// scene sits on tag 2 here while the floats move to tags 3 and 4. Compared with
        /// ClientEditorBuildInfo, the same names therefore use different tag numbers, because tags
        /// are only unique within one class.
        /// </summary>
        [System.Xml.Serialization.XmlElement("scene", Order = 2)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        [ProtoMember(2, IsRequired = false, Name = (@"scene"), DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int scene
        {
            get { return _scene; }
            set { _scene = value; }
        }
        [global::UnityEngine.SerializeField]
        private float _xpos;
        [System.Xml.Serialization.XmlElement("xpos", Order = 3)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        [ProtoMember(3, IsRequired = false, Name = (@"xpos"), DataFormat = ProtoBuf.DataFormat.FixedSize)]
        public float xpos
        {
            get { return _xpos; }
            set { _xpos = value; }
        }
        [global::UnityEngine.SerializeField]
        private float _zpos;
        [System.Xml.Serialization.XmlElement("zpos", Order = 4)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        [ProtoMember(4, IsRequired = false, Name = (@"zpos"), DataFormat = ProtoBuf.DataFormat.FixedSize)]
        public float zpos
        {
            get { return _zpos; }
            set { _zpos = value; }
        }
    }

  
        /// <summary>
        /// Request with no payload beyond its id. A fresh instance encodes to zero bytes, because
        /// the id equals its declared default and is skipped, so only extension fields could add
        /// output.
        /// </summary>
        [Serializable, ProtoContract(Name = (@"MessageGetHomeInfoReq"))]
    [System.Xml.Serialization.XmlType(TypeName = "MessageGetHomeInfoReq")]
    public class MessageGetHomeInfoReq : IExtensible
        {
                
          private ProtoBuf.IExtension extensionObject;

          ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
              
            [global::UnityEngine.SerializeField()]
            private kHome _id = kHome.kMessageHome_GetHomeInfo_C;
            /// <summary>
            /// The DefaultValue must name the same constant as the field initializer. If they
            /// differed, an id equal to the DefaultValue would be skipped on write, and the reader
            /// would then see the initializer's constant instead.
            /// </summary>
            [System.Xml.Serialization.XmlElement("id", Order = 1)]
            [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_GetHomeInfo_C)]
            [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public kHome id
            {
                get { return _id; }
                set { _id = value; }
            }
        }

        /// <summary>
        /// Notification carrying two repeated lists of nested records plus a single curscene
        /// number. The id defaults to this class's own kHome constant in the same way as every
        /// message here.
        /// </summary>
        [Serializable, ProtoContract(Name = (@"MessageBuildBaseInfoNoti"))]
    [System.Xml.Serialization.XmlType(TypeName = "MessageBuildBaseInfoNoti")]
    public class MessageBuildBaseInfoNoti : IExtensible
        {
                
          private ProtoBuf.IExtension extensionObject;

          ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
              
            [global::UnityEngine.SerializeField]
            private kHome _id = kHome.kMessageHome_BuildBaseInfoNoti_S;
            [System.Xml.Serialization.XmlElement("id", Order = 1)]
            [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_BuildBaseInfoNoti_S)]
            [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public kHome id
            {
                get { return _id; }
                set { _id = value; }
            }
      
            [global::UnityEngine.SerializeField()]
            private List<ClientBuildBaseInfo> _build = new List<ClientBuildBaseInfo>();
            [System.Xml.Serialization.XmlElement("build", Order = 2)]
            [ProtoMember(2, Name=@"build", DataFormat = ProtoBuf.DataFormat.Default)]
            public List<ClientBuildBaseInfo> build
            {
                get { return _build; }
                set { _build = value; }
            }
      
            [global::UnityEngine.SerializeField()]
            private List<ClientSceneInfo> _scene = new List<ClientSceneInfo>();
            [System.Xml.Serialization.XmlElement("scene", Order = 3)]
            [ProtoMember(3, Name=@"scene", DataFormat = ProtoBuf.DataFormat.Default)]
            public List<ClientSceneInfo> scene
            {
                get { return _scene; }
                set { _scene = value; }
            }
            [global::UnityEngine.SerializeField]
            private int _curscene;
            /// <summary>
            /// curscene is a plain int left out while 0. A receiver cannot tell an explicit 0 from
            /// a sender that never set it.
            /// </summary>
            [System.Xml.Serialization.XmlElement("curscene", Order = 4)]
            [global::System.ComponentModel.DefaultValue((int)0)]
            [ProtoMember(4, IsRequired = false, Name=@"curscene", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public int curscene
            {
                get { return _curscene; }
                set { _curscene = value; }
            }
        }

        /// <summary>
        /// Request carrying an int buildid and two floats x and z, each skipped when it holds 0.
        /// The id is preset to this class's own constant.
        /// </summary>
        [Serializable, ProtoContract(Name = (@"MessageBuildNewBuildReq"))]
    [System.Xml.Serialization.XmlType(TypeName = "MessageBuildNewBuildReq")]
    public class MessageBuildNewBuildReq : IExtensible
        {
                
          private ProtoBuf.IExtension extensionObject;

          ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
              
            [global::UnityEngine.SerializeField]
            private kHome _id = kHome.kMessageHome_BuildNewBuild_C;
            [System.Xml.Serialization.XmlElement("id", Order = 1)]
            [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_BuildNewBuild_C)]
            [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public kHome id
            {
                get { return _id; }
                set { _id = value; }
            }
            [global::UnityEngine.SerializeField()]
            private int _buildid;
            [System.Xml.Serialization.XmlElement("buildid", Order = 2)]
            [global::System.ComponentModel.DefaultValue((int)0)]
            [ProtoMember(2, IsRequired = false, Name=@"buildid", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public int buildid
            {
                get { return _buildid; }
                set { _buildid = value; }
            }
            [global::UnityEngine.SerializeField()]
            private float _x;
            /// <summary>
            /// x uses tag 3 as a fixed 32-bit float. For example, 1.5 is written as key 0x1D
            /// followed by the little-endian bytes 00 00 C0 3F of its IEEE 754 form.
            /// </summary>
            [System.Xml.Serialization.XmlElement("x", Order = 3)]
            [global::System.ComponentModel.DefaultValue((float)0)]
            [ProtoMember(3, IsRequired = false, Name=@"x", DataFormat = ProtoBuf.DataFormat.FixedSize)]
            public float x
            {
                get { return _x; }
                set { _x = value; }
            }
            [global::UnityEngine.SerializeField()]
            private float _z;
            [System.Xml.Serialization.XmlElement("z", Order = 4)]
            [global::System.ComponentModel.DefaultValue((float)0)]
            [ProtoMember(4, IsRequired = false, Name=@"z", DataFormat = ProtoBuf.DataFormat.FixedSize)]
            public float z
            {
                get { return _z; }
                set { _z = value; }
            }
        }

        /// <summary>
        /// Notification whose payload is a single nested ClientBuildBaseInfo instead of a list.
        /// That record is written as one length-delimited field under tag 2.
        /// </summary>
        [Serializable, ProtoContract(Name = (@"MessageBuildNewBuildNoti"))]
    [System.Xml.Serialization.XmlType(TypeName = "MessageBuildNewBuildNoti")]
    public class MessageBuildNewBuildNoti : IExtensible
        {
                
          private ProtoBuf.IExtension extensionObject;

          ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
              
            [global::UnityEngine.SerializeField]
            private kHome _id = kHome.kMessageHome_BuildNewBuild_S;
            [System.Xml.Serialization.XmlElement("id", Order = 1)]
            [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_BuildNewBuild_S)]
            [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public kHome id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// Starts null, and null matches the DefaultValue, so nothing is written for it. A
            /// received message whose sender left it unset still has null here, so readers must
            /// check before dereferencing.
            /// </summary>
            [global::UnityEngine.SerializeField]
            private ClientBuildBaseInfo _build = null;
            [System.Xml.Serialization.XmlElement("build", Order = 2)]
            [global::System.ComponentModel.DefaultValue(null)]
            [ProtoMember(2, IsRequired = false, Name=@"build", DataFormat = ProtoBuf.DataFormat.Default)]
            public ClientBuildBaseInfo build
            {
                get { return _build; }
                set { _build = value; }
            }
        }

          
        /// <summary>
        /// Request naming a record by its long guid plus two fixed-size floats, newx and newz,
        /// under tags 2 to 4.
        /// </summary>
        [Serializable, ProtoContract(Name = (@"MessageMoveBuildToNewPosReq"))]
    [System.Xml.Serialization.XmlType(TypeName = "MessageMoveBuildToNewPosReq")]
    public class MessageMoveBuildToNewPosReq : IExtensible
        {
                
          private ProtoBuf.IExtension extensionObject;

          ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
              
            [global::UnityEngine.SerializeField]
            private kHome _id = kHome.kMessageHome_MoveBuildToNewPos_C;
            [System.Xml.Serialization.XmlElement("id", Order = 1)]
            [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_MoveBuildToNewPos_C)]
            [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public kHome id
            {
                get { return _id; }
                set { _id = value; }
            }
        
            [global::UnityEngine.SerializeField()]
            private long _guid;
            /// <summary>
            /// guid uses tag 2 here because tag 1 is taken by id. Unlike in ClientEditorBuildInfo,
            /// a guid of 5 is encoded as key 0x10 followed by 0x05.
            /// </summary>
            [System.Xml.Serialization.XmlElement("guid", Order = 2)]
            [global::System.ComponentModel.DefaultValue((long)0)]
            [ProtoMember(2, IsRequired = false, Name=@"guid", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public long guid
            {
                get { return _guid; }
                set { _guid = value; }
            }
      
            [global::UnityEngine.SerializeField]
            private float _newx;
            [System.Xml.Serialization.XmlElement("newx", Order = 3)]
            [global::System.ComponentModel.DefaultValue((float)0)]
            [ProtoMember(3, IsRequired = false, Name=@"newx", DataFormat = ProtoBuf.DataFormat.FixedSize)]
            public float newx
            {
                get { return _newx; }
                set { _newx = value; }
            }
      
            [global::UnityEngine.SerializeField]
            private float _newz;
            [System.Xml.Serialization.XmlElement("newz", Order = 4)]
            [global::System.ComponentModel.DefaultValue((float)0)]
            [ProtoMember(4, IsRequired = false, Name=@"newz", DataFormat = ProtoBuf.DataFormat.FixedSize)]
            public float newz
            {
                get { return _newz; }
                set { _newz = value; }
            }
        }

        /// <summary>
        /// Same layout as MessageCollectBuildReq and MessageSpeedUpBuildReq: an id plus a long guid
        /// on tag 2, differing only in the id's default constant. Since each default id is omitted,
        /// these three produce identical bytes for the same guid (0x10 0x05 for guid 5), so the
        /// reading side must pick the class to decode into.
        /// </summary>
        [Serializable, ProtoContract(Name = (@"MessageLevelUpBuildReq"))]
    [System.Xml.Serialization.XmlType(TypeName = "MessageLevelUpBuildReq")]
    public class MessageLevelUpBuildReq : IExtensible
        {
                
          private ProtoBuf.IExtension extensionObject;

          ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
              
            [global::UnityEngine.SerializeField]
            private kHome _id = kHome.kMessageHome_LevelUpBuild_C;
            [System.Xml.Serialization.XmlElement("id", Order = 1)]
            [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_LevelUpBuild_C)]
            [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public kHome id
            {
                get { return _id; }
                set { _id = value; }
            }
        
            [global::UnityEngine.SerializeField()]
            private long _guid;
            [System.Xml.Serialization.XmlElement("guid", Order = 2)]
            [global::System.ComponentModel.DefaultValue((long)0)]
            [ProtoMember(2, IsRequired = false, Name=@"guid", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public long guid
            {
                get { return _guid; }
                set { _guid = value; }
            }
        }

        /// <summary>
        /// Second of the three id-plus-guid requests. Its encoding carries only the guid unless id
        /// was changed away from this class's default.
        /// </summary>
        [Serializable, ProtoContract(Name = (@"MessageCollectBuildReq"))]
    [System.Xml.Serialization.XmlType(TypeName = "MessageCollectBuildReq")]
    public class MessageCollectBuildReq : IExtensible
        {
                
          private ProtoBuf.IExtension extensionObject;

          ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
              
            [global::UnityEngine.SerializeField]
            private kHome _id = kHome.kMessageHome_CollectBuild_C;
            [System.Xml.Serialization.XmlElement("id", Order = 1)]
            [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_CollectBuild_C)]
            [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public kHome id
            {
                get { return _id; }
                set { _id = value; }
            }
        
            [global::UnityEngine.SerializeField()]
            private long _guid;
            [System.Xml.Serialization.XmlElement("guid", Order = 2)]
            [global::System.ComponentModel.DefaultValue((long)0)]
            [ProtoMember(2, IsRequired = false, Name=@"guid", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public long guid
            {
                get { return _guid; }
                set { _guid = value; }
            }
        }

        /// <summary>
        /// Third of the three id-plus-guid requests. The preset constant here is the
        /// SpeedUpBuilding one, which is the only member distinguishing this class from the other
        /// two.
        /// </summary>
        [Serializable, ProtoContract(Name = (@"MessageSpeedUpBuildReq"))]
    [System.Xml.Serialization.XmlType(TypeName = "MessageSpeedUpBuildReq")]
    public class MessageSpeedUpBuildReq : IExtensible
        {
                
          private ProtoBuf.IExtension extensionObject;

          ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
              
            [global::UnityEngine.SerializeField]
            private kHome _id = kHome.kMessageHome_SpeedUpBuilding_C;
            [System.Xml.Serialization.XmlElement("id", Order = 1)]
            [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_SpeedUpBuilding_C)]
            [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public kHome id
            {
                get { return _id; }
                set { _id = value; }
            }
        
            [global::UnityEngine.SerializeField()]
            private long _guid;
            [System.Xml.Serialization.XmlElement("guid", Order = 2)]
            [global::System.ComponentModel.DefaultValue((long)0)]
            [ProtoMember(2, IsRequired = false, Name=@"guid", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public long guid
            {
                get { return _guid; }
                set { _guid = value; }
            }
        }

        /// <summary>
        /// Request carrying an int sceneid and a repeated list of ClientEditorBuildInfo records, so
        /// several guid-and-position entries travel in one message.
        /// </summary>
        [Serializable, ProtoContract(Name = (@"MessageEditorMoveBuildReq"))]
    [System.Xml.Serialization.XmlType(TypeName = "MessageEditorMoveBuildReq")]
    public class MessageEditorMoveBuildReq : IExtensible
        {
                
          private ProtoBuf.IExtension extensionObject;

          ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
              
            [global::UnityEngine.SerializeField]
            private kHome _id = kHome.kMessageHome_EditMoveBuild_C;
            [System.Xml.Serialization.XmlElement("id", Order = 1)]
            [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_EditMoveBuild_C)]
            [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public kHome id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// sceneid is omitted while 0, so a receiver reading no field sees 0 just as if 0 had
            /// been sent.
            /// </summary>
            [global::UnityEngine.SerializeField()]
            private int _sceneid;
            [System.Xml.Serialization.XmlElement("sceneid", Order = 2)]
            [global::System.ComponentModel.DefaultValue((int)0)]
            [ProtoMember(2, IsRequired = false, Name=@"sceneid", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public int sceneid
            {
                get { return _sceneid; }
                set { _sceneid = value; }
            }
      
            [global::UnityEngine.SerializeField()]
            private List<ClientEditorBuildInfo> _build = new List<ClientEditorBuildInfo>();
            [System.Xml.Serialization.XmlElement("build", Order = 3)]
            [ProtoMember(3, Name=@"build", DataFormat = ProtoBuf.DataFormat.Default)]
            public List<ClientEditorBuildInfo> build
            {
                get { return _build; }
                set { _build = value; }
            }
        }

        /// <summary>
        /// Notification whose only payload is a repeated list of ClientKeyValue records under tag
        /// 2. An empty list encodes to nothing, so a fresh instance serializes to zero bytes.
        /// </summary>
        [Serializable, ProtoContract(Name = (@"MessageBuildCDQueueNoti"))]
    [System.Xml.Serialization.XmlType(TypeName = "MessageBuildCDQueueNoti")]
    public class MessageBuildCDQueueNoti : IExtensible
        {
                
          private ProtoBuf.IExtension extensionObject;

          ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
              
            [global::UnityEngine.SerializeField]
            private kHome _id = kHome.kMessageHome_BuildCDQueueNoti_S;
            [System.Xml.Serialization.XmlElement("id", Order = 1)]
            [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_BuildCDQueueNoti_S)]
            [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public kHome id
            {
                get { return _id; }
                set { _id = value; }
            }
      
            [global::UnityEngine.SerializeField()]
            private List<ClientKeyValue> _buildcd = new List<ClientKeyValue>();
            [System.Xml.Serialization.XmlElement("buildcd", Order = 2)]
            [ProtoMember(2, Name=@"buildcd", DataFormat = ProtoBuf.DataFormat.Default)]
            public List<ClientKeyValue> buildcd
            {
                get { return _buildcd; }
                set { _buildcd = value; }
            }
        }

        /// <summary>
        /// Request carrying one long, buildindex, on tag 2. It is encoded as a two's-complement
        /// varint and left out when 0.
        /// </summary>
        [Serializable, ProtoContract(Name = (@"MessageCancelBuildCDReq"))]
    [System.Xml.Serialization.XmlType(TypeName = "MessageCancelBuildCDReq")]
    public class MessageCancelBuildCDReq : IExtensible
        {
                
          private ProtoBuf.IExtension extensionObject;

          ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
              
            [global::UnityEngine.SerializeField]
            private kHome _id = kHome.kMessageHome_CancelBuildCD_C;
            [System.Xml.Serialization.XmlElement("id", Order = 1)]
            [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_CancelBuildCD_C)]
            [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public kHome id
            {
                get { return _id; }
                set { _id = value; }
            }
        
            /// <summary>
            /// Despite being a long, values up to 127 still take one byte after the key 0x10, while
            /// negatives take ten bytes.
            /// </summary>
            [global::UnityEngine.SerializeField()]
            private long _buildindex;
            [System.Xml.Serialization.XmlElement("buildindex", Order = 2)]
            [global::System.ComponentModel.DefaultValue((long)0)]
            [ProtoMember(2, IsRequired = false, Name=@"buildindex", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public long buildindex
            {
                get { return _buildindex; }
                set { _buildindex = value; }
            }
        }

        /// <summary>
        /// Request with three payload fields: a long buildindex, an int monsterid and a bool
        /// takeoff, on tags 2 to 4. Each field is skipped while it holds its zero or false default.
        /// </summary>
        [Serializable, ProtoContract(Name = (@"MessageDefendMonsterReq"))]
    [System.Xml.Serialization.XmlType(TypeName = "MessageDefendMonsterReq")]
    public class MessageDefendMonsterReq : IExtensible
        {
                
          private ProtoBuf.IExtension extensionObject;

          ProtoBuf.IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
              
            [global::UnityEngine.SerializeField]
            private kHome _id = kHome.kMessageHome_DefendMonster_C;
            [System.Xml.Serialization.XmlElement("id", Order = 1)]
            [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_DefendMonster_C)]
            [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public kHome id
            {
                get { return _id; }
                set { _id = value; }
            }
        
            [global::UnityEngine.SerializeField()]
            private long _buildindex;
            [System.Xml.Serialization.XmlElement("buildindex", Order = 2)]
            [global::System.ComponentModel.DefaultValue((long)0)]
            [ProtoMember(2, IsRequired = false, Name=@"buildindex", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public long buildindex
            {
                get { return _buildindex; }
                set { _buildindex = value; }
            }
        
            [global::UnityEngine.SerializeField()]
            private int _monsterid;
            /// <summary>
            /// monsterid follows the same varint rule as the other ints. For example, 42 is key
            /// 0x18 followed by 0x2A, and 0 writes nothing.
            /// </summary>
            [System.Xml.Serialization.XmlElement("monsterid", Order = 3)]
            [global::System.ComponentModel.DefaultValue((int)0)]
            [ProtoMember(3, IsRequired = false, Name=@"monsterid", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
            public int monsterid
            {
                get { return _monsterid; }
                set { _monsterid = value; }
            }
        
            /// <summary>
            /// takeoff defaults to false and false is never written. true is encoded as key 0x20
            /// (tag 4, wire type 0) followed by 0x01, and a reader that finds no field leaves
            /// false.
            /// </summary>
            [global::UnityEngine.SerializeField()]
            private bool _takeoff;
            [System.Xml.Serialization.XmlElement("takeoff", Order = 4)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            [ProtoMember(4, IsRequired = false, Name=@"takeoff", DataFormat = ProtoBuf.DataFormat.Default)]
            public bool takeoff
            {
                get { return _takeoff; }
                set { _takeoff = value; }
            }
        }
}
