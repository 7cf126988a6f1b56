/*
 * Holds one questionnaire entry from XML: a question, four option ids, the answer, a level, and a
 * reward string that Converter turns into rewardDic each time it is set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ME.Data;
using ME.Utils;

namespace ME.Entity
{
    [Serializable]
    public class QuestionnaireData : IdObject
    {
        [XmlAttribute("qt")]
        public int question;
        [XmlAttribute("s1")]
        public int select1;
        [XmlAttribute("s2")]
        public int select2;
        [XmlAttribute("s3")]
        public int select3;
        [XmlAttribute("s4")]
        public int select4;
        [XmlAttribute("as")]
        public int answer;
        [XmlIgnore]
        private string _reward;
        [XmlAttribute("rw")]
        public string reward { get { return _reward; } set { _reward = value; rewardDic = Converter.StringToDict(value); } }
        [XmlIgnore]
        public Dictionary<int, int> rewardDic = new Dictionary<int, int>();
        [XmlAttribute("lv")]
        public int level;
        [XmlIgnore]
        private List<int> _options = new List<int>();
        /// <summary>
        /// Returns the same list instance on every read, cleared and refilled with select1 to
        /// select4 in that order. A list kept from an earlier read therefore changes on the next
        /// read. It always has four items, zero ids included.
        /// </summary>
        [XmlIgnore]
        public List<int> options
        {
            get
            {
                _options.Clear();
                _options.Add(select1);
                _options.Add(select2);
                _options.Add(select3);
                _options.Add(select4);
                return _options;
            }
        }
    }
}
