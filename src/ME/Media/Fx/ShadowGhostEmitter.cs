/*
 * Spawns ShadowGhost afterimages behind a moving PlanetSoldier. On Start it collects child
 * SkinnedMeshRenderers, makes sure a ghost material exists, and if enabled subscribes to the
 * soldier's Position2dChanged notification. On each notification a timer grows by the frame time.
 * Once the timer exceeds emitInterval and the soldier has moved far enough since the last
 * emission, it places one ghost per skinned renderer at the soldier's 3D pose. SetEnabled toggles
 * the subscription, and destruction unsubscribes.
 */
using UnityEngine;
using ME.Entity;

namespace ME.Media.Fx {
    /// <summary>
    /// 产生幻象
    /// </summary>
    public class ShadowGhostEmitter : MonoBehaviour {

        [SerializeField]
        private bool _enabled = true;
        private PlanetSoldier _who;
        public Material ghostMaterial;
        public Color ghostColor1 = new Color(56f / 255, 132f / 255, 1f);
        public Color ghostColor2 = new Color(56f / 255, 132f / 255, 1f);
        public float fadeSpeed = 3f;
        public float emitInterval;
        public float emitDistance;
        private Vector3 _pos2d;
        private float _interval;
        private SkinnedMeshRenderer[] _snapshots;

        /// <summary>
        /// Acts only when the value changes, so registering or unregistering never happens twice in
        /// a row.
        /// </summary>
        public void SetEnabled(bool isEnabled) {
            if (_enabled != isEnabled) {
                _enabled = isEnabled;
                if (_enabled) _OnEnabled(); else _OnDisabled();
            }
        }

        void _OnEnabled() {
            // _who is set only in Start, so enabling before Start registers nothing. Start then
            // registers if _enabled is true.
            if (_who != null) {
                _who.Register0("Position2dChanged", _Position2dChanged, false);
            }
        }

        void _OnDisabled() {
            if (_who != null) {
                _who.Unregister0("Position2dChanged", _Position2dChanged);
            }
        }

        /// <summary>
        /// 生成快照
        /// </summary>
        public void GenerateSnapshots() {
            // Captures only the renderers present at this moment. Children added later need
            // another call.
            _snapshots = this.GetComponentsInChildren<SkinnedMeshRenderer>();
        }

        public void GenerateDefaultMaterial() {
            ghostMaterial = new Material(Shader.Find("ME/Fx/Ghost"));
        }

        void Start() {
            _who = GetComponent<PlanetSoldier>();
            if (_who != null) {
                GenerateSnapshots();
                if (ghostMaterial == null) {
                    GenerateDefaultMaterial();
                }
                if (_enabled) {
                    _OnEnabled();
                }
            }
        }

        void OnDestroy() {
            SetEnabled(false);
        }

        void _Position2dChanged() {
            if (_who != null &&
                _who.isAlive &&
                _snapshots != null &&
                ghostMaterial != null) {
                // Time.deltaTime is added once per notification, so several notifications in one
                // frame advance the timer several times.
                float snap_value = Time.deltaTime;
                _interval += snap_value;
                if (_interval > emitInterval) {
                    Vector3 pos_src = _who.position2d;
                    // This compares a squared distance, so emitDistance is in squared units: a
                    // value of 4 needs a move of more than 2. _pos2d starts at zero and changes
                    // only when ghosts are emitted.
                    float sqrMagnitude = (_pos2d - pos_src).sqrMagnitude;
                    if (sqrMagnitude > emitDistance) {
                        int length = _snapshots.Length;
                        PlanetSoldier who = _who;
                        _pos2d = pos_src;
                        for (int i = 0; i < length; ++i) {
                            SkinnedMeshRenderer snapshotRenders = _snapshots[i];
                            ShadowGhost ghost = ShadowGhost.NewInstance(who.represent, _pos2d, snapshotRenders, ghostMaterial);
                            if (ghost != null) {
                                Transform trans = ghost.transform;
                                trans.position = who.position3d;
                                trans.rotation = who.rotation3d;
                                // Each ghost gets a color from ColorEx.Lerp of the two configured
                                // colors, plus the emitter's fade speed.
                                ghost.SetGhostParams(snapshotRenders, ME.Utils.ColorEx.Lerp(ghostColor1, ghostColor2), fadeSpeed);
                            }
                        }
                        // The timer resets only on emission. If the soldier has moved too little,
                        // the timer keeps growing, so the next big enough move emits at once.
                        _interval = 0f;
                    }
                }
            }
        }

        public int GetSnapshotsCount() {
            return _snapshots == null ? 0 : _snapshots.Length;
        }
    }
}
