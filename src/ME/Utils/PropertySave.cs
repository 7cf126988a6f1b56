/*
 * Flattens a store's entries into key/type/value records that serialize as XML attributes. The
 * records come floats first, then integers, then strings, and each value is held as text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ME.Utils {
    [System.Serializable]
    [XmlRoot("prop")]
    public class PropertySave {

        public const string FloatTag = "float";
        public const string IntTag = "int";
        public const string StringTag = "str";

        [XmlAttribute("key")]
        public string name;
        [XmlAttribute()]
        public string type;
        [XmlAttribute("val")]
        public string value;

        public static PropertySave[] Convert(IProperties p) {
            // Returns null rather than an empty array for a null or empty store. count sizes the
            // list to hold every local entry.
            if (p == null || p.count == 0) return null;
            var save = new List<PropertySave>(p.count);
            // Numbers are written with ToString(), which formats for the current culture.
            p.ForEachFloat((key, value) => { save.Add(new PropertySave() { name = key, type = PropertySave.FloatTag, value = value.ToString() }); });
            p.ForEachInteger((key, value) => { save.Add(new PropertySave() { name = key, type = PropertySave.IntTag, value = value.ToString() }); });
            p.ForEachString((key, value) => { save.Add(new PropertySave() { name = key, type = PropertySave.StringTag, value = value }); });
            return save.ToArray();
        }

    }

}
