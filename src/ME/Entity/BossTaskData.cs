using System;
using System.Collections.Generic;
using ME.Utils;
using XmlA = System.Xml.Serialization.XmlAttributeAttribute;
using XmlI = System.Xml.Serialization.XmlIgnoreAttribute;
using XmlAE = System.Xml.Serialization.XmlArrayItemAttribute;

namespace ME.Entity
{
	/// <summary>
	/// A row of the boss task table: the boss it sends, for how long, what it costs and gives.
	/// condition holds "type|value" pairs (EBossTaskType) split by commas.
	/// </summary>
	[Serializable]
	public class BossTaskData : ME.Data.IdObject {
		[XmlA] public int type;
		[XmlA] public int boss;
		[XmlA] public int time;
		[XmlA] public int reward;
		[XmlA] public string condition;
		[XmlI] public Dictionary<int, int> costDic = new Dictionary<int, int>();
		[XmlA("cost")] public string costXml {
			get { return _costXml; }
			set { _costXml = value; costDic = Converter.StringToDict(value) ?? new Dictionary<int, int>(); }
		}
		[XmlI] string _costXml;
	}

	/// <summary>
	/// A row of the boss atlas: a boss and the spells shown for it.
	/// </summary>
	[Serializable]
	public class BossAtlasData : ME.Data.IdObject {
		[XmlAE("spell")] public BossSpellData[] spells;
	}

	/// <summary>
	/// A spell of the atlas and the spells it links to: those it predicts and those related.
	/// </summary>
	[Serializable]
	public class BossSpellData : ME.Data.IdObject {
		[XmlI] public int[] predict;
		[XmlI] public int[] relative;
		[XmlA("predict")] public string predictXml { get { return Converter.ArrayToStringDefault(predict); } set { predict = Converter.StringToIntArrayDefault(value); } }
		[XmlA("relative")] public string relativeXml { get { return Converter.ArrayToStringDefault(relative); } set { relative = Converter.StringToIntArrayDefault(value); } }
	}

	/// <summary>
	/// A row of the EVP mission table: its boss, battle time, activity window and rewards.
	/// activityType 1, 2, 3 repeat the window daily, weekly, monthly.
	/// </summary>
	[Serializable]
	public class EVPMissionData : ME.Data.IdObject {
		[XmlA] public int bossID;
		[XmlA] public string icon;
		[XmlA] public int cooperateAmount;
		[XmlA] public int battleTime;
		[XmlA] public int activityType;
		[XmlA] public int activityTime;
		[XmlI] public Dictionary<int, int> initiatorRewardDic = new Dictionary<int, int>();
		[XmlA("ir")] public string initiatorRewardXml {
			get { return _initiatorRewardXml; }
			set { _initiatorRewardXml = value; initiatorRewardDic = Converter.StringToDict(value) ?? new Dictionary<int, int>(); }
		}
		[XmlI] public Dictionary<int, int> initiatorExtraRewardDic = new Dictionary<int, int>();
		[XmlA("ier")] public string initiatorExtraRewardXml {
			get { return _initiatorExtraRewardXml; }
			set { _initiatorExtraRewardXml = value; initiatorExtraRewardDic = Converter.StringToDict(value) ?? new Dictionary<int, int>(); }
		}
		[XmlI] string _initiatorRewardXml;
		[XmlI] string _initiatorExtraRewardXml;
	}

	/// <summary>
	/// A row of the buy-system table: the dialog shown and what buying costs.
	/// </summary>
	[Serializable]
	public class BuySystemData : ME.Data.IdObject {
		[XmlA] public int dialog;
		[XmlI] public Dictionary<int, int> buySystemCostDic = new Dictionary<int, int>();
		[XmlA("cost")] public string buySystemCostXml {
			get { return _buySystemCostXml; }
			set { _buySystemCostXml = value; buySystemCostDic = Converter.StringToDict(value) ?? new Dictionary<int, int>(); }
		}
		[XmlI] string _buySystemCostXml;
	}

	/// <summary>
	/// A row of the diamond price table: what a unit of time costs for a resource type.
	/// </summary>
	[Serializable]
	public class DiamondData : ME.Data.IdObject {
		[XmlA] public int type;
		[XmlA] public int time;
		[XmlA] public int price;
	}

	/// <summary>
	/// A row of the walker's book: its chapter, section, picture and count.
	/// </summary>
	[Serializable]
	public class WalkerBookData : ME.Data.IdObject {
		[XmlA] public int chapter;
		[XmlA] public int section;
		[XmlA] public int count;
		[XmlA] public string picture;
	}
}
