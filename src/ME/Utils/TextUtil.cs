/*
 * Two small structs hold a format string with one or two arguments and run string.Format only when
 * ToString is called, so formatting happens at print time, not at construction.
 */
using System.Security.Cryptography;
using UnityEngine;

namespace ME.Utils
{
    /// <summary>
    /// 占位符用法：
    /// Debuger.LogFormat("hello world {0}, {1}", 123, "test");
    /// => "hello world 123, test"
    /// 
    /// Debuger.LogFormat("hello world {0}", "test");
    /// => "hello world test"
    /// </summary>

    public struct PrintWrap
    {
        string _fmt;
        object _arg0;

        public PrintWrap(string fmt, object arg0)
        {
            _fmt = fmt;
            _arg0 = arg0;
        }

        public override string ToString()
        {
            // Throws FormatException if _fmt refers to an index above 0, such as {1}.
            return string.Format(_fmt, _arg0);
        }
    }

    public struct PrintWrap2
    {
        string _fmt;
        object _arg0, _arg1;

        public PrintWrap2(string fmt, object arg0, object arg1)
        {
            _fmt = fmt;
            _arg0 = arg0;
            _arg1 = arg1;
        }

        public override string ToString()
        {
            return string.Format(_fmt, _arg0, _arg1);
        }
    }
}
