/*
 * Swaps one shader for another on an actor's materials. When a non-zero blend has been set, it
 * also writes that blend as the alpha of a white tint color. The same replacement runs on a
 * renderer slot and on a particle system's Renderer. The shared flag picks either the shared
 * materials or the per-renderer material instances.
 */
using UnityEngine;
using ME.Assets.Proxy;
using ME.Utils;

namespace ME.Media.Fx {

    public class BlendShaderReplacement : IRendererFilter {

        public Shader from;
        public Shader to;
        public bool shared;
        /// <summary>
        /// Tint alpha for replaced materials, set through SetShaderBlend. The default of 0 means no
        /// tint is written.
        /// </summary>
        public float blend;

        public BlendShaderReplacement(Shader fromShader, Shader toShader):this(fromShader, toShader, false) {
        }

        public BlendShaderReplacement(string fromShader, string toShader):this(Shader.Find(fromShader), Shader.Find(toShader), false) {
        }

        public BlendShaderReplacement(Shader fromShader, Shader toShader, bool bShared) {
            from = fromShader;
            to = toShader;
            shared = bShared;
            // Missing shaders only log a warning. A null from makes both processing methods return
            // without doing anything.
            if (from == null) {
                Debug.LogWarning("no from shader");
            }
            if (to == null) {
                Debug.LogWarning("no to shader");
            }
        }

        public void SetShaderBlend(float blend) {
            this.blend = blend;
        }

        public void OnProcessRenderer(IRendererContext ctx, RendererSlot slot) {
            if (from == null || slot == null)
                return;

            var mats = shared ? slot.sharedMaterials : slot.materials;
            int length = mats.Length;
            for (int i = 0; i < length; ++i) {
                var mat = mats[i];
                // Matching is by shader name, not by reference, so a different Shader object with
                // the same name still counts as a match.
                if (mat != null && mat.shader != null && mat.shader.name==from.name) {
                    mat.shader = to;
                    if (blend != 0f) {
                        mat.SetColor(ME.Utils.ShaderEx.TintColorID, new Color(1f, 1f, 1f, blend));
                    }
                }
            }
        }

        public void OnProcessParticleSystem(IRendererContext ctx, ParticleSystem ps) {
            if (from == null || ps == null)
                return;
            var renderer = ps.GetComponent<Renderer>();
            if (renderer == null)
                return;
            // Unity's renderer.materials hands back per-renderer copies, so with shared false only
            // this particle system changes. sharedMaterials edits the materials used by every
            // renderer that shares them.
            var mats = shared ? renderer.sharedMaterials : renderer.materials;
            int length = mats.Length;
            for (int i = 0; i < length; ++i) {
                var mat = mats[i];
                if (mat != null && mat.shader!=null && mat.shader.name == from.name) {
                    mat.shader = to;
                    if (blend != 0) {
                        mat.SetColor(ME.Utils.ShaderEx.TintColorID, new Color(1f, 1f, 1f, blend));
                    }
                }
            }
        }
    }
}
