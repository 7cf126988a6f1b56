using System;
using System.Xml.Serialization;
using ME.Data;
using ME.Scripting.Lua;

namespace ME
{
    /// <summary>
    /// A row of the code snippet table: a Lua chunk (the element's text) that defines a function
    /// Run; the chunk is loaded into its own sandbox on the first run and kept.
    /// </summary>
    [Serializable]
    public class CodeSnippet : IdObject
    {
        [XmlText]
        public string code;

        [XmlIgnore]
        ScriptTable _script;

        ScriptTable _Load()
        {
            if( _script == null )
            {
                _script = ScriptEngine.DoStringSandbox(string.Format("snippet#{0}", id), code);
            }
            return _script;
        }

        public void Run()
        {
            var script = _Load();
            if( script != null ) script.Invoke("Run");
        }

        public object Run(object ctx)
        {
            var script = _Load();
            return script == null ? null : script.Invoke("Run", ctx);
        }

        public object Run(object ctx, object arg0)
        {
            var script = _Load();
            return script == null ? null : script.Invoke("Run", ctx, arg0);
        }

        public object Run(object ctx, object arg0, object arg1)
        {
            var script = _Load();
            return script == null ? null : script.Invoke("Run", ctx, arg0, arg1);
        }

        public object Run(object ctx, object arg0, object arg1, object arg2)
        {
            var script = _Load();
            return script == null ? null : script.Invoke("Run", ctx, arg0, arg1, arg2);
        }
    }
}
