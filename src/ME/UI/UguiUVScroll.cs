/*
 * Scrolls the texture offset of the Graphic's material each frame by USpeed and VSpeed per second,
 * through the _ScaleAndOffset shader vector.
 */
namespace ME.UI {
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary> UI贴图UV滚动效果 </summary>
	public class UguiUVScroll : MonoBehaviour {

		public float USpeed;
		public float VSpeed;

		Graphic _graphic;
		Material _material;
		/// <summary>
		/// xy act as the scale and zw as the offset; the offset also starts at 1.
		/// </summary>
		Vector4 _scaleAndOffset = Vector4.one;

		private void Start() {
			_graphic = GetComponent<Graphic>();
			if (_graphic == null) {
				Debug.LogError("UVScroll.找不到Graphic");
				Destroy(this);
				return;
			}
			// The material is fetched once, so later material changes on the Graphic are not
			// followed.
			_material = _graphic.material;
		}

		private void Update() {
			if (USpeed != 0 || VSpeed != 0) {
				//更新ScaleAndOffset
				_scaleAndOffset.z += USpeed * Time.deltaTime;
				// Keeps the offset within about -1 to 1: 1.02 becomes 0.02, so the value never
				// grows without bound.
				if (_scaleAndOffset.z > 1) {
					_scaleAndOffset.z -= 1;
				} else if (_scaleAndOffset.z < -1) {
					_scaleAndOffset.z += 1;
				}
				_scaleAndOffset.w += VSpeed * Time.deltaTime;
				if (_scaleAndOffset.w > 1) {
					_scaleAndOffset.w -= 1;
				} else if (_scaleAndOffset.w < -1) {
					_scaleAndOffset.w += 1;
				}
				_material.SetVector("_ScaleAndOffset", _scaleAndOffset);
			}
		}
	}
}
