using System;
using System.Collections.Generic;
using ME.Utils;
using XmlA = System.Xml.Serialization.XmlAttributeAttribute;
using XmlI = System.Xml.Serialization.XmlIgnoreAttribute;

namespace ME.Entity
{
	/// <summary>
	/// A row of the equipment crafting table: what crafting at a slot (pos) from a level on costs
	/// and gives. Materials are written "id|count,id|count".
	/// </summary>
	[Serializable]
	public class EquipComposeData : ME.Data.IdObject {
		[XmlA] public int pos;
		[XmlA] public int level;
		[XmlA] public int group;
		[XmlA] public string series;
		[XmlA] public int maxQuality;
		[XmlA] public int num;
		[XmlA] public int time;
		[XmlA] public int next;
		[XmlI] public Dictionary<int, int> needMaterial = new Dictionary<int, int>();
		[XmlA("nm")] public string needMaterialXml {
			get { return _needMaterialXml; }
			set { _needMaterialXml = value; needMaterial = Converter.StringToDict(value) ?? new Dictionary<int, int>(); }
		}
		[XmlI] string _needMaterialXml;
	}

	/// <summary>
	/// A row of the crafting cost table, matched by quality and the highest level not above the
	/// player's.
	/// </summary>
	[Serializable]
	public class EquipComposeCostData : ME.Data.IdObject {
		[XmlI] public EQuality quality;
		[XmlA("quality")] public int qualityXml { get { return (int)quality; } set { quality = (EQuality)value; } }
		[XmlA] public int level;
	}

	/// <summary>
	/// A row of the decompose table, matched by quality, level and whether the item is of a suite.
	/// </summary>
	[Serializable]
	public class EquipDecomposeData : ME.Data.IdObject {
		[XmlI] public EQuality quality;
		[XmlA("quality")] public int qualityXml { get { return (int)quality; } set { quality = (EQuality)value; } }
		[XmlA] public int level;
		[XmlA] public int isSuit;
		// The equipment material (305) a decomposed piece gives.
		[XmlA] public int material;
	}

	/// <summary>
	/// A row of the strengthening table: the materials one step costs at a quality and level.
	/// </summary>
	[Serializable]
	public class EquipStrongData : ME.Data.IdObject {
		[XmlA] public int quality;
		[XmlA] public int level;
		[XmlI] public Dictionary<int, int> needMaterial = new Dictionary<int, int>();
		[XmlA("nm")] public string needMaterialXml {
			get { return _needMaterialXml; }
			set { _needMaterialXml = value; needMaterial = Converter.StringToDict(value) ?? new Dictionary<int, int>(); }
		}
		[XmlI] string _needMaterialXml;
	}

	/// <summary>
	/// A row of the equipment shop's refresh prices by player level.
	/// </summary>
	[Serializable]
	public class EquipShopRefreshData : ME.Data.IdObject {
		[XmlA] public int playerLevel;
		[XmlI] public Dictionary<int, int> refreshCostDic = new Dictionary<int, int>();
		[XmlA("cost")] public string refreshCostXml {
			get { return _refreshCostXml; }
			set { _refreshCostXml = value; refreshCostDic = Converter.StringToDict(value) ?? new Dictionary<int, int>(); }
		}
		[XmlI] string _refreshCostXml;
	}

	/// <summary>
	/// A row of the suite table: up to four pieces, and the two rules a suite gives once c0 and
	/// c1 of its pieces are worn.
	/// </summary>
	[Serializable]
	public class SuiteData : ME.Data.IdObject {
		[XmlA] public int equip0;
		[XmlA] public int equip1;
		[XmlA] public int equip2;
		[XmlA] public int equip3;
		[XmlA] public int c0;
		[XmlA] public int c1;
		[XmlI] public EPropertyRuleType type0;
		[XmlI] public EPropertyRuleType type1;
		[XmlA("type0")] public int type0Xml { get { return (int)type0; } set { type0 = (EPropertyRuleType)value; } }
		[XmlA("type1")] public int type1Xml { get { return (int)type1; } set { type1 = (EPropertyRuleType)value; } }
		[XmlA] public int x0;
		[XmlA] public int y0;
		[XmlA] public int x1;
		[XmlA] public int y1;

		public bool HasEquipment(int id) {
			return id != 0 && (id == equip0 || id == equip1 || id == equip2 || id == equip3);
		}
	}
}
