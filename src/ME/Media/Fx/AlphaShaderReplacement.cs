/*
 * Makes an actor's entity materials semi-transparent: each material on a slot using the Entity
 * shader is switched to EntityExtra, then tinted white at 0.3 alpha with luminance set to 0.
 * Particle systems are left alone.
 */
using UnityEngine;
using ME.Assets.Proxy;
using ME.Utils;

namespace ME.Media.Fx {

    public class AlphaShaderReplacement : IRendererFilter {

        public void OnProcessRenderer(IRendererContext ctx, RendererSlot slot) {
            slot.ForEachMaterial((mat) => {
                if (mat.shader == ShaderProg.Entity) {
                    mat.shader = ShaderProg.EntityExtra;
                }
                // This check runs after the swap, so it covers materials that were just switched
                // and those already on EntityExtra.
                if (mat.shader == ShaderProg.EntityExtra) {
                    mat.SetColor(ME.Utils.ShaderEx.ColorID, new Color(1f, 1f, 1f, 0.3f));
                    mat.SetFloat(ME.Utils.ShaderEx.LuminanceID, 0f);
                }
            });
        }

        public void OnProcessParticleSystem(IRendererContext ctx, ParticleSystem ps) {
        }
    }
}
