/*
 * Displays the current profession's skills as a list of items plus a row of equipped-skill slots,
 * and slides the top and bottom panels in and out. The skill list is rebuilt from game data
 * whenever the object is enabled or the profession-change event fires. OpenUI and CloseUI store
 * the visibility flag and a callback, which SetUIState later applies and invokes. Equip requests
 * from skill items go through EquipSkill, which fills a slot. Slot changes reported by the
 * player's SpellSlotChanged event drive the visual updates in EquipedSkillChange.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

namespace ME.UI {
	public class SkillUI : SubUI {
		/// <summary>
		/// Tweens uptrs; the panel sits on screen at y 331 and off screen at y 800.
		/// </summary>
		public UguiTweenPosition upAni;

		/// <summary>
		/// Tweens downtrs; the panel sits on screen at y -6 and off screen at y -226.
		/// </summary>
		public UguiTweenPosition downAni;

		public RectTransform uptrs;

		public RectTransform downtrs;

		public SkillItem skillItem;

		public UguiTweenPosition equipskillAni;

		public Transform grid;

		public EquipedSkillItem[] equipedSkillItemArray;

		#region private variables

		/// <summary>
		/// Parallel to allSkillTweenList: index i in both lists refers to the same skill item.
		/// </summary>
		private List<SkillItem> allSkillList = new List<SkillItem>();

		/// <summary>
		/// An entry is null when the item has no UguiTweenAlpha, which PlaySkillItemAni checks for.
		/// </summary>
		private List<UguiTweenAlpha> allSkillTweenList = new List<UguiTweenAlpha>();

		/// <summary>
		/// Set true by OpenUI and false by CloseUI; SetUIState and PlayOpenAnimation read it.
		/// </summary>
		private bool uistate;

		/// <summary>
		/// Callback stored by OpenUI or CloseUI and invoked by SetUIState.
		/// </summary>
		private System.Action moveOut;

		#endregion private variables

		private void Awake() {
			// Starts both panels at their off-screen positions, the same ones ClearSkillUI uses.
			uptrs.anchoredPosition3D = new Vector3(0, 800, 0);
			downtrs.anchoredPosition3D = new Vector3(0, -226, 0);
			// Registered once here and removed in OnDestroy, so profession changes rebuild the
			// list even while the object is disabled.
			ME.Entity.PlayerManager.mainSoldier.Register0("ChangeProfession", OnChangeProfession, false);
		}

		private void InstanceAllExSkill() {
			for (int i = 0, length = allSkillList.Count; i < length; i++) {
				// Immediate destruction removes the old items from the grid before new ones are
				// added.
				GameObject.DestroyImmediate(allSkillList[i].gameObject);
			}
			allSkillList.Clear();
			// Both lists are cleared together so their indexes stay aligned.
			allSkillTweenList.Clear();

			var professionType = ME.Entity.PlayerManager.mainPlayer.professionType;
			GameData.ForEachSpell(professionType, skilldata => {
				SkillItem skillitem = GameObject.Instantiate(skillItem);
				// The name suffix is the item's index; the first spell's item ends in 0.
				skillitem.name = "技能" + allSkillList.Count;
				skillitem.transform.SetParent(grid, false);
				// Items start hidden and are shown by PlaySkillItemAni or
				// SetAllSkillItemState(true).
				skillitem.gameObject.SetActive(false);

				skillitem.SetSkillInfo(skilldata);
				skillitem.EquipSkillHandle += EquipSkill;

				allSkillList.Add(skillitem);
				allSkillTweenList.Add(skillitem.GetComponent<UguiTweenAlpha>());
				return true;
			});

			for (int i = 0, length = equipedSkillItemArray.Length; i < length; i++) {
				// Binds slot widget i to the profession's spell slot i.
				equipedSkillItemArray[i].InitState(ME.Entity.PlayerManager.mainPlayer.profession.GetSpellSlot(i));
			}
		}

		private void OnEnable() {
			InstanceAllExSkill();

			// Subscribed only while enabled, so slot changes update the widgets only while this UI
			// is active.
			ME.Entity.PlayerManager.mainPlayer.SpellSlotChanged += EquipedSkillChange;
		}

		private void OnDisable() {
			ME.Entity.PlayerManager.mainPlayer.SpellSlotChanged -= EquipedSkillChange;
		}

		private void OnDestroy() {
			ME.Entity.PlayerManager.mainSoldier.Unregister0("ChangeProfession", OnChangeProfession);
		}

		/// <summary>
		/// Shows the UI instantly at its on-screen positions with tweens off; stopping coroutines
		/// keeps pending staggered fades from running afterwards.
		/// </summary>
		public override void InitUI() {
			gameObject.SetActive(true);

			upAni.enabled = false;
			uptrs.anchoredPosition3D = new Vector3(0, 331, 0);
			downAni.enabled = false;
			downtrs.anchoredPosition3D = new Vector3(0, -6, 0);
			StopAllCoroutines();

			SetAllSkillItemState(true);
			SetAllEquipSkillItemState();
		}

		public void ClearSkillUI() {
			uptrs.anchoredPosition3D = new Vector3(0, 800, 0);
			downtrs.anchoredPosition3D = new Vector3(0, -226, 0);
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Items are hidden at alpha 0 first so PlayOpenAnimation can fade them in one by one.
		/// </summary>
		public override void OpenUI(System.Action moveEnd) {
			moveOut = moveEnd;
			uistate = true;
			gameObject.SetActive(true);
			StopAllCoroutines();
			SetAllSkillItemState(false);
			SetAllEquipSkillItemState();

			upAni.enabled = true;
			// Starting from the current position lets an open that interrupts a close continue
			// from where the panel is, without jumping.
			upAni.from = uptrs.anchoredPosition3D;
			upAni.to = new Vector3(0, 331, 0);
			upAni.ResetToBeginning();
			upAni.PlayForward();

			downAni.enabled = true;
			downAni.from = downtrs.anchoredPosition3D;
			downAni.to = new Vector3(0, -6, 0);
			downAni.ResetToBeginning();
			downAni.PlayForward();

			PlayOpenAnimation();
		}

		/// <summary>
		/// The object stays active here; it is only hidden once SetUIState applies uistate.
		/// </summary>
		public override void CloseUI(System.Action moveEnd) {
			moveOut = moveEnd;
			uistate = false;

			upAni.from = uptrs.anchoredPosition3D;
			upAni.to = new Vector3(0, 800, 0);
			upAni.ResetToBeginning();
			upAni.PlayForward();

			downAni.from = downtrs.anchoredPosition3D;
			downAni.to = new Vector3(0, -226, 0);
			downAni.ResetToBeginning();
			downAni.PlayForward();
		}

		public void SetUIState() {
			gameObject.SetActive(uistate);
			// moveOut is only assigned by OpenUI or CloseUI, so one of them must run before this.
			moveOut();
		}

		public void PlayOpenAnimation() {
			if (uistate) {
				StartCoroutine(PlaySkillItemAni());
				StartCoroutine(PlayEquipSkillItemAni());
			}
		}

		#region main process

		/// <summary>
		/// Staggers reveals by 0.1 seconds: with 5 items, the last one starts fading in at 0.4
		/// seconds.
		/// </summary>
		private IEnumerator PlaySkillItemAni() {
			for (int i = 0, count = allSkillList.Count; i < count; i++) {
				allSkillList[i].gameObject.SetActive(true);
				if (allSkillTweenList[i] != null) {
					allSkillTweenList[i].enabled = true;
					allSkillTweenList[i].ResetToBeginning();
					allSkillTweenList[i].PlayForward();
				}

				yield return new WaitForSeconds(0.1F);
			}
		}

		private IEnumerator PlayEquipSkillItemAni() {
			yield return new WaitForSeconds(0.1F);

			equipskillAni.gameObject.SetActive(true);
			equipskillAni.ResetToBeginning();
			equipskillAni.PlayForward();
		}

		/// <summary>
		/// With state false, items are hidden at alpha 0; with state true, they are shown at alpha
		/// 1. Tweens are disabled in both cases. Each item is assumed to have a CanvasGroup.
		/// </summary>
		private void SetAllSkillItemState(bool state) {
			equipskillAni.gameObject.SetActive(state);

			if (allSkillList != null) {
				for (int i = 0, count = allSkillList.Count; i < count; i++) {
					allSkillList[i].gameObject.SetActive(state);

					allSkillList[i].InitSkillItem();
					allSkillList[i].GetComponent<CanvasGroup>().alpha = state ? 1 : 0;
					allSkillTweenList[i].enabled = false;
				}
			}
		}

		private void SetAllEquipSkillItemState() {
			for (int i = 0, length = equipedSkillItemArray.Length; i < length; i++) {
				equipedSkillItemArray[i].SetIconInfo();
			}
		}

		/// <summary>
		/// A slot id of -1 means the slot was emptied, and old holds the skill id it had. In that
		/// case the matching skill item is marked unequipped and the slot animates toward that
		/// item's icon. Otherwise the newly equipped skill's icon position is the animation origin,
		/// and pos stays at zero if no item matches.
		/// </summary>
		private void EquipedSkillChange(object ob, int old) {
			ME.Entity.PlayerSpellSlot spellslot = ob as ME.Entity.PlayerSpellSlot;
			EquipedSkillItem oldEquipedItem = null;

			if (spellslot.id == -1) {
				for (int i = 0, length = equipedSkillItemArray.Length; i < length; i++) {
					if (equipedSkillItemArray[i].spellslot == spellslot) {
						oldEquipedItem = equipedSkillItemArray[i];
						break;
					}
				}

				for (int i = 0, length = allSkillList.Count; i < length; i++) {
					if (allSkillList[i].skilldata.id == old) {
						allSkillList[i].UnEquipSkill();
						if (oldEquipedItem != null) {
							oldEquipedItem.UnequipSkill(allSkillList[i].icon.transform.position);
						}
						break;
					}
				}
				return;
			}

			Vector3 pos = new Vector3();
			for (int i = 0, length = allSkillList.Count; i < length; i++) {
				if (allSkillList[i].skilldata.id == spellslot.id) {
					allSkillList[i].EquipSkill();
					pos = allSkillList[i].icon.transform.position;
					break;
				}
			}

			for (int i = 0, length = equipedSkillItemArray.Length; i < length; i++) {
				if (equipedSkillItemArray[i].spellslot == spellslot) {
					equipedSkillItemArray[i].EquipSkill(pos);
					break;
				}
			}
		}

		/// <summary>
		/// Runs in three stages. An already-equipped skill just replays that slot's animation.
		/// Otherwise the first empty slot (id -1) takes the skill through Replace, and no visuals
		/// change here. With no empty slot, the item is marked unequippable, every slot flashes and
		/// a message is shown.
		/// </summary>
		private void EquipSkill(ME.Entity.SkillData skilldata) {
			for (int i = 0, length = equipedSkillItemArray.Length; i < length; i++) {
				ME.Entity.PlayerSpellSlot slot = equipedSkillItemArray[i].spellslot;
				// Widgets without a bound spell slot are skipped in both searches.
				if (slot == null) continue;
				if (slot.id == skilldata.id) {
					equipedSkillItemArray[i].PlayEquipedSkillAni();
					return;
				}
			}

			for (int i = 0, length = equipedSkillItemArray.Length; i < length; i++) {
				ME.Entity.PlayerSpellSlot slot = equipedSkillItemArray[i].spellslot;
				if (slot == null) continue;
				if (slot.id == -1) {
					slot.Replace(skilldata.id);
					return;
				}
			}

			for (int i = 0, length = allSkillList.Count; i < length; i++) {
				if (allSkillList[i].skilldata == skilldata) {
					allSkillList[i].CantEquipSkill();
					break;
				}
			}

			for (int i = 0, length = equipedSkillItemArray.Length; i < length; i++) {
				equipedSkillItemArray[i].PlayEquipedSkillAni();
			}

			UI.Messages.Show(ME.Localization.StringProvider.LoadString("ui", "家园.技能", "技能已满"));
		}

		#endregion main process

		private void OnChangeProfession() {
			// Rebuilds the items and slot bindings for the new profession.
			InstanceAllExSkill();
		}
	}
}
