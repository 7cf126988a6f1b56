using System;
using XmlA = System.Xml.Serialization.XmlAttributeAttribute;
using XmlI = System.Xml.Serialization.XmlIgnoreAttribute;

namespace ME.Entity
{
	/// <summary>
	/// A row of the card table: materials, sources and stuff, told apart by type.
	/// </summary>
	[Serializable]
	public class CardData : ItemBaseData {
		[XmlI] public EItemType type = EItemType.Material;
		[XmlA("type")] public int typeXml { get { return (int)type; } set { type = (EItemType)value; } }

		public override EItemType GetItemType() {
			return type;
		}
	}
}
