/*
 * Lists asset lifecycle states with explicit values 0 to 4, so cast integers stay stable.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ME.Assets
{
    public enum EAssetState
    {
        Created = 0,
            Loading = 1,
            Succeeded = 2,
            Failed = 3,
            Released = 4,
    }
}
