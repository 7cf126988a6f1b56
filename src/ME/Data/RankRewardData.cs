/*
 * Holds one rank reward entry that is read from XML: the cup count it requires and a reward
 * string, which is parsed into openReward each time it is assigned.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using ME.Utils;
using ME.Localization;

namespace ME.Data
{
    [Serializable]
    public class RankRewardData : IdObject
    {
        [XmlAttribute("cup")]
        public int rankRequirement;

        [XmlAttribute("reword")]
        public string reward
        {
            get { return _amountXml; }
            set
            {
                _amountXml = value;
                // Parsing in the setter keeps openReward in step with the XML text. Assigning
                // openReward directly leaves reward unchanged.
                openReward = Converter.StringToDict(_amountXml);
            }
        }
        [XmlIgnore]
        string _amountXml;

        [XmlIgnore]
        public Dictionary<int, int> openReward = new Dictionary<int, int>();
    }
}
