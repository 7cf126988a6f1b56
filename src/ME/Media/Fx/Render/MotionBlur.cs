/*
 * Motion blur by accumulation. A persistent texture holds a blend of past frames, each frame
 * blends the current image into it through the material, and that texture is shown. blurAmount is
 * clamped to 0 to 0.92, sets _AccumOrig to 1 minus itself, and turns the effect off through
 * isEnabled when it is zero.
 */
using UnityEngine;

namespace ME.Media.Fx.Render {
	[RequireComponent(typeof(Camera))]
	public class MotionBlur : ImageEffectBase {

        public Shader shader;

		float _blurAmount;
		RenderTexture _accumTexture;
        Material _material;
	    public float blurAmount
	    {
	        get {
                return this._blurAmount;
	        }
	        set
	        {
	            // e.g. 0.5 sets _AccumOrig to 0.5, while 1 is clamped to 0.92, which gives 0.08.
	            value = Mathf.Clamp(value, 0.0f, 0.92f);
                if (this._blurAmount != value) {
	                this._blurAmount = value;
	                this.isEnabled = (this._blurAmount != 0);
	                if (this._material != null)
	                    this._material.SetFloat("_AccumOrig", 1.0f - this._blurAmount);
	            }

	        }
	    }

		void OnEnable() {

			if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures || !this.shader || !this.shader.isSupported) {
				this.enabled = false;
			} else if (this._material == null) {
				this._material = new Material(this.shader);
				this._material.hideFlags = HideFlags.HideAndDontSave;
				this._material.SetFloat("_AccumOrig", 1.0f - this._blurAmount);
			}

		}

		void OnDisable() {
			if (this._material != null) 
				DestroyImmediate(this._material);
			if (this._accumTexture != null)
				DestroyImmediate(this._accumTexture);
			this._accumTexture = null;
			this._material = null;
		}

		void OnRenderImage (RenderTexture source, RenderTexture destination) {
			// The accumulation texture is rebuilt when it is missing or the screen size changes,
			// and it is seeded with the current frame so the first blend starts from that frame.
			if (this._accumTexture == null || this._accumTexture.width != source.width || this._accumTexture.height != source.height) {
				DestroyImmediate(this._accumTexture);
				this._accumTexture = new RenderTexture(source.width, source.height, 0);
				this._accumTexture.hideFlags = HideFlags.HideAndDontSave;

				this._material.mainTexture = this._accumTexture;
				Graphics.Blit(source, this._accumTexture);
			}

			// MarkRestoreExpected signals that the texture is rendered into without being cleared,
			// because its previous contents are meant to be kept.
			this._accumTexture.MarkRestoreExpected();
			Graphics.Blit(source, this._accumTexture, this._material);
			Graphics.Blit(this._accumTexture, destination);
		}

	}

}
