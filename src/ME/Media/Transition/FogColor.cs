/*
 * Color transition that writes to the global RenderSettings fog color. Create sets the starting
 * color at once and then adds the transition to the map.
 */
using UnityEngine;

namespace ME.Media.Transition {
    public class FogColor : TransitionColor {

        public FogColor(string name, Color init) : base(name, init) {}

        public static void Create(TransitionMap<Color > map, string name, Color color) {
            var cColor = new FogColor(name, color);
            cColor.OnUpdate();
            map.Add(cColor);
        }

        public override void OnUpdate() {
            RenderSettings.fogColor = this._current;
        }
    }
}
