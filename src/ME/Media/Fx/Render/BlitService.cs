/*
 * Copies each frame of the main camera's image into an offscreen texture and passes the image on
 * unchanged. GetInstance finds or adds the component on the main camera. The component starts
 * disabled and is enabled while AddReference calls outnumber RemoveReference calls. OnEnable
 * creates the offscreen texture and OnDisable destroys it, so renderTexture is null while nothing
 * holds a reference.
 */
using UnityEngine;

namespace ME.Media.Fx.Render {

	[RequireComponent(typeof(Camera))]
	public class BlitService : ImageEffectBase {

        public int size = 256;
        public int depth = 16;
        private int _refCount = 0;
        private RenderTexture _renderTexture = null;

        public RenderTexture renderTexture { get { return this._renderTexture; } }

	    public static BlitService GetInstance() {

            var cam = Camera.main;
            if (cam != null) { var service = cam.GetComponent<BlitService>(); return service != null ? service : cam.gameObject.AddComponent<BlitService>(); }

            // Returns null when there is no main camera.
            return null;

	    }

		void Awake() {
		    // Starts off, so no texture exists until the first AddReference.
		    this.enabled = false;
		}

		public void AddReference() {
            this._refCount++;
		    this.enabled = true;
		}

		public void RemoveReference() {
		    this._refCount--;
            // Only exactly zero disables; e.g. two adds followed by two removes turn it off.
            if (this._refCount == 0) {
                this.enabled = false;
            }
		}

	    void OnEnable() {
		
			// Without image effect or render texture support the component stays disabled, even
			// while referenced.
			if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures) {
				this.enabled = false;
				return;
			}
		    
            this._renderTexture = new RenderTexture(this.size, this.size, this.depth);
            this._renderTexture.anisoLevel = 0;
            this._renderTexture.name = "Offscreen";
		    this._renderTexture.DiscardContents();
		    
		}

        void OnDisable() {
            if (this._renderTexture != null) {
                Destroy(this._renderTexture);
                this._renderTexture = null;
            }
        }

		void OnRenderImage(RenderTexture source, RenderTexture destination) {

            // Discarding first tells the GPU the old contents need not be kept before the blit
            // overwrites them.
            this._renderTexture.DiscardContents();
            // The source is stretched to the square offscreen size, e.g. 256 by 256, whatever the
            // screen size.
            Graphics.Blit(source, this._renderTexture);
            Graphics.Blit(source, destination);
            
        }

	}

}
