/*
 * Pooled afterimages of a skinned mesh. A ghost bakes a SkinnedMeshRenderer's current pose into
 * its own mesh and draws it with copies of a ghost material. Its tint alpha falls each frame, and
 * at zero it deactivates and goes back to a static pool. NewInstance takes a pooled ghost or
 * builds a new one and resets it; the caller then places it and calls SetGhostParams to set color
 * and fade speed and to bake the mesh. While active, a ghost listens to its PlanetRepresent's
 * Refreshed event to recompute its position.
 */
using System.Collections.Generic;
using UnityEngine;
using ME.Entity;

namespace ME.Media.Fx {

    /// <summary>
    /// 幻影(虚影)
    /// </summary>
    public class ShadowGhost : MonoBehaviour {

        static Transform _root;
        /// <summary>
        /// Inactive ghosts waiting for reuse. Released ghosts go to the end and are taken from the
        /// front.
        /// </summary>
        static LinkedList<ShadowGhost> _pool = new LinkedList<ShadowGhost>();

        private Color _ghostColor;
        private float _fadeSpeed = 1f;
        private Vector3 _pos2d;
        private ME.Scene.PlanetRepresent _represent;
        
        private Mesh _mesh;
        private MeshRenderer _meshRenderer;
        private Material _matSource;
        /// <summary>
        /// Number of material slots in use, equal to the material count of the last snapped
        /// renderer.
        /// </summary>
        private int _usedSize;
        private Material[] _matInstance;

        /// <summary>
        /// Converts the saved 2D position back into a local position. Only the position is applied;
        /// the returned rotation and scale are ignored.
        /// </summary>
        void _represent_Refreshed(object sender, System.EventArgs e) {
            Vector3 localPosition = Vector3.zero;
            Quaternion localRotation = Quaternion.identity;
            float localScale = 0f;
            if (_represent.TranslatePositionExtra(_pos2d, ref localPosition, ref localRotation, ref localScale)) {
                transform.localPosition = localPosition;
            }
        }

        /// <summary>
        /// Destroys every pooled ghost and empties the pool. Active ghosts are not in the pool, so
        /// they are not touched here.
        /// </summary>
        public static void OnMemorySuppress(EMemoryDrainType type) {
			for (var it = _pool.First; it != null; it = it.Next) {
				GameObject.DestroyImmediate(it.Value);
			}
            _pool.Clear();
        }

        /// <summary>
        /// Returns null when snap is null. Otherwise it reuses the oldest pooled ghost or creates
        /// one, and the result is active with alpha 1.
        /// </summary>
        public static ShadowGhost NewInstance(ME.Scene.PlanetRepresent repr, Vector3 pos2d, SkinnedMeshRenderer snap, Material mat) {
            ShadowGhost ghost = null;
            if (snap != null) {
                var node = _pool.First;
                if (node != null) {
                    ghost = node.Value;
					_pool.RemoveFirst();
                }
                if (ghost == null) {
                    ghost = _New();
                }
                ghost._Reset(repr, pos2d, snap, mat);
            }
            return ghost;
        }

        private void _ReleaseMaterials() {
            int length = _matInstance != null ? _matInstance.Length : 0;
            for (int i = 0; i < length; ++i) {
                Material mat = _matInstance[i];
                if (mat != null) {
                    GameObject.DestroyImmediate(mat);
                    _matInstance[i] = null;
                }
            }
        }

        private void _Reset(ME.Scene.PlanetRepresent repr, Vector3 pos2d, SkinnedMeshRenderer snap, Material mat_src) {

            var gameObject_ = this.gameObject;

            _represent = repr;
            _pos2d = pos2d;
            if (_represent != null) {
                // Subscribed on every reset and removed in _Delete or OnDestroy, so each active
                // ghost holds one subscription.
                _represent.Refreshed += _represent_Refreshed;
            }

            // Materials are rebuilt only when the source material or the renderer's material count
            // changes; the array is resized to that count, and _usedSize limits how many slots are tinted.
            int dstSize = snap.sharedMaterials.Length;
            if (_matSource != mat_src || _usedSize != dstSize) {
                int orgSize = _matInstance != null ? _matInstance.Length : 0;

                _usedSize = dstSize;
                // Going from 2 to 3 materials, for example, destroys both old copies and allocates
                // three empty slots, which the loop below fills.
                if (orgSize != dstSize) {
                    _ReleaseMaterials();
                    _matInstance = new Material[dstSize];
                }

                for (int i = 0; i < dstSize; ++i) {
                    Material mat = _matInstance[i];
                    if (mat == null) {
                        _matInstance[i] = new Material(mat_src);
                        continue;
                    }
                    // A copy with a different shader is replaced. A matching one is refreshed in
                    // place with CopyPropertiesFromMaterial so no new allocation is needed.
                    if (mat.shader != mat_src.shader) {
                        if (mat != null) {
                            Destroy(mat);
                        }
                        _matInstance[i] = new Material(mat_src);
                    } else {
                        mat.CopyPropertiesFromMaterial(mat_src);
                    }
                }
                _meshRenderer.sharedMaterials = _matInstance;
                _matSource = mat_src;
            }

            // Only alpha is reset here; RGB comes later from SetGhostParams.
            _ghostColor.a = 1f;
            gameObject_.SetActive(true);
        }

        /// <summary>
        /// Builds a GameObject with a MeshFilter, a MeshRenderer and an empty mesh for
        /// SetGhostParams to bake into. All ghosts are parented under one root created on first
        /// use.
        /// </summary>
        private static ShadowGhost _New() {
            var gameObject_ = ME.Utils.GameObjectEx.Create("_Ghost");
            var ghost = gameObject_.AddComponent<ShadowGhost>();
            var meshFilter = gameObject_.AddComponent<MeshFilter>();
            var meshRenderer = gameObject_.AddComponent<MeshRenderer>();
            if (_root == null) {
                _root = ME.Utils.GameObjectEx.Create("_GhostRoot_").transform;
            }
            gameObject_.transform.parent = _root;

            var mesh = new Mesh();
			mesh.name = "_ghost";

            ghost._meshRenderer = meshRenderer;
            ghost._mesh = meshFilter.sharedMesh = mesh;

            return ghost;
        }

        /// <summary>
        /// Replaces only RGB and keeps the alpha set by _Reset. BakeMesh copies the renderer's
        /// current pose into the ghost's mesh.
        /// </summary>
        public void SetGhostParams(SkinnedMeshRenderer skinned, Color value, float fadeSpeed) {
            _ghostColor.r = value.r;
            _ghostColor.g = value.g;
            _ghostColor.b = value.b;
            _fadeSpeed = fadeSpeed;
            skinned.BakeMesh(_mesh);
        }
        
        /// <summary>
        /// Unsubscribes before pooling so an inactive ghost no longer reacts to Refreshed.
        /// </summary>
        private void _Delete() {
            if (_represent != null) {
                _represent.Refreshed -= _represent_Refreshed;
                _represent = null;
            }
			this.gameObject.SetActive(false);
			_pool.AddLast(this);
        }
        
        void Update() {
            // With fadeSpeed 3, alpha falls from 1 to 0 in about 1/3 s. Only the first _usedSize
            // material copies are tinted.
            _ghostColor.a -= _fadeSpeed * Time.deltaTime;

            if (_ghostColor.a <= 0f) {
                _Delete();
                return;
            }

            for (int i = 0; i < _usedSize; ++i) {
                Material mat = _matInstance[i];
                if (mat != null) {
                    mat.SetColor(ME.Utils.ShaderEx.TintColorID, _ghostColor);
                }
            }
        }

        /// <summary>
        /// Frees what this ghost owns: the subscription, its material copies and its baked mesh.
        /// </summary>
        void OnDestroy() {
            if (_represent != null) {
                _represent.Refreshed -= _represent_Refreshed;
                _represent = null;
            }

			_ReleaseMaterials();

			if (_mesh != null) {
				GameObject.DestroyImmediate(_mesh);
				_mesh = null;
			}
        }
    }
}
