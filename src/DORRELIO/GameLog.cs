/*
 * A MonoBehaviour that filters game log messages and prints them to the Unity console, and passes
 * Unity's own log events on to an outside LogCallback. Inspector fields are copied into static
 * fields on Awake or through the properties. OnEnable and OnDisable toggle a static enable flag
 * and the subscription to Application.logMessageReceived, so no static logging call prints until
 * some instance has been enabled. The static Verbose to Fatal wrappers pass a category and level
 * to OutputDebugString, which checks the enable flag, category bits and level threshold before it
 * formats the message and sends it to Debug.Log, LogWarning or LogError. Those console writes
 * raise logMessageReceived again, and _UnityLogCallback turns each event into a GameLogMessage
 * with a time prefix and, when the stack trace can be parsed, a caller tag. Other threads queue
 * messages with OutputThreaded, and Update replays them on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using ME;

namespace DORRELIO
{
    /// <summary>
    /// ExecuteInEditMode makes Awake, OnEnable, OnDisable and Update run in the editor outside play
    /// mode as well, so the static switches follow the component there too.
    /// </summary>
    [ExecuteInEditMode]
    public class GameLog : MonoBehaviour
    {
        // 外界接收日志输出 (callback in main thread.)
        public static Action<GameLogMessage> LogCallback;

        // Unity LogCallback Comparing Prefix
        private const string _UnityLogPrefix = "UnityEngine.Debug:Log";
        /// <summary>
        /// _UnityLogPrefix is the Debug.Log frame that can open a trace, and matching starts after
        /// it. A trace that contains _GameLogPrefix came through this class's OutputDebugString, so
        /// its caller is not parsed.
        /// </summary>
        private const string _GameLogPrefix  = ":OutputDebugString";

        // 日志开关 (for total game log)
        private static bool _gEnable;

        // 日志记录类别 (for total game log)
        private static ELogCat _gLogCat;

        // 日志记录阈值 (for total game log)
        private static ELogLevel _gLogLevel;

        // 日志输出时间阈值 (for total game log)
        private static ELogTime _gLogTime;

        // 线程输出标志
        private static bool _gThreadedMark;

        // 线程消息列表
        private static List<GameLogMessage> _gThreaded = new List<GameLogMessage>();

        // 日志内容的正则表达式
        private static readonly Regex _UnityLogRegex = new Regex(@".*\.(\w*)[\.:](\w*)\s?\(.*\) \(at .*:(\d+)\)");

        //======================================================================
        // public - Inspector - 日志总开关
        [SerializeField] private bool _mEnable;

        // 日志记录类别
        [SerializeField] private ELogCat _mLogCat;

        // 日志记录阈值
        [SerializeField] private ELogLevel _mLogLevel;

        // 日志输出时间阈值
        [SerializeField] private ELogTime _mLogTime;

        //======================================================================
        // public - 日志记录类别
        //
        // 日志类别可以表明日志的来源.
        // 可以根据类别过滤输出的日志, 如果某个日志类别设置为 false, 则所有该类别的日志都不会输出.
        //
        public ELogCat logCat
        {
            get { return _mLogCat; }
            // Writing through the property updates both the serialized value and the static copy
            // that the filters read, so the change reaches all static logging at once. A change to
            // the serialized field alone only takes effect on the next Awake.
            set { _mLogCat = _gLogCat = value; }
        }

        //======================================================================
        // public - 日志输出级别
        //
        // 日志消息的输出阈值, 如果给定的日志级别小于设置的日志级别, 该条日志将不会被输出.
        //
        public ELogLevel logLevel
        {
            get { return _mLogLevel; }
            // This setter writes both copies in the same way; the static threshold drives every
            // level >= check in this class.
            set { _mLogLevel = _gLogLevel = value; }
        }

        //======================================================================
        // public - 日志输出时间阈值
        //
        // 日志消息中附带的时间信息格式.
        //
        public ELogTime logTime
        {
            get { return _mLogTime; }
            // The static copy is read by _GetString when it builds the time prefix of forwarded
            // Unity messages.
            set { _mLogTime = _gLogTime = value; }
        }

        //======================================================================
        private void Awake()
        {
            // 初始化静态数据
            _gLogCat   = _mLogCat;
            // Together with the lines around it, this lets the last instance to wake set the
            // shared filters for every static call.
            _gLogLevel = _mLogLevel;
            _gLogTime  = _mLogTime;
        }

        //======================================================================
        // LifeCycle - OnEnable
        //
        private void OnEnable()
        {
            // _gEnable is shared by all instances: enabling any instance turns logging on, and
            // disabling any instance turns it off for all of them, even if another one is still
            // enabled.
            _gEnable = true;

            // Each enabled instance adds its own handler, and OnDisable removes it, so the
            // subscription stays paired with the enabled state.
            _RegisterCallback();
        }

        //======================================================================
        // LifeCycle - OnDisable
        //
        private void OnDisable()
        {
            _gEnable = false;

            // Unsubscribing here stops Unity log events from reaching a disabled or destroyed
            // component.
            _UnregisterCallback();
        }

        //======================================================================
        // 注册日志输出回调事件 (Unity Editor)
        //
        private void _RegisterCallback()
        {
            // logMessageReceived is raised for main-thread log calls. This handler runs inside
            // that raise, so the LogCallback it invokes also runs on the main thread.
            Application.logMessageReceived += _UnityLogCallback;
        }

        //======================================================================
        // 注销日志输出回调事件 (Unity Editor)
        //
        private void _UnregisterCallback()
        {
            Application.logMessageReceived -= _UnityLogCallback;
        }

        //======================================================================
        // Pack Game Log Level
        //
        private static ELogLevel WrapLevel(LogType type)
        {
            // Maps Unity log types onto ELogLevel for the threshold check. Exception and Error
            // become Error, Warning stays Warning, and Log, Assert and any other type fall through
            // to Info, so a Unity message is never classed as Verbose or Fatal.
            switch (type)
            {
                case LogType.Exception:
                case LogType.Error:
                    return ELogLevel.Error;

                case LogType.Warning:
                    return ELogLevel.Warning;

                default:
                    return ELogLevel.Info;
            }
        }

        //======================================================================
        private void _UnityLogCallback(string condition, string stackTrace, LogType type)
        {
            // 准备好参数
            if (_gEnable && (_gLogCat & ELogCat.Unity) != 0 && LogCallback != null)
            {
                var logLevel = WrapLevel(type);
                // Example: with the threshold at Warning, a Debug.Log event maps to Info and is
                // dropped, while LogWarning and LogError events pass.
                if (logLevel >= _gLogLevel)
                {
                    // Parsing failures and exceptions thrown inside LogCallback are caught, so
                    // nothing escapes back into Unity's log event; the message is then not
                    // forwarded at all.
                    try
                    {
                        // A trace that went through OutputDebugString already carries a '[cat]'
                        // tag from _Combine, so it skips caller parsing and goes straight to the
                        // untagged send below.
                        if (!stackTrace.Contains(_GameLogPrefix))
                        {
                            // When the trace starts with 'UnityEngine.Debug:Log', matching begins
                            // after that text, so the first frame that fits the pattern is
                            // normally the caller's. The greedy '.*\.' puts the last dotted
                            // segment before ':' or '.' into group 1. For example, the frame
                            // 'Game.Player:Update () (at Assets/Player.cs:42)' gives class
                            // 'Player', method 'Update' and line '42'.
                            var match = _UnityLogRegex.Match(stackTrace, stackTrace.StartsWith(_UnityLogPrefix) ? _UnityLogPrefix.Length : 0);
                            if (match.Success)
                            {
                                var groups = match.Groups;
                                // The pattern defines three capture groups, so a successful match
                                // has four groups, counting the whole match at index 0.
                                if (groups.Count == 4)
                                {
                                    var clazz     = groups[1].Value;
                                    var method    = groups[2].Value;
                                    var line      = groups[3].Value;

                                    // For the example frame, _Combine builds '[Player.Update:42',
                                    // which _GetString then uses as the tag after the time fields.
                                    var combine   = _Combine(clazz, method, line);
                                    // The message's time field is DateTime.UtcNow ticks, which is
                                    // separate from the GameTime clock that _GetString writes into
                                    // the text.
                                    var logString = _GetString(combine, condition);

                                    // 调用回调
                                    LogCallback(new GameLogMessage() { cat = ELogCat.Unity, level = logLevel, time = DateTime.UtcNow.Ticks, text = logString, stackTrace = stackTrace });
                                    // Returning here keeps the untagged fallback below from
                                    // sending the same event a second time.
                                    return;
                                }
                            }
                        }

                        // This runs when the trace came through OutputDebugString, the pattern did
                        // not match, or the group count differed. The text gets only the time
                        // prefix, and the raw stack trace is still passed along.
                        LogCallback(new GameLogMessage() { cat = ELogCat.Unity, level = logLevel, time = DateTime.UtcNow.Ticks, text = _GetString(null, condition), stackTrace = stackTrace });
                    }
                    catch (Exception)
                    {
                        // Ignore all exception
                    }
                }
            }
        }

        //======================================================================
        // Update
        //
        private void Update()
        {
            // Update runs on the main thread, so messages queued by other threads reach Debug.Log
            // and logMessageReceived from here.
            if (_gThreadedMark)
            {
                // Holding the lock for the whole drain blocks OutputThreaded until the list is
                // cleared, so no message can be added between the loop and Clear and then lost.
                lock (_gThreaded)
                {
                    _gThreadedMark = false;
                    for (int i = 0, count = _gThreaded.Count; i < count; i++)
                    {
                        var item = _gThreaded[i];
                        // Each message is filtered by the enable, category and level settings in
                        // force at drain time, not by those in force when it was queued.
                        OutputDebugString(item.cat, item.level, item.ctx, item.text);
                    }

                    // The queue is emptied only after every item in it has been replayed.
                    _gThreaded.Clear();
                }
            }
        }

        //======================================================================
        // 打印额外线程日志
        //
        public static void OutputThreaded(GameLogMessage msg)
        {
            // Any thread may call this, because it only appends under the same lock that Update
            // drains with. Filtering and output happen later, when an active GameLog's Update
            // runs; until then the messages stay queued.
            lock (_gThreaded)
            {
                _gThreaded.Add(msg);
                // The flag lets Update skip the lock on frames with nothing queued.
                _gThreadedMark = true;
            }
        }

        //======================================================================
        // 打印debug日志到输出控制台
        //
        private static string _Combine(string clazz, string method, string line)
        {
            // Builds the caller tag from the parsed frame: 'Player', 'Update' and '42' give
            // '[Player.Update:42'.
            var builder = Strings.GetStringBuilder();
            builder.Append('[');
            builder.Append(clazz);
            builder.Append('.');
            builder.Append(method);
            builder.Append(':');
            builder.Append(line);

            return Strings.SaveStringBuilder(builder);
        }

        /// <summary>
        /// Prefixes console output with the category name: category text 'SYS' and message 'ready'
        /// give '[SYS] ready'.
        /// </summary>
        private static string _Combine(string cat, string msg)
        {
            var builder = Strings.GetStringBuilder();
            builder.Append('[');
            builder.Append(cat);
            builder.Append(']');
            builder.Append(' ');
            builder.Append(msg);

            return Strings.SaveStringBuilder(builder);
        }

        /// <summary>
        /// Builds the text forwarded to LogCallback: an optional bracketed prefix built from the
        /// shared _gLogTime flags and the tag, followed by the message with leading and trailing
        /// whitespace trimmed.
        /// </summary>
        private static string _GetString(string cat, string msg)
        {
            var builder = Strings.GetStringBuilder();
            // With ELogTime.None only a non-null tag is written, so a null tag leaves just the
            // trimmed message.
            if (_gLogTime == ELogTime.None)
            {
                // Log tag only
                if (cat != null)
                {
                    builder.AppendFormat("[{0}] ", cat);
                }
            }
            else
            {
                // appended records whether a field has been written yet, so each later field is
                // preceded by one space and the first field by none.
                var appended = false;
                builder.Append('[');

                if ((_gLogTime & ELogTime.Date) != 0)
                {
                    builder.Append(GameTime.now.ToString("MM-dd"));
                    appended = true;
                }

                if ((_gLogTime & ELogTime.Time) != 0)
                {
                    if (appended)
                        builder.Append(' ');
                    else
                        appended = true;

                    // Milliseconds only extends the clock when Time is also set: Date, Time and
                    // Milliseconds together give '[MM-dd HH:mm:ss.fff'.
                    if ((_gLogTime & ELogTime.Milliseconds) != 0)
                        builder.Append(GameTime.now.ToString("HH:mm:ss.fff"));
                    else
                        builder.Append(GameTime.now.ToString("HH:mm:ss"));
                }
                else if ((_gLogTime & ELogTime.Milliseconds) != 0)
                {
                    // Milliseconds without Time writes only the three-digit 'fff' field.
                    if (appended)
                        builder.Append(' ');
                    else
                        appended = true;

                    builder.Append(GameTime.now.ToString("fff"));
                }

                if ((_gLogTime & ELogTime.Frame) != 0)
                {
                    if (appended)
                        builder.Append(' ');
                    else
                        appended = true;

                    // The frame counter is zero-padded to at least five digits: frame 42 gives
                    // '00042', while frame 123456 stays '123456'.
                    builder.AppendFormat("{0:00000}", GameTime.frame);
                }

                // A tag goes after the time fields, separated by '/': Time alone with tag 'T'
                // gives '[HH:mm:ss/T] '.
                if (cat != null)
                {
                    builder.Append('/');
                    builder.Append(cat);
                }

                builder.Append(']');
                builder.Append(' ');
            }

            // discard space at begin and end.
            builder.Append(msg.Trim());

            // A null msg throws at the Trim above; in _UnityLogCallback that exception is caught
            // and the event is dropped.
            return Strings.SaveStringBuilder(builder);
        }

        /// <summary>
        /// Shared output step for every public overload once the filters pass: it tags msg with the
        /// category and picks the Unity console call by level. ctx is handed to Unity as the
        /// context object and may be null.
        /// </summary>
        private static void _OutputDebugString(ELogCat cat, ELogLevel level, string msg, UnityEngine.Object ctx)
        {
            // log
            var full = _Combine(cat.ToString(), msg);

            // log output.
            if (level < ELogLevel.Warning)
            {
                // Verbose, Info and any other level below Warning print as plain logs. When such a
                // message comes back through _UnityLogCallback it arrives as Info.
                Debug.Log(full, ctx);
            }
            else
            {
                switch (level)
                {
                    // Error and Fatal both print as errors. Any other level at or above Warning,
                    // Warning itself included, prints as a warning.
                    case ELogLevel.Error:
                    case ELogLevel.Fatal:
                        // This returns to _UnityLogCallback as LogType.Error and maps to Error, so
                        // Fatal cannot be told apart from Error there.
                        Debug.LogError(full, ctx);
                        break;

                    default:
                        Debug.LogWarning(full, ctx);
                        break;
                }
            }
        }

        /// <summary>
        /// Every public OutputDebugString overload applies the same three gates: an instance has
        /// enabled logging, cat shares at least one bit with the enabled categories, and level is
        /// at or above the threshold. A cat of zero therefore never prints.
        /// </summary>
        public static void OutputDebugString(ELogCat cat, ELogLevel level, string msg)
        {
            if (_gEnable && (_gLogCat & cat) != 0)
            {
                if (level >= _gLogLevel)
                {
                    // This overload passes msg without string.Format, so any braces in it are
                    // printed literally.
                    _OutputDebugString(cat, level, msg, null);
                }
            }
        }

        public static void OutputDebugString(ELogCat cat, ELogLevel level, string msg, object arg0)
        {
            if (_gEnable && (_gLogCat & cat) != 0)
            {
                if (level >= _gLogLevel)
                {
                    // The fixed-arity overloads format only after the gates pass, so a filtered
                    // message costs no string.Format call. A malformed format string throws
                    // FormatException out to the caller.
                    _OutputDebugString(cat, level, string.Format(msg, arg0), null);
                }
            }
        }

        public static void OutputDebugString(ELogCat cat, ELogLevel level, string msg, object arg0, object arg1)
        {
            if (_gEnable && (_gLogCat & cat) != 0)
            {
                if (level >= _gLogLevel)
                {
                    _OutputDebugString(cat, level, string.Format(msg, arg0, arg1), null);
                }
            }
        }

        public static void OutputDebugString(ELogCat cat, ELogLevel level, string msg, object arg0, object arg1, object arg2)
        {
            if (_gEnable && (_gLogCat & cat) != 0)
            {
                if (level >= _gLogLevel)
                {
                    _OutputDebugString(cat, level, string.Format(msg, arg0, arg1, arg2), null);
                }
            }
        }

        public static void OutputDebugString(ELogCat cat, ELogLevel level, string msg, params object[] args)
        {
            if (_gEnable && (_gLogCat & cat) != 0)
            {
                if (level >= _gLogLevel)
                {
                    // args forms the whole argument list for calls with more than three arguments.
                    _OutputDebugString(cat, level, string.Format(msg, args), null);
                }
            }
        }

        public static void OutputDebugString(ELogCat cat, ELogLevel level, UnityEngine.Object ctx, string msg)
        {
            if (_gEnable && (_gLogCat & cat) != 0)
            {
                if (level >= _gLogLevel)
                {
                    // The context overloads mirror the ones above but carry ctx through to the
                    // Unity console call.
                    _OutputDebugString(cat, level, msg, ctx);
                }
            }
        }

        public static void OutputDebugString(ELogCat cat, ELogLevel level, UnityEngine.Object ctx, string msg, object arg0)
        {
            if (_gEnable && (_gLogCat & cat) != 0)
            {
                if (level >= _gLogLevel)
                {
                    _OutputDebugString(cat, level, string.Format(msg, arg0), ctx);
                }
            }
        }

        public static void OutputDebugString(ELogCat cat, ELogLevel level, UnityEngine.Object ctx, string msg, object arg0, object arg1)
        {
            if (_gEnable && (_gLogCat & cat) != 0)
            {
                if (level >= _gLogLevel)
                {
                    _OutputDebugString(cat, level, string.Format(msg, arg0, arg1), ctx);
                }
            }
        }

        public static void OutputDebugString(ELogCat cat, ELogLevel level, UnityEngine.Object ctx, string msg, object arg0, object arg1, object arg2)
        {
            if (_gEnable && (_gLogCat & cat) != 0)
            {
                if (level >= _gLogLevel)
                {
                    _OutputDebugString(cat, level, string.Format(msg, arg0, arg1, arg2), ctx);
                }
            }
        }

        public static void OutputDebugString(ELogCat cat, ELogLevel level, UnityEngine.Object ctx, string msg, params object[] args)
        {
            if (_gEnable && (_gLogCat & cat) != 0)
            {
                if (level >= _gLogLevel)
                {
                    _OutputDebugString(cat, level, string.Format(msg, args), ctx);
                }
            }
        }

        //======================================================================
        // 静态类别方法封装
        //
        public static void Verbose(string fmt)
        {
            // Wrappers without a category log under ELogCat.ASSERT, so they print only while that
            // bit is among the enabled categories.
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Verbose, fmt);
        }

        public static void Verbose(string fmt, object arg0)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Verbose, fmt, arg0);
        }

        public static void Verbose(string fmt, object arg0, object arg1)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Verbose, fmt, arg0, arg1);
        }

        public static void Verbose(string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Verbose, fmt, arg0, arg1, arg2);
        }

        public static void Verbose(string fmt, params object[] args)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Verbose, fmt, args);
        }

        public static void Info(string fmt)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Info, fmt);
        }

        public static void Info(string fmt, object arg0)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Info, fmt, arg0);
        }

        public static void Info(string fmt, object arg0, object arg1)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Info, fmt, arg0, arg1);
        }

        public static void Info(string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Info, fmt, arg0, arg1, arg2);
        }

        public static void Info(string fmt, params object[] args)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Info, fmt, args);
        }

        public static void Warning(string fmt)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Warning, fmt);
        }

        public static void Warning(string fmt, object arg0)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Warning, fmt, arg0);
        }

        public static void Warning(string fmt, object arg0, object arg1)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Warning, fmt, arg0, arg1);
        }

        public static void Warning(string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Warning, fmt, arg0, arg1, arg2);
        }

        public static void Warning(string fmt, params object[] args)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Warning, fmt, args);
        }

        public static void Error(string fmt)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Error, fmt);
        }

        public static void Error(string fmt, object arg0)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Error, fmt, arg0);
        }

        public static void Error(string fmt, object arg0, object arg1)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Error, fmt, arg0, arg1);
        }

        public static void Error(string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Error, fmt, arg0, arg1, arg2);
        }

        public static void Error(string fmt, params object[] args)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Error, fmt, args);
        }

        /// <summary>
        /// Fatal differs from Error only in its level value; both reach the console through
        /// Debug.LogError.
        /// </summary>
        public static void Fatal(string fmt)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Fatal, fmt);
        }

        public static void Fatal(string fmt, object arg0)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Fatal, fmt, arg0);
        }

        public static void Fatal(string fmt, object arg0, object arg1)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Fatal, fmt, arg0, arg1);
        }

        public static void Fatal(string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Fatal, fmt, arg0, arg1, arg2);
        }

        public static void Fatal(string fmt, params object[] args)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Fatal, fmt, args);
        }

        public static void Verbose(ELogCat cat, string fmt)
        {
            // These wrappers take the category from the caller and fix only the level.
            OutputDebugString(cat, ELogLevel.Verbose, fmt);
        }

        public static void Verbose(ELogCat cat, string fmt, object arg0)
        {
            OutputDebugString(cat, ELogLevel.Verbose, fmt, arg0);
        }

        public static void Verbose(ELogCat cat, string fmt, object arg0, object arg1)
        {
            OutputDebugString(cat, ELogLevel.Verbose, fmt, arg0, arg1);
        }

        public static void Verbose(ELogCat cat, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(cat, ELogLevel.Verbose, fmt, arg0, arg1, arg2);
        }

        public static void Verbose(ELogCat cat, string fmt, params object[] args)
        {
            OutputDebugString(cat, ELogLevel.Verbose, fmt, args);
        }

        public static void Info(ELogCat cat, string fmt)
        {
            OutputDebugString(cat, ELogLevel.Info, fmt);
        }

        public static void Info(ELogCat cat, string fmt, object arg0)
        {
            OutputDebugString(cat, ELogLevel.Info, fmt, arg0);
        }

        public static void Info(ELogCat cat, string fmt, object arg0, object arg1)
        {
            OutputDebugString(cat, ELogLevel.Info, fmt, arg0, arg1);
        }

        public static void Info(ELogCat cat, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(cat, ELogLevel.Info, fmt, arg0, arg1, arg2);
        }

        public static void Info(ELogCat cat, string fmt, params object[] args)
        {
            OutputDebugString(cat, ELogLevel.Info, fmt, args);
        }

        public static void Warning(ELogCat cat, string fmt)
        {
            OutputDebugString(cat, ELogLevel.Warning, fmt);
        }

        public static void Warning(ELogCat cat, string fmt, object arg0)
        {
            OutputDebugString(cat, ELogLevel.Warning, fmt, arg0);
        }

        public static void Warning(ELogCat cat, string fmt, object arg0, object arg1)
        {
            OutputDebugString(cat, ELogLevel.Warning, fmt, arg0, arg1);
        }

        public static void Warning(ELogCat cat, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(cat, ELogLevel.Warning, fmt, arg0, arg1, arg2);
        }

        public static void Warning(ELogCat cat, string fmt, params object[] args)
        {
            OutputDebugString(cat, ELogLevel.Warning, fmt, args);
        }

        public static void Error(ELogCat cat, string fmt)
        {
            OutputDebugString(cat, ELogLevel.Error, fmt);
        }

        public static void Error(ELogCat cat, string fmt, object arg0)
        {
            OutputDebugString(cat, ELogLevel.Error, fmt, arg0);
        }

        public static void Error(ELogCat cat, string fmt, object arg0, object arg1)
        {
            OutputDebugString(cat, ELogLevel.Error, fmt, arg0, arg1);
        }

        public static void Error(ELogCat cat, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(cat, ELogLevel.Error, fmt, arg0, arg1, arg2);
        }

        public static void Error(ELogCat cat, string fmt, params object[] args)
        {
            OutputDebugString(cat, ELogLevel.Error, fmt, args);
        }

        public static void Fatal(ELogCat cat, string fmt)
        {
            OutputDebugString(cat, ELogLevel.Fatal, fmt);
        }

        public static void Fatal(ELogCat cat, string fmt, object arg0)
        {
            OutputDebugString(cat, ELogLevel.Fatal, fmt, arg0);
        }

        public static void Fatal(ELogCat cat, string fmt, object arg0, object arg1)
        {
            OutputDebugString(cat, ELogLevel.Fatal, fmt, arg0, arg1);
        }

        public static void Fatal(ELogCat cat, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(cat, ELogLevel.Fatal, fmt, arg0, arg1, arg2);
        }

        public static void Fatal(ELogCat cat, string fmt, params object[] args)
        {
            OutputDebugString(cat, ELogLevel.Fatal, fmt, args);
        }

        public static void Verbose(ELogCat cat, UnityEngine.Object ctx, string fmt)
        {
            // In these context variants, cat selects the filter bit and ctx goes to the console
            // call as its context object.
            OutputDebugString(cat, ELogLevel.Verbose, ctx, fmt);
        }

        public static void Verbose(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0)
        {
            OutputDebugString(cat, ELogLevel.Verbose, ctx, fmt, arg0);
        }

        public static void Verbose(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0, object arg1)
        {
            OutputDebugString(cat, ELogLevel.Verbose, ctx, fmt, arg0, arg1);
        }

        public static void Verbose(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(cat, ELogLevel.Verbose, ctx, fmt, arg0, arg1, arg2);
        }

        public static void Verbose(ELogCat cat, UnityEngine.Object ctx, string fmt, params object[] args)
        {
            OutputDebugString(cat, ELogLevel.Verbose, ctx, fmt, args);
        }

        public static void Info(ELogCat cat, UnityEngine.Object ctx, string fmt)
        {
            OutputDebugString(cat, ELogLevel.Info, ctx, fmt);
        }

        public static void Info(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0)
        {
            OutputDebugString(cat, ELogLevel.Info, ctx, fmt, arg0);
        }

        public static void Info(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0, object arg1)
        {
            OutputDebugString(cat, ELogLevel.Info, ctx, fmt, arg0, arg1);
        }

        public static void Info(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(cat, ELogLevel.Info, ctx, fmt, arg0, arg1, arg2);
        }

        public static void Info(ELogCat cat, UnityEngine.Object ctx, string fmt, params object[] args)
        {
            OutputDebugString(cat, ELogLevel.Info, ctx, fmt, args);
        }

        public static void Warning(ELogCat cat, UnityEngine.Object ctx, string fmt)
        {
            OutputDebugString(cat, ELogLevel.Warning, ctx, fmt);
        }

        public static void Warning(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0)
        {
            OutputDebugString(cat, ELogLevel.Warning, ctx, fmt, arg0);
        }

        public static void Warning(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0, object arg1)
        {
            OutputDebugString(cat, ELogLevel.Warning, ctx, fmt, arg0, arg1);
        }

        public static void Warning(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(cat, ELogLevel.Warning, ctx, fmt, arg0, arg1, arg2);
        }

        public static void Warning(ELogCat cat, UnityEngine.Object ctx, string fmt, params object[] args)
        {
            OutputDebugString(cat, ELogLevel.Warning, ctx, fmt, args);
        }

        public static void Error(ELogCat cat, UnityEngine.Object ctx, string fmt)
        {
            OutputDebugString(cat, ELogLevel.Error, ctx, fmt);
        }

        public static void Error(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0)
        {
            OutputDebugString(cat, ELogLevel.Error, ctx, fmt, arg0);
        }

        public static void Error(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0, object arg1)
        {
            OutputDebugString(cat, ELogLevel.Error, ctx, fmt, arg0, arg1);
        }

        public static void Error(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(cat, ELogLevel.Error, ctx, fmt, arg0, arg1, arg2);
        }

        public static void Error(ELogCat cat, UnityEngine.Object ctx, string fmt, params object[] args)
        {
            OutputDebugString(cat, ELogLevel.Error, ctx, fmt, args);
        }

        public static void Fatal(ELogCat cat, UnityEngine.Object ctx, string fmt)
        {
            OutputDebugString(cat, ELogLevel.Fatal, ctx, fmt);
        }

        public static void Fatal(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0)
        {
            OutputDebugString(cat, ELogLevel.Fatal, ctx, fmt, arg0);
        }

        public static void Fatal(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0, object arg1)
        {
            OutputDebugString(cat, ELogLevel.Fatal, ctx, fmt, arg0, arg1);
        }

        public static void Fatal(ELogCat cat, UnityEngine.Object ctx, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(cat, ELogLevel.Fatal, ctx, fmt, arg0, arg1, arg2);
        }

        public static void Fatal(ELogCat cat, UnityEngine.Object ctx, string fmt, params object[] args)
        {
            OutputDebugString(cat, ELogLevel.Fatal, ctx, fmt, args);
        }

        public static void Verbose(UnityEngine.Object ctx, string fmt)
        {
            // Context variants without a category log under ELogCat.ASSERT, like the plain
            // wrappers.
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Verbose, ctx, fmt);
        }

        public static void Verbose(UnityEngine.Object ctx, string fmt, object arg0)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Verbose, ctx, fmt, arg0);
        }

        public static void Verbose(UnityEngine.Object ctx, string fmt, object arg0, object arg1)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Verbose, ctx, fmt, arg0, arg1);
        }

        public static void Verbose(UnityEngine.Object ctx, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Verbose, ctx, fmt, arg0, arg1, arg2);
        }

        public static void Verbose(UnityEngine.Object ctx, string fmt, params object[] args)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Verbose, ctx, fmt, args);
        }

        public static void Info(UnityEngine.Object ctx, string fmt)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Info, ctx, fmt);
        }

        public static void Info(UnityEngine.Object ctx, string fmt, object arg0)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Info, ctx, fmt, arg0);
        }

        public static void Info(UnityEngine.Object ctx, string fmt, object arg0, object arg1)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Info, ctx, fmt, arg0, arg1);
        }

        public static void Info(UnityEngine.Object ctx, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Info, ctx, fmt, arg0, arg1, arg2);
        }

        public static void Info(UnityEngine.Object ctx, string fmt, params object[] args)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Info, ctx, fmt, args);
        }

        public static void Warning(UnityEngine.Object ctx, string fmt)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Warning, ctx, fmt);
        }

        public static void Warning(UnityEngine.Object ctx, string fmt, object arg0)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Warning, ctx, fmt, arg0);
        }

        public static void Warning(UnityEngine.Object ctx, string fmt, object arg0, object arg1)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Warning, ctx, fmt, arg0, arg1);
        }

        public static void Warning(UnityEngine.Object ctx, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Warning, ctx, fmt, arg0, arg1, arg2);
        }

        public static void Warning(UnityEngine.Object ctx, string fmt, params object[] args)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Warning, ctx, fmt, args);
        }

        public static void Error(UnityEngine.Object ctx, string fmt)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Error, ctx, fmt);
        }

        public static void Error(UnityEngine.Object ctx, string fmt, object arg0)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Error, ctx, fmt, arg0);
        }

        public static void Error(UnityEngine.Object ctx, string fmt, object arg0, object arg1)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Error, ctx, fmt, arg0, arg1);
        }

        public static void Error(UnityEngine.Object ctx, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Error, ctx, fmt, arg0, arg1, arg2);
        }

        public static void Error(UnityEngine.Object ctx, string fmt, params object[] args)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Error, ctx, fmt, args);
        }

        public static void Fatal(UnityEngine.Object ctx, string fmt)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Fatal, ctx, fmt);
        }

        public static void Fatal(UnityEngine.Object ctx, string fmt, object arg0)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Fatal, ctx, fmt, arg0);
        }

        public static void Fatal(UnityEngine.Object ctx, string fmt, object arg0, object arg1)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Fatal, ctx, fmt, arg0, arg1);
        }

        public static void Fatal(UnityEngine.Object ctx, string fmt, object arg0, object arg1, object arg2)
        {
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Fatal, ctx, fmt, arg0, arg1, arg2);
        }

        public static void Fatal(UnityEngine.Object ctx, string fmt, params object[] args)
        {
            // As with every wrapper, the arguments are formatted only if the message passes the
            // filters.
            OutputDebugString(ELogCat.ASSERT, ELogLevel.Fatal, ctx, fmt, args);
        }
    }
}
