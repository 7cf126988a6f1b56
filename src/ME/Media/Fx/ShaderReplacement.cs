/*
 * Rewrites material shaders as a renderer filter. Each hook first checks that both shaders and its
 * target exist, then hands the material array to _Replace, which swaps every material whose shader
 * name equals the source shader's name.
 */
using UnityEngine;
using ME.Assets.Proxy;

namespace ME.Media.Fx {

    /// <summary>
    /// Swaps one shader for another on the materials of renderers and particle systems; shaders
    /// are matched by name.
    /// </summary>
    public class ShaderReplacement : IRendererFilter {

        public Shader from;
        public Shader to;

        public ShaderReplacement(Shader fromShader, Shader toShader) {
            from = fromShader;
            to = toShader;
        }

        /// <summary>
        /// Shader.Find returns null for a name it can't find, and the filter then does nothing,
        /// because both hooks return early on a null shader.
        /// </summary>
        public ShaderReplacement(string fromShader, string toShader) : this(Shader.Find(fromShader), Shader.Find(toShader)) {
        }

        private void _Replace(Material[] mats) {
            if (mats == null)
                return;
            for (int i = 0; i < mats.Length; ++i) {
                var mat = mats[i];
                if (mat != null && mat.shader != null && mat.shader.name == from.name) {
                    mat.shader = to;
                }
            }
        }

        public void OnProcessRenderer(IRendererContext ctx, RendererSlot slot) {
            if (from == null || to == null || slot == null)
                return;
            _Replace(slot.materials);
        }

        public void OnProcessParticleSystem(IRendererContext ctx, ParticleSystem ps) {
            if (from == null || to == null || ps == null)
                return;
            var renderer = ps.GetComponent<Renderer>();
            if (renderer != null) {
                // Reading materials gives this renderer its own material copies, so the swap stays
                // on this particle system.
                _Replace(renderer.materials);
            }
        }
    }
}
