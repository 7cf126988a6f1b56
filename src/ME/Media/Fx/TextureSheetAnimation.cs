/*
 * Steps a renderer's material through the tiles of an XTile by YTile sprite sheet, one tile every
 * interval seconds. Start sizes the texture scale to one tile. OnEnable restarts before the first
 * tile and shows the renderer. Update moves the offset each time the timer runs out, then wraps or
 * stops after tileCount tiles.
 */
using UnityEngine;

namespace ME.Media.Fx {
    public class TextureSheetAnimation : MonoBehaviour {

        public int XTile = 1;

        public int YTile = 1;

        public float interval = 5f / 100;

        public bool loop = true;

        public int tileCount;

        public bool forceShared;

        private float _xRev;

        private float _yRev;

        private float _timer;

        private int _index = 0;

        private Material _material;

        void Start() {
            
            if (this.gameObject == null || !Application.isPlaying) return;

            int div = this.XTile * this.YTile;
            // A count of zero or one that is too large means every tile, so 4 by 2 gives 8.
            if( this.tileCount == 0 || this.tileCount > div ) {

                this.tileCount = div;

            }

            this._xRev = 1f / this.XTile;
            this._yRev = 1f / this.YTile;

            // With forceShared, every renderer using the shared material animates together;
            // otherwise this renderer gets its own copy.
            this._material = (this.forceShared == true ? this.GetComponent<Renderer>().sharedMaterial : this.GetComponent<Renderer>().material);
            if( this._material != null ) {

                this._material.mainTextureScale = new Vector2( this._xRev, this._yRev );
                
            } else {
                
                this.enabled = false;

            }

        }

        void OnEnable() {

            // Starting at -1 with a zero timer makes the first Update show tile 0 at once.
            this._index = -1;
            this._timer = 0;
            this.GetComponent<Renderer>().enabled = true;

        }

        void OnDisable() {

            this.GetComponent<Renderer>().enabled = false;

        }

        void Update() {
            
            this._timer -= Time.deltaTime;

            if( this._timer <= 0 ) {

                if( this._index < this.tileCount - 1 ) {

                    ++this._index;

                } else {

                    if( this.loop == true )  {

                        this._index = 0;

                    } else {

                        // A non-looping run stops here, and OnDisable then hides the renderer.
                        this.enabled = false;

                    }

                }

                this._timer = this.interval;

                // Tiles count left to right from the top row: with XTile 4 and YTile 2, tile 5
                // gives x 0.25 and row 1, so y is (2-1-1)*0.5 = 0.
                this._material.mainTextureOffset = new Vector2( this._index % this.XTile * this._xRev, (this.YTile - 1 - (int)(this._index * this._xRev)) * this._yRev );

            }

        }

    }
}
