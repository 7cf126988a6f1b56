/*
 * Freezes the current 3D scene into a texture shown on the attached UITexture. On enable it
 * renders the 3D camera once into a static scene texture, disables that camera, copies the image
 * into a per-instance texture and renders the 2D camera on top. Both renders enable a Blur on the
 * camera. A static counter lets several instances share one scene capture. The last one to disable
 * frees the scene texture and turns the 3D camera back on.
 */
using UnityEngine;

namespace ME.Media.Fx.Render {

    [RequireComponent(typeof(UITexture))]
    public class CaptureService : MonoBehaviour {

        public const int blurIterations = 3;
        public const float blurSize = 1.0f;

        private int _textureSize;

        /// <summary>
        /// Number of enabled instances. Only the first one captures the scene; later ones reuse
        /// _sceneRT.
        /// </summary>
        static int _USING;

        RenderTexture _finalRT;
        static RenderTexture _sceneRT;
        UITexture _uiTexture;

        /// <summary>
        /// Reuses or adds a Blur on the camera and configures it with the class constants. Render
        /// turns it off again after drawing.
        /// </summary>
        private Blur GetBlur(Camera cam) {
            Blur blur = cam.GetComponent<Blur>();
            if (blur == null) blur = cam.gameObject.AddComponent<Blur>();
            blur.blurIterations = blurIterations;
            blur.blurSize = blurSize;
            blur.enabled = true;
            return blur;
        }

        /// <summary>
        /// Enables the camera and redirects it to rt for one manual render, then restores its
        /// target and enabled state. This keeps the live view unchanged apart from the blur, which
        /// is disabled afterwards.
        /// </summary>
        void Render(Camera cam, RenderTexture rt) {
            if (cam == null) return;

            var blur = GetBlur(cam);
            var old_enableCamera = cam.enabled;
            var old_rt = cam.targetTexture;

            cam.enabled = true;
            cam.targetTexture = rt;
            cam.Render();
            cam.targetTexture = old_rt;

            cam.enabled = old_enableCamera;
            if (blur != null) {
                blur.enabled = false;
            }
        }


        void Render() {
            if (_USING == 0) {
                var cam = GameInstance.cam3d;
                // A size of 0 means the camera's full pixel size. Otherwise the height is
                // _textureSize and the width follows the aspect ratio, so 512 at 16:9 gives
                // 910x512.
                if (_textureSize != 0) {
                    _sceneRT = new RenderTexture((int)(_textureSize * cam.aspect), _textureSize, 0);
                }
                else {
                    _sceneRT = new RenderTexture(cam.pixelWidth, cam.pixelHeight, 0);
                }
                _sceneRT.name = "Scene";
                _sceneRT.anisoLevel = 0;
                _sceneRT.filterMode = FilterMode.Point;

                Render(cam, _sceneRT);
                // The 3D camera stays off while captures are active, because the frozen image
                // stands in for it.
                cam.enabled = false;
            }

            // Created once per instance, with the size and sampling of the scene texture.
            if (_finalRT == null)
            {
                _finalRT = new RenderTexture(_sceneRT.width, _sceneRT.height, 0);
                _finalRT.name = "Capture";
                _finalRT.anisoLevel = _sceneRT.anisoLevel;
                _finalRT.filterMode = _sceneRT.filterMode;
                _finalRT.MarkRestoreExpected();
            }
            Graphics.Blit(_sceneRT, _finalRT);

            // The 2D camera draws over the copied scene in the same texture.
            Render(GameInstance.cam2d, _finalRT);
        }

        private void Awake() {
            _uiTexture = GetComponent<UITexture>();
            _uiTexture.shader = Shader.Find("ME/UI/Texture");
        }

        private void OnEnable() {
            if (_uiTexture != null) {
                // Render runs between these two global color writes: zeroed during the capture,
                // white with full alpha after it.
                Shader.SetGlobalColor("_ME_UIColor", new Color(0f, 0f, 0f, 0f));
                Render();
                _uiTexture.mainTexture = _finalRT;
                _uiTexture.enabled = true;

                // Incremented after Render, so the first instance sees 0 and performs the scene
                // capture.
                _USING++;
                Shader.SetGlobalColor("_ME_UIColor", new Color(1f, 1f, 1f, 1f));
            }
        }

        void OnDisable() {
            // The last instance to disable destroys the shared scene texture and re-enables the 3D
            // camera. Each instance always frees its own capture texture.
            _USING--;
            if (_USING == 0) {
                if (_sceneRT != null) {
                    DestroyImmediate(_sceneRT);
                    _sceneRT = null;
                }

                var cam = GameInstance.cam3d;
                if (cam != null) {
                    cam.enabled = true;
                    cam = null;
                }
            }

            if (_uiTexture != null) {
                _uiTexture.mainTexture = null;
            }

            if (_finalRT != null) {
                DestroyImmediate(_finalRT);
                _finalRT = null;
            }
        }
    }
}
