/*
 * Plain value type holding a damage amount, a ratio and a damage type.
 */
using UnityEngine;

namespace ME.Entity
{
    public struct DamageValue
    {
        public float amount;
        public float ratio;
        public EDamageType type;
    }
}
