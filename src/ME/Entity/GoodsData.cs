/*
 * Holds one goods entry read from XML: a goods id, count, price, two integer text fields and an
 * icon string, each under a short attribute name.
 */
using System;
using System.Xml.Serialization;
using ME.Data;

namespace ME.Entity
{
    [Serializable]
    public class GoodsData : IdObject
    {
        [XmlAttribute("rid")]
        public int goods;
        [XmlAttribute("ct")]
        public int count;
        [XmlAttribute("dc")]
        public int price;
        [XmlAttribute("nm")]
        public int text;
        [XmlAttribute("it")]
        public int dec;
        [XmlAttribute("ic")]
        public string icon;
    }
}
