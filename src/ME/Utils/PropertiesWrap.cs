using System;
using System.Xml.Serialization;

namespace ME.Utils {
    /// <summary>
    /// XML wrapper: `properties` is skipped and instead written as a flat array of PropertySave
    /// items through parametersFake.
    /// </summary>
    [System.Serializable]
    [XmlRoot("root")]
    public class PropertiesWrap {

        [XmlIgnore()]
        public Properties properties = new Properties();

        [XmlArray("props")]
        [XmlArrayItem("prop")]
        public PropertySave[] parametersFake {
            get {
                // Returns null for an empty or missing store, so the `props` array is omitted from
                // the XML.
                return PropertySave.Convert(this.properties);
            }
            set {
                // Only local entries survive a round trip, and the parent link is lost. A missing
                // array (from saving an empty store) leaves the empty store made with the wrapper.
                this.properties = PropertiesWrap.ConvertProperties(value);
            }
        }

        /// <summary>
        /// Any failure, such as a decrypt error or bad XML, is logged and turned into
        /// a null return, so callers must check for null.
        /// </summary>
        public static Properties Open(byte[] data, Boolean encrypted) {
            try {
                if (encrypted) {
                    return ME.Utils.Xml.Deserialize.FromString<PropertiesWrap>(Crypto.DecryptToString(data)).properties;
                } else {
                    return ME.Utils.Xml.Deserialize.FromBytes<PropertiesWrap>(data).properties;
                }
            } catch (System.Exception ex) {
                global::UnityEngine.Debug.LogError(ex);
                return null;
            }
        }

        public static void Save(string path, Properties p, System.Action<string, string> method) {
            new PropertiesWrap() { properties = p }.Save(path, method);
        }

        public void Save(string path, System.Action<string, string> method) {
            method(path, ME.Utils.Xml.Serialize.ToString<PropertiesWrap>(this));
        }

        /// <summary>
        /// The encrypted path encrypts the XML bytes, while the plain path writes the XML string;
        /// Open mirrors this by decrypting to a string.
        /// </summary>
        public void Save(string path, Boolean encrypted) {
            if (encrypted) {
                FileHelper.Save(path, Crypto.Encrypt(ME.Utils.Xml.Serialize.ToBytes<PropertiesWrap>(this)));
            } else {
                FileHelper.Save(path, ME.Utils.Xml.Serialize.ToString<PropertiesWrap>(this));
            }
        }

        public static Properties ConvertProperties(PropertySave[] value) {
            var p = new Properties();
            for (var i = 0; value != null && i < value.Length; ++i) {
                var item = value[i];
                // Unknown type tags are skipped silently. Values that fail to parse become 0
                // through Converter.Parse's fallback.
                switch (item.type) {
                    case PropertySave.FloatTag:
                        p.SetFloat(item.name, Converter.Parse(item.value, 0f));
                        break;
                    case PropertySave.IntTag:
                        p.SetInteger(item.name, Converter.Parse(item.value, 0));
                        break;
                    case PropertySave.StringTag:
                        p.SetString(item.name, item.value);
                        break;
                }
            }
            return p;
        }

    }
}
