/*
 * Parses an XML text into a list of agent names and a set of named LayerData. The constructor
 * reads the document once and offers every node to both parsers, the agents parser first; a parser
 * that matches consumes its whole element. Agents must come before any set, because each layer
 * sizes its per-agent array by the number of agents read so far. A parse error is logged and keeps
 * whatever was read up to that point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

namespace ME.AI.PF
{
    public class LayerDataSet
    {
        private List<string> _agents = new List<string>();
        private Dictionary<string, LayerData> _dataSet = new Dictionary<string, LayerData>();

        public LayerDataSet(string text)
        {
            try
            {
                if (!string.IsNullOrEmpty(text))
                {
                    using (var sr = new StringReader(ME.Utils.Converter.StripBOM(text)))
                    {
                        using (var xml = XmlReader.Create(sr))
                        {
                            while (xml.Read())
                            {
                                ParseAgents(xml, "agents");
                                ParseLayerData(xml, "set");
                            }

                            xml.Close();
                        }

                        sr.Close();
                    }
                }
            }
            catch (Exception err)
            {
                // Errors are logged rather than thrown, so a bad document yields a partial or
                // empty data set.
                Debug.LogError(err);
            }
        }

        public int GetAgentCount()
        {
            return _agents.Count;
        }

        public string GetAgentName(int index)
        {
            // An out-of-range index gives null rather than throwing.
            return (index >= 0 && index < _agents.Count) ? _agents[index] : null;
        }

        public LayerData GetLayerData(string name)
        {
            LayerData result = null;
            return _dataSet.TryGetValue(name, out result) ? result : null;
        }

        /// <summary>
        /// escape is the name of the element that opens and closes the section. The loop stops at
        /// its matching end tag, and each nested agent element adds its name attribute in document
        /// order, so its position in the list serves as the agent index.
        /// </summary>
        private void ParseAgents(XmlReader xml, string escape)
        {
            if (xml.NodeType == XmlNodeType.Element && xml.Name == escape)
            {
                // A self-closing element has no end tag, so reading on would run past the section.
                if (xml.IsEmptyElement)
                {
                    return;
                }

                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.EndElement && xml.Name == escape)
                    {
                        break;
                    }

                    if (xml.NodeType == XmlNodeType.Element && xml.Name == "agent")
                    {
                        this._agents.Add(xml["name"]);
                    }
                }
            }
        }

        private int ParseCost(string val)
        {
            // A missing attribute or the word max means impassable.
            if (string.IsNullOrEmpty(val) || val == "max")
            {
                return Constants.MaxPassCost;
            }

            return ME.Utils.Converter.Parse(val, 0);
        }

        private void ParseLayerData(XmlReader xml, string escape)
        {
            if (xml.NodeType == XmlNodeType.Element && xml.Name == escape)
            {
                var name = xml["name"];
                var ld = new LayerData();
                // The set is registered before parsing, so a self-closing set stays a LayerData
                // with null data and aura; a repeated name replaces the earlier set.
                this._dataSet[name] = ld;
                if (xml.IsEmptyElement)
                {
                    return;
                }

                var agentCount = this._agents.Count;

                var lco = new List<AgentCost[]>();
                var lai = new List<int[]>();
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.EndElement && xml.Name == escape)
                    {
                        break;
                    }
                    
                    // Self-closing layers are ignored and take no layer index.
                    if (xml.NodeType == XmlNodeType.Element && xml.Name == "layer" && !xml.IsEmptyElement)
                    {
                        // Every agent starts with the defaults, and agent elements then overwrite
                        // entries by id.
                        var arr = new AgentCost[agentCount];
                        for (int i = 0; i < agentCount; ++i)
                        {
                            arr[i] = AgentCost.CreateDefault();
                        }

                        lai.Add(ME.Utils.Converter.StringToIntArrayDefault(xml["aura"]));
                        lco.Add(arr);
                        
                        while (xml.Read())
                        {
                            if (xml.NodeType == XmlNodeType.EndElement && xml.Name == "layer")
                            {
                                break;
                            }

                            if (xml.NodeType == XmlNodeType.Element && xml.Name == "agent")
                            {
                                var idx = ME.Utils.Converter.Parse(xml["id"], 0);
                                // The id is clamped into 0..agentCount-1, so id 7 with three
                                // agents writes agent 2 and a negative id writes agent 0.
                                arr[Mathf.Clamp(idx, 0, agentCount - 1)].Set(
                                    ParseCost(xml["cost"]),
                                    ParseCost(xml["block"]),
                                    ME.Utils.Converter.Parse(xml["speed"], 1.0f)
                                    );
                            }
                        }
                    }
                }

                // Copies the lists into the [layer, agent] grid, with layers in document order.
                var fc = lco.Count;
                var fn = ld.data = new AgentCost[fc, agentCount];
                var la = ld.aura = new int[fc][];

                for (int i = 0; i < fc; ++i)
                {
                    var arr = lco[i];
                    for (int j = 0; j < agentCount; ++j)
                    {
                        la[i] = lai[i];
                        fn[i, j] = arr[j];
                    }
                }
            }
        }
    }
}
