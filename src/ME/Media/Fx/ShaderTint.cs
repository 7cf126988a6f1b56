/*
 * Tints materials through the renderer filter hooks: for a renderer slot, the stored colour is
 * written to the named property of each material that has it, and particle systems are left
 * unchanged.
 */
using UnityEngine;
using ME.Assets.Proxy;

namespace ME.Media.Fx {

    /// <summary>
    /// Sets one colour property on every material that has it; SetProperty changes the colour
    /// for the next ApplyFilter.
    /// </summary>
    public class ShaderTint : IRendererFilter {

        private string _property;
        private int _propertyId;
        private Color _color;

        public ShaderTint(string property, Color color) {
            _property = property;
            // The id is computed once and reused by every SetColor call, while HasProperty still
            // checks by name.
            _propertyId = Shader.PropertyToID(property);
            _color = color;
        }

        public string property { get { return _property; } }

        public Color color { get { return _color; } }

        /// <summary>
        /// Only stores the colour; materials that were already processed keep the old one until a
        /// renderer is processed again.
        /// </summary>
        public void SetProperty(Color color) {
            _color = color;
        }

        public void OnProcessRenderer(IRendererContext ctx, RendererSlot slot) {
            if (slot == null)
                return;
            slot.ForEachMaterial((mat) => {
                if (mat != null && mat.HasProperty(_property)) {
                    mat.SetColor(_propertyId, _color);
                }
            });
        }

        public void OnProcessParticleSystem(IRendererContext ctx, ParticleSystem ps) {
        }
    }
}
