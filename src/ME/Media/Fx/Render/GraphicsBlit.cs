/*
 * Runs the camera's rendered image through a material built from the assigned shader, with a
 * clamped 0–1 amount passed to it. The material exists only between OnEnable and OnDisable, so an
 * amount set while it is absent is applied when OnEnable creates it.
 */
namespace ME.Media.Fx.Render {
    using UnityEngine;

    [RequireComponent(typeof(Camera))]
    [ExecuteInEditMode]
    public class GraphicsBlit : ImageEffectBase {

        [SerializeField]
        private float _amount;
        public float amount {
            get { return this._amount; }
            set {
                // Clamping first means setting 1.5 stores 1, and setting the stored value again
                // does nothing.
                value = Mathf.Clamp01(value);
                if (this._amount != value) {
                    this._amount = value;
                    // An amount of zero switches the effect off through the base class flag.
                    this.isEnabled = this._amount != 0f;
                    if (this._material != null) {
                        this._material.SetFloat(ME.Utils.ShaderEx.AmountID, this._amount);
                    }
                }
            }
        }

        private Material _material;
        public Shader shader;

        private void Awake() {
            
        }

        void OnEnable() {
            
            // If image effects, render textures or the shader are unsupported, the component turns
            // itself off.
            if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures || this.shader == null || !this.shader.isSupported) {

                this.enabled = false;

            } else {
                
                if (this._material == null) {

                    this._material = new Material(this.shader);
                    // HideAndDontSave keeps the material out of the scene and out of saves, so
                    // OnDisable must destroy it by hand.
                    this._material.hideFlags = HideFlags.HideAndDontSave;

                    this._material.SetFloat(ME.Utils.ShaderEx.AmountID, this._amount);

                }
                
            }
            
        }

        void OnDisable() {
            
            if (this._material != null) {
                
                DestroyImmediate(this._material);
                this._material = null;

            }
            
        }

        private void OnRenderImage(RenderTexture source, RenderTexture destination) {
            
            Graphics.Blit(source, destination, this._material);

        }

    }

}
