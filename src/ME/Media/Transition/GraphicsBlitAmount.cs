/*
 * Float transition that drives the amount of a GraphicsBlit effect and skips writes while the
 * effect is null. Unlike the bloom transitions, Create returns the new transition, so a caller can
 * keep it and set or flush it directly without looking it up by name.
 */
using UnityEngine;
using ME.Media.Fx.Render;

namespace ME.Media.Transition {
    public class GraphicsBlitAmount : TransitionFloat {

        ME.Media.Fx.Render.GraphicsBlit _script;

        public GraphicsBlitAmount(ME.Media.Fx.Render.GraphicsBlit script, string name, float init) : base(name, init) {
            this._script = script;
        }

        public static GraphicsBlitAmount Create(TransitionMap<float> map, ME.Media.Fx.Render.GraphicsBlit script, string name, float init) {
            var transition = new GraphicsBlitAmount(script, name, init);
            transition.OnUpdate();
            map.Add(transition);

            return transition;
        }

        public override void OnUpdate() {
            if (this._script != null) {
                this._script.amount = this._current;
            }
        }

    }
}
