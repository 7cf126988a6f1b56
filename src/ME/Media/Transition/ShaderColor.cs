/*
 * Color transition that sets a global shader color, which every shader reading that property sees.
 * The property name becomes an ID once in the constructor, and Create applies the initial color
 * before adding the transition.
 */
using UnityEngine;

namespace ME.Media.Transition {
    public class ShaderColor : TransitionColor {

        private int _propId;

        public ShaderColor(string name, string prop, Color init) : base(name, init) {
            this._propId = Shader.PropertyToID(prop);
        }

        public static void Create(TransitionMap<Color> map, string name, string prop, Color init) {
            var transition = new ShaderColor(name, prop, init);
            transition.OnUpdate();
            map.Add(transition);
        }

        public override void OnUpdate() {
            Shader.SetGlobalColor(this._propId, this._current);
        }
    }
}
