/*
 * One log record: category, level, a long timestamp, text, stack trace and a Unity object as
 * context.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using Object = UnityEngine.Object;

namespace ME
{
    public struct GameLogMessage
    {
        public ELogCat cat;
        public ELogLevel level;
        public long time;
        public string text;
        public string stackTrace;
        public Object ctx;
    }
}
