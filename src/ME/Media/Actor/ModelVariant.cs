/*
 * Alternative model paths for one variant type; ActorData.GetModelPath returns path for the first
 * variant whose type matches. The empty constructor lets XmlSerializer create instances.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ME.Utils;
using ProtoBuf;

namespace ME.Media.Actor
{
    [ProtoContract]
    public class ModelVariant
    {
        [ProtoMember(10), XmlAttribute]
        public int type;

        [ProtoMember(20), XmlAttribute]
        public string path;

        [ProtoMember(30), XmlAttribute("dead")]
        public string path_dead;

        public ModelVariant()
        {
        }

        public ModelVariant(int type, string path, string path_dead)
        {
            this.type = type;
            this.path = path;
            this.path_dead = path_dead;
        }
    }
}
