/*
 * While a decorator is held, restores each processed renderer slot through slot.Restore().
 * Particle systems are ignored.
 */
using UnityEngine;
using ME.Assets.Proxy;
using ME.Entity;

namespace ME.Media.Fx {
        
    public class DecoratorShaderReplacement : IRendererFilter {

        private PlanetDecorator _who;

        public DecoratorShaderReplacement(PlanetDecorator who) {
            _who = who;
        }

        public void OnProcessRenderer(IRendererContext ctx, RendererSlot slot) {
            // Without a decorator, slots are left exactly as they are.
            if (_who == null) return;

            slot.Restore();
        }

        public void OnProcessParticleSystem(IRendererContext ctx, ParticleSystem ps) {
        }
    }
}
