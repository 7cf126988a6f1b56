/*
 * Camera motion modes: Speed is 0 and Accelerate is 1.
 */
using UnityEngine;

namespace ME.Scene
{
    public enum ECameraMode
    {
        Speed,
        Accelerate,
    }
}
