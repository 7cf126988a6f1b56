using System.Xml.Serialization;

namespace ME.Scene
{
	/// <summary>
	/// 星球科技等级信息
	/// </summary>
	[System.Serializable]
	public class StarScienceLevelData
	{
		/// <summary>
		/// 等级
		/// </summary>
		[XmlAttribute("lv")]
		public int	 	level;

		/// <summary>
		/// 金币产速
		/// </summary>
		[XmlAttribute("gp")]
		public int		goldProduce;
	
		/// <summary>
		/// 石油产速
		/// </summary>
		[XmlAttribute("ep")]
		public int		elixirProduce;

		/// <summary>
		/// BOSS材料产速
		/// </summary>
		[XmlAttribute("bmp")]
		public int		bossMaterialProduce;

		/// <summary>
		/// 装备材料产速
		/// </summary>
		[XmlAttribute("emp")]
		public int		equipmentMaterialProduce;

		/// <summary>
		/// 金币存储
		/// </summary>
		[XmlAttribute("gs")]
		public int		goldStore;
	
		/// <summary>
		/// 石油存储
		/// </summary>
		[XmlAttribute("es")]
		public int		elixirStore;

		/// <summary>
		/// BOSS材料存储
		/// </summary>
		[XmlAttribute("bms")]
		public int		bossMaterialStore;

		/// <summary>
		/// 装备材料存储
		/// </summary>
		[XmlAttribute("ems")]
		public int		equipmentMaterialStore;

		/// <summary>
		/// 提升士兵等级
		/// </summary>
		[XmlAttribute("sl")]
		public int		soldierLevel;

		/// <summary>
		/// 是否开启第二BOSS位（0：未开启，1：已开启）
		/// </summary>
		[XmlAttribute("bs")]
		public int		bossSlot;

		/// <summary>
		/// 升级需要的大本营等级
		/// </summary>
		[XmlAttribute("nhl")]
		public int		needLevel;
			
		/// <summary>
		/// 升级所需要的通货（例如："0:金币数量;1:石油数量;2:BOSS材料;3:装备材料"）
		/// </summary>
		[XmlIgnore]
		public string	_levelUpCost;
		
		/// <summary>
		/// Filled only through the levelUpCost setter, so it stays null until "luc" is read.
		/// </summary>
		[XmlIgnore]
		public System.Collections.Generic.Dictionary <int, int> levelUpCostDic;
	
		/// <summary>
		/// 升级所需秒数
		/// </summary>
		[XmlAttribute("lut")]
		public int	 	levelUpTime;


		[XmlAttribute("luc")]		
		public string levelUpCost
		{
			get {return _levelUpCost; }
			set
			{
					// The raw string and the parsed dictionary are always replaced together; write
					// to levelUpCost rather than _levelUpCost to keep them in step.
					_levelUpCost = value;
					levelUpCostDic = Utils.Converter.StringToDict(value);	
			}
		}
		
	}
}
