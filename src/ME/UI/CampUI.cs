/*
 * Camp building panel: lists every monster as a CampMonsterItem sorted by required level,
 * highlights one selection, shows it in CampMonsterInformation and lets the player set it as the
 * building's guard. nowSelect and the moved selectGo frame hold the selection. checkMark flags on
 * the items mark the current guard, which is read from and written through soldier.prototype.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
using ME.Entity;

namespace ME.UI
{
	/// <summary>
	/// 营地界面
	/// </summary>
	public class CampUI : BuildingUI
	{
		public Text title;

		public CampMonsterInformation monsterInfo;	// 小兵信息展示

		public Transform grid;						// 小兵列表grid

		public CampMonsterItem monsterItem;			// 小兵列表item

		public GameObject selectGo;					// 选择item之后 显示选择框

		public Image sureImage;

		public Outline sureText;

		// 小兵列表
		private List<CampMonsterItem> monsterList = new List<CampMonsterItem>();
		// 当前选中的小兵
		private CampMonsterItem nowSelect;

		public override void Init()
		{
			base.Init();

			title.text = string.Format("{0} ({1}{2})", Strings.GetSoldierVars(soldier.data.id, "text"), Localization.StringProvider.LoadString("ui", "@level"), soldier.level);

			// 初始化小兵信息
			InstanceAllMonsters();
		}

		/// <summary>
		/// 初始化小兵信息
		/// </summary>
		private void InstanceAllMonsters()
		{
			// Clearing first empties the info panel before the list is built; the item matching
			// the current guard id is then selected as it is created.
			SelectMonster(null);
			int monsteid = soldier.prototype.GetGuardId();

			List<SoldierData> monsterDataList = new List<SoldierData>();
			for(int i = 0, imax = GameData.GetMonsterCount(); i < imax ;i++)
			{
				monsterDataList.Add(GameData.GetMonsterAt(i));
			}
			// Ascending by level-0 needMainLv; List.Sort is not stable, so monsters with equal
			// requirements have no fixed order.
			monsterDataList.Sort((a, b) => 
				{
					if(a.GetLevelData(0).needMainLv > b.GetLevelData(0).needMainLv)
					{
						return 1;
					}
					else if(a.GetLevelData(0).needMainLv < b.GetLevelData(0).needMainLv)
					{
						return -1;
					}
					else 
					{
						return 0;
					}
				});

			for(int i = 0 ,imax = GameData.GetMonsterCount(); i < imax ; i ++)
			{
				SoldierData monsterData = monsterDataList[i];
				if(monsterData != null)
				{
					CampMonsterItem monster = Instantiate(monsterItem);
					monster.transform.SetParent(grid);
					monster.SetMonsterInfo(monsterData, soldier.level);
					monster.onItemClick += OnMonsterItemClick;
					monster.gameObject.SetActive(true);

					monsterList.Add(monster);

					if (monsteid == monsterData.id)
					{
						SelectMonster(monster);
						monster.checkMark.SetActive(true);
					}
					else
					{
						monster.checkMark.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// 选择小兵
		/// </summary>
		/// <param name="ob"></param>
		/// <param name="ea"></param>
		private void OnMonsterItemClick(System.Object ob, System.EventArgs ea)
		{
			CampMonsterItem monsteritem = ob as CampMonsterItem;

			SelectMonster(monsteritem);
		}

		/// <summary>
		/// 选择小兵
		/// </summary>
		/// <param name="item"></param>
		private void SelectMonster(CampMonsterItem item)
		{
			if(item != null)
			{
				// Re-clicking the selected item returns early, so the info panel and model are not
				// rebuilt.
				if(nowSelect == item)	// 选中小兵重复点击 不处理
					return;

				nowSelect = item;
				selectGo.SetActive(true);
				// The single selection frame is reparented to the chosen item and centered on it.
				selectGo.transform.SetParent(item.transform);
				selectGo.transform.localPosition = Vector3.zero;

				// 刷新小兵信息
				monsterInfo.SetMonsterInfo(item.monsterData.id, false);

				// The confirm button takes one color pair when the selection already is the guard,
				// the same pair UpdateHomeMonster applies after a change, and another pair
				// otherwise.
				if(item.monsterData.id == soldier.prototype.GetGuardId())
				{
					sureImage.color = new Color32(0, 255, 255, 255);
					sureText.effectColor = new Color32(26, 26, 26, 255);
				}
				else 
				{
					sureImage.color = Color.white;
					sureText.effectColor = new Color32(147, 158, 33, 255);
				}
			}
			else
			{
				nowSelect = null;
				selectGo.SetActive(false);

				monsterInfo.SetMonsterInfo(-1, false);
			}

		}

		/// <summary>
		/// 驻扎小兵按钮点击
		/// </summary>
		public void OngarrisonClick()
		{
			// Does nothing without a selection; otherwise asks the prototype to replace the guard
			// id and passes UpdateHomeMonster as the callback.
			if(nowSelect != null)
			{
				// 更换小兵
				soldier.prototype.ReplaceGuardId(nowSelect.monsterData.id, UpdateHomeMonster);
			}
		}

		private void ResetAction(int id)
		{
			SelectMonster(null);
			UpdateHomeMonster(0);
		}

		/// <summary>
		/// Moves the check mark to the item whose id equals the given id, clears it on all others,
		/// and sets the button to the already-guard colors.
		/// </summary>
		private void UpdateHomeMonster(int id)
		{
			for(int i = 0 ,imax = monsterList.Count; i < imax ; i ++)
			{
				if(id == monsterList[i].monsterData.id)
				{
					monsterList[i].checkMark.SetActive(true);
				}
				else
				{
					monsterList[i].checkMark.SetActive(false);
				}
			}
			sureImage.color = new Color32(0, 255, 255, 255);
			sureText.effectColor = new Color32(26, 26, 26, 255);
		}

		public override void Close()
		{
			base.Close();
		}
	}
}
