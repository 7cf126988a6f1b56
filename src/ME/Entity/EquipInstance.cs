using System.Collections.Generic;

namespace ME.Entity
{
    /// <summary>
    /// One piece of equipment worn by an actor: its table row, the skill it brings and the
    /// property rules it applies while worn.
    /// </summary>
    public class EquipInstance
    {
        private EquipData _data;
        private SkillData _skill;
        private List<PropertyRule> _rules = new List<PropertyRule>();
        private IRuleActor _who;

        public EquipInstance(EquipData data)
        {
            _data = data;
            // A skill id of 0 means the equipment brings no skill.
            if (_data.skill != 0)
            {
                _skill = GameData.LoadSkillData((int)_data.skill);
            }
        }

        public EquipData data { get { return _data; } }

        public SkillData skill { get { return _skill; } }

        public EEquipPart part { get { return _data.part; } }

        public EWeaponType weaponType { get { return _data.weaponType; } }

        /// <summary>
        /// Model combined into the actor for this part.
        /// </summary>
        public string model { get { return _data.model; } }

        /// <summary>
        /// A weapon in hand plays the animations of its weapon type.
        /// </summary>
        public bool weaponAnim { get { return _data.part == EEquipPart.Hand && _data.weaponType != EWeaponType.None; } }

        public int ruleCount { get { return _rules.Count; } }

        /// <summary>
        /// The actor wearing this piece, or null while it is off.
        /// </summary>
        public IRuleActor who { get { return _who; } }

        public void AddRule(PropertyRuleData data)
        {
            CreatePropertyRule(data);
        }

        /// <summary>
        /// Adds a rule to the piece; on a worn piece it takes effect at once.
        /// </summary>
        public PropertyRule CreatePropertyRule(PropertyRuleData data)
        {
            if (data == null)
            {
                return null;
            }
            var rule = new PropertyRule(data);
            _rules.Add(rule);
            if (_who != null)
            {
                rule.OnPropertyRuleApply(_who);
            }
            return rule;
        }

        public void Apply(IRuleActor who)
        {
            _who = who;
            for (int i = 0; i < _rules.Count; i++)
            {
                _rules[i].OnPropertyRuleApply(who);
            }
        }

        public void Revert()
        {
            for (int i = _rules.Count - 1; i >= 0; i--)
            {
                _rules[i].OnPropertyRuleRevert();
            }
            _who = null;
        }
    }
}
