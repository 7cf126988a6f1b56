/*
 * Shows one fixed tile of an XTile by YTile sprite sheet, chosen by index, on the renderer's own
 * material copy.
 */
using UnityEngine;

namespace ME.Media.Fx {
    public class TextureSheetApply : MonoBehaviour {

        public int XTile = 1;

        public int YTile = 1;

        public float index = 0f;

        private float _xRev;

        private float _yRev;

        /// <summary>
        /// Starting at -1 forces the first Update to apply a tile.
        /// </summary>
        private float _index = -1f;

        private Material _material;

        void Start() {
            
            if (this.gameObject == null || !Application.isPlaying) return;
            
            this._xRev = 1f / this.XTile;
            this._yRev = 1f / this.YTile;

            this._material = this.GetComponent<Renderer>().material;
            if( this._material != null ) {

                this._material.mainTextureScale = new Vector2( this._xRev, this._yRev );
                
            } else {
                
                this.enabled = false;

            }

        }
        
        void Update() {

            if (this._index != this.index) {

                this._index = this.index;

                // The index is truncated, so 2.7 shows tile 2; the column is index mod XTile, and
                // rows count from the top.
                this._material.mainTextureOffset = new Vector2( (int)this._index % this.XTile * this._xRev, (this.YTile - 1 - (int)((int)this._index * this._xRev)) * this._yRev );

            }
            
        }

    }
}
