/*
 * Holds one scenario step from XML: two ids, an NPC portrait path, a side, a dialog id and an
 * action flag.
 */
using System;
using System.Xml.Serialization;
using ME.Data;

namespace ME.Entity
{
    [Serializable]
    public class ScenarioData : IdObject
    {
        [XmlAttribute("cid")]
        public int cid;
        [XmlAttribute("nid")]
        public int nid;
        [XmlAttribute("pic")]
        public string npcPortrait;
        [XmlAttribute("pos")]
        public int side;
        [XmlAttribute("in")]
        public int dialogID;
        [XmlAttribute("act")]
        public int actionFlag;
    }
}
