/*
 * Contracts for a live effect's size scale, time scale and destruction, plus a filter called per
 * renderer slot and particle system with a context that carries a scale.
 */
using UnityEngine;
using ME.Utils;
using ME.Entity;
using ME.Assets.Proxy;
namespace ME.Media.Fx
{
    /// <summary>
    /// Another IRenderable, with a DoRender method, exists in ME.Media.Fx.Render; importing both
    /// namespaces makes the simple name ambiguous.
    /// </summary>
    public interface IRenderable
    {
        bool isRenderable { get; }
    }


    public interface IEffectRuntime
    { 
        float sizeScale { get; set; }

        float timeScale { get; set; }

        bool isDisposed { get; }

        void Destroy();
    }

    public interface IRendererContext
    {
        float scale { get; }
    }

    public interface IRendererFilter
    { 
        void OnProcessRenderer(IRendererContext ctx, RendererSlot renderer);

        void OnProcessParticleSystem(IRendererContext ctx, ParticleSystem ps);
    }
}
