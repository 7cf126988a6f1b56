/*
 * Tracks which pieces of one suite an actor wears and applies the suite's two bonus tiers as
 * property rules. Every add and remove reruns UpdateSuiteRule, which applies tier 0 once c0 pieces
 * are present and tier 1 once c1 are. It also reverts tiers whose thresholds are no longer met.
 * _rules holds the applied tiers in order: index 0 for tier 0 and index 1 for tier 1.
 */
using System;
using System.Collections.Generic;

namespace ME.Entity
{
    public class PlayerEquipSuite
    {
        private IRuleActor _who;

        private SuiteData _data;

        private List<EquipInstance> _equipments = new List<EquipInstance>();

        private List<PropertyRule> _rules = new List<PropertyRule>();

        public PlayerEquipSuite(IRuleActor who, SuiteData data)
        {
            _who = who;
            _data = data;
        }

        public SuiteData data { get { return _data; } }

        public int equipmentCount { get { return _equipments.Count; } }

        public bool ContainsEquipment(EquipInstance equipment)
        {
            return _equipments.Contains(equipment);
        }

        /// <summary>
        /// Rejects null, an already added piece, and any piece whose data id is not part of the
        /// suite.
        /// </summary>
        public bool AddEquipment(EquipInstance equipment)
        {
            if (equipment == null)
                return false;

            if (ContainsEquipment(equipment))
                return false;

            if (!data.HasEquipment(equipment.data.id))
                return false;

            _equipments.Add(equipment);
            UpdateSuiteRule();
            return true;
        }

        public bool RemoveEquipment(EquipInstance equipment)
        {
            // The rules are rechecked even when the piece was not in the suite.
            bool result = _equipments.Remove(equipment);
            UpdateSuiteRule();
            return result;
        }

        /// <summary>
        /// Example with c0 = 2 and c1 = 4: the second piece applies tier 0 and the fourth applies
        /// tier 1. Dropping to three pieces reverts tier 1, and dropping to one reverts tier 0 as
        /// well. The Count checks keep a tier from being applied twice.
        /// </summary>
        private void UpdateSuiteRule()
        {
            int count = _equipments.Count;
            if (count >= _data.c0)
            {
                if(_rules.Count<1)
                {
                    PropertyRule rule0 = new PropertyRule(new PropertyRuleData{ mode = ERuleMode.Suite, type = _data.type0, x = _data.x0, y = _data.y0 });
                    _rules.Add(rule0);
                    rule0.OnPropertyRuleApply(_who);
                }
            }
            else
            {
                // Reverts every applied tier, tier 1 included, and returns before the tier 1
                // check.
                while(_rules.Count >= 1)
                {
                    _rules[0].OnPropertyRuleRevert();
                    _rules.RemoveAt(0);
                }

                return;
            }

            if (count >= _data.c1)
            {
                if (_rules.Count < 2)
                {
                    PropertyRule rule1 = new PropertyRule(new PropertyRuleData { mode = ERuleMode.Suite, type = _data.type1, x = _data.x1, y = _data.y1 });
                    _rules.Add(rule1);
                    rule1.OnPropertyRuleApply(_who);
                }
            }
            else
            {
                // Reverts tier 1 and anything after it; tier 0 stays applied.
                while (_rules.Count >= 2)
                {
                    _rules[1].OnPropertyRuleRevert();
                    _rules.RemoveAt(1);
                }

                return;
            }
        }
    }
}
