/*
 * Logging helpers forward to Unity's console only while the game's Debug option is on; otherwise a
 * call costs just the option check. Overloads that take a UnityEngine.Object format the message
 * with string.Format and pass that object as log context. The other overloads use Unity's format
 * methods directly. Profile keeps one static timestamp shared by every caller, so each delta
 * measures the time since the previous Profile call from anywhere in the program.
 */
using System;
using UnityEngine;

namespace ME.Utils
{
    public static class DebugEx
    {
        /// <summary>
        /// Passing ctx lets the Unity console link the log entry to that object.
        /// </summary>
        public static void Error(this UnityEngine.Object ctx, string fmt, object arg)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
                Debug.LogError(string.Format(fmt, arg), ctx);
        }

        public static void Error(this UnityEngine.Object ctx, string fmt, object arg0, object arg1)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
                Debug.LogError(string.Format(fmt, arg0, arg1), ctx);
        }

        public static void Error(this UnityEngine.Object ctx, string fmt, params object[] args)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
                Debug.LogError(string.Format(fmt, args), ctx);
        }

        public static void Error(string fmt, object arg)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
                Debug.LogErrorFormat(fmt, arg);
        }

        public static void Error(string fmt, object arg0, object arg1)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
                Debug.LogErrorFormat(fmt, arg0, arg1);
        }

        public static void Error(string fmt, params object[] args)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
                Debug.LogErrorFormat(fmt, args);
        }


        public static void Info(this UnityEngine.Object ctx, string fmt, object arg)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
                Debug.Log(string.Format(fmt, arg), ctx);
        }

        public static void Info(this UnityEngine.Object ctx, string fmt, object arg0, object arg1)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
                Debug.Log(string.Format(fmt, arg0, arg1), ctx);
        }

        public static void Info(this UnityEngine.Object ctx, string fmt, params object[] args)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
                Debug.Log(string.Format(fmt, args), ctx);
        }

        public static void Info(string fmt, object arg)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
                Debug.LogFormat(fmt, arg);
        }

        public static void Info(string fmt, object arg0, object arg1)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
                Debug.LogFormat(fmt, arg0, arg1);
        }

        public static void Info(string fmt, params object[] args)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
                Debug.LogFormat(fmt, args);
        }

        /// <summary>
        /// This is set once the first timestamp is taken; while it is false, _time holds no
        /// meaningful value.
        /// </summary>
        private static bool _timeset;
        private static System.DateTime _time;
        /// <summary>
        /// With Debug on, the first call only records the time and logs it. Each later call logs
        /// the elapsed time from GameTime.GetDeltaSeconds between the previous call and this one,
        /// followed by the tag and the current time.
        /// </summary>
        public static void Profile(string tag)
        {
            if (GameInstance.GetOption(EGameOptions.Debug))
            {
                // last is captured before the log line overwrites _time, so the delta is measured
                // from the previous timestamp.
                DateTime last = _time;
                DateTime now = DateTime.Now;
                if (_timeset)
                {
                    Debug.LogFormat("*** GameTimeTag/{0:0.000}/{1}: {2}", GameTime.GetDeltaSeconds(last, now), tag, GameTime.ToSeconds(_time = now));
                }
                else
                {
                    _timeset = true;
                    Debug.LogFormat("*** GameTimeTag/{0}: {1}", tag, GameTime.ToSeconds(_time = now));
                }
            }
        }
    }
}
