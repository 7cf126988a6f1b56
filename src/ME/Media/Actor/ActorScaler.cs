using UnityEngine;

namespace ME.Media.Actor {
    /// <summary>
    /// Eases an actor's scale toward the target scale; it switches itself off once there.
    /// </summary>
    public class ActorScaler : MonoBehaviour {

        public float speed = 4f;

        private ActorProxy _actor;
        private float _scale = 1f;

        public ActorProxy actor { get { return _actor; } }

        public float scale {
            get { return _scale; }
            set {
                _scale = value;
                enabled = _actor != null && _actor.scale != _scale;
            }
        }

        /// <summary>
        /// Reuses the scaler on the actor; a new one starts from the actor's present scale.
        /// </summary>
        public static ActorScaler Setup(ActorProxy actor, float scale) {
            if (actor == null) {
                return null;
            }
            var scaler = actor.GetComponent<ActorScaler>();
            if (scaler == null) scaler = actor.gameObject.AddComponent<ActorScaler>();
            scaler._actor = actor;
            scaler.scale = scale;
            return scaler;
        }

        void Update() {
            if (_actor == null) {
                enabled = false;
                return;
            }
            float current = Mathf.Lerp(_actor.scale, _scale, Mathf.Clamp01(Time.deltaTime * speed));
            // Snaps when close, so the scaler does not run forever on a vanishing remainder.
            if (Mathf.Abs(current - _scale) < 0.001f) {
                current = _scale;
                enabled = false;
            }
            _actor.scale = current;
        }
    }
}
