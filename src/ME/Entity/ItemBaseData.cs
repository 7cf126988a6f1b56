using System;
using ProtoBuf;
using XmlA = System.Xml.Serialization.XmlAttributeAttribute;
using XmlI = System.Xml.Serialization.XmlIgnoreAttribute;

namespace ME.Entity
{
	/// <summary>
	/// What every item row (equipment, rune, card) has: its text, icon and whether it sells.
	/// </summary>
	[Serializable, ProtoContract]
	public abstract class ItemBaseData : ME.Data.IdObject {
		[XmlA] public int textId;
		[XmlA] public string icon;
		[XmlA] public bool canSell;
		[XmlA] public int price_t;
		[XmlI] public EQuality quality;
		[XmlA("quality")] public int qualityXml { get { return (int)quality; } set { quality = (EQuality)value; } }

		public abstract EItemType GetItemType();
	}
}
