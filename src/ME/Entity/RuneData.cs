using System;
using XmlA = System.Xml.Serialization.XmlAttributeAttribute;
using XmlI = System.Xml.Serialization.XmlIgnoreAttribute;

namespace ME.Entity
{
	/// <summary>
	/// A row of the rune table: the part it is inlaid in and its time in seconds.
	/// </summary>
	[Serializable]
	public class RuneData : ItemBaseData {
		[XmlI] public EEquipPart part;
		[XmlA("part")] public int partXml { get { return (int)part; } set { part = (EEquipPart)value; } }
		[XmlA] public int time;

		public override EItemType GetItemType() {
			return EItemType.Rune;
		}
	}
}
