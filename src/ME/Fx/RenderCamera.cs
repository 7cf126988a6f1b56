/*
 * Renders up to two cameras each frame into one render texture sized from a UI RawImage, and shows
 * that texture on the image. OnEnable creates the texture and OnDisable destroys it, so the
 * texture exists only while the component is enabled. In Update, sCamera renders first and
 * theCamera second into the same target. Each camera renders with this object's layer masked out
 * and with this component's clear flags. Afterwards each camera gets back its own culling mask,
 * target and clear flags, so its normal rendering is unaffected.
 */
using UnityEngine;

namespace ME.Fx {
    public class RenderCamera : MonoBehaviour {

        /// <summary>
        /// Depth buffer bits passed to the RenderTexture constructor.
        /// </summary>
        public int depth = 16;
        /// <summary>
        /// Clear flags given to both cameras only for the length of their manual Render call.
        /// </summary>
        public CameraClearFlags clearFlags;
        public Camera theCamera;
        public Camera sCamera;
        public UnityEngine.UI.RawImage theTexture;
        private int _renderFrame;
        RenderTexture _renderTexture;

        public void OnEnable() {
            if (this._renderTexture == null && this.theCamera != null) {
                // Width and height come from the RawImage's sizeDelta, truncated to whole pixels;
                // e.g. a 200.7 by 100.2 size gives a 200 by 100 texture.
                this._renderTexture = new RenderTexture((int)this.theTexture.rectTransform.sizeDelta.x, (int)this.theTexture.rectTransform.sizeDelta.y, this.depth);
                this._renderTexture.anisoLevel = 0;
                this._renderTexture.name = "RT";
                this._renderTexture.filterMode = FilterMode.Bilinear;
                this._renderTexture.DiscardContents();

                if (this.theTexture != null) {
                    this.theTexture.texture = this._renderTexture;
                }
            }
        }

        public void OnDisable() {
            if (this._renderTexture != null) {
                Destroy(this._renderTexture);
                this._renderTexture = null;
                if (this.theTexture != null) {
                    this.theTexture.texture = null;
                }
            }
        }

        void Update() {

            // Comparing Time.frameCount with the stored frame keeps the cameras from rendering
            // more than once per frame.
            int frame = Time.frameCount;
            // If we havent rendererd for this frame, and we have a camera to render with
            if (this._renderFrame != frame) {

                if (this.sCamera != null && this.sCamera.enabled == true) {

                    // Mask, target and clear flags are saved here so they can be restored once the
                    // manual render is done.
                    var oldCullingMask = this.sCamera.cullingMask; var oldTarget = this.sCamera.targetTexture; var clearFlags = this.sCamera.clearFlags;

                    // The frame is marked only inside the enabled check, so a frame counts as
                    // rendered only when a camera actually renders. In the mask line below, layer
                    // & 31 keeps the shift within 0 to 31; e.g. layer 5 clears bit 1<<5, which
                    // leaves this object's own layer out of the render.
                    this._renderFrame = frame;

                    // Render camera output
                    this.sCamera.cullingMask &= ~(1 << (this.gameObject.layer & 31));

                    this.sCamera.targetTexture = this._renderTexture;
                    this.sCamera.clearFlags = this.clearFlags;
                    this.sCamera.Render();
                    // Each setting is put back right after Render, so the camera's regular frame
                    // rendering is unaffected.
                    this.sCamera.clearFlags = clearFlags;
                    this.sCamera.targetTexture = oldTarget;

                    this.sCamera.cullingMask = oldCullingMask;

                }

                // theCamera renders after sCamera into the same texture, so its output lands over
                // whatever sCamera wrote, subject to the clear flags.
                if (this.theCamera != null && this.theCamera.enabled == true) {

                    var oldCullingMask = this.theCamera.cullingMask; var oldTarget = this.theCamera.targetTexture; var clearFlags = this.theCamera.clearFlags;

                    this._renderFrame = frame;

                    // Render camera output
                    this.theCamera.cullingMask &= ~(1 << (this.gameObject.layer & 31));

                    this.theCamera.targetTexture = this._renderTexture;
                    this.theCamera.clearFlags = this.clearFlags;
                    this.theCamera.Render();
                    this.theCamera.clearFlags = clearFlags;
                    this.theCamera.targetTexture = oldTarget;

                    this.theCamera.cullingMask = oldCullingMask;

                }

            }

        }

    }

}
