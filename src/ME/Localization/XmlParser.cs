/*
 * Parses localization XML into a StringBundle in one forward pass. Each str element adds a key and
 * value to the current table, and each bundle element opens a table whose path joins the outer
 * bundle names with the separator. ReadAny recurses for every bundle element and returns at that
 * bundle's end tag, so nesting in the document becomes nesting in the paths. Strings outside any
 * bundle go to the bundle's top table.
 */
using System;
using System.IO;

using System.Xml;

namespace ME.Localization {
    public class XmlParser : IParser {
        public const string RootTag = "root";
        public const string KeyTag = "key";
        public const string ValueTag = "val";
        public const string BundleTag = "bundle";
        public const string BundleNameTag = "name";
        public const string StringTag = "str";

        private char _sep;

        public XmlParser(char seperator) {
            _sep = seperator;
        }

        public void Parse(StringBundle bundle, string text) {
            // Any exception is caught, so a malformed document keeps whatever was added before the
            // error. The error and the text are logged only in debug builds.
            try {
                using (StringReader reader = new StringReader(ME.Utils.Converter.StripBOM(text))) {
                    XmlReader xml = XmlReader.Create(reader);
                    ReadAny(xml, bundle, bundle.top, string.Empty);
                    xml.Close();
                }
            } catch(Exception ex) {
	            if (UnityEngine.Debug.isDebugBuild) {
		            UnityEngine.Debug.LogError(ex);
		            UnityEngine.Debug.LogError(text);
	            }
            }
        }

        private void ReadAny(XmlReader xml, StringBundle bundle, StringTable table, string prefix) {
            while (xml.Read()) {
                if (xml.NodeType == XmlNodeType.Element) {
                    switch(xml.Name) {
                        case BundleTag: ReadBundle(xml, bundle, prefix); break;
                        case StringTag: ReadString(xml, table); break;
                    }
                } else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == BundleTag) {
                    return;
                }
            }
        }

        private void ReadBundle(XmlReader xml, StringBundle bundle, string prefix) {
            string name = xml[BundleNameTag];
            // Nested bundles "ui" then "menu" give the paths "ui" and "ui/menu" with '/'. A
            // missing name attribute counts as empty in the concatenation.
            string path = prefix + name;
            StringTable table = bundle.GetTable(path);

            // A self-closing bundle has no end tag, so recursing here would swallow the parent's
            // remaining content. It leaves an empty table instead.
            if (xml.IsEmptyElement) {
                return;
            }

            ReadAny(xml, bundle, table, path + _sep);
        }

        private void ReadString(XmlReader xml, StringTable table) {
            string name = xml[KeyTag];

            // A self-closing str takes its value from the val attribute, which is null when that
            // attribute is absent.
            if (xml.IsEmptyElement) {
                table.AddString(name, xml[ValueTag]);
                return;
            }

            while (xml.Read()) {
                switch(xml.NodeType) {
                    case XmlNodeType.CDATA:
                    case XmlNodeType.Text:
                        // Each text or CDATA node overwrites the previous one, so the last text
                        // run inside the element wins.
                        table.AddString(name, xml.Value);
                        break;
                    case XmlNodeType.EndElement:
                        // End tags of other elements nested in the string are passed over.
                        if (xml.Name == StringTag) { return; }
                        break;
                }
            }
        }
    }
}
