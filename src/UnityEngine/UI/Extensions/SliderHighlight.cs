/*
 * Adds a tiled highlight Image as a child of a slider's fill rect and animates it as a repeating
 * sweep. In each interval it grows in at the left edge, slides right across the filled part, and
 * then shrinks with its right edge pinned at the fill end.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(Slider))]
    public class SliderHighlight : MonoBehaviour
    {
        public Sprite highlightImage;
        /// <summary>
        /// This is the length, in seconds, of one sweep.
        /// </summary>
        public float interval;
        /// <summary>
        /// This is the fraction of each interval spent growing at the start, and also spent
        /// shrinking at the end.
        /// </summary>
        public float changeSizePercent;

        Slider _slider;
        Image _image;
        Vector2 _originalSize = Vector2.zero;
        Vector2 _leftPosition = Vector2.zero;
        Vector2 _rightPosition = Vector2.zero;

        void Awake()
        {
            _slider = GetComponent<Slider>();

            GameObject go = new GameObject("highlight");
            // Start later resets the local scale and anchored position, because SetParent keeps
            // the world pose.
            go.transform.SetParent(_slider.fillRect);
            // The highlight shares the slider's layer so the same cameras draw it.
            go.layer = _slider.gameObject.layer;

            _image = go.AddComponent<Image>();
        }

        void Start()
        {
            // Tiled mode repeats the sprite instead of stretching it.
            _image.type = Image.Type.Tiled;
            _image.color = new Color32(246, 236, 159, 200);
            _image.sprite = highlightImage;
            // The anchors run up the fill rect's left edge, so a sizeDelta.y of 0 means full
            // height and the x values are measured from the left.
            _image.rectTransform.anchorMin = Vector2.zero;
            _image.rectTransform.anchorMax = Vector2.up;
            _image.rectTransform.pivot = new Vector2(0, 0.5f);
            _image.rectTransform.localScale = Vector3.one;
            _image.rectTransform.anchoredPosition = Vector2.zero;
            // The sweep's width is capped at the sprite's texture width.
            _originalSize = new Vector2(highlightImage.textureRect.width, 0);
            _image.rectTransform.sizeDelta = _originalSize;
            // This estimates the fill width at value 1 as current width / value; for example, 150
            // / 0.5 gives 300. At value 0 it uses the parent's width instead.
            _rightPosition = _slider.value != 0f
                ? new Vector3(_slider.fillRect.rect.width / _slider.value, 0)
                : new Vector3(((RectTransform)_slider.fillRect.parent).rect.width, 0);
        }

        void OnEnable()
        {
            // The highlight is a separate object, so it is shown and hidden together with this
            // component.
            _image.enabled = true;
        }

        void OnDisable()
        {
            _image.enabled = false;
        }

        void Update()
        {
            // This is the x of the fill's right end at the current value; for example, 300 * 0.5 =
            // 150. The result is then capped to the sprite width.
            Vector2 currentPosition = _rightPosition * _slider.value - _leftPosition;
            currentPosition.x = Mathf.Min(currentPosition.x, _originalSize.x);
            currentPosition.y = _originalSize.y;

            // For example, with interval 2 at time 5.5, the phase v is 1.5 / 2 = 0.75.
            float v = Time.time % interval / interval; // [0, 1]

            if (v <= changeSizePercent)                                                 // 渐显
            {
                // With changeSizePercent 0.2, v = 0.1 gives half the width, growing from the left
                // edge.
                _image.rectTransform.sizeDelta = Vector2.Lerp(Vector2.zero, currentPosition, v / changeSizePercent);
                _image.rectTransform.anchoredPosition = _leftPosition;
            }
            else if (v >= (1 - changeSizePercent))                                      // 渐隐
            {
                // With changeSizePercent 0.2, v = 0.9 gives (1 - 0.9) / 0.2 = 0.5, so half the
                // width.
                _image.rectTransform.sizeDelta = Vector2.Lerp(Vector2.zero, currentPosition, (1 - v) / changeSizePercent);
            }
            else
            {
                _image.rectTransform.sizeDelta = currentPosition;
            }

            if (v > changeSizePercent)
            {
                if (v < (1 - changeSizePercent))                                        // 从左到右
                {
                    // The left edge slides from 0 to the fill end minus the width, so the right
                    // edge reaches the fill end exactly as the shrink phase begins.
                    _image.rectTransform.anchoredPosition = Vector2.Lerp(_leftPosition, _rightPosition * _slider.value - currentPosition, (v - changeSizePercent) / (1 - changeSizePercent * 2));
                }
                else                                                                    // 显示在最右侧
                {
                    // The left edge moves on to the fill end while the width shrinks at the same
                    // rate, so the right edge stays at the fill end; for example, at v = 0.9 the
                    // left edge sits at the end minus half the width.
                    _image.rectTransform.anchoredPosition = Vector2.Lerp(_rightPosition * _slider.value - currentPosition, _rightPosition * _slider.value, (v - 1 + changeSizePercent) / changeSizePercent);
                }
            }
        }
    }
}
