/*
 * Shows a blurred snapshot of the screen in a RawImage. On enable it hides the image, waits a
 * frame, and renders the 3D camera with blur into a static scene texture. It then turns that
 * camera off, copies the texture into its own one, and renders the UI camera on top. A static
 * counter shared by all instances lets later instances reuse the scene texture. The last instance
 * to disable frees it and turns the 3D camera back on.
 */
namespace ME.UI {
	using System.Collections;
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using ME.Media.Fx.Render;

	[RequireComponent(typeof(RawImage))]
	public class UguiCaptureService : MonoBehaviour {

		public const int blurIterations = 2;
		public const float blurSize = 2f;
		int _textureSize = 0;
		/// <summary>
		/// Counts instances whose capture has finished; only these may release the shared scene
		/// texture.
		/// </summary>
		static int _USING = 0;
		RenderTexture _finalRT = null;
		static RenderTexture _sceneRT = null;
		RawImage _sprite;
		bool _counted = false;

		/// <summary>
		/// Reuses a Blur already on the camera or adds one, and enables it for a single render;
		/// Render switches it off again afterwards.
		/// </summary>
		Blur GetBlur(Camera cam) {
			var comp = cam.GetComponent<Blur>();
			if (comp == null) {
				comp = cam.gameObject.AddComponent<Blur>();
			}
			comp.blurIterations = blurIterations;
			comp.blurSize = blurSize;
			comp.enabled = true;
			return comp;
		}

		void Render(Camera cam, RenderTexture rt) {
			try {
				if (cam != null) {
					var blur = GetBlur(cam);

					// The camera's enabled flag and target are restored after the forced render,
					// so its normal output is left unchanged.
					var originEnable = cam.enabled;
					var originRT = cam.targetTexture;

					cam.enabled = true;
					cam.targetTexture = rt;
					cam.Render();

					cam.targetTexture = originRT;
					cam.enabled = originEnable;

					if (blur != null) {
						blur.enabled = false;
					}
				}
			} catch (Exception exception) {
				Debug.LogError(exception);
			}

		}

		void Render() {
			// Only the first active instance renders the scene. Example: _textureSize 512 with
			// aspect 1.5 gives a 768x512 texture, and 0 uses the camera's pixel size.
			if (_USING == 0) {
				var mainCam = GameInstance.cam3d;
				if (_textureSize != 0) {
					_sceneRT = new RenderTexture((int)((float)_textureSize * mainCam.aspect), _textureSize, 0);
				} else {
					_sceneRT = new RenderTexture(mainCam.pixelWidth, mainCam.pixelHeight, 0);
				}
				_sceneRT.name = "Scene";
				_sceneRT.anisoLevel = 0;
				_sceneRT.filterMode = FilterMode.Point;
				Render(mainCam, _sceneRT);
				// The 3D camera stays off while any capture is shown, so later instances reuse the
				// frozen texture.
				mainCam.enabled = false;
			}

			if (_finalRT == null) {
				_finalRT = new RenderTexture(_sceneRT.width, _sceneRT.height, 0);
				_finalRT.name = "Capture";
				_finalRT.anisoLevel = _sceneRT.anisoLevel;
				_finalRT.filterMode = _sceneRT.filterMode;
				_finalRT.MarkRestoreExpected();
			}
			// The copy lets the UI camera draw into this instance's texture while the shared scene
			// texture stays untouched.
			Graphics.Blit(_sceneRT, _finalRT);

			var uiCam = GameInstance.cam2d;
			Render(uiCam, _finalRT);
		}

		private void Awake() {
			_sprite = GetComponent<RawImage>();
		}

		private void OnEnable() {
			StartCoroutine(_Render());
		}

		IEnumerator _Render() {
			if (_sprite != null) {
				// The image is off during rendering, so the UI camera cannot draw this image into
				// its own capture.
				_sprite.enabled = false;
				yield return 1;

				// The global UI colour is transparent during the capture and set back to opaque
				// white once it is done.
				Shader.SetGlobalColor("_ME_UIColor", new Color(0, 0, 0, 0));

				Render();

				_sprite.texture = _finalRT;

				_USING++;
				_counted = true;

				Shader.SetGlobalColor("_ME_UIColor", new Color(1f, 1f, 1f, 1f));

				_sprite.enabled = true;
			}

		}

		private void OnDisable() {
			StopAllCoroutines();
			// _counted pairs each decrement with an increment; an instance disabled before its
			// coroutine finished never added to the counter.
			if (_counted) {
				_counted = false;
				_USING--;
			}
			if (_USING == 0) {
				if (_sceneRT != null) {
					DestroyImmediate(_sceneRT);
					_sceneRT = null;
				}

				var mainCam = GameInstance.cam3d;
				if (mainCam != null) {
					mainCam.enabled = true;
				}
			}

			if (_sprite != null) {
				_sprite.texture = null;
			}

			if (_finalRT != null) {
				DestroyImmediate(_finalRT);
				_finalRT = null;
			}
		}
	}
}
