/*
 * Holds the settings of one decal drawn for an actor, used as the ground or shadow element of
 * ActorData. Every field is a plain value written as a short XML attribute and a protobuf member,
 * and no logic here reads them.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace ME.Media.Actor
{
    [ProtoContract]
    public class ActorDataDecal
    {
        [ProtoMember(10), XmlAttribute("n")]
        public string name;

        [ProtoMember(20), XmlAttribute("c")]
        public uint color;

        [ProtoMember(30), XmlAttribute("s")]
        public float scale;
        
        [ProtoMember(40), XmlAttribute("r")]
        public float rotation;

        [ProtoMember(50), XmlAttribute("sr")]
        public float scaleRange;

        [ProtoMember(60), XmlAttribute("ss")]
        public float scaleSpeed;

        [ProtoMember(70), XmlAttribute("rs")]
        public float rotateSpeed;

        [ProtoMember(80), XmlAttribute]
        public float x;
        
        [ProtoMember(90), XmlAttribute]
        public float y;
    }
}
