/*
 * Float transition that writes its current value to a MotionBlur effect's blurAmount and does
 * nothing while the effect is null. Create sets the initial amount immediately, registers the
 * transition in the map and returns it, so the caller can drive it without a name lookup.
 */
using UnityEngine;
using ME.Media.Fx.Render;

namespace ME.Media.Transition {
    public class MotionBlurAmount : TransitionFloat {

        ME.Media.Fx.Render.MotionBlur _motionBlur;

        public MotionBlurAmount(ME.Media.Fx.Render.MotionBlur script, string name, float init) : base(name, init) {
            this._motionBlur = script;
        }

        public static MotionBlurAmount Create(TransitionMap<float> map, ME.Media.Fx.Render.MotionBlur script, string name, float init) {
            var transition = new MotionBlurAmount(script, name, init);
            transition.OnUpdate();
            map.Add(transition);

            return transition;
        }

        public override void OnUpdate() {
            if (this._motionBlur != null) {
                this._motionBlur.blurAmount = this._current;
            }
        }

    }
}
