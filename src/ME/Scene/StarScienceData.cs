/*
 * Holds one science entry with an XML-mapped type and per-level data, growing the level array on
 * demand and clamping lookups to its bounds.
 */
using System;
using System.Xml.Serialization;
using ME.Data;
using ME.Utils;
using ME.Entity;

namespace ME.Scene
{
	/// <summary>
	/// 科技数据
	/// </summary>
	[System.Serializable]
	public class StarScienceData : IdObject
	{
		#region 字段

		[XmlAttribute("tp")]
		public int  type;

		[XmlElement]
		public StarScienceLevelData[] levels;
		#endregion

		
		/// <summary>
		/// Grows levels so that index lv exists and fills only the new slots; a negative lv counts
		/// as 0. For example, CreateLevelData(2) on a one-element array resizes it to 3 and adds
		/// slots 1 and 2.
		/// </summary>
		public StarScienceLevelData CreateLevelData(int lv)
		{
			var k = 0;
			if(lv < 0)
			{
				lv = 0;
			}
			if(levels == null || levels.Length == 0)
			{
				levels = new StarScienceLevelData[lv+1];

				for(int i = 0;i < lv + 1;i++)
				{
					levels[i] = new StarScienceLevelData();
				}
			}
			else
			{
				k = levels.Length;
				if(levels.Length < lv + 1)
				{
					Array.Resize(ref levels, lv + 1);
					for(int i = k;i < lv + 1;i++)
					{
						levels[i] = new StarScienceLevelData();
					}
				}
			}
			return levels[lv];
		}

		/// <summary>
		/// A level below 0 returns the first entry, and one past the end returns the last.
		/// </summary>
		public StarScienceLevelData GetStarScienceLevelData(int level)
		{
			if(level < 0)
			{
				return levels[0];
			}
			if(level > levels.Length - 1)
			{
				return levels[levels.Length - 1];
			}
			return levels[level];
		}

		public int MaxScienceLevel{
			get{
				// The result is capped by the int pref named after id's EScienceType; 5 levels
				// with a pref of 3 gives 3.
				if(levels != null && levels.Length > 0){
					var max = levels.Length;
					var caculate = GameData.GetIntPref( ((EScienceType)this.id).ToString());
					return max < caculate ? max : caculate;
				}else{
					return 0;
				}
			}
		}
	}
}
