using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    /// <summary>
    /// Flips an Image through a list of sprites at fps frames per second, looping or stopping on
    /// the last frame. It restarts from the first frame each time it is enabled.
    /// </summary>
    public class FrameAnimation : MonoBehaviour
    {
        public Image image;
        public Sprite[] frames;
        public float fps = 10f;
        public bool loop = true;

        private int _index;
        private float _elapsed;

        public int frameIndex { get { return _index; } }

        void Awake()
        {
            if (image == null)
            {
                image = GetComponent<Image>();
            }
        }

        void OnEnable()
        {
            _index = 0;
            _elapsed = 0f;
            _Show();
        }

        void Update()
        {
            if (frames == null || frames.Length == 0 || fps <= 0f)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            float frameTime = 1f / fps;
            while (_elapsed >= frameTime)
            {
                _elapsed -= frameTime;
                if (_index + 1 < frames.Length)
                {
                    _index++;
                }
                else if (loop)
                {
                    _index = 0;
                }
                else
                {
                    enabled = false;
                    break;
                }
            }
            _Show();
        }

        private void _Show()
        {
            if (image != null && frames != null && _index < frames.Length)
            {
                image.sprite = frames[_index];
            }
        }
    }
}
