/*
 * Color transition that writes its current color to a single Material's color. Create applies the
 * starting color straight away and adds the transition to the map; updates do not check the
 * material for null.
 */
using UnityEngine;

namespace ME.Media.Transition {
    public class MaterialColor : TransitionColor {

        Material _material;

        public MaterialColor(string name, Material material, Color init) : base (name, init) {
            this._material = material;
        }

        public static void Create(TransitionMap<Color> map, string name, Material material, Color color) {
            var cColor = new MaterialColor(name, material, color);
            cColor.OnUpdate();
            map.Add(cColor);
        }

        public override void OnUpdate() {
            this._material.color = this._current;
        }
    }
}
