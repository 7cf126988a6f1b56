/*
 * Serializable attachment-point definition, written by XmlSerializer as attributes and by
 * protobuf-net as fields 10, 20 and 30. The rotation is never stored directly: both serializers go
 * through rotationXml, which converts it to and from an Euler-angle string with Converter.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;

using ME.Utils;

namespace ME.Media.Model {
    [ProtoContract]
    public class BindPointDef {

        [XmlAttribute]
        [ProtoMember(10)]
        public string alias;

        [XmlAttribute]
        [ProtoMember(20)]
        public string bone;

        [XmlIgnore]
        public UnityEngine.Quaternion rotation;

        [ProtoMember(30)]
        [XmlAttribute("rotation")]
        public string rotationXml {
            get {
                return Converter.QuaternionToEulerString(this.rotation);
            }
            set {
                this.rotation = Converter.EulerStringToQuaternion(value);
            }
        }

        public BindPointDef() {}

        public BindPointDef(string alias, string bone) : this() {
            this.alias = alias;
            this.bone = bone;
        }
    }
}
