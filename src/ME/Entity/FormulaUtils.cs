/*
 * Combines base, level and stamina-scaled hit points, then applies the percentage bonus: (100 + 50
 * + 10 × 2) × (1 + 0.1) = 187.
 */
using ME.Data;
using UnityEngine;
using ME.Utils;

namespace ME.Entity
{
    public static class FormulaUtils
    {
        public static float CalcHitPoint(IProperties prop, SoldierData data, SoldierLevelData levelData)
        {
            return ((prop.GetFloat("基础生命上限(abs)") + levelData.hitPoint + prop.GetFloat("当前体质") * data.staminaScale) * (1f + prop.GetFloat("基础生命上限(%)")));
        }
    }
}
