/*
 * Drop settings holding a base level, storage and collector caps, and two percentages that travel
 * in XML as integers in ten-thousandths and live in code as float fractions.
 */
using UnityEngine;
using System.Xml.Serialization;
using LuaInterface;
using System.Linq.Expressions;

namespace ME.Data
{
    [System.Serializable]
    [LuaBind]
    public class PVPDropData : IdObject
    {
        /// <summary>
        /// Excluded from XML; only the integer form below is serialized.
        /// </summary>
        [XmlIgnore]
        public float storagePercent;
        [XmlIgnore]
        public float collectorPercent;
        [XmlAttribute("lv")]
        public int baseLevel;
        /// <summary>
        /// Example: lst = 2500 sets storagePercent to 0.25; writing back casts the fraction times
        /// 10000 to int, so any part below one ten-thousandth is cut off.
        /// </summary>
        [XmlAttribute("lst")]
        public int intStoragePercent
        {
            get
            {
                return (int)(storagePercent * 10000);
            }
            set
            {
                storagePercent = value / 10000f;
            }
        }
        [XmlAttribute("lmx")]
        public int storageMax;

        [XmlAttribute("fst")]
        public int intCollectorPercent
        {
            get
            {
                return (int)(collectorPercent * 10000);
            }
            set
            {
                collectorPercent = value / 10000f;
            }
        }
        [XmlAttribute("fmx")]
        public int collectorMax;
    }
}
