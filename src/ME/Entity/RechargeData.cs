/*
 * Holds one recharge offer from XML: icon, discount, gem amount, price and a product id string.
 */
using System;
using System.Xml.Serialization;
using ME.Data;

namespace ME.Entity
{
    [Serializable]
    public class RechargeData : IdObject
    {
        [XmlAttribute("ic")]
        public string icon;
        [XmlAttribute("dc")]
        public int discount;
        [XmlAttribute("dm")]
        public int gem;
        [XmlAttribute("pr")]
        public int price;
        [XmlAttribute("pi")]
        public string productID;
    }
}
