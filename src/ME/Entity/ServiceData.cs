/*
 * Describes a service from XML with its type, system ids, UI path, icon, url, dialog strings and a
 * flag mode. The array fields round-trip through Converter's string helpers, and Check reports
 * whether mode shares any bit with a given tag.
 */
using System;
using System.Xml.Serialization;
using ME.Data;
using ME.Utils;

namespace ME.Entity
{
    [Serializable]
    public class ServiceData : IdObject
    {
        public enum ServiceType
        {
            开界面,
            弹对话,
            采蛇兰,
            生产信息,
            任务物品,
            场景交互,
            打开网页
        }
        [XmlAttribute("type")]
        public ServiceData.ServiceType serviceType;
        [XmlAttribute("systems")]
        public string systemsXml { get { return Converter.ArrayToStringDefault(systems); } set { systems = Converter.StringToIntArrayDefault(value); } }
        [XmlIgnore]
        public int[] systems;
        [XmlAttribute()]
        public string icon;
        [XmlAttribute()]
        public string uiPath;
        [XmlAttribute()]
        public string url;
        /// <summary>
        /// The setter ORs the XML value into mode instead of replacing it, so bits already set are
        /// kept; an existing 1 plus an XML value of 2 gives 3.
        /// </summary>
        [XmlAttribute("mode")]
        public int modeXml { get { return (int)mode; } set { mode |= (EServiceMode)value; } }
        [XmlAttribute("dialogs")]
        public string dialogsXml { get { return Converter.ArrayToString(dialogs); } set { dialogs = Converter.ParseStringArray(value); } }
        [XmlIgnore]
        public string[] dialogs;
        [XmlIgnore]
        public EServiceMode mode;

        /// <summary>
        /// Returns true if any bit of tag is set in mode; a tag of 0 always gives false.
        /// </summary>
        public bool Check(EServiceMode tag)
        {
            return (mode & tag) != 0;
        }
    }
}
