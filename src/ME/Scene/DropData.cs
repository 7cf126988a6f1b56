/*
 * Maps a drop record from XML: an attribute type read from "tpye", a min-to-max value range, and
 * actor and skill ids.
 */
using System;
using System.Xml.Serialization;
using ME.Data;

namespace ME.Scene {

	[Serializable]
	public class DropData : IdObject {

		[XmlAttribute ("tpye")]
		public int attrType;

		[XmlAttribute ("min")]
		public int attrValueMin;
		
		[XmlAttribute ("max")]
		public int attrValueMax;

		[XmlAttribute ("actor")]
		public int actor;
		
		[XmlAttribute ("skill")]
		public int skill;

	}

}
