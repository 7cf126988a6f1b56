/*
 * Runs a shop window with three tabs built from one item prefab. Init instantiates an inactive
 * item for every soldier entry and for every goods entry. It sorts the building items and fills in
 * the currency texts, then opens tab 0. Toggle changes switch which list is active. Buying a
 * building closes the window and hands the soldier data to the HomeController.
 */
using ME.Entity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
	public class ShopUI : BuildingUI
	{
		public BuildingBuildItem item;
		public Transform itemParent;

		public List<Toggle> toggles;
		public Text gold;
		public Text gem;

		private List<BuildingBuildItem> allBuildingItemList = new List<BuildingBuildItem>();
		private List<BuildingBuildItem> allGoodsItemList = new List<BuildingBuildItem>();
		private int nowSelect;

		public override void Init()
		{
			LoadAllBuildingItem();
			LoadAllGoodsItem();
			gold.text = PlayerManager.mainPlayer.GetInteger("金币数量").ToString();
			gem.text  = PlayerManager.mainPlayer.GetInteger("钻石数量").ToString();
			SetOpenIndex(0);
		}

		private void LoadAllBuildingItem()
		{
			// homelevel is computed once and used for every entry; items are created only when
			// open data exists for homelevel + 1.
			int homelevel = PlayerManager.mainPlayer.FindSoldierByKind(ESoldierKind.Home).data.GetMaxLevel();
			GameData.ForEachSoldierData(data =>
				{
					var openData = GameData.LoadOpenData(homelevel + 1);
					if (openData != null)
					{
						var tempitem = GameObject.Instantiate(item);
						tempitem.name = "BuildingID" + data.id;
						tempitem.transform.SetParent(itemParent);
						tempitem.SetItemInfo(data.id, 0);
						tempitem.buyHandle += Purchase;
						tempitem.gameObject.SetActive(false);
						allBuildingItemList.Add(tempitem);
					}
				}
			);
			// The order is by state, then nextOpenLevel, then soldier id. For example, two items
			// in the same state with next open levels 3 and 5 place the level 3 item first.
			allBuildingItemList.Sort((a,b)=>
				{
					if ((int) a.state > (int) b.state)
					{
						return 1;
					}
					if ((int) a.state < (int) b.state)
					{
						return -1;
					}
					if (a.nextOpenLevel > b.nextOpenLevel)
					{
						return 1;
					}
					if (a.nextOpenLevel < b.nextOpenLevel)
					{
						return -1;
					}
					if (a.soldierData.id > b.soldierData.id)
					{
						return 1;
					}
					if (a.soldierData.id < b.soldierData.id)
					{
						return -1;
					}
					return 0;
				}
			);
			int i = 0, count = allBuildingItemList.Count;
			for (i = 0; i < count; i++)
			{
				// Sibling indices 0 to count-1 make the on-screen order follow the sorted list.
				// Goods items, created later, come after them.
				allBuildingItemList[i].transform.SetSiblingIndex(i);
			}
		}

		private void LoadAllGoodsItem()
		{
			// Goods items get type 1 and no buyHandle, so Purchase is only wired to building
			// items.
			GameData.ForEachGoods(data =>
				{
					var tempitem = GameObject.Instantiate(item);
					tempitem.name = "GoodsID" + data.id;
					tempitem.transform.SetParent(itemParent);
					tempitem.SetItemInfo(data.id, 1);
					tempitem.gameObject.SetActive(false);
					allGoodsItemList.Add(tempitem);
				}
			);
		}

		public void SetOpenIndex(int index)
		{
			toggles[index].isOn = true;
			// Setting isOn to a value it already has raises no event, so the event is invoked
			// directly to make sure the tab's lists are switched.
			toggles[index].onValueChanged.Invoke(true);
		}

		public void OnToggelValueChange(Toggle toggle)
		{
			if (!toggle.isOn)
			{
				return;
			}
			int index = toggles.IndexOf(toggle);
			nowSelect = index;
			switch (nowSelect)
			{
				case 0:
					SetBuildingItemState(true);
					SetGoodsItemState(false);
					break;
				case 1:
					SetBuildingItemState(false);
					SetGoodsItemState(true);
					break;
				// Tab 2 hides both lists, and any other index leaves them unchanged.
				case 2:
					SetBuildingItemState(false);
					SetGoodsItemState(false);
					break;
			}
		}

		void SetBuildingItemState(bool state)
		{
			int i = 0, imax = allBuildingItemList.Count;
			for (i = 0; i < imax; i++)
			{
				allBuildingItemList[i].gameObject.SetActive(state);
			}
		}

		void SetGoodsItemState(bool state)
		{
			int i = 0, imax = allGoodsItemList.Count;
			for (i = 0; i < imax; i++)
			{
				allGoodsItemList[i].gameObject.SetActive(state);
			}
		}

		private void Purchase(object sender, EventArgs e)
		{
			// The sender is the clicked BuildingBuildItem. The window closes first, and the pick
			// happens only if a HomeController exists.
			BuildingBuildItem item = sender as BuildingBuildItem;
			Close();
			HomeController controller = GameStory.GetController<HomeController>();
			if (controller != null)
			{
				controller.Pick(item.soldierData);
			}
		}
	}
}
