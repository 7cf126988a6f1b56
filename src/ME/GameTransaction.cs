/*
 * Converts a resource amount into a gem price by linear interpolation over per-category tables
 * built from the diamond data. GetGemForResource fills the tables on first use and picks a
 * category from the type code. CalcResourceToGem then walks the bounds to find the segment the
 * amount falls in.
 */
using System.Collections.Generic;
using ME.Entity;
using ME.Utils;
using pelvavio;
using UnityEngine;

namespace ME
{
	public class GameTransaction
	{
		static private List<int> itemIntervalArray = new List<int>();
		static private List<int> itemUnitpriceArray = new List<int>();

		static private List<int> goldIntervalArray = new List<int>();
		static private List<int> goldUnitpriceArray = new List<int>();

		static private List<int> equipIntervalArray = new List<int>();
		static private List<int> equipUnitpriceArray = new List<int>();

		static private List<int> bossIntervalArray = new List<int>();
		static private List<int> bossUnitpriceArray = new List<int>();

		static private void InitArray()
		{
			// The tables count as built only when all eight lists hold entries. Rows of type 1 are
			// never stored.
			if (
				itemIntervalArray.Count > 0 && itemUnitpriceArray.Count > 0 &&
				goldIntervalArray.Count > 0 && goldUnitpriceArray.Count > 0 &&
				equipIntervalArray.Count > 0 && equipUnitpriceArray.Count > 0 &&
				bossIntervalArray.Count > 0 && bossUnitpriceArray.Count > 0
			)
			{
				return;
			}

			GameData.ForEachDiamondData(data =>
			{
				switch (data.type)
				{
					case 1:
						break;
					case 2:
						{
							goldIntervalArray.Add(data.time);
							goldUnitpriceArray.Add(data.price);
						}
						break;
					case 3:
						{
							equipIntervalArray.Add(data.time);
							equipUnitpriceArray.Add(data.price);
						}
						break;
					case 4:
						{
							bossIntervalArray.Add(data.time);
							bossUnitpriceArray.Add(data.price);
						}
						break;
					case 5:
						{
							itemIntervalArray.Add(data.time);
							itemUnitpriceArray.Add(data.price);
						}
						break;
				}
			});
		}

		//需要价格的时候调用
		static public int GetGemForResource(int type, int resource)
		{
			InitArray();
			switch (type)
			{
				case 301:
					return CalcResourceToGem(resource, goldIntervalArray, goldUnitpriceArray);
				case 305:
					return CalcResourceToGem(resource, equipIntervalArray, equipUnitpriceArray);
				case 4101:
				case 4102:
				case 4103:
				case 4104:
				case 4105:
				case 4106:
					return CalcResourceToGem(resource, bossIntervalArray, bossUnitpriceArray);
				case 304:
					// This code bypasses the tables and returns a fixed configured price, whatever
					// the amount.
					return GameData.GetIntPref("蛇兰价格");
				default:
					// Any type code not listed above uses the item table.
					return CalcResourceToGem(resource, itemIntervalArray, itemUnitpriceArray);
			}
		}
		static private int CalcResourceToGem(int resource, List<int> interval, List<int> unitprice)
		{
			int list1 = interval.Count;
			int list2 = unitprice.Count;
			// Empty tables, or bound and price lists of different lengths, give int.MaxValue.
			if (list1 <= 0 || list2 <= 0 || list1 != list2)
			{
				return int.MaxValue;
			}

			if (resource <= interval[0])
			{
				return unitprice[0];
			}

			// Bounds are treated as ascending. For example, with bounds [100, 1000] and prices [1,
			// 10], 50 gives 1, 550 gives ceil(450/900*9+1) = 6, and 1900 extends the last slope to
			// 19.
			for (int i = 1; i < list1; ++i)
			{
				if (resource <= interval[i])
				{
					return Mathf.CeilToInt((float)(resource - interval[i - 1]) / (float)(interval[i] - interval[i - 1]) * (unitprice[i] - unitprice[i - 1]) + unitprice[i - 1]);
				}
			}

			// Above the last bound, the last segment's slope is extended; with only one row the
			// single price is used.
			if (list1 < 2)
			{
				return unitprice[0];
			}
			return Mathf.CeilToInt((float)(resource - interval[list1 - 2]) / (float)(interval[list1 - 1] - interval[list1 - 2]) * (unitprice[list1 - 1] - unitprice[list1 - 2]) + unitprice[list1 - 2]);
		}
	}
}
