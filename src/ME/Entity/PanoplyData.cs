/*
 * Holds one equipment set record from XML with head and body strings, display fields and a source
 * type. The weapon and prc attributes keep their raw string and rebuild a dictionary through
 * Converter.StringToDict on every assignment. As a result, equipWeaponDic and gemPriceDic always
 * reflect the last string that was set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ME.Data;
using ME.Utils;

namespace ME.Entity
{
    [Serializable]
    public class PanoplyData : IdObject
    {
        [XmlAttribute("type")]
        public int replaceType;
        [XmlAttribute("head")]
        public string equipHead;
        [XmlAttribute("body")]
        public string equipBody;
        [XmlIgnore]
        private string _equipWeapon;
        [XmlAttribute("weapon")]
        public string equipWeapon { get { return _equipWeapon; } set { _equipWeapon = value; equipWeaponDic = Converter.StringToDict(value); } }
        /// <summary>
        /// This starts empty, so reading it before weapon is set yields no entries rather than
        /// null. Setting equipWeapon replaces the whole instance.
        /// </summary>
        [XmlIgnore]
        public Dictionary<int , int> equipWeaponDic = new Dictionary<int,int>();
        [XmlAttribute("icon")]
        public string icon;
        [XmlAttribute("sid")]
        public int avatorRoleID;
        [XmlAttribute("dp")]
        public int description;
        [XmlAttribute("opd")]
        public int tip;
        [XmlIgnore]
        private string _gemPrice;
        [XmlAttribute("prc")]
        public string gemPrice { get { return _gemPrice; } set { _gemPrice = value; gemPriceDic = Converter.StringToDict(value); } }
        [XmlIgnore]
        public Dictionary<int, int> gemPriceDic = new Dictionary<int, int>();
        [XmlAttribute("ib")]
        public int sourceType;
    }
}
