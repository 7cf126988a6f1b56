/*
 * Keeps a world-space health bar and spell bar over a PlanetSoldier, moved and scaled each frame
 * and turned to match the 3D camera. Setup binds the soldier, tints the health fill and sets both
 * bars at once to their starting values. SetProgress then sets a new health target that Update
 * eases toward, while the spell bar changes at once. Update does nothing until Setup has bound a
 * soldier, and OnDisable unbinds it, so a disabled HUD must go through Setup again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ME.Entity
{
    public class SoldierHUD : MonoBehaviour
    {
        private PlanetSoldier _who = null;
        private float _height = 0f;
        private float _scale = 0f;
        private Transform _transform;
        private Transform _theCamera;
        public Slider hpSlider;
        public Image hpSprite;
        private bool _hp_refresh = false;
        /// <summary>
        /// _hp_t is the health target and _hp_c the value on screen; they differ only while an
        /// eased refresh runs.
        /// </summary>
        private float _hp_t = 1f, _hp_c = 1f;
        public Slider spellSlider;
        public Image spellSprite;
        void Awake()
        {
            _transform = this.transform;
        }
        public void SetHeight(float height)
        {
            _height = height;
        }
        public void SetProgress(float hp_progress, float spell_progress)
        {
            hpSlider.gameObject.SetActive(true);
            _hp_t = hp_progress;
            _hp_refresh = true;
            // Spell progress at or below 0.05 hides the spell bar, whereas Setup hides it only at
            // exactly zero.
            if (spell_progress > 0.05f)
            {
                spellSlider.gameObject.SetActive(true);
                spellSlider.value = spell_progress;
            }
            else
            {
                spellSlider.gameObject.SetActive(false);
            }
        }
        public void Setup(PlanetSoldier who, Color sideColor, float height, float hp_progress, float spell_progress)
        {
            if (_transform == null || who == null)
            {
                return;
            }
            // Scale is 2.5 percent of the soldier's final scale, e.g. finalScale 2 gives 0.05 on
            // each axis; Update recomputes it every frame.
            _scale = who.finalScale * 0.025f;
            _who = who;
            _height = height;
            _transform.localScale = new Vector3(_scale, _scale, _scale);
            hpSprite.color = sideColor;
            // Only a changed value resets the health bar, and then it jumps there without easing
            // and cancels any pending refresh.
            if (_hp_c != hp_progress || _hp_t != hp_progress)
            {
                _hp_c = _hp_t = hp_progress;
                _hp_refresh = false;
                hpSlider.value = _hp_c;
            }
            if (hp_progress == 1f)
            {
                hpSlider.gameObject.SetActive(false);
            }
            else
            {
                hpSlider.gameObject.SetActive(true);
            }
            if (spell_progress == 0f)
            {
                spellSlider.gameObject.SetActive(false);
            }
            else
            {
                spellSlider.gameObject.SetActive(true);
                spellSlider.value = spell_progress;
            }
            this.enabled = true;
            this.gameObject.SetActive(true);
        }
        void OnDisable()
        {
            _who = null;
        }
        void Update()
        {
            if (_who == null)
            {
                return;
            }
            if (_theCamera == null)
            {
                // The camera transform is looked up lazily and cached; until it exists the HUD
                // logs an error each frame and does not move.
                _theCamera = GameInstance.cam3d != null ? GameInstance.cam3d.transform : null;
                if (_theCamera == null)
                {
                    GameLog.Error("SoldierHUD cam is null");
                    return;
                }
            }
            _transform.position = _who.position3d + new Vector3(0, _height, 0);
            _scale = _who.finalScale * 0.025f;
            _transform.localScale = new Vector3(_scale, _scale, _scale);
            _transform.rotation = _theCamera.rotation;
            if (_hp_refresh)
            {
                // Each frame closes deltaTime*5 of the remaining gap, about 8 percent at 60 fps,
                // so the bar eases out; it stops within 0.01 of the target without landing exactly
                // on it.
                _hp_c = Mathf.Lerp(_hp_c, _hp_t, Time.deltaTime * 5f);
                hpSlider.value = _hp_c;
                if (Mathf.Abs(_hp_c - _hp_t) < 0.01f)
                {
                    _hp_refresh = false;
                }
            }
        }
    }
}
