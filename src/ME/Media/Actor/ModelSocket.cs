/*
 * Pairs a socket id with an actor id for XML and protobuf; the empty constructor lets
 * XmlSerializer create instances.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ProtoBuf;

namespace ME.Media.Actor
{
    [ProtoContract]
    public class ModelSocket
    {
        [ProtoMember(10), XmlAttribute("sk")]
        public int socketId;

        [ProtoMember(20), XmlAttribute("id")]
        public int actorId;

        public ModelSocket()
        {
        }

        public ModelSocket(int sock, int id)
        {
            socketId = sock;
            actorId = id;
        }
    }
}
