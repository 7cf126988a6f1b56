/*
 * Float transition that drives a Bloom effect's blurSize. Create pushes the initial value to the
 * effect before adding the transition to the map, and a null Bloom turns every update into a
 * no-op.
 */
using ME.Media.Fx.Render;

namespace ME.Media.Transition {
    public class BloomBlurSize : TransitionFloat {

        private Bloom _bloom;

        public BloomBlurSize(Bloom bloom, string name, float init) : base(name, init) {
            this._bloom = bloom;
        }

        public static void Create(TransitionMap<float> map, Bloom bloom, string name, float val) {
            var t = new BloomBlurSize(bloom, name, val);
            t.OnUpdate();
            map.Add(t);
        }

        public override void OnUpdate() {
            if (this._bloom != null) {
                this._bloom.blurSize = this._current;
            }
        }
    }
}
