/*
 * Fills a detail panel for one monster: a rotatable 3D model, name, stats and skill text, with
 * stat numbers and sliders animated over half a second. SetMonsterInfo is the entry point. It
 * rebuilds the model and looks the monster up in the main player's roster. It then passes that
 * monster's data and level to SetInfo, or the raw soldier data at level 0 when the monster is not
 * owned, and SetInfo starts the animation coroutines. When asked to show next-level values for an
 * owned monster it subscribes to that monster's Changed event, and both SetMonsterInfo and
 * OnDisable remove that subscription, so monsterid, monster and showNextInfo must stay consistent
 * between the two.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;
using System.Collections;

using ME.Entity;
using ME.Media.Actor;

namespace ME.UI
{
	/// <summary>
	/// 营地小兵属性显示界面
	/// </summary>
	public class CampMonsterInformation : MonoBehaviour, IDragHandler 	{
		public GameObject nameGo;

		public Image monsterType;

		public Text monsterName;

		public Text quantityValue;		// 数量

		public Text respawnValue;		// 重生cd

		public Text hpValue;
		public Text damageType;			// 伤害类型
		public Text damageValue;		// 伤害
		public Text armorValue;
		public Text resistanceValue;

		public Text popValue;			// 人口数
		public Text movementValue;		// 移动速度
		public Text attackspeedValue;	// 攻击速度

		public Text skillName;
		public Text skillDes;

		public Transform actorParent;

		public Slider hpBar;
		public Slider damageBar;
		public Slider armorBar;
		public Slider resistanceBar;

		public Slider nextHpBar;
		public Slider nextDamageBar;
		public Slider nextArmorBar;
		public Slider nextResistanceBar;

		private int monsterid;

		private ActorProxy actorProxy = null;

		private PlayerMonster monster;

		/// <summary>
		/// Set on each call of SetMonsterInfo; it gates both the Changed subscription and, inside
		/// SetInfo, whether next-level values are drawn. A monster missing from the roster forces
		/// it to false.
		/// </summary>
		private bool showNextInfo = false;

		/// <summary>
		/// A monsterid of -1 clears the panel. The unsubscribe test uses the previous id, monster
		/// and flag, so it must run before any of them are overwritten.
		/// </summary>
		public void SetMonsterInfo(int monsterid, bool showNextInfo)
		{
			if(this.monsterid != -1 && monster != null && this.showNextInfo)
			{
				monster.Changed -= MonsterLvChange;
			}
			this.monsterid = monsterid;
			if(monsterid == -1) 
			{
				SetNullInfo();
			}
			else 
			{
				// 设置小兵模型
				SetMonsterActor(monsterid);

				monster = PlayerManager.mainPlayer.roster.GetMonster(monsterid);

				if (monster != null)
				{
					this.showNextInfo = showNextInfo;

					if (showNextInfo)
					{
						monster.Changed += MonsterLvChange;
					}

					SetInfo(monster.data, monster.level, false);
				}
				else
				{
					this.showNextInfo = false;

					SetInfo(GameData.LoadSoldierData(monsterid), 0, false);
				}
			}
		}

		/// <summary>
		/// Removes the level-change subscription when the panel is disabled; SetMonsterInfo also
		/// removes the earlier one before showing another unit.
		/// </summary>
		void OnDisable()
		{
			if(monsterid != -1 && monster != null && showNextInfo)
			{
				monster.Changed -= MonsterLvChange;
			}
		}

		/// <summary>
		/// Runs on the monster's Changed event and redraws with isChange true, so bars start from
		/// their current values instead of from zero.
		/// </summary>
		private void MonsterLvChange(System.Object ob, EventArgs ar)
		{
			SetInfo(monster.data, monster.level, true);
		}

		private void SetNullInfo()
		{
			DestroyActorProxy();
			nameGo.SetActive(false);
			monsterName.text = "0";
			quantityValue.text = "0";
			respawnValue.text = "0";
			hpValue.text = "0";
			damageValue.text = "0";
			armorValue.text = "0";
			resistanceValue.text = "0";
			popValue.text = "0";
			movementValue.text = "0";
			attackspeedValue.text = "0s";
			skillName.text = Localization.StringProvider.LoadString("ui", "@无");	// 召唤怪物无
			skillDes.text = string.Empty;
		}

		private void SetInfo(SoldierData data, int level, bool isChange)
		{
			// Stops animations from an earlier call so two coroutines never drive the same text or
			// slider at once.
			StopAllCoroutines();

			// data信息
			SoldierLevelData lastSoldierLevelData = data.GetLevelData(level - 1);
			SoldierLevelData soldierLevelData = data.GetLevelData(level);
			SoldierLevelData nextSoldierLevelData = data.GetLevelData(level + 1);

			// Levels are zero-based, as the name shows level + 1. Animated numbers count up from
			// the previous level's value; with no previous level data, as at level 0, they start
			// from 0.
			bool haveLast = lastSoldierLevelData != null;
			// Next-level deltas and bars appear only when the flag is on, the monster is below max
			// level and data for level + 1 exists.
			bool showNextLv = (level != data.GetMaxLevel() && nextSoldierLevelData != null && showNextInfo);

			nameGo.SetActive(true);
			monsterName.text = string.Format("Lv{0} {1}", level + 1, Strings.GetSoldierVars(data.id, "text"));
			monsterType.sprite = UIUtils.GetMonsterStyleSprite(data.style);
			if (quantityValue != null)
				quantityValue.text = data.spawnMax.ToString();
			if (respawnValue != null)
				respawnValue.text = data.spawnInt.ToString() + "s";
			// The third argument is the gain to the next level, shown as a green suffix, and zero
			// suppresses it; for example 120 HP now and 150 next shows "+30".
			StartCoroutine(SetBarText(hpValue, haveLast ? lastSoldierLevelData.hitPoint : 0, soldierLevelData.hitPoint, showNextLv ? nextSoldierLevelData.hitPoint - soldierLevelData.hitPoint : 0));
			// Bars show the current value relative to the max-level value.
			StartCoroutine(SetBarinfo(hpBar, soldierLevelData.hitPoint / data.GetMaxLevelData().hitPoint, isChange));

			SkillData defaultSkill = data.GetDefaultSkill();

			float dps = 0;
			float nextDps = 0;
			float lastPs = 0;
			// maxDps starts at 1 so that, with no default skill, the damage bar divides 0 by 1 and
			// stays empty instead of dividing by zero.
			float maxDps = 1;

			// 小兵普攻失效（W任务打tower）
			if (defaultSkill != null)
			{
				dps = Damage.CalcStaticDamage(data, soldierLevelData, defaultSkill, defaultSkill.GetLevelData(level));

				if (haveLast)
				{
					lastPs = Damage.CalcStaticDamage(data, lastSoldierLevelData, defaultSkill, defaultSkill.GetLevelData(level - 1));
				}

				if (showNextLv)
				{
					nextDps = Damage.CalcStaticDamage(data, nextSoldierLevelData, defaultSkill, defaultSkill.GetLevelData(level + 1));
				}

				maxDps = Damage.CalcStaticDamage(data, data.GetMaxLevelData(), defaultSkill, defaultSkill.GetLevelData(data.GetMaxLevel()));
			}

			damageType.text = Localization.StringProvider.LoadString("ui", defaultSkill != null && defaultSkill.type == ESkillType.Physical ? "@物理伤害:" : "@魔法伤害:");
			StartCoroutine(SetBarText(damageValue, lastPs, dps, showNextLv ? nextDps - dps : 0));
			StartCoroutine(SetBarinfo(damageBar, dps / maxDps, isChange));
			StartCoroutine(SetBarText(armorValue, haveLast ? lastSoldierLevelData.armor : 0, soldierLevelData.armor, showNextLv ? nextSoldierLevelData.armor - soldierLevelData.armor : 0));
			StartCoroutine(SetBarinfo(armorBar, soldierLevelData.armor / data.GetMaxLevelData().armor, isChange));
			StartCoroutine(SetBarText(resistanceValue, haveLast ? lastSoldierLevelData.magicArmor : 0, soldierLevelData.magicArmor, showNextLv ? nextSoldierLevelData.magicArmor - soldierLevelData.magicArmor : 0));
			StartCoroutine(SetBarinfo(resistanceBar, soldierLevelData.magicArmor / data.GetMaxLevelData().magicArmor, isChange));


			popValue.text = data.food.ToString();			// 人口数
			movementValue.text = data.speed.ToString();		// 移动速度
			// Attack speed is the default skill's totalTime to two decimals, so 1.5 shows as
			// "1.50s"; without a default skill it shows "0s".
			attackspeedValue.text = (defaultSkill != null ? defaultSkill.totalTime.ToString("0.00") : "0") + "s";	// 攻击速度

			// 小兵技能
			SkillData soldierSkill = null;
			// Picks the first spell whose localized name is non-empty; if none qualifies, the name
			// is blank and the description shows the localized none text.
			if(data.spells != null)
			{
				for(int i = 0, imax = data.spells.Length; i < imax; i ++)
				{
					soldierSkill = GameData.LoadSkillData(data.spells[i]);
					if(string.IsNullOrEmpty(soldierSkill.GetTextName())) 
					{
						soldierSkill = null;
					}
					else 
					{
						break;
					}
				}
			}
			skillName.text = soldierSkill != null ? soldierSkill.GetTextName() : string.Empty;
			skillDes.text = soldierSkill != null ? soldierSkill.GetDescription(0) : Localization.StringProvider.LoadString("ui", "@无");	// 召唤怪物无

			// 下一级
			if (showNextLv)
			{
				StartCoroutine(SetBarinfo(nextHpBar, nextSoldierLevelData.hitPoint / data.GetMaxLevelData().hitPoint, isChange));
				StartCoroutine(SetBarinfo(nextDamageBar, nextDps / maxDps, isChange));
				StartCoroutine(SetBarinfo(nextArmorBar, nextSoldierLevelData.armor / data.GetMaxLevelData().armor, isChange));
				StartCoroutine(SetBarinfo(nextResistanceBar, nextSoldierLevelData.magicArmor / data.GetMaxLevelData().magicArmor, isChange));
			}
		}

		/// <summary>
		/// Eases slider.value toward to over 0.5 s with t = (2·time)³, which starts slowly and
		/// speeds up; at 0.25 s t is 0.125. Mathf.Lerp clamps t to 1, so the last frame lands
		/// exactly on to. from is 0 on a fresh display and the current slider value when redrawing
		/// after a level change.
		/// </summary>
		private IEnumerator SetBarinfo(Slider slider, float to, bool isChange)
		{
			float from = 0;
			if (isChange)
			{
				from = slider.value;
			}
			float time = 0;
			while (time < 0.5)
			{
				time += Time.deltaTime;
				slider.value = Mathf.Lerp(from, to, Mathf.Pow(time*2,3));
				yield return new WaitForSeconds(Time.deltaTime);
			}
		}

		/// <summary>
		/// Counts the text up from from to to on the same cubic curve, truncating to int, while the
		/// green +nextto suffix grows linearly. Example: from 80 to 100 with nextto 20, at 0.25 s
		/// the text reads "82+10" (80 + 20·0.125 = 82.5, 20·0.5 = 10).
		/// </summary>
		private IEnumerator SetBarText(Text text, float from, float to, float nextto)
		{
			float time = 0;
			while (time < 0.5)
			{
				time += Time.deltaTime;
				text.text = ((int)Mathf.Lerp(from, to, Mathf.Pow(time * 2, 3))).ToString();
				if(nextto != 0)
				{
					text.text = text.text + "<color=#8cff14>+" + ((int)Mathf.Lerp(0, nextto, time * 2)).ToString() + "</color>"; 
				}
				yield return new WaitForSeconds(Time.deltaTime);
			}
		}

		#region 模型拖动
		/// <summary>
		/// Dragging spins the model about its vertical axis by the horizontal pointer delta,
		/// reversed: a 10-unit drag to the right turns it by -10 degrees.
		/// </summary>
		public void OnDrag (PointerEventData eventData)
		{
			if (actorProxy != null)
				actorProxy.localRotation *= Quaternion.Euler (0, -eventData.delta.x, 0);
		}
		#endregion

		#region 小兵模型设置
		/// <summary>
		/// 创建小兵模型
		/// </summary>
		private void SetMonsterActor (int id)
		{
			// 销毁原来的小兵模型
			DestroyActorProxy();

			// 小兵数据信息
			ActorData actorData = GameData.LoadSoldierData (id).GetActorData (0);
			// The model always comes from the first actor entry of the soldier data, loaded by id
			// whether or not the roster holds the monster.
			actorProxy = ActorProxyUtils.Create(actorData);

			// Shader替换
			ActorHelper.ReplaceShaders(actorProxy);

			// 设置UI模型位置层级
			actorProxy.gameObject.layer = actorParent.gameObject.layer;

			// 合并默认模型
			ActorHelper.CombineDefault(actorProxy);

			// 模型缩放和偏移
			Transform position = actorProxy.transform;
			// The layer is copied from actorParent beforehand so the model shares its new parent's
			// layer; the fixed local scale and offset then place it inside the panel.
			position.parent = actorParent;
			position.localScale = new Vector3(200, 200, 1);
			position.localPosition = new Vector3 (0, -62, -2);

			actorProxy.localPosition = actorData.positionOffset;
			actorProxy.localRotation = Quaternion.Euler (0, 154, 0);

			// A scale2d of 0 in the actor data falls back to 1.
			actorProxy.scale = actorData.scale2d != 0 ? actorData.scale2d : 1f;

			// 播放模型动作
			actorProxy.enabled = true;
			actorProxy.CrossFade ("ready", null);
		}

		/// <summary>
		/// 销毁原来的小兵模型
		/// </summary>
		private void DestroyActorProxy()
		{
			// DestroyImmediate removes the old model in the same frame, before SetMonsterActor
			// builds the next one under the same parent.
			if(actorProxy != null) 
			{
				DestroyImmediate(actorProxy.gameObject);
				actorProxy = null;
			}
		}
		#endregion
	}
}
