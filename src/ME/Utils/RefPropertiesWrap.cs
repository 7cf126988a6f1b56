/*
 * XML wrapper that saves and loads a RefProperties collection, optionally encrypted with Crypto.
 * For serialization, the properties are exposed as PropertySave records under root/props/prop.
 * When that array is read back, the setter rebuilds the collection through Convert. Open logs the
 * error and returns null when decrypting or parsing fails.
 */
using UnityEngine;
using ME;
using System;
using System.Xml.Serialization;
using ME.Utils.Xml;

namespace ME.Utils {
    [System.Serializable, XmlRoot("root")]
    public class RefPropertiesWrap {

        [XmlIgnore]
        public RefProperties properties = new RefProperties();

        [XmlArray("props"), XmlArrayItem("prop")]
        public PropertySave[] parametersFake {
            get {
                return PropertySave.Convert(this.properties);
            }
            set {
                // The setter replaces the whole collection rather than merging into the current
                // one.
                this.properties = Convert(value);
            }
        }

        public static RefProperties Open(byte[] data, bool encrypted) {
            try {
                if (encrypted == true) {
                    // Decrypts with the key embedded in the blob and parses the result as text.
                    // This matches files written by Save(path, true), which encrypts without a
                    // caller key.
                    return Deserialize.FromString<RefPropertiesWrap>(Crypto.DecryptToString(data)).properties;
                }
                return Deserialize.FromBytes<RefPropertiesWrap>(data).properties;
            } catch (Exception ex) {
                UnityEngine.Debug.LogError(ex);
                return null;
            }

        }

        public static void Save(string path, RefProperties p, bool encrypted) {
            new RefPropertiesWrap() {
                properties = p
            }.Save(path, encrypted);
        }

        public static void Save(string path, RefProperties p, System.Action<string, string> method) {
            new RefPropertiesWrap() {
                properties = p
            }.Save(path, method);
        }

        /// <summary>
        /// method receives the path and the XML text and decides how to store them.
        /// </summary>
        public void Save(string path, System.Action<string, string> method) {
            method(path, Serialize.ToString<RefPropertiesWrap>(this));
        }

        public void Save(string path, bool encrypted) {
            if (encrypted == true) {
                FileHelper.Save(path, Crypto.Encrypt(Serialize.ToBytes<RefPropertiesWrap>(this)));
            } else {
                FileHelper.Save(path, Serialize.ToString<RefPropertiesWrap>(this));
            }
        }

        public static RefProperties Convert(ME.Utils.PropertySave[] value) {

            RefProperties prop = new RefProperties();
            // A null array throws here.
            for (int i = 0; i < value.Length; ++i) {
                var val = value[i];

                // Only "float", "int" and "str" are recognized, and records of any other type are
                // skipped. The new objects are not kept, so prop is filled only through the
                // constructors it is passed to.
                switch (val.type) {

                    case "float": new RefProperties.FloatRef(prop, val.name, Converter.Parse(val.value, 0f)); break;
                    case "int": new RefProperties.IntegerRef(prop, val.name, Converter.Parse(val.value, 0)); break;
                    case "str": new RefProperties.StringRef(prop, val.name, val.value); break;

                }

            }
            return prop;
        }

    }
}
