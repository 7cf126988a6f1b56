/*
 * Acts as a renderer filter: for each renderer slot it is given, it sets the shader of every
 * material using exactly the from shader to the to shader, and it leaves all other materials as
 * they are.
 */
using UnityEngine;
using ME.Assets.Proxy;

namespace ME.Media.Fx {

    /// <summary>
    /// Moves the model's own materials from one shader to another; particle systems keep theirs.
    /// </summary>
    public class ShaderNormalReplace : IRendererFilter {

        public Shader from;
        public Shader to;

        public ShaderNormalReplace(Shader fromShader, Shader toShader) {
            from = fromShader;
            to = toShader;
        }

        public void OnProcessRenderer(IRendererContext ctx, RendererSlot slot) {
            // If either shader or the slot is null, nothing changes.
            if (from == null || to == null || slot == null)
                return;
            slot.ForEachMaterial((mat) => {
                if (mat != null && mat.shader == from) {
                    mat.shader = to;
                }
            });
        }

        public void OnProcessParticleSystem(IRendererContext ctx, ParticleSystem ps) {
        }
    }
}
