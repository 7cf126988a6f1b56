/*
 * Eases the sibling PlanetRepresent's tileSize from fromSize toward toSize every frame, then snaps
 * it to toSize and removes this component once within 0.01.
 */
using UnityEngine;

namespace ME.Scene {
    public class PlanetRepresentTileSizer : MonoBehaviour {

        private PlanetRepresent _repr;
        public float fromSize = 0.1f;
        public float toSize = 1f;

        void Start () {
            this._repr = this.GetComponent<PlanetRepresent>();
            this._repr.tileSize = this.fromSize;
        }

        void Update () {

            // Each frame closes deltaTime*2 of the remaining gap (about 3% at 60 fps), so it never
            // lands exactly on toSize; hence the snap below.
            this._repr.tileSize = Mathf.Lerp(this._repr.tileSize, this.toSize, Time.deltaTime * 2f);
            if (Mathf.Abs(this._repr.tileSize - this.toSize) < 0.01f) {
                this._repr.tileSize = this.toSize;
                // Removes only this component, not the GameObject.
                Destroy(this);
            }

        }

    }
}
