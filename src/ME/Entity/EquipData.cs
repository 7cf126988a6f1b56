/*
 * Describes one row of the equipment table. The part it is worn on, its weapon type and its
 * required class are kept as enums, while the XML attributes part, wt and cls carry their integer
 * values through the int properties. GetItemType marks the row as equipment.
 */
using System;
using XmlA = System.Xml.Serialization.XmlAttributeAttribute;
using XmlI = System.Xml.Serialization.XmlIgnoreAttribute;

namespace ME.Entity
{
	/// <summary>
	/// A row of the equipment table (read from JSON, where the enum fields are numbers).
	/// </summary>
	[Serializable]
	public class EquipData : ItemBaseData {
		[XmlI] public EEquipPart part;
		[XmlI] public EWeaponType weaponType;
		[XmlI] public pelvavio.Profession reqClass;
		/// <summary>
		/// Each setter casts the stored number straight to its enum, so the enum field always
		/// mirrors the attribute.
		/// </summary>
		[XmlA("part")] public int partXml { get { return (int)part; } set { part = (EEquipPart)value; } }
		[XmlA("wt")] public int weaponTypeXml { get { return (int)weaponType; } set { weaponType = (EWeaponType)value; } }
		[XmlA("cls")] public int reqClassXml { get { return (int)reqClass; } set { reqClass = (pelvavio.Profession)value; } }

		[XmlA] public int level;
		[XmlA] public string model;
		[XmlA] public string model_l;
		/// <summary>
		/// EquipInstance loads a skill only when this is nonzero, and EquipRuntime joins a suite
		/// only when suite is nonzero.
		/// </summary>
		[XmlA] public int skill;
		[XmlA] public int suite;

		[XmlA] public int reqLevel;
		[XmlA] public int reqStrength;
		[XmlA] public int reqAgility;
		[XmlA] public int reqIntelligence;
		[XmlA] public int reqStamina;

		[XmlA] public bool canStrong;
		[XmlA] public bool canDecompose;
		[XmlA] public int decomposeTime;

		public override EItemType GetItemType() {
			return EItemType.Equip;
		}
	}
}
