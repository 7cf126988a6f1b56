/*
 * Shows one equipped-skill slot and animates a skill icon flying into or out of it. InitState must
 * run first: it stores the slot, caches the icon's components and draws the current state.
 * EquipSkill and UnequipSkill start position, scale and rotation tweens, then run delayed
 * coroutines. For equipping these play an effect, shake a UI panel and fill the circle images. For
 * unequipping they empty the circles. Both paths end in SetIconInfo, which redraws the slot from
 * spellslot, so the final look always follows the slot's data rather than the animation.
 */
using System;
using System.Collections;
using ME;
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
	public class EquipedSkillItem : MonoBehaviour
	{
		public int index;
		public GameObject iconGo;
		public GameObject equipEffect;
		public GameObject equipcompleteEffect;
		public Image[] circle;

		private Image icon;
		private Button iconbutton;
		private TweenPosition tweenposition;
		private TweenScale tweenscale;
		private TweenRotation tweenrotation;
		private RectTransform characteruiGo;

		private TweenScale equiptweenscale;

		public PlayerSpellSlot spellslot
		{
			get;
			private set;
		}


		/// <summary>
		/// Order matters: the components must be cached before SetIconInfo reads icon, iconbutton
		/// and circle.
		/// </summary>
		public void InitState(PlayerSpellSlot slot)
		{
			spellslot = slot;
			GetSomeComponent();
			SetIconInfo();
		}

		private void GetSomeComponent()
		{
			icon = iconGo.GetComponent<Image>();
			iconbutton = iconGo.GetComponent<Button>();
			tweenposition = iconGo.GetComponent<TweenPosition>();
			tweenscale = iconGo.GetComponent<TweenScale>();
			tweenrotation = iconGo.GetComponent<TweenRotation>();
			// GetComponentInChildren also checks the found object itself, so this can be that
			// object's own RectTransform; _PlayEffect shakes it.
			characteruiGo = UIManager.Find("角色信息界面").gameObject.GetComponentInChildren<RectTransform>();
			equiptweenscale = iconGo.transform.parent.GetComponent<TweenScale>();
		}

		public void EquipSkill(Vector3 pos)
		{
			SetIconVisiable();
			// The icon flies from the caller's position to a point 3 units above this slot, which
			// is also where SetIconInfo parks it.
			SetTweenInfo(pos, new Vector3(this.transform.position.x, this.transform.position.y + 3, this.transform.position.z));
			StartCoroutine(_PlayEffect());
			StartCoroutine(_CircleChange(true));
		}

		public void UnequipSkill(Vector3 pos)
		{
			SetTweenInfo(new Vector3(this.transform.position.x, this.transform.position.y + 3, this.transform.position.z), pos);
			StartCoroutine(_CloseEffect());
			StartCoroutine(_CircleChange(false));
		}

		private void SetTweenInfo(Vector3 from, Vector3 to)
		{
			// The button stays disabled for the flight; only SetIconInfo's non-empty branch turns
			// it back on.
			iconbutton.interactable = false;
			tweenposition.worldSpace = true;
			tweenposition.from = from;
			tweenposition.to = to;
			tweenposition.ResetToBeginning();
			tweenposition.PlayForward();
			tweenscale.ResetToBeginning();
			tweenscale.PlayForward();
			tweenrotation.ResetToBeginning();
			tweenrotation.PlayForward();
		}


		IEnumerator _PlayEffect()
		{
			yield return new WaitForSeconds(0.5f);
			// Switching the effect off before on restarts it even if it is still active from an
			// earlier equip.
			equipEffect.SetActive(false);
			equipEffect.SetActive(true);
			float lasttime = 0.1f;
			while (true)
			{
				if (lasttime <= 0)
				{
					characteruiGo.anchoredPosition3D = Vector3.zero;
					break;
				}
				// The integer Random.Range excludes its maximum, so each axis gets -1 or 0: x is
				// -3 or 0 and y is -2 or 0, for about five 0.02 s steps.
				characteruiGo.anchoredPosition3D = new Vector3(UnityEngine.Random.Range(-1, 1) * 3, UnityEngine.Random.Range(-1, 1) * 2, 0);
				lasttime -= 0.02f;
				yield return new WaitForSeconds(0.02f);
			}
			yield return new WaitForSeconds(0.5f);
			SetIconInfo();
		}

		IEnumerator _CloseEffect()
		{
			yield return new WaitForSeconds(0.5f);
			SetIconInfo();
		}

		IEnumerator _CircleChange(bool isappear)
		{
			yield return new WaitForSeconds(0.5f);
			float lasttime = 0.2f;
			while (lasttime > 0)
			{
				lasttime -= 0.02f;
				for (int i = 0; i < circle.Length; i++)
				{
					// Example for appearing: on the first pass lasttime is 0.18, so fill = 1 - 0.9
					// = 0.1, rising toward 1. Disappearing mirrors this, from 0.9 toward 0.
					circle[i].fillAmount = Mathf.Lerp(0, 1, isappear ? 1 - lasttime * 5 : lasttime * 5);
				}
				yield return new WaitForSeconds(0.02f);
			}
			if (isappear)
			{
				equipcompleteEffect.SetActive(false);
				equipcompleteEffect.SetActive(true);
			}
		}

		public void SetIconInfo()
		{
			if (spellslot == null)
			{
				return;
			}
			// An id of -1 marks an empty slot: the icon is hidden and the circles are emptied.
			if (spellslot.id == -1)
			{
				icon.gameObject.SetActive(false);
				for (int i = 0; i < circle.Length; i++)
				{
					circle[i].fillAmount = 0;
				}
			}
			else
			{
				SetIconVisiable();
				icon.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 3, this.transform.position.z);
				iconbutton.interactable = true;
				for (int i = 0; i < circle.Length; i++)
				{
					circle[i].fillAmount = 1;
				}
			}
			// Both effects are switched off on every refresh, which clears any effect left over
			// from an animation.
			equipEffect.SetActive(false);
			equipcompleteEffect.SetActive(false);
		}

		private void SetIconVisiable()
		{
			iconGo.SetActive(true);
			icon.sprite = AtlasFinder.LoadSprite(spellslot.data.icon);
		}

		public void PlayEquipedSkillAni()
		{
			equiptweenscale.ResetToBeginning();
			equiptweenscale.PlayForward();
		}

		public void OnUnequipSkillClick()
		{
			spellslot.Drop();
		}
	}
}
