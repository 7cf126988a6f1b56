/*
 * Maps an area record from XML: level, precondition, count and chest are int attributes. Setting
 * cost also parses it into openMaterial through Converter.StringToDict. positionXml converts to
 * and from position, so the serializer reads and writes the vector as a string.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

using ME.Data;
using ME.Utils;

namespace ME.Scene {

	[System.Serializable]
	public class AreaData : IdObject {

		[XmlAttribute ("lv")]
		public int level;

		[XmlAttribute ("pre")]
		public int condition;

		[XmlAttribute ("pn")]
		public int num;

		[XmlAttribute ("ch")]
		public int chest;

		[XmlAttribute ("cs")]
		public string cost
		{
			get
			{
				return _openMaterialXml;
			}
			set
			{
				_openMaterialXml = value;
				openMaterial = Converter.StringToDict (_openMaterialXml);
			}
		}

		[XmlAttribute ("ps")]
		public string positionXml {
			get {
				return Converter.Vector3ToString (position);
			}
			set {
				position = Converter.StringToVector3 (value);
			}
		}
		
		[XmlIgnore]
		public Vector3 position;
		[XmlIgnore]
		private string _openMaterialXml;
		[XmlIgnore]
		public Dictionary<int, int> openMaterial = new Dictionary<int, int>();

	}

}
