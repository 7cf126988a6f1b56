using System;
using System.Xml.Serialization;
using ME.Data;

namespace ME.Net
{
    /// <summary>
    /// A row of the server table: where the game finds its server and how it routes there.
    /// </summary>
    [Serializable]
    public class ServerData : IdObject
    {
        [XmlAttribute()]
        public string ip;
        [XmlAttribute()]
        public int port;
        [XmlAttribute()]
        public ERouterType router;
    }
}
