/*
 * Fills a stat panel for one monster id, using the stats for the main player's current level, and
 * destroys its proxy when closed.
 */
using UnityEngine;
using UnityEngine.UI;

using ME;
using ME.UI;
using ME.Entity;

namespace ME.UI
{
    public class JokerInformationUI : Frame
    {
        public Text title;
        public Image icon;
        public Text level;
        public Text hitPoint;
        public Text damageType;
        public Text damage;
        public Text resistance; //! @魔抗
        public Text movement;
        public Text armor;
        public Text attackSpeed;
        public Text birthText;
        public Text featureText;
        public Text desText;

        /// <summary>
        /// Returns without changing anything for an unknown id. Every stat comes from the level
        /// data matching the player's level, not from any level owned by the monster.
        /// </summary>
        public void SetBossInfo(int bossid)
        {
            SoldierData soldierData = GameData.LoadSoldierData(bossid);
            if (soldierData == null)
                return;

            int playerLv = PlayerManager.mainPlayer.level;
            SoldierLevelData lvData = soldierData.GetLevelData(playerLv);

            title.text = UIUtils.FormatLevel(playerLv) + "  " + Strings.GetSoldierVars(bossid, "text");
            icon.sprite = AtlasFinder.LoadSprite(soldierData.icon);

            level.text = playerLv.ToString();
            hitPoint.text = lvData.hitPoint.ToString();
            // Damage shows as physical when physical is above 0 and as magic otherwise, so a level
            // with both shows only physical.
            if (lvData.physical > 0)
            {
                damageType.text = Localization.StringProvider.LoadString("ui", "@物理伤害:");
                damage.text = lvData.physical.ToString();
            }
            else
            {
                damageType.text = Localization.StringProvider.LoadString("ui", "@魔法伤害:");
                damage.text = lvData.magic.ToString();
            }
            resistance.text = lvData.magicArmor.ToString();
            movement.text = soldierData.speed.ToString();
            armor.text = lvData.armor.ToString();

            //! @攻击速度
            SkillData sd = soldierData.GetDefaultSkill();
            if (sd != null)
            { attackSpeed.text = string.Format("{0:N1}", sd.totalTime); }

            birthText.text = Strings.GetSoldierVars(bossid, "birth");
            featureText.text = Strings.GetSoldierVars(bossid, "feature");
            desText.text = Strings.GetSoldierVars(bossid, "desc");
        }

        public override void Close()
        {
            base.Close();
            // Same teardown as the friend boss panel: the enclosing proxy is destroyed if there is
            // one, otherwise just this object.
            UIProxy proxy = this.gameObject.GetComponentInParent<UIProxy>();
            if (proxy != null)
            { MonoBehaviour.DestroyImmediate(proxy.gameObject); }
            else
            { MonoBehaviour.DestroyImmediate(this.gameObject); }
        }
    }
}
