/*
 * Shows one selectable special skill as empty, locked by level, equipped or normal, with matching
 * frame, label, sound and button state. SetExSkillInfo fills the item and then SetSkillState
 * chooses the state. EquipSkill, UnEquipSkill and CantEquipSkill run short delayed animations and
 * cancel earlier ones so they do not overlap. A LevelUp message can set a flag that makes the next
 * state refresh play the open effect instead.
 */
using ME.Entity;
using ME.Localization;
using ME.Messages;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
	public class ExSkillItem : MonoBehaviour
	{
		public Image					icon;
		public Button				iconbutton;
		public Image					iconFrame;
		public GameObject				lockGo;
		public Text					skillname;
		public Text					easyIntruduction;
		public GameObject				stateGo;
		public TweenScale stateTween;
		public Text					state;
		public GameObject				openEffect;
		public GameObject				unequipEffect;
		public PlaySound				playSound;
		public TweenScale				equipTweenScale;
		public GameObject emptyGo;

		/// <summary>
		/// Raised by ClickEquipSkill with this item's skilldata in every state; the subscriber
		/// decides what an equip request means.
		/// </summary>
		public event Action<SkillData> EquipSkillHandle;
		private bool isplayopeneffect = false;


		public SkillData skilldata
		{
			get;
			private set;
		}

		public SkillState SkillState
		{
			get;
			private set;
		}

		private void Awake()
		{
			// The handler is attached to a static event, so OnDestroy must detach it or the event
			// keeps pointing at a destroyed item.
			GameMessages.MessageReceived += this.PlaySkillOpenEffect;
		}

		private void OnDestroy()
		{
			GameMessages.MessageReceived -= this.PlaySkillOpenEffect;
		}

		public void SetExSkillInfo(SkillData skilldata)
		{
			// With null the placeholder is shown, and the skilldata property is not overwritten.
			if (skilldata == null)
			{
				SetEmptyExSkillInfo();
				return;
			}
			this.skilldata = skilldata;
			emptyGo.SetActive(false);
			icon.gameObject.SetActive(true);
			skillname.gameObject.SetActive(true);
			easyIntruduction.gameObject.SetActive(true);
			icon.sprite = AtlasFinder.LoadSprite(skilldata.icon);
			skillname.text = skilldata.GetTextName();
			easyIntruduction.text = Strings.GetSkillVars(PlayerManager.mainSoldier, null, 0, skilldata, 0, "desc");
			openEffect.SetActive(false);
			unequipEffect.SetActive(false);
			SetSkillState();
		}

		private void SetEmptyExSkillInfo()
		{
			emptyGo.SetActive(true);
			icon.gameObject.SetActive(false);
			skillname.gameObject.SetActive(false);
			easyIntruduction.gameObject.SetActive(false);
			stateGo.SetActive(false);
			openEffect.SetActive(false);
			unequipEffect.SetActive(false);
		}

		private void SetSkillState()
		{
			// A pending open effect comes before the level and equip checks. It shows the normal
			// state with the shrinking label tween, then clears the flag so the effect plays only
			// once.
			if (isplayopeneffect)
			{
				SetSkillUnactive();
				openEffect.SetActive(false);
				openEffect.SetActive(true);
				isplayopeneffect = false;
			}
			else if (PlayerManager.mainPlayer.level < skilldata.reqLevel)
			{
				SetSkillUnopen();
			}
			else
			{
				PlayerSpellSlot spellslot = PlayerManager.mainPlayer.profession.specialSlot;
				// The item counts as equipped only when the profession's special slot holds a
				// skill with this id.
				if (spellslot != null && spellslot.data != null && spellslot.data.id == skilldata.id)
				{
					SetSkillEquiped();
				}
				else
				{
					SetSkillNormal();
				}
			}
		}

		private void SetSkillUnopen()
		{
			SkillState = SkillState.unopen;
			icon.color = new Color(0, 255, 255, 255);
			lockGo.SetActive(false);
			iconbutton.interactable = false;
			iconFrame.sprite = AtlasFinder.LoadSprite("技能边框_灰态");
			stateGo.SetActive(true);
			state.text = StringProvider.LoadString("ui", "家园.技能", "Requires:") + ("Lv" + skilldata.reqLevel);
			state.color = new Color32(236, 65, 19, 255);
			// The locked state gets the negative feedback sound; the equipped state reuses it, and
			// only the normal state plays the equip sound.
			playSound.soundID = GameData.GetSoundID("负面反馈");
		}

		private void SetSkillEquiped()
		{
			SkillState = SkillState.equip;
			icon.color = Color.white;
			lockGo.SetActive(true);
			iconbutton.interactable = true;
			iconFrame.sprite = AtlasFinder.LoadSprite("ULT界面_技能选中状态");
			stateGo.SetActive(true);
			state.text = StringProvider.LoadString("ui", "家园.技能", "Active");
			state.color = new Color32(202, 249, 30, 255);
			playSound.soundID = GameData.GetSoundID("负面反馈");
		}
		private void SetSkillNormal()
		{
			SkillState = SkillState.normal;
			icon.color = Color.white;
			iconbutton.interactable = true;
			iconFrame.sprite = AtlasFinder.LoadSprite("ULT界面_技能框");
			lockGo.SetActive(true);
			stateGo.SetActive(false);
			playSound.soundID = GameData.GetSoundID("装备技能");
		}

		public void InitSkillItem()
		{
			SetSkillState();
		}

		private void SetSkillActive()
		{
			SetSkillEquiped();

			stateTween.from = new Vector3(0f, 1f, 1f);
			stateTween.to   = new Vector3(1f, 1f, 1f);
			stateTween.ResetToBeginning();
			stateTween.PlayForward();
		}

		private void SetSkillUnactive()
		{
			SetSkillNormal();

			stateTween.from = new Vector3(1f, 1f, 1f);
			stateTween.to = new Vector3(0f, 1f, 1f);
			stateTween.ResetToBeginning();
			stateTween.PlayForward();
		}

		public void EquipSkill()
		{
			iconbutton.interactable = false;
			// StopAllCoroutines cancels any pending equip or unequip, and also a running
			// _CantEquipSkill, so only the latest request finishes.
			StopAllCoroutines();
			StartCoroutine(_EquipSkill());
		}

		IEnumerator _EquipSkill()
		{
			yield return new WaitForSeconds(0.5f);
			SetSkillActive();
		}

		public void UnEquipSkill()
		{
			StopAllCoroutines(); 
			StartCoroutine(_UnEquipSkill());
		}

		IEnumerator _UnEquipSkill()
		{
			yield return new WaitForSeconds(0.02f);
			SetSkillUnactive();
		}

		public void CantEquipSkill()
		{
			// The coroutine is started by name so StopCoroutine with the same name can cancel a
			// running flash and restart the 0.4 s effect.
			StopCoroutine("_CantEquipSkill");
			StartCoroutine("_CantEquipSkill");
		}

		IEnumerator _CantEquipSkill()
		{
			unequipEffect.SetActive(false);
			unequipEffect.SetActive(true);
			yield return new WaitForSeconds(0.4f);
			unequipEffect.SetActive(false);
		}

		public void AfterOpenOrCloseSkillStateGo()
		{
			// Only the normal state is redrawn; the locked and equipped visuals are left as they
			// are.
			if (SkillState == SkillState.normal)
			{
				SetSkillNormal();
			}
		}

		public void ClickEquipSkill()
		{
			// An already equipped skill plays a bounce as feedback; the request is passed on
			// either way.
			if (SkillState == SkillState.equip)
			{
				equipTweenScale.ResetToBeginning();
				equipTweenScale.PlayForward();
			}
			if (EquipSkillHandle != null)
			{
				EquipSkillHandle(skilldata);
			}
		}

		private void PlaySkillOpenEffect(object sender, EventArgs e)
		{
			LevelUp message = GameMessages.Get<LevelUp>();
			// The flag is set when a LevelUp message is present and the main soldier's level
			// equals reqLevel. For example, reaching exactly reqLevel 10 arms the open effect for
			// the next SetSkillState.
			if (message != null && skilldata != null && PlayerManager.mainPlayer.GetMainSoldier().level == skilldata.reqLevel)
			{
				isplayopeneffect = true;
			}
		}
	}
}
