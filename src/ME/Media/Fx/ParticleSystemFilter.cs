/*
 * Rescales particle systems: each one is cleared, then set up at the context scale times the
 * constructor's factor. A context scale of 2 and a factor of 0.5 gives 1. Renderer slots are
 * untouched.
 */
using UnityEngine;
using ME.Assets.Proxy;
using ME.Media.Actor;

namespace ME.Media.Fx {

    public class ParticleSystemFilter : IRendererFilter {

        public ParticleSystemFilter(float scale) {
            _scale = scale;
        }

        public void OnProcessRenderer(IRendererContext ctx, RendererSlot renderer) {
        }

        public void OnProcessParticleSystem(IRendererContext ctx, ParticleSystem ps) {
            ps.Clear();
            ParticleSystemScalerRT.Setup(ps, ctx.scale * _scale);
        }

        private float _scale;
    }
}
