/*
 * On Awake, instantiates the prefab, if set, and passes it with this transform to
 * TransformEx.Normalize.
 */
using UnityEngine;
using ME.Utils;

namespace ME.Entity {
	
public class PlanetBitmapLoader : MonoBehaviour {

	public	GameObject prefab;

	private void Awake() {
        if (prefab != null) {
            TransformEx.Normalize(Object.Instantiate<GameObject>(prefab), this.transform);
        }
	}
}

}// EOF namespace
