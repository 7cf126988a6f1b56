/*
 * Lists the states a dynamic package can be in, from Invalid through Unchecked.
 */
using UnityEngine;

namespace ME.Assets.Dynamic
{
    public enum EPackageState
    {
        Invalid,
            Latest,
            Partial,
            Legacy,
            Unchecked,
    }
}
