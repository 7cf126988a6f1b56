/*
 * Fills this object's material texture each frame with a camera render that leaves out the
 * object's own layer. OnEnable creates the render texture and assigns it as _MainTex on the
 * renderer's material, using the main camera when no pickCamera is set. Update renders the camera
 * into the texture once per frame and then restores the camera's mask and target. OnDisable
 * destroys the texture when the counter is back at zero.
 */
using UnityEngine;

namespace ME.Fx {
    [RequireComponent(typeof(Renderer))]
    public class RenderDistort : MonoBehaviour {

        /// <summary>
        /// Enables minus disables on this component; the texture is destroyed only when this
        /// reaches zero.
        /// </summary>
        int _refCount = 0;
        public Camera pickCamera;
        public int size = 256;
        public int depth = 16;
        int _renderFrame;
        private RenderTexture _renderTexture;

        void OnEnable() {
            this._refCount++;

            var rend = GetComponent<Renderer>();
            var mat = rend.material;

            if (this.pickCamera == null) this.pickCamera = UnityEngine.Camera.main;

            if (mat != null) {

                if (this._renderTexture == null) {
                    // A square texture of size by size pixels, e.g. 256 by 256 by default, with
                    // depth bits of depth buffer.
                    this._renderTexture = new RenderTexture(this.size, this.size, this.depth);
                    this._renderTexture.anisoLevel = 0;
                    this._renderTexture.name = "RT";
                    this._renderTexture.DiscardContents();
                }

                // Sets the texture on this renderer's own material copy, not on the shared asset.
                mat.SetTexture("_MainTex", this._renderTexture);

            }

        }

        void OnDisable() {
            this._refCount--;

            if (this._refCount == 0) {

                if (this._renderTexture != null) {
                    Destroy(this._renderTexture);
                    this._renderTexture = null;
                }

            }

        }

        void Update() {

            int frame = Time.frameCount;
            // If we havent rendererd for this frame, and we have a camera to render with
            if (this._renderFrame != frame && this.pickCamera != null) {

                var oldCullingMask = this.pickCamera.cullingMask; var oldTarget = this.pickCamera.targetTexture;

                // The frame is marked before rendering, so a repeated call within the same frame
                // is skipped.
                this._renderFrame = frame;

                // Render camera output
                this.pickCamera.cullingMask &= ~(1 << (this.gameObject.layer & 31));

                // This object's layer bit was cleared just above, so the object does not appear in
                // its own texture; mask and target are restored right after Render.
                this.pickCamera.targetTexture = this._renderTexture;
                this.pickCamera.Render();
                this.pickCamera.targetTexture = oldTarget;
                    
                this.pickCamera.cullingMask = oldCullingMask;

            }

        }

    }

}
