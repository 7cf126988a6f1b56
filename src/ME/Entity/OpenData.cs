/*
 * Pairs a player level with a list of system ids. The sys attribute string is parsed by Converter
 * into systemList and rebuilt from it when written.
 */
using System;
using System.Xml.Serialization;
using ME.Data;
using ME.Utils;

namespace ME.Entity
{
    [Serializable]
    public class OpenData : IdObject
    {
        [XmlAttribute("hlv")]
        public int playerLevel = 0;
        [XmlAttribute("sys")]
        public string system
        {
            get { return Converter.ArrayToString(systemList); }
            set { systemList = Converter.ParseIntArray(value); }
        }
        [XmlIgnore]
        public int[] systemList;
    }
}
