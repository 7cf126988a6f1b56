/*
 * A runtime that holds child runtimes and integer tags by name. Because it is an IEffectRuntime
 * itself, containers can nest. GetTag follows the bool-plus-out pattern.
 */
using ME.Utils;
using UnityEngine;

namespace ME.Media.Fx
{
    public interface IEffectRuntimeContainer : IEffectRuntime
    {
        int childCount { get; }

        void Add(IEffectRuntime runtime);

        void Remove(IEffectRuntime runtime);

        void SetTag(string name, int value);

        bool GetTag(string name, out int value);
    }
}
