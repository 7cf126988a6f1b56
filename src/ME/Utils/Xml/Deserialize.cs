/*
 * Turns asset content into objects: XML through XmlSerializer, protobuf through
 * ProtoBuf.Serializer, and JSON arrays through JsonHelper. The asset-path methods read a TextAsset
 * with AssetReader and pass its text or bytes to the matching parser. When the asset is missing or
 * anything throws, they log the path and exception and return default(T), or null for JSON. The
 * in-memory methods fail differently: FromString lets exceptions through, FromBytes dumps the
 * input and rethrows, and FromBinary(byte[]) logs and returns default(T). An optional root name
 * replaces the expected XML root element.
 */
using ME.Assets;
using System;
using System.IO;
using System.Xml.Serialization;

namespace ME.Utils.Xml
{
    public static class Deserialize
    {
        /// <summary>
        /// 根据XML生成对象模型
        /// </summary>
        /// <param name="path">Xml路径 在Asset下的相对路径</param>
        public static T FromCachedAsset<T>(string path)
        {
            // An empty root means the serializer uses the type's own root element.
            return FromCachedAsset<T>(path, string.Empty);
        }

        /// <summary>
        /// 根据XML生成对象模型
        /// </summary>
        /// <param name="path">Asset资产路径</param>
        /// <param name="root">Properties.XMLRoot</param>
        public static T FromCachedAsset<T>(string path, string root)
        {
            try
            {
                using (var reader = new AssetReader<UnityEngine.TextAsset>(path))
                {
                    var asset = reader.GetObject();
                    if (asset != null)
                    {
                        // Parse errors from FromString are caught below and logged with the path.
                        return FromString<T>(asset.text, root);
                    }
                }
                
                return default(T);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogErrorFormat("{0}: {1}", path, e);
                return default(T);
            }
            
        }

        public static T FromBytes<T>(byte[] content)
        {
            return FromBytes<T>(content, string.Empty);
        }

        public static T FromBytes<T>(byte[] content, string root)
        {
			// A new XmlSerializer is built on every call. With a root, XmlRootAttribute makes it
			// expect that element name instead of the type's own.
			XmlSerializer serializer = string.IsNullOrEmpty(root) ? new XmlSerializer(typeof(T)) : new System.Xml.Serialization.XmlSerializer(typeof(T), new XmlRootAttribute(root));
            try
            {
                using (MemoryStream ragm = new MemoryStream(content))
                {
                    return (T)serializer.Deserialize(ragm);
                }
            }
            catch (Exception)
            {
                // The raw input is dumped under the label XML.FromBytes, then throw; rethrows the
                // original exception with its stack trace intact.
                BufferUtils.Dump("XML.FromBytes", content);
                throw;
            }
        }

        public static T FromBinary<T>(string path)
        {
            try
            {
                using (var reader = new AssetReader<UnityEngine.TextAsset>(path))
                {
                    var asset = reader.GetObject();
                    if (asset != null)
                    {
                        return FromBinary<T>(asset.bytes);
                    }
                }

                return default(T);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogErrorFormat("{0}: {1}", path, e);
                return default(T);
            }
        }

        public static T FromBinary<T>(byte[] bin)
        {
            try
            {
                using (var m = new MemoryStream(bin))
                {
                    // Unlike the XML path, a protobuf failure is only logged, and callers get
                    // default(T), which they cannot tell apart from a missing asset.
                    return ProtoBuf.Serializer.Deserialize<T>(m);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
                return default(T);
            }
        }

        public static T FromString<T>(string content)
        {
            return FromString<T>(content, string.Empty);
        }
        
        public static T FromString<T>(string content, string root)
        {
			XmlSerializer serializer = string.IsNullOrEmpty(root) ? new XmlSerializer(typeof(T)) : new System.Xml.Serialization.XmlSerializer(typeof(T), new XmlRootAttribute(root));
            using (System.IO.StringReader ragm = new StringReader(content))
            {
                return (T)serializer.Deserialize(ragm);
            }
        }

        public static T[] FromCachedJsonAsset<T>(string path)
        {
            try
            {
                // JSON assets are read under a json/ prefix, so path items loads json/items.
                using (var reader = new AssetReader<UnityEngine.TextAsset>("json/" + path))
                {
                    var asset = reader.GetObject();
                    if (asset != null)
                    {
                        return FromJson<T>(asset.text);
                    }
                }

                return null;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogErrorFormat("{0}: {1}", path, e);
                return null;
            }
        }

        public static T[] FromJson<T>(string content)
        {
            // The content is expected to be an array, and the result is T[] rather than a single
            // T.
            return JsonHelper.FromJsonArray<T>(content);
        }
    }
}
