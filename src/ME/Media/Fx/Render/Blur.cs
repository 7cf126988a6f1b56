/*
 * Blurs the camera image with one material shared by all enabled Blur components. A static
 * reference count tracks the users, and the material is destroyed when the count returns to zero.
 * Each iteration runs a vertical and then a horizontal shader pass at full resolution, passing
 * results back and forth through temporary textures. The sample offset grows by one with each
 * iteration.
 */
using UnityEngine;
using System;

namespace ME.Media.Fx.Render {

	[ExecuteInEditMode]
	[RequireComponent(typeof(Camera))]
	public class Blur : ImageEffectBase {

		[Range(0,4)]
		public int blurIterations = 2;

		[Range(0,5)]
		public float blurSize = 3.0f;

        public Shader shader;

		/// <summary>
		/// Static, so it is shared by every Blur instance along with _material.
		/// </summary>
		static int _ref;
		static Material _material;

		void Awake() {}

		void OnEnable() {

            // Uses the hidden blur shader found by name when none is assigned.
            if (this.shader == null)
            	this.shader = Shader.Find("Hidden/ME/Fx/FastBlur");
            
			if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures || !this.shader || !this.shader.isSupported) {
				this.enabled = false;
			} else {
                _ref++;
                if (_material == null) {
                    _material = new Material(this.shader);
                    _material.hideFlags = HideFlags.HideAndDontSave;
                }
            }

		}

		void OnDisable() {
            _ref--;
            if (_ref == 0) {
				if (_material != null) {
				   DestroyImmediate(_material);
				   _material = null;
				}
			}
		}

		void OnRenderImage(RenderTexture source, RenderTexture destination) {

            // Without a material the image is copied through unblurred.
            if (_material == null) {
                Graphics.Blit(source, destination);
                return;
            }
            
			int rtW = source.width;
			int rtH = source.height;

            _material.SetVector(ME.Utils.ShaderEx.ParameterID, new Vector4(this.blurSize, -this.blurSize, 0f, 0f));
            source.filterMode = FilterMode.Bilinear;

			// blur the source.
			RenderTexture tmp = RenderTexture.GetTemporary( rtW, rtH, 0, source.format );
			tmp.filterMode = FilterMode.Bilinear;
			Graphics.Blit( source, tmp );

			// With blurIterations 0 the source is only copied through tmp to the destination. With
			// blurSize 3 and 2 iterations, the offsets are 3 and then 4.
			for(int i = 0; i < this.blurIterations; ++i)
			{
			    float iterationOffs = (i*1.0f);
                _material.SetVector(ME.Utils.ShaderEx.ParameterID, new Vector4(this.blurSize + iterationOffs, -this.blurSize - iterationOffs, 0f, 0f));

				// vertical blur
				RenderTexture tmp2 = RenderTexture.GetTemporary( rtW, rtH, 0, source.format );
				tmp2.filterMode = FilterMode.Bilinear;
				Graphics.Blit( tmp, tmp2, _material, 0 );
				// The previous temporary is released once the next pass has read it, leaving one
				// held texture at the end of each step.
				RenderTexture.ReleaseTemporary( tmp );
				tmp = tmp2;

				// horizontal blur
				tmp2 = RenderTexture.GetTemporary( rtW, rtH, 0, source.format );
				tmp2.filterMode = FilterMode.Bilinear;
				Graphics.Blit( tmp, tmp2, _material, 1 );
				RenderTexture.ReleaseTemporary( tmp );
				tmp = tmp2;
			}
			
			Graphics.Blit( tmp, destination);

			RenderTexture.ReleaseTemporary( tmp );
		}

	}

}
