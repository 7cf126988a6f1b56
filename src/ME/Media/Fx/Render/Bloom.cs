/*
 * Bloom image effect for a camera. At a quarter of the screen size, shader pass 1 extracts the
 * bright parts, passes 2 and 3 blur them, and pass 0 combines the result with the full image. The
 * three settings are packed into one vector parameter (half the blur size, 0, threshold,
 * intensity). That vector is set when OnEnable creates the material and again whenever a setter
 * changes a value. Setting intensity to zero turns the effect off through isEnabled.
 */
using UnityEngine;

namespace ME.Media.Fx.Render {
	[ExecuteInEditMode]
	[RequireComponent(typeof(Camera))]
	public class Bloom : ImageEffectBase {

		[SerializeField] float _threshhold = 0.25f;
		[SerializeField] float _intensity = 0.75f;
		[SerializeField] float _blurSize = 1.0f;

        public float threshhold {
            get {
                return this._threshhold;
            }
            set {
                if (this._threshhold != value) {
                    this._threshhold = value;
                    if (this._material != null)
                        this._material.SetVector(ME.Utils.ShaderEx.ParameterID, new Vector4(this._blurSize * 0.5f, 0f, this._threshhold, this._intensity));
                }
            }
        }

        public float intensity {
            get {
                return this._intensity;
            }
            set {
                // Clamping happens before the comparison; e.g. setting 3 stores 2.5, and setting
                // -1 stores 0, which also disables the effect.
                value = Mathf.Clamp(value, 0f, 2.5f);
                if (this._intensity != value) {
	                this._intensity = value;
                    this.isEnabled = (this._intensity != 0);
                    if (this._material != null)
                        this._material.SetVector(ME.Utils.ShaderEx.ParameterID, new Vector4(this._blurSize * 0.5f, 0f, this._threshhold, this._intensity));
                }
            }
        }

        public float blurSize {
            get {
                return this._blurSize;
            }
            set {
                if (this._blurSize != value) {
                    this._blurSize = value;
                    if (this._material != null)
                        this._material.SetVector(ME.Utils.ShaderEx.ParameterID, new Vector4(this._blurSize * 0.5f, 0f, this._threshhold, this._intensity));
                }
            }
        }

        public Shader shader;

        Material _material;
        
        void Awake() {}

		void OnEnable() {

            // A missing or unsupported shader leaves the effect disabled instead of creating a
            // material.
            if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures || this.shader == null || !this.shader.isSupported) {
				this.enabled = false;
			} else if (this._material == null) {
                this._material = new Material(this.shader);
                // HideAndDontSave keeps this runtime material out of the hierarchy and out of
                // saved scenes, so OnDisable has to destroy it explicitly.
                this._material.hideFlags = HideFlags.HideAndDontSave;
                this._material.SetVector(ME.Utils.ShaderEx.ParameterID, new Vector4(this._blurSize * 0.5f, 0f, this._threshhold, this._intensity));
            }

        }

        void OnDisable() {
            if (this._material != null) {
				DestroyImmediate(this._material);
                this._material = null;
            }
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination) {
            
            // need to reassign in case material assets lost
            if (this._material.HasProperty(ME.Utils.ShaderEx.ParameterID) == false) {
                // Disabling and then enabling rebuilds the material and pushes the current
                // parameter vector again.
                this.OnDisable();
                this.OnEnable();
            }
            
            // Quarter resolution, truncated; e.g. 1920 by 1080 gives 480 by 270 working textures.
            int rtW = (int)(source.width * 0.25f);
			int rtH = (int)(source.height * 0.25f);
			RenderTexture tmp = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);

			Graphics.Blit (source, tmp, this._material, 1);

			RenderTexture tmp2 = RenderTexture.GetTemporary (rtW, rtH, 0, source.format);
			Graphics.Blit (tmp, tmp2, this._material, 2);
			// Each temporary is released as soon as the next pass has read it, so only the latest
			// blurred texture stays held.
			RenderTexture.ReleaseTemporary (tmp);
			tmp = tmp2;

			tmp2 = RenderTexture.GetTemporary (rtW, rtH, 0, source.format);
			Graphics.Blit (tmp, tmp2, this._material, 3);
			RenderTexture.ReleaseTemporary (tmp);
			tmp = tmp2;

			// The blurred bright texture is bound as the bloom texture for the final combine pass
			// and is released after it.
			this._material.SetTexture(ME.Utils.ShaderEx.BloomID, tmp);
			Graphics.Blit (source, destination, this._material, 0);

			RenderTexture.ReleaseTemporary (tmp);
		}

	}

}
