/*
 * A row of equipment data with its property rules. The accessors treat a null array as empty and
 * return null for an index out of range.
 */
using ME.Entity;

namespace ME.Sheet
{
    /// 装备
    public class EquipValue
    {
        public int localId;
        public int id;
        public ME.Entity.PropertyRuleData[] rules;

        public int GetPropertyRuleCount()
        {
            return rules != null ? rules.Length : 0;
        }

        public PropertyRuleData GetPropertyRuleByIndex(int index)
        {
            if (rules != null && index >= 0 && index < rules.Length)
            {
                return rules[index];
            }
            return null;
        }
    }
}
