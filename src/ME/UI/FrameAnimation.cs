using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    /// <summary>
    /// Plays frames on the Image beside it, fps frames a second, looping while active.
    /// </summary>
    public class FrameAnimation : MonoBehaviour
    {
        public Sprite[] frames;
        public float fps = 10f;

        private Image _image;
        private float _time;

        void Awake()
        {
            _image = GetComponent<Image>();
        }

        void OnEnable()
        {
            _time = 0f;
        }

        void Update()
        {
            if (_image == null || frames == null || frames.Length == 0)
            {
                return;
            }
            _time += Time.deltaTime;
            _image.sprite = frames[(int)(_time * fps) % frames.Length];
        }
    }
}
