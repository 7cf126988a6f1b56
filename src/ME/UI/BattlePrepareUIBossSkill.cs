/*
 * Fills one boss skill row. The PredictSpell flag picks one pair of background and header sprites,
 * and any other skill gets the second pair. It then sets the icon, the name and a description
 * built from the boss's soldier data and level.
 */
#region

using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ME.UI
{
    public class BattlePrepareUIBossSkill : MonoBehaviour
    {
        public Image back;
        public Image head;
        public Image icon;
        public Text bname;
        public Text dec;
        
        public void SetInfo(PlanetSoldier boss, SkillData skill)
        {
            if ((skill.showMode & ESkillShowMode.PredictSpell) != 0)
            {
                back.sprite = AtlasFinder.LoadSprite("图鉴boss预言技能底板");
                head.sprite = AtlasFinder.LoadSprite("图鉴boss预言技能装饰");
            }
            else
            {
                back.sprite = AtlasFinder.LoadSprite("图鉴boss遗产技能底板");
                head.sprite = AtlasFinder.LoadSprite("图鉴boss遗产技能装饰");
            }
            icon.sprite = AtlasFinder.LoadSprite(skill.icon);
            bname.text = Strings.GetSkillVars(skill.id, "text");
            
            SoldierData sdData = GameData.LoadSoldierData(boss.id);
            if (sdData != null)
            {
                // The description is cleared when the soldier data cannot be loaded, so old text
                // never stays on a reused row.
                dec.text = Strings.GetSkillVars((IRuleActor)null, sdData, boss.level, skill, 0, "desc");
            }
            else
            {
                dec.text = string.Empty;
            }
        }
    }
}
