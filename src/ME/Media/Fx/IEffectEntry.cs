/*
 * Effect templates that create IEffectRuntime instances under a parent container. The three
 * overloads take the source and receiver either as soldiers or as positions. IEffectGroup collects
 * entries.
 */
using ME.Entity;
using UnityEngine;

namespace ME.Media.Fx
{
    public interface IEffectEntry
    {
        IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r);

        IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r);

        IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r);
    }

    public interface IEffectGroup
    {
        void Add(IEffectEntry entry);
    }
}
