/*
 * Serializes objects to XML, protobuf or a JSON array. The XML methods build an XmlSerializer for
 * T, optionally with a replacement root element name. They register an empty prefix so the default
 * xsi and xsd namespace declarations are left out, and write indented UTF-8 with CRLF line breaks
 * into a memory stream. ToBytes returns those bytes and ToString decodes them to text. ToBinary
 * writes protobuf bytes, and ToJson hands the array to JsonHelper.
 */
using ME.Assets;

namespace ME.Utils.Xml
{
    public static class Serialize
    {
        public static byte[] ToBytes<T>(object inst)
        {
            // A null root here and string.Empty in ToString both mean no root override, since
            // IsNullOrEmpty checks both.
            return ToBytes<T>(null, inst);
        }

        public static byte[] ToBytes<T>(string root, object inst)
        {
			// T picks the serializer, so inst has to be something an XmlSerializer for T accepts,
			// or Serialize throws InvalidOperationException.
			System.Xml.Serialization.XmlSerializer serializer = string.IsNullOrEmpty(root) ? new System.Xml.Serialization.XmlSerializer(typeof(T)) : new System.Xml.Serialization.XmlSerializer(typeof(T), new System.Xml.Serialization.XmlRootAttribute(root));
            System.Xml.Serialization.XmlSerializerNamespaces namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (System.IO.MemoryStream rams = new System.IO.MemoryStream())
            {
                var settings = new System.Xml.XmlWriterSettings() { Indent = true, NewLineChars = "\r\n", Encoding = System.Text.Encoding.UTF8 };
                using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(rams, settings))
                {
                    // The writer is flushed before ToArray so output still buffered inside the
                    // XmlWriter reaches the stream.
                    serializer.Serialize(xw, inst, namespaces); xw.Flush(); rams.Flush();
                    return rams.ToArray();
                }
            }
        }

        public static string ToString<T>(object inst)
        {
            return ToString<T>(inst, string.Empty);
        }

        public static byte[] ToBinary<T>(T inst)
        {
            try
            {
                using (var m = new System.IO.MemoryStream())
                {
                    // Protobuf exceptions reach the caller, because the empty finally catches
                    // nothing.
                    ProtoBuf.Serializer.Serialize<T>(m, inst);
                    return m.ToArray();
                }
            }
            finally { }
        }

        public static string ToString<T>(object inst, string root)
        {
			System.Xml.Serialization.XmlSerializer serializer = string.IsNullOrEmpty(root) ? new System.Xml.Serialization.XmlSerializer(typeof(T)) : new System.Xml.Serialization.XmlSerializer(typeof(T), new System.Xml.Serialization.XmlRootAttribute(root));
			System.Xml.Serialization.XmlSerializerNamespaces namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (System.IO.MemoryStream rams = new System.IO.MemoryStream())
            {
                var settings = new System.Xml.XmlWriterSettings() { Indent = true, NewLineChars = "\r\n", Encoding = System.Text.Encoding.UTF8 };
                using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(rams, settings))
                {
                    serializer.Serialize(xw, inst, namespaces); xw.Flush(); rams.Flush();
                    return System.Text.Encoding.UTF8.GetString(rams.ToArray());
                }
            }
        }

        public static string ToJson<T>(T[] inst)
        {
            return JsonHelper.ToJsonArray<T>(inst);
        }
    }
}
