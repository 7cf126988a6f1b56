/*
 * Reads an XML list of decals into a lookup of texture rectangles keyed by name. Each decal
 * element with a name attribute becomes a PlanetDecalData. Its texcoords take x, y, s and t, with
 * 0 as the fallback given to Converter.Parse. PlanetDecal.Reset reads x and s as the left and
 * right u, and y and t as the v values.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ME.Utils;

namespace ME.Scene
{
    public class PlanetDecalDataSet
    {
        private Dictionary<string, PlanetDecalData> _dataSet = new Dictionary<string, PlanetDecalData>();

        public PlanetDecalDataSet(string text)
        {
            try
            {
                // Null or empty text leaves the set empty.
                if (!string.IsNullOrEmpty(text))
                {
                    // The byte order mark is stripped before the XML reader sees the text.
                    using (var sr = new StringReader(ME.Utils.Converter.StripBOM(text)))
                    {
                        using (var reader = XmlReader.Create(sr))
                        {
                            while (reader.Read())
                            {
                                // Read walks every node, so decal elements are found at any depth.
                                if (reader.NodeType == XmlNodeType.Element && reader.Name == "decal")
                                {
                                    string name = reader["name"];
                                    if (name != null)
                                    {
                                        PlanetDecalData data = new PlanetDecalData()
                                        {
                                            name = name,
                                            texcoords = new UnityEngine.Vector4(
                                            ME.Utils.Converter.Parse(reader["x"], 0f),
                                            ME.Utils.Converter.Parse(reader["y"], 0f),
                                            ME.Utils.Converter.Parse(reader["s"], 0f),
                                            ME.Utils.Converter.Parse(reader["t"], 0f))
                                        };
                                        // A later entry with the same name replaces the earlier
                                        // one.
                                        _dataSet[data.name] = data;
                                    }
                                }
                            }
                            reader.Close();
                        }
                        sr.Close();
                    }
                }
            }
            catch (System.Exception e)
            {
                // The error is logged and not rethrown, so the set keeps every entry read before
                // the failure.
                UnityEngine.Debug.LogError(e);
            }
        }

        public PlanetDecalData GetPlanetDecalData(string name)
        {
            PlanetDecalData data = null;
            // Returns null for an unknown name; a null name makes TryGetValue throw
            // ArgumentNullException.
            return _dataSet.TryGetValue(name, out data) ? data : null;
        }

        public string[] GetKeyValues()
        {
            if (_dataSet.Count > 0) {
                var values = new string[_dataSet.Count];
                _dataSet.Keys.CopyTo(values, 0);
                return values;
            } else {
                // An empty set gives null rather than an empty array, so callers must check for
                // null.
                return null;
            }
        }
    }
}
