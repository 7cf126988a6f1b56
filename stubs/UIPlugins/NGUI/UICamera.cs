// Stands in for NGUI's UICamera (UI plug-in): the static touch state the game reads. No input
// reaches the stand-in, so there is no current touch and no input source.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public delegate void OnScreenResize();

    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float pressTime = 0f;
        public bool dragStarted = false;
    }

    public static OnScreenResize onScreenResize;

    /// <summary>
    /// Receives the events no UI element took.
    /// </summary>
    public static GameObject fallThrough;

    public static MouseOrTouch currentTouch = null;

    public static int currentTouchID = -100;

    /// <summary>
    /// Mouse buttons held plus touches down.
    /// </summary>
    public static int CountInputSources()
    {
        return 0;
    }

    private int _lastWidth;
    private int _lastHeight;

    /// <summary>
    /// Raises onScreenResize when the screen size changed since the last frame.
    /// </summary>
    private void Update()
    {
        int w = Screen.width;
        int h = Screen.height;
        if (w != _lastWidth || h != _lastHeight)
        {
            bool first = _lastWidth == 0 && _lastHeight == 0;
            _lastWidth = w;
            _lastHeight = h;
            if (!first && onScreenResize != null)
                onScreenResize();
        }
    }
}
