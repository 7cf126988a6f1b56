/*
 * Plays a sprite-sheet animation on a RawImage by moving its uvRect across an XTile by YTile grid,
 * one tile every interval seconds, either looping or stopping at the last tile.
 */
namespace ME.UI {
	using UnityEngine;
	using UnityEngine.UI;

	public class UguiSheetAnimation : MonoBehaviour {

		public int XTile = 1;
		public int YTile = 1;
		public float interval = 0.05f;
		public int tileCount = 0;
		public bool loop = true;

		float _xRev;
		float _yRev;
		float _timer = 0;
		int _index = 0;
		RawImage _rawImage;

		void Start() {
			if (gameObject == null || !Application.isPlaying) {
				return;
			}
			_rawImage = GetComponent<RawImage>();
			if (_rawImage == null) {
				enabled = false;
				return;
			}
			var tileAll = XTile * YTile;
			// A tileCount of 0, or one larger than the grid, means all tiles are used.
			if (tileCount == 0 || tileCount > tileAll) {
				tileCount = tileAll;
			}
			_xRev = 1f / XTile;
			_yRev = 1f / YTile;
			if (_rawImage != null) {
				_rawImage.uvRect = new Rect(0, 0, _xRev, _yRev);
			} else {
				enabled = false;
			}
		}

		void OnEnable() {
			// Starting at -1 with the timer at 0 makes the first Update show tile 0 at once.
			_index = -1;
			_timer = 0;
		}

		void Update() {
			_timer -= Time.deltaTime;
			if (_timer <= 0) {
				if (_index < tileCount - 1) {
					_index++;
				} else {
					if (loop) {
						_index = 0;
					} else {
						enabled = false;
					}
				}
				_timer = interval;

				// Example with a 4x2 grid and index 5: column 5%4 gives x 0.25, and row
				// (int)(5·0.25)=1 is flipped to y 0, because UV rows count from the bottom.
				_rawImage.uvRect = new Rect(
					(float)(_index % XTile) * _xRev,
					(float)(YTile - 1 - (int)(_index * _xRev)) * _yRev,
					_xRev,
					_yRev);
			}
		}
	}
}
