/*
 * Shows a boss's icon, level and name, and rebuilds one row per displayable skill by cloning
 * skillTemplate under skillParent. BattlePrepareUI activates this view and calls SetInfo on the
 * scene's boss event. Each call destroys the rows from the previous call first, so rows never pile
 * up.
 */
using UnityEngine;
using System.Collections.Generic;
using pelvavio;
using ME.Entity;
using UnityEngine.UI;

namespace ME.UI
{
	public class BattlePrepareUIBoss : MonoBehaviour
	{
		public RectTransform back;
		public RectTransform skillBack;
		public Image icon;
		public Text level;
		public Text bname;

		public BattlePrepareUIBossSkill skillTemplate;
		public Transform skillParent;

		/// <summary>
		/// Rows made by the last SetInfo call; this view owns them and destroys them on the next
		/// call.
		/// </summary>
		private List<BattlePrepareUIBossSkill> _skill = new List<BattlePrepareUIBossSkill>();

		/// <summary>
		/// 设置信息
		/// </summary>
		public void SetInfo(PlanetSoldier boss)
		{
			SoldierData sdData = GameData.LoadSoldierData(boss.id);
			// If the soldier data is missing, the previous boss and its rows stay on screen.
			if (sdData == null)
				return;
			icon.sprite = AtlasFinder.LoadSprite(sdData.icon);
			level.text = boss.level.ToString();
			bname.text = Strings.GetSoldierVars(boss.id, "text");

			for (int i = 0, imax = _skill.Count; i < imax; ++i)
            {
				// DestroyImmediate removes the old rows within this same call, before any new rows
				// are parented.
				DestroyImmediate(_skill[i].gameObject);
            }
			_skill.Clear();
			
			int skillCount = 0;
		    if (sdData.spells != null)
		    {
		        for (int i = 0, imax = sdData.spells.Length; i < imax; ++i)
		        {
		            SkillData skill = GameData.LoadSkillData(sdData.spells[i]);
                    if (skill == null)
                        continue;

                    // Hidden skills are skipped, and so is any skill flagged neither PredictSpell
                    // nor RelativeSpell; only those two kinds get a row.
                    if ((skill.mode & ESkillMode.Hidden) != 0)
                    {
                        continue;
                    }
                    if ((skill.showMode & ESkillShowMode.PredictSpell) == 0 &&
                        (skill.showMode & ESkillShowMode.RelativeSpell) == 0)
                    {
                        continue;
                    }

					BattlePrepareUIBossSkill skillUI = Instantiate(skillTemplate);
					// Each clone is switched on, whatever state the template is in.
					skillUI.gameObject.SetActive(true);
					// Scale is set before reparenting; SetParent keeps the local values, not the world ones.
					skillUI.transform.localScale = Vector3.one;
					skillUI.transform.SetParent(skillParent, false);
					skillUI.SetInfo(boss, skill);
					_skill.Add(skillUI);
					++skillCount;
		        }
		    }
		}
    }
}
