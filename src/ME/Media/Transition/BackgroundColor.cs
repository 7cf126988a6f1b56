/*
 * Color transition applied to the main camera's background. Camera.main is looked up on every
 * update, and the write is skipped while no main camera exists. Create applies the initial color
 * before it registers the transition.
 */
using UnityEngine;

namespace ME.Media.Transition {
    public class BackgroundColor : TransitionColor {

        public BackgroundColor(string name, Color init) : base(name, init) {}

        public static void Create(TransitionMap<Color> map, string name, Color color) {
            var backgroundColor = new BackgroundColor(name, color);
            backgroundColor.OnUpdate();
            map.Add(backgroundColor);
        }

        public override void OnUpdate() {
            var cam = Camera.main;
            if (cam != null) {
                cam.backgroundColor = this._current;
            }
        }
    }
}
