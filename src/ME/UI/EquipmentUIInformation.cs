/*
 * Fills a character stats panel from the main soldier's combined properties, level data and
 * hand-slot skill. It refreshes once on enable and again on put-on, take-off and profession-change
 * events. Most values are read by key through RefProperties.GetFloat and combined as (base + level
 * bonus) × (1 + percent bonus), then rounded or formatted. Percent stats are stored as fractions
 * and shown × 100, and any magnitude under 0.01 shows "0%".
 */
using UnityEngine;
using UnityEngine.UI;
using ME.Utils;
using ME.Entity;

namespace ME.UI
{
    public class EquipmentUIInformation : MonoBehaviour
    {
        public Text vitalityValueText;
        public Text strengthValueText;
        public Text agilityValueText;
        public Text intelligenceValueText;
        public Text hpValueText;
        public Text mpValueText;
        public Text moveSpeedValueText;
        public Text physicalDamageValueText;
        public Text magicalDamageValueText;
        public Text attackSpeedValueText;
        public Text armorValueText;
        public Text resistanceValueText;
        public Text hpRegenValueText;
        public Text mpRegenValueText;
        public Text increasedAttackSpeedValueText;
        public Text criticalRateValueText;
        public Text lifeStealValueText;
        public Text criticalDamageValueText;
        public Text dodgeValueText;

        void OnEnable()
        {
            PlayerManager.mainSoldier.Register0("PutonEquipemnt", UpdateInfomation, false);
            PlayerManager.mainSoldier.Register0("TakeoffEquipment", UpdateInfomation, false);
            PlayerManager.mainSoldier.Register0("ChangeProfession", UpdateInfomation, false);
            UpdateInfomation();
        }


        void OnDisable()
        {
            PlayerManager.mainSoldier.Unregister0("PutonEquipemnt", UpdateInfomation);
            PlayerManager.mainSoldier.Unregister0("TakeoffEquipment", UpdateInfomation);
            PlayerManager.mainSoldier.Unregister0("ChangeProfession", UpdateInfomation);
        }

        int ConvertToInt(float value)
        {
            // Mathf.Round sends halves to the even neighbour, e.g. 2.5 becomes 2 and 3.5 becomes
            // 4.
            return (int)Mathf.Round(value);
        }


        void UpdateInfomation()
        {
            // Both stay null if the hand item has no data or its skill cannot be loaded. In that
            // case the damage texts fall back to "0".
            SkillData skill = null;
            SkillLevelData levelData = null;

            PlayerSoldier player = PlayerManager.mainSoldier;


            SoldierLevelData levelProperty = player.levelData;
            RefProperties finalProperty = player.properties;
            vitalityValueText.text = ConvertToInt(finalProperty.GetFloat("当前体质")).ToString(); //—— 玩家当前体质
            strengthValueText.text = ConvertToInt(finalProperty.GetFloat("当前力量")).ToString(); //—— 玩家当前力量
            agilityValueText.text = ConvertToInt(finalProperty.GetFloat("当前敏捷")).ToString(); //—— 玩家当前敏捷
            intelligenceValueText.text = ConvertToInt(finalProperty.GetFloat("当前智力")).ToString(); //—— 玩家当前智力

            // ps is an attack-speed bonus fraction, e.g. 0.256 shows "26%". It is also used below
            // to shorten the attack interval.
            float ps = finalProperty.GetFloat("武器(普攻)速度");
            if (Mathf.Abs(ps) < 0.01f)
            {
                increasedAttackSpeedValueText.text = "0%";
            }
            else
            {
                increasedAttackSpeedValueText.text = string.Format("{0}%", ConvertToInt(ps * 100));
            }

            // With a hand item, the skill comes from that item's data at level 0. Without one, the
            // profession's default skill is used at the player's level.
            PlayerEquip playerEquip = player.GetEquip(EEquipPart.Hand);
            if (playerEquip != null)
            {
                EquipData data = playerEquip.data;
                if (data != null)
                {
                    skill = GameData.LoadSkillData(data.skill);
                    if (skill != null)
                        levelData = skill.GetLevelData(0);
                }
            }
            else
            {
                skill = player.data.GetDefaultSkill();
                levelData = skill.GetLevelData(player.level);
            }

            if (levelData != null)
            {
                // The skill's own damage type uses its power plus the level's physical or magic
                // bonus. The other type goes through the CalcDamage overload with a base of 0.
                // Damage types other than these two leave both texts unchanged.
                if (skill.damageType == EDamageType.Physical)
                {
                    float pdamage = Damage.CalcDamage(player, skill, EEquipPart.Hand, levelData.power + levelProperty.physical);
                    physicalDamageValueText.text = string.Format("{0}", ConvertToInt(pdamage));

                    pdamage = Damage.CalcDamage(player, EEquipPart.Hand, EDamageType.Magic, 0);
                    magicalDamageValueText.text = string.Format("{0}", ConvertToInt(pdamage));
                }
                else if (skill.damageType == EDamageType.Magic)
                {
                    float mdamage = Damage.CalcDamage(player, skill, EEquipPart.Hand, levelData.power + levelProperty.magic);
                    magicalDamageValueText.text = string.Format("{0}", ConvertToInt(mdamage));

                    mdamage = Damage.CalcDamage(player, EEquipPart.Hand, EDamageType.Physical, 0);
                    physicalDamageValueText.text = string.Format("{0}", ConvertToInt(mdamage));
                }
            }
            else
            {
                physicalDamageValueText.text = "0";
                magicalDamageValueText.text = "0";
            }

            if (skill != null)
            {
                // Attack interval is totalTime / (1 + ps), e.g. 1.2 / (1 + 0.2) shows "1.00s".
                // When skill is null the text keeps its previous value.
                float damageInterval = skill.totalTime / (1 + ps);
                attackSpeedValueText.text = string.Format("{0:N2}", damageInterval) + "s";
            }

            float hp = FormulaUtils.CalcHitPoint(finalProperty, player.data, levelProperty);
            hpValueText.text = string.Format("{0}", ConvertToInt(hp)); //—— 玩家当前生命上限
            float mp = finalProperty.GetFloat("当前能量上限") + levelProperty.energy;
            mpValueText.text = string.Format("{0}", ConvertToInt(mp)); //—— 玩家当前能量上限

            // E.g. speed 5, flat bonus 1 and percent bonus 0.1 give (5 + 1) × 1.1 = 6.6, shown as
            // "6.6".
            float moveSpeed = (player.data.speed + finalProperty.GetFloat("基础移动速度(abs)")) * (1 + finalProperty.GetFloat("基础移动速度(%)"));
            if (Mathf.Approximately(moveSpeed, 0))
            {
                moveSpeedValueText.text = "0";
            }
            else
            {
                moveSpeedValueText.text = string.Format("{0:N1}", moveSpeed); //—— 玩家当前移动速度
            }

            // E.g. base 10, level armour 5 and bonus 0.2 give (10 + 5) × 1.2 = 18.
            float PhysicalArmor = (finalProperty.GetFloat("护甲基础") + levelProperty.armor) * (1 + finalProperty.GetFloat("护甲加成(%)"));
            armorValueText.text = string.Format("{0}", ConvertToInt(PhysicalArmor)); //—— 玩家当前物理护甲

            float MagicArmor = (finalProperty.GetFloat("魔法护甲基础") + levelProperty.magicArmor) * (1 + finalProperty.GetFloat("魔法护甲加成(%)"));
            resistanceValueText.text = string.Format("{0}", ConvertToInt(MagicArmor)); //—— 玩家当前魔法护甲

            float hpHealInterval = finalProperty.GetFloat("@@生命恢复间隔") + 1;//注意：这里的回复间隔从角色表格中拿的数据应该+1才符合游戏中的数值
            // The > 0 check guards the division below. If the stored interval is -1 or less, the
            // text is left as it was.
            if (hpHealInterval > 0)
            {
                float hpheal = (finalProperty.GetFloat("@@生命恢复") + levelProperty.recover) * (1 + finalProperty.GetFloat("生命恢复加成(%)"));
                // Heal per interval divided by the interval, e.g. heal 3 with a stored interval of
                // 1 gives 3 / 2, shown as "1.5/s".
                hpRegenValueText.text = string.Format("{0:N1}/s", hpheal / hpHealInterval); //—— 玩家当前生命恢复(hp/sec)
            }

            float mpHealInterval = finalProperty.GetFloat("@@能量恢复间隔") + 1;//注意：这里的回复间隔从角色表格中拿的数据应该+1才符合游戏中的数值
            if (mpHealInterval > 0)
            {
                float mpHeal = (finalProperty.GetFloat("@@能量恢复") + levelProperty.energyRecover) * (1 + finalProperty.GetFloat("能量恢复加成(%)"));
                mpRegenValueText.text = string.Format("{0:N1}/s", mpHeal / mpHealInterval); //—— 玩家当前能量恢复(mp/sec)
            }

            // Critical damage, critical rate and dodge each add a level bonus to the property,
            // e.g. 0.15 + 0.05 shows "20%".
            float ci = finalProperty.GetFloat("致命一击加成(%)") + levelProperty.criticalAddition;
            if (Mathf.Abs(ci) < 0.01f)
            {
                criticalDamageValueText.text = "0%";
            }
            else
            {
                criticalDamageValueText.text = string.Format("{0}%", ConvertToInt(ci * 100)); //—— 致命一击加成(%)
            }

            // Life steal has no level bonus and comes from the property alone.
            float ls = finalProperty.GetFloat("武器吸血");
            if (Mathf.Abs(ls) < 0.01f)
            {
                lifeStealValueText.text = "0%";
            }
            else
            {
                lifeStealValueText.text = string.Format("{0}%", ConvertToInt(ls * 100));
            } //—— 武器吸血

            float criticalrate = finalProperty.GetFloat("致命一击概率") + levelProperty.criticalProb;
            if (Mathf.Abs(criticalrate) < 0.01f)
            {
                criticalRateValueText.text = "0%";
            }
            else
            {
                criticalRateValueText.text = string.Format("{0}%", ConvertToInt(criticalrate * 100)); //致命一击概率
            }

            float dodgerate = finalProperty.GetFloat("闪避概率") + levelProperty.dodgeProb;
            if (Mathf.Abs(dodgerate) < 0.01f)
            {
                dodgeValueText.text = "0%";
            }
            else
            {
                dodgeValueText.text = string.Format("{0}%", ConvertToInt(dodgerate * 100)); //—— 玩家闪避概率
            }
        }
    }
}
