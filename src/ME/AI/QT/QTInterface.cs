/*
 * Declares an object exposing an int node type and an AABB, plus the two AABB shape kinds.
 */
using UnityEngine;

namespace ME.AI.QT
{
    public interface IObject
    {
        int nodeType { get; }
        AABB aabb { get; }
    }

    public enum AABBType
    {
        Rectangle,
        Sphere,
    }
}
