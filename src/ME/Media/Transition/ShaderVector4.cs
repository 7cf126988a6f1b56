/*
 * Vector4 transition published as a global shader vector. The property ID is resolved once at
 * construction, and Create writes the initial vector before registering the transition.
 */
using UnityEngine;

namespace ME.Media.Transition {
    public class ShaderVector4 : TransitionVector4 {

        private int _propId;

        public ShaderVector4(string name, string prop, Vector4 init) : base(name, init) {
            this._propId = Shader.PropertyToID(prop);
        }

        public static void Create(TransitionMap<Vector4> map, string name, string prop, Vector4 init) {
            var t = new ShaderVector4(name, prop, init);
            t.OnUpdate();
            map.Add(t);
        }

        public override void OnUpdate() {
            Shader.SetGlobalVector(this._propId, this._current);
        }

    }
}
