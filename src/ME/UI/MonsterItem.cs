/*
 * Shows a soldier's icon, level and count in a slot and keeps the three values on the component.
 */
using ME;
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class MonsterItem : MonoBehaviour
    {
        public int id { get; set; }

        public int level { get; set; }

        public int count { get; set; }

        public Image monsterIcon;

        public Text monsterLevel;

        public Text monsterCount;

        public void SetMonsterInfo(int id, int level, int count)
        {
            this.id = id;
            this.level = level;
            this.count = count;
            monsterCount.text = "x" + count.ToString();
            monsterLevel.text = "Lv" + level.ToString();

            SoldierData sol = GameData.LoadSoldierData(id);
            // If no soldier data is found, the icon keeps its previous sprite.
            if (sol != null)
            {
                monsterIcon.sprite = AtlasFinder.LoadSprite(sol.icon);
            }
        }
    }
}
