/*
 * Fills a boss detail panel for one soldier id. It shows base stats from the level record at the
 * player's level for that boss, up to skillGo.Length visible skills, and a description text. Close
 * removes the panel the same way BossAtlasUI.Close does.
 */
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;
using ME;
using ME.Localization;
using ME.UI;

namespace ME.UI
{
	public class BossInformationUI : Frame
	{
        public Text title;
        public Image icon;
        public Text level;
        public Text exp;
        public Slider expSlider;
        public Text hitPoint;
        public Text damageType;
        public Text damage;
        public Text resistance;
        public Text movement;
        public Text armor;
        public Text attackSpeed;

        /// <summary>
        /// The skill arrays are indexed in parallel, so skillItem, skillName, skillDes and
        /// skillModeImage need at least as many entries as skillGo.
        /// </summary>
        public GameObject[] skillGo;
        public BossSkillItem[] skillItem;
        public Text[] skillName;
        public Text[] skillDes;
        public Image[] skillModeImage;
        public Text content;
        
        /// <summary>
        /// An unknown id returns with the panel untouched. A boss the player does not own is shown
        /// at level 1 with zero experience.
        /// </summary>
        public void SetBossInfo(int bossid)
        {
            SoldierData sdata = GameData.LoadSoldierData(bossid);
            if (sdata == null)
            {
                return;
            }
            int level = 1;
            PlayerBoss bossdata = PlayerManager.mainPlayer.roster.GetBoss(bossid);
            if (bossdata != null)
            {
                level = bossdata.level;
            }
            // If no level record exists, the stat texts keep whatever they showed before, while
            // the skill list and description are still refreshed.
            SoldierLevelData slvdata = sdata.GetLevelData(level);
            if (slvdata != null)
            {
                if (bossdata == null)
                {
                    exp.text = string.Format("{0}/{1}", 0, slvdata.exp);
                    expSlider.value = 0;
                }
                else
                {
                    exp.text = string.Format("{0}/{1}", bossdata.exp, slvdata.exp);
                    // Casts both values to float so the slider gets a fraction; 30 of 120
                    // experience gives 0.25.
                    expSlider.value = (float)bossdata.exp / (float)slvdata.exp;
                }
                title.text = UIUtils.FormatLevel(level) + "  " + Strings.GetSoldierVars(bossid, "text");
                icon.sprite = AtlasFinder.LoadSprite(sdata.icon);
                this.level.text = level.ToString();
                hitPoint.text = slvdata.hitPoint.ToString();
                // A positive physical value selects the physical label and value; otherwise the
                // magic value is shown, even when it is zero.
                if (slvdata.physical > 0f)
                {
                    damageType.text = StringProvider.LoadString("ui", "@物理伤害:");
                    damage.text = slvdata.physical.ToString();
                }
                else
                {
                    damageType.text = StringProvider.LoadString("ui", "@魔法伤害:");
                    damage.text = slvdata.magic.ToString();
                }
                resistance.text = slvdata.magicArmor.ToString();
                movement.text = sdata.speed.ToString();
                armor.text = slvdata.armor.ToString();
                SkillData skill = sdata.GetDefaultSkill();
                // attackSpeed keeps its previous text when the soldier has no default skill.
                if (skill != null) attackSpeed.text = skill.totalTime.ToString();
            }
            int index = 0;
            if (sdata.spells != null)
            {
                SkillData skill = null;
                for (int si = 0, scount = sdata.spells.Length; si < scount; ++si)
                {
                    skill = GameData.LoadSkillData(sdata.spells[si]);
                    if (skill == null)
                    {
                        continue;
                    }
                    // Skills with no data or with the Hidden bit are skipped without using a slot,
                    // and skills beyond the slot count are dropped. Slots therefore fill in spell
                    // order without gaps.
                    if ((skill.mode & ESkillMode.Hidden) != 0)
                    {
                        continue;
                    }
                    if (index < skillGo.Length)
                    {
                        skillGo[index].gameObject.SetActive(true);
                        skillItem[index].SetInfo(skill);
                        skillName[index].text = Strings.GetSkillVars(skill.id, "text");
                        skillDes[index].text = "<color=#307EA6>" + Strings.GetSkillVars(null, sdata, level, skill, 0, "desc") + "</color>";
                        skillModeImage[index].sprite = UIUtils.GetSkillModeSprite(skill.showMode);
                        ++index;
                    }
                }
            }
            // Hides the slots left unused, which may still show skills from a previous boss.
            for (int i = index, icount = skillGo.Length; i < icount; ++i)
            {
                skillGo[i].gameObject.SetActive(false);
            }
            content.text = Strings.GetSoldierVars(bossid, "desc");
        }

		public override void Close ()
        {
			base.Close ();
            var proxy = gameObject.GetComponentInParent<UIProxy>();
            if (proxy != null)
            {
                GameObject.DestroyImmediate(proxy.gameObject);
            }
            else
            {
                GameObject.DestroyImmediate(gameObject);
            }
		}
	}
}
