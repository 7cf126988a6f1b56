/*
 * Holds one equipment generation entry read from or written to XML: a level range, an item subtype
 * and branch, and two pairs of integer arrays for rules and fixed rules with their rates.
 * XmlSerializer sees only the short-named attributes. The enum and array fields are marked
 * XmlIgnore and reach the XML through int or string proxy properties that convert on every get and
 * set, so each field and its attribute always reflect one another.
 */
using System;
using ME.Data;
using ME.Utils;

namespace ME
{
    namespace Entity
    {
        [Serializable]
        public class EquipGenData : IdObject
        {
            /// <summary>
            /// The level bounds are plain attributes; nothing in this class checks that minLevel
            /// does not exceed maxLevel.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("mi")]
            public int          minLevel;
            [System.Xml.Serialization.XmlAttribute("ma")]
            public int          maxLevel;
            [System.Xml.Serialization.XmlIgnore]
            public EItemSubtype subtype;
            [System.Xml.Serialization.XmlIgnore]
            public EItemBranch  branch;

            [System.Xml.Serialization.XmlIgnore]
            public int[]        ruleIdIndex;
            [System.Xml.Serialization.XmlIgnore]
            public int[]        ruleRateIndex;
            [System.Xml.Serialization.XmlIgnore]
            public int[]        fixedRuleIdIndex;
            [System.Xml.Serialization.XmlIgnore]
            public int[]        fixedRuleRateIndex;

            /// <summary>
            /// Casting the stored int back to EItemSubtype does no range check, so a number with no
            /// named member still loads and is kept as is; branchXml below behaves the same way for
            /// EItemBranch.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("st")]
            public int          subtypeXml
            {
                get
                {
                    return (int)subtype;
                }
                set
                {
                    subtype = (EItemSubtype)value;
                }
            }

            [System.Xml.Serialization.XmlAttribute("b")]
            public int          branchXml
            {
                get
                {
                    return (int)branch;
                }
                set
                {
                    branch = (EItemBranch)value;
                }
            }
            
            /// <summary>
            /// Each array property hands the whole array to Converter in both directions, so the
            /// serializer rebuilds the field from the attribute string on load instead of filling
            /// an existing array. The id and rate arrays of a pair are stored separately, and their
            /// lengths are not compared here.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("rule")]
            public string       ruleIdIndexXml
            {
                get
                {
                    return Converter.ArrayToStringDefault(ruleIdIndex);
                }
                set
                {
                    ruleIdIndex = Converter.StringToIntArrayDefault(value);
                }
            }
            [System.Xml.Serialization.XmlAttribute("rate")]
            public string       ruleRateIndexXml
            {
                get
                {
                    return Converter.ArrayToStringDefault(ruleRateIndex);
                }
                set
                {
                    ruleRateIndex = Converter.StringToIntArrayDefault(value);
                }
            }
            
            [System.Xml.Serialization.XmlAttribute("frule")]
            public string       fixedRuleIdIndexXml
            {
                get
                {
                    return Converter.ArrayToStringDefault(fixedRuleIdIndex);
                }
                set
                {
                    fixedRuleIdIndex = Converter.StringToIntArrayDefault(value);
                }
            }
            [System.Xml.Serialization.XmlAttribute("frate")]
            public string       fixedRuleRateIndexXml
            {
                get
                {
                    return Converter.ArrayToStringDefault(fixedRuleRateIndex);
                }
                set
                {
                    fixedRuleRateIndex = Converter.StringToIntArrayDefault(value);
                }
            }
        }
    }
}
