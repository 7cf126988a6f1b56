/*
 * Maps the kind, count and cost integers from attributes kd, mc and cs.
 */
using System.Xml.Serialization;
using ME.Data;

namespace ME.Scene
{
	[System.Serializable]
	public class StarSceneCostData : IdObject
	{
		[XmlAttribute("kd")]	public int		kind;
		[XmlAttribute("mc")]	public int		count;
		[XmlAttribute("cs")]	public int		cost;
	}
}
