/*
 * A serializable asset name, written as an XML attribute; the parameterless constructor serves the
 * XML deserializer.
 */
using System;
using System.Xml.Serialization;

namespace ME.Assets.Dynamic
{
	[Serializable]
	public class AssetInfo
	{
		[XmlAttribute]
		public string name;

		public AssetInfo()
		{
		}

		public AssetInfo(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return string.Format("[AssetInfo: {0}]", name);
		}
	}
}
