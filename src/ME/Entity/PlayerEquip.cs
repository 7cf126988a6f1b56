/*
 * Equipment item built from EquipData plus a list of property rules, with a skill loaded when the
 * data names one. The constructor reorders the incoming rules and appends them; later,
 * RefreshPropertyRule replaces the whole list and raises RuleChanged. Rules are looked up by
 * index, type or mode. IsAvailable checks a soldier's level, attributes and class mask against the
 * data's requirements, and an owner set through ChangeOwner makes the equipment used and
 * unsellable.
 */
using System;
using System.Collections.Generic;
using pelvavio;
using pelvavio.game;

namespace ME.Entity
{
    public class PlayerEquip : PlayerItemBase
    {
        private int _prefix;

        private EquipData _data;

        private SkillData _skillData;

        /// <summary>
        /// Soldier currently wearing this equipment; null means unequipped.
        /// </summary>
        private PlayerSoldier _who;

        /// <summary>
        /// Stays null until a rule is added or a list is assigned; every getter treats null as no
        /// rules.
        /// </summary>
        private List<PropertyRuleData> _rules;

        public event EventHandler RuleChanged;

        protected PlayerEquip(EquipData data, long guid, int prefix, int index, bool fresh, List<PropertyRuleData> rules) : base(guid, index, fresh, 1)
        {
            _data = data;
            _prefix = prefix;
            // A skill id of zero means no skill: damageType then reports None, and the
            // extra-damage helpers receive null skill data.
            if (_data.skill != 0)
            {
                _skillData = GameData.LoadSkillData((int)_data.skill);
            }
            if (rules != null)
            {
                // 属性调序
                PropertyRuleData tmp = new PropertyRuleData();
                // Pairwise swaps move rules whose escaped text starts with '#' behind those that
                // do not; rules with empty escaped text are never swapped. Example: [#a, b, #c]
                // becomes [b, #a, #c]. The caller's list is reordered in place.
                for (var i = 0; i < rules.Count - 1; ++i)
                {
                    for (var j = i + 1; j < rules.Count; ++j)
                    {
                        string one = Strings.Escape(rules[i]);
                        string two = Strings.Escape(rules[j]);
                        if (!string.IsNullOrEmpty(one) && !string.IsNullOrEmpty(two))
                        {
                            if (one[0] == '#' && two[0] != '#')
                            {
                                tmp = rules[i];
                                rules[i] = rules[j];
                                rules[j] = tmp;
                            }
                        }
                    }
                }

                // Each rule is appended one by one, so a null or empty list leaves _rules null.
                int n = rules.Count;
                for (var i = 0; i < n; ++i)
                {
                    AddPropertyRule(rules[i]);
                }
            }
        }

        public override int id { get { return _data.id; } }

        public override string icon { get { return _data.icon; } }

        public override EQuality quality { get { return _data.quality; } }

        public override EItemType itemType { get { return _data.GetItemType(); } }

        public int prefix { get { return _prefix; } }

        public EEquipPart part { get { return _data.part; } }

        public EWeaponType weaponType { get { return _data.weaponType; } }

        public EDamageType damageType { get { return _skillData != null ? _skillData.damageType : EDamageType.None; } }

        public EquipData data { get { return _data; } }

        public bool used { get { return _who != null; } }

        public PlayerSoldier who { get { return _who; } }

        public override bool IsSellable()
        {
            if (_who != null)
                return false;
            return base.IsSellable();
        }

        #region rules
        public int GetRuleCount()
        {
            return _rules == null ? 0 : _rules.Count;
        }

        public PropertyRuleData GetRuleByIndex(int index)
        {
            if (_rules == null)
                return null;
            return (index >= 0 && index < _rules.Count) ? _rules[index] : null;
        }

        public PropertyRuleData GetRuleByType(EPropertyRuleType type)
        {
            if (_rules == null)
                return null;
            // Returns the first rule of that type; later rules of the same type are not reached.
            for (int i = 0, n = _rules.Count; i < n; ++i)
            {
                if (_rules[i].type == type)
                    return _rules[i];
            }
            return null;
        }

        /// <summary>
        /// A missing rule counts as 0.
        /// </summary>
        public int GetRuleValueX(EPropertyRuleType type)
        {
            var rule = GetRuleByType(type);
            return rule != null ? rule.x : 0;
        }

        public PropertyRuleData GetRuleByMode(ERuleMode ruleMode)
        {
            if (_rules == null)
                return null;

            for (int i = 0, n = _rules.Count; i < n; ++i)
            {
                if (_rules[i].mode == ruleMode)
                    return _rules[i];
            }

            return null;
        }

        public bool ContainsRune()
        {
            if (_rules != null)
            {
                for (int i = _rules.Count, j = 0; j < i; j++)
                {
                    PropertyRuleData prd = _rules[j];
                    if (prd.mode == ERuleMode.Rune)
                        return true;
                }
            }

            return false;
        }

        public void RefreshPropertyRule(List<PropertyRuleData> rules)
        {
            // Stores the given list itself in place of any existing rules; this is the only rule
            // change that raises RuleChanged.
            _rules = rules;
            if (RuleChanged != null)
                RuleChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Does not raise RuleChanged.
        /// </summary>
        public void AddPropertyRule(PropertyRuleData rule)
        {
            if (_rules == null)
                _rules = new List<PropertyRuleData>();
            _rules.Add(rule);
        }

        public void ForEachRule(Action<PropertyRuleData> func)
        {
            if (_rules != null)
            {
                for (int i = _rules.Count, j = 0; j < i; j++)
                    func(_rules[j]);
            }
        }
        #endregion

        #region Utility
        public string GetExtraDamage(PlayerSoldier who)
        {
            return Strings.GetSkillExtraDamage(_skillData, who.properties);
        }

        public string GetExtraVars()
        {
            return Strings.GetSkillExtraVars(_skillData);
        }

        public bool IsCompatible(EEquipPart part)
        {
            return _data.part == part;
        }

        public bool IsAvailable()
        {
            return IsAvailable(_who);
        }

        public bool IsAvailable(PlayerSoldier who)
        {
            // Every requirement must hold, and the class check passes when the soldier's class
            // bits share at least one bit with reqClass. Example: a null soldier, or one whose
            // level is below reqLevel, is not available.
            return who != null
                && who.level >= _data.reqLevel
                && who.GetStrength() >= _data.reqStrength
                && who.GetStamina() >= _data.reqStamina
                && who.GetIntelligence() >= _data.reqIntelligence
                && who.GetAgility() >= _data.reqAgility
                && (who.clazz & _data.reqClass) != 0;
        }

        //安全似乎不要把这东西开放出来比较好，但是这个类型一开始就是为了上阵装备界面动态绘制装备效果设计的
        public void ChangeOwner(PlayerSoldier who)
        {
            if (_who != who)
            {
                _who = who;
            }
        }
        #endregion

        public static PlayerEquip Create(ClientItemInfo info, EquipData data)
        {
            // Each equipattr entry becomes a rule: part gives the mode, attrtype the type, value
            // and value2 give x and y, and attrid gives the id. The list is built even when data
            // is null, in which case null is returned.
            List<PropertyRuleData> listRule = new List<PropertyRuleData>();
            for (int i = 0; i < info.equipattr.Count; i++)
            {
                PropertyRuleData ruleData = new PropertyRuleData();
                ruleData.mode = (ERuleMode)info.equipattr[i].part;
                ruleData.type = (EPropertyRuleType)info.equipattr[i].attr.attrtype;
                ruleData.x = info.equipattr[i].attr.value;
                ruleData.y = info.equipattr[i].attr.value2;
                ruleData.id = info.equipattr[i].attr.attrid;
                listRule.Add(ruleData);
            }

            // Uses the server's unique_id as guid, with prefix 1, index 1 and not fresh; the
            // constructor then reorders listRule.
            return data == null ? null : new PlayerEquip(data, info.unique_id, 1, 1, false, listRule);
        }

        public static PlayerEquip Create(EquipData data)
        {
            return Create(data,0);
        }

        /// <summary>
        /// Creates equipment with no rules; Create(data) passes guid 0.
        /// </summary>
        public static PlayerEquip Create(EquipData data,long guid)
        {
            return data == null ? null : new PlayerEquip(data, guid, 1, 1, false, null);
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", _data.name, _data.id);
        }
    }
}
