using System;
using System.Collections.Generic;
using ME.Data;
using ME.Utils;
using System.Xml.Serialization;

namespace ME
{
    /// <summary>
    /// A row of the guide table: the guide's script, what starts it (conditionType 0: nothing, it
    /// starts by itself) and the guides that follow it.
    /// </summary>
    [Serializable]
    public class GuideData : IdObject
    {
        public enum ConditionType
        {
            None = 0,
            PlayerLevel = 1,
            PassCopy = 2,
            HaveBuilding = 3,
        }

        [XmlAttribute]
        public string script;
        [XmlAttribute("ct")]
        public int conditionType;
        [XmlAttribute("cv")]
        public int conditionValue;
        [XmlIgnore]
        public List<int> next = new List<int>();
        [XmlAttribute("next")]
        public string nextXml
        {
            get { return Converter.ListToString(next); }
            set { next = Converter.ParseIntList(value); }
        }
    }
}
