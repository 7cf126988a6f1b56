/*
 * Star record mapped from XML attributes. Two string attributes are parsed when set: techID into
 * the techList int array and openMaterialXml into the openMaterial dictionary. sceneID and
 * isMainPlanet are derived each time they are read.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ME.Data;
using ME.Utils;

namespace ME.Scene
{
	[System.Serializable]
	public class StarData : IdObject
	{
		[XmlAttribute ("at")]	public int		attrType;
		[XmlAttribute ("sc")]	public int  	bossSlotCount;

		[XmlAttribute ("ti")]
		public string			techID
		{
			// The getter rebuilds the string from techList on every read, so edits to techList
			// show up in the next serialization.
			get { return Converter.ArrayToString(techList); }
			set { techList = Converter.ParseIntArray(value); }
		}

		[XmlAttribute ("si")] 	public string	sceneIDs;
		[XmlAttribute ("cn")] 	public string	colliderName;
		[XmlAttribute ("im")]	public int 		isMain;
		[XmlAttribute ("ts")] 	public int		downTime;
		[XmlAttribute ("tt")] 	public int		downValue;

		[XmlAttribute ("om")]
		public string		openMaterialXml
		{
			set
			{
				_openMaterialXml = value;
				openMaterial = ME.Utils.Converter.StringToDict(_openMaterialXml);
			}
			get { return _openMaterialXml; }
		}
		
		[XmlIgnore] public int[]				techList;
		/// <summary>
		/// sceneIDs is parsed as a single int, with -1 passed to Converter.Parse as the fallback.
		/// </summary>
		[XmlIgnore] public int					sceneID			{ get { return Converter.Parse(sceneIDs, -1); } }
		[XmlIgnore] public bool					isMainPlanet	{ get { return isMain > 0; } }

		[XmlIgnore] private string 				_openMaterialXml;
		[XmlIgnore] public Dictionary<int, int>	openMaterial = new Dictionary<int, int>();

	}
}
