/*
 * Looks up tuning values deserialized from XML. The first GetString call builds a name-to-value
 * dictionary from the pref array, and the typed getters parse that string through Converter with
 * zero as the default.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ME.Utils;

namespace ME
{
    /// <summary>
    /// The game's tuning values, read from &lt;root&gt;&lt;pref name="..." value="..."/&gt;...&lt;/root&gt;. A
    /// name that is missing reads as 0 or null.
    /// </summary>
    [Serializable, XmlRoot("root")]
    public class PrefsData
    {
        [Serializable]
        public class Pref
        {
            [XmlAttribute]
            public string name;
            [XmlAttribute]
            public string value;
        }

        [XmlElement("pref")]
        public Pref[] prefs;

        [XmlIgnore]
        Dictionary<string, string> _values;

        public string GetString(string name)
        {
            if( _values == null )
            {
                // The lookup is built only once, so prefs changed after the first read are not
                // seen.
                _values = new Dictionary<string, string>();
                if( prefs != null )
                {
                    foreach( var p in prefs )
                    {
                        // A later pref with the same name overwrites an earlier one, and entries
                        // without a name are skipped.
                        if( p != null && p.name != null ) _values[p.name] = p.value;
                    }
                }
            }
            string value;
            return name != null && _values.TryGetValue(name, out value) ? value : null;
        }

        public int GetInteger(string name)
        {
            return Converter.Parse(GetString(name), 0);
        }

        public float GetFloat(string name)
        {
            return Converter.Parse(GetString(name), 0f);
        }
    }
}
