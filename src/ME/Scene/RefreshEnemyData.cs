/*
 * XML-mapped record holding a level and a cost string. Setting cost reparses it through
 * Converter.StringToDict into openMaterial, so the dictionary follows each assignment.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ME.Scene
{
	[System.Serializable]
	public class RefreshEnemyData : ME.Data.IdObject
	{
		[XmlAttribute("lv")] public int 	level;

		[XmlAttribute("cs")]
		public string cost
		{
			get { return _costMaterialXml; }
			set
			{
				_costMaterialXml = value;
				openMaterial = ME.Utils.Converter.StringToDict(_costMaterialXml);
			}
		}

		[XmlIgnore] public Dictionary<int, int>	openMaterial = new Dictionary<int, int>();
		
		[XmlIgnore] private string 				_costMaterialXml;
	}
}
