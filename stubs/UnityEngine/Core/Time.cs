// Stand-in for Unity's UnityEngine.Time: the clock that EngineLoop.Step advances.
using System.Diagnostics;

namespace UnityEngine
{
    /// <summary>
    /// Internal fields hold the clock values, cleared by Reset; only realtimeSinceStartup reads a
    /// running stopwatch.
    /// </summary>
    public static class Time
    {
        private static readonly Stopwatch _clock = Stopwatch.StartNew();
        private static float _timeScale = 1f;

        internal static float _time;
        internal static float _unscaledTime;
        internal static float _deltaTime;
        internal static float _unscaledDeltaTime;
        internal static int _frameCount;
        internal static float _levelLoadTime;

        public static float time { get { return _time; } }
        public static float unscaledTime { get { return _unscaledTime; } }
        public static float deltaTime { get { return _deltaTime; } }
        public static float unscaledDeltaTime { get { return _unscaledDeltaTime; } }
        /// <summary>
        /// Unlike Unity, these give raw deltaTime and time, unsmoothed and not stepped by
        /// fixedDeltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return _deltaTime; } }
        public static float fixedTime { get { return _time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get { return _frameCount; } }
        public static float realtimeSinceStartup { get { return (float)_clock.Elapsed.TotalSeconds; } }
        public static float timeSinceLevelLoad { get { return _time - _levelLoadTime; } }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            _time = 0f;
            _unscaledTime = 0f;
            _deltaTime = 0f;
            _unscaledDeltaTime = 0f;
            _frameCount = 0;
            _levelLoadTime = 0f;
            _timeScale = 1f;
        }
    }
}
