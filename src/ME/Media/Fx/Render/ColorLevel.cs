/*
 * Applies a levels adjustment to the camera image in one shader pass, driven by input black, gamma
 * and white and output black and white. The whites default to 255 and the blacks to 0. Each setter
 * stores its value and, if the material exists, sends it to the shader property of the same name.
 * OnEnable creates the material and pushes all five values, so values set while no material exists
 * still take effect. OnDisable destroys the material.
 */
using UnityEngine;

namespace ME.Media.Fx.Render {
	[ExecuteInEditMode]
	[RequireComponent(typeof(Camera))]
	public class ColorLevel : ImageEffectBase {

		Material _material = null;

        public Shader shader;

        /// <summary>
        /// These private backing fields are not serialized, so they start at their defaults on load
        /// and change only through the properties.
        /// </summary>
        float _inBlack = 0.0f;
        public float inBlack {
            get {
                return this._inBlack;
            }
            set {
                // An unchanged value skips the SetFloat call.
                if (this._inBlack != value) {
                    this._inBlack = value;
                    if (this._material != null)
                        this._material.SetFloat("_inBlack", this._inBlack);
                }
            }
        }
        /// <summary>
        /// Gamma defaults to 1.5, and that value is sent to the shader when the material is
        /// created.
        /// </summary>
        float _inGamma = 1.5f;
        public float inGamma {
            get {
                return this._inGamma;
            }
            set {
                if (this._inGamma != value) {
                    this._inGamma = value;
                    if (this._material != null)
                        this._material.SetFloat("_inGamma", this._inGamma);
                }
            }
        }
        float _inWhite = 255f;
        public float inWhite {
            get {
                return this._inWhite;
            }
            set {
                if (this._inWhite != value) {
                    this._inWhite = value;
                    if (this._material != null)
                        this._material.SetFloat("_inWhite", this._inWhite);
                }
            }
        }
        float _outBlack = 0.0f;
        public float outBlack {
            get {
                return this._outBlack;
            }
            set {
                if (this._outBlack != value) {
                    this._outBlack = value;
                    if (this._material != null)
                        this._material.SetFloat("_outBlack", this._outBlack);
                }
            }
        }
        float _outWhite = 255f;
        public float outWhite {
            get {
                return this._outWhite;
            }
            set {
                if (this._outWhite != value) {
                    this._outWhite = value;
                    if (this._material != null)
                        this._material.SetFloat("_outWhite", this._outWhite);
                }
            }
        }

        void OnEnable() {

            // Unsupported platforms, or a missing or unsupported shader, leave the component
            // disabled.
            if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures || this.shader == null || !this.shader.isSupported) {
				this.enabled = false;
			} else if (this._material == null) {
                this._material = new Material(this.shader);
                this._material.hideFlags = HideFlags.HideAndDontSave;
                // All five current values are pushed at creation, because the setters skip the
                // shader while the material is null.
                this._material.SetFloat("_inBlack", this._inBlack);
                this._material.SetFloat("_inGamma", this._inGamma);
                this._material.SetFloat("_inWhite", this._inWhite);
                this._material.SetFloat("_outBlack", this._outBlack);
                this._material.SetFloat("_outWhite", this._outWhite);
            }

        }

        void OnDisable() {
            if (this._material != null) {
				DestroyImmediate(this._material);
                this._material = null;
            }
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination) {
            // The whole image passes through the material's shader in a single blit.
            Graphics.Blit(source, destination, this._material);
		}

	}

}
